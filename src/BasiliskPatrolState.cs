/// <summary>
/// Basilisk: the common monster Patrol state.
/// </summary>
public class BasiliskPatrolState : MonsterPatrolState
{
	public BasiliskPatrolState(MonsterRootBase owner) : base(owner)
	{
	}
}
