/// <summary>
/// Basilisk: the common monster global state (buffs, threat, death).
/// </summary>
public class BasiliskGlobalState : MonsterGlobalState
{
	public BasiliskGlobalState(MonsterRootBase owner) : base(owner)
	{
	}
}
