/// <summary>
/// Basilisk: the common monster Damaged state.
/// </summary>
public class BasiliskDamagedState : MonsterDamagedState
{
	public BasiliskDamagedState(MonsterRootBase owner) : base(owner)
	{
	}
}
