/// <summary>
/// Flame elemental think state that keeps MonsterNextActionThinkState's behavior unchanged.
/// </summary>
public class FlameElementalNextActionThinkState : MonsterNextActionThinkState
{
    public FlameElementalNextActionThinkState(MonsterRootBase owner) : base(owner)
    {
    }
}
