/// <summary>
/// Flame elemental move state that keeps MonsterMoveToPositionState's behavior unchanged.
/// </summary>
public class FlameElementalMoveToPositionState : MonsterMoveToPositionState
{
    public FlameElementalMoveToPositionState(MonsterRootBase owner) : base(owner)
    {
    }
}
