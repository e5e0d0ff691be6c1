/// <summary>
/// Flame elemental state that keeps MonsterPrepareCombatState's behavior unchanged.
/// </summary>
public class FlameElementalPrepareCombatState : MonsterPrepareCombatState
{
    public FlameElementalPrepareCombatState(MonsterRootBase owner) : base(owner)
    {
    }
}
