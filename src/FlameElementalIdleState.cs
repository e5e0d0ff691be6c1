/// <summary>
/// Flame elemental idle state that keeps MonsterIdleState's behavior unchanged.
/// </summary>
public class FlameElementalIdleState : MonsterIdleState
{
    public FlameElementalIdleState(MonsterRootBase owner) : base(owner)
    {
    }
}
