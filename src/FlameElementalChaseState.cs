/// <summary>
/// Flame elemental chase state that keeps MonsterChaseState's behavior unchanged.
/// </summary>
public class FlameElementalChaseState : MonsterChaseState
{
    public FlameElementalChaseState(MonsterRootBase owner) : base(owner)
    {
    }
}
