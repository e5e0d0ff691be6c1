/// <summary>
/// Flame elemental global state that keeps MonsterGlobalState's behavior unchanged.
/// </summary>
public class FlameElementalGlobalState : MonsterGlobalState
{
    public FlameElementalGlobalState(MonsterRootBase owner) : base(owner)
    {
    }
}
