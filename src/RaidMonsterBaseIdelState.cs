/// <summary>
/// Idle of a raid boss: the monster idle, without leaving its place to patrol.
/// </summary>
public class RaidMonsterBaseIdelState : MonsterIdleState
{
	public RaidMonsterBaseIdelState(MonsterRootBase owner) : base(owner)
	{
	}
}
