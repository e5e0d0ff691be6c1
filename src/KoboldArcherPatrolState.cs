/// <summary>
/// Kobold archer: the common monster Patrol state.
/// </summary>
public class KoboldArcherPatrolState : MonsterPatrolState
{
	public KoboldArcherPatrolState(MonsterRootBase owner) : base(owner)
	{
	}
}
