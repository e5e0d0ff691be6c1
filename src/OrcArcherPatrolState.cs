/// <summary>
/// Orc archer patrol state; all of its behaviour comes from MonsterPatrolState.
/// </summary>
public class OrcArcherPatrolState : MonsterPatrolState
{
    public OrcArcherPatrolState(MonsterRootBase owner) : base(owner)
    {
    }
}
