/// <summary>
/// Flame elemental patrol state that keeps MonsterPatrolState's behavior unchanged.
/// </summary>
public class FlameElementalPatrolState : MonsterPatrolState
{
    public FlameElementalPatrolState(MonsterRootBase owner) : base(owner)
    {
    }
}
