/// <summary>
/// Fire golem patrol state; all behaviour comes from MonsterPatrolState.
/// </summary>
public class FiregolemPatrolState : MonsterPatrolState
{
	public FiregolemPatrolState(MonsterRootBase owner) : base(owner)
	{
	}
}
