/// <summary>
/// Damaged state for the worm, with all behaviour taken from MonsterDamagedState.
/// </summary>
public class PurpleWormDamagedState : MonsterDamagedState
{
	public PurpleWormDamagedState(MonsterRootBase owner) : base(owner)
	{
	}
}
