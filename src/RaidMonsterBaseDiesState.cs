/// <summary>
/// Death of a raid boss: the monster death.
/// </summary>
public class RaidMonsterBaseDiesState : MonsterDieState
{
	public RaidMonsterBaseDiesState(MonsterRootBase owner) : base(owner)
	{
	}
}
