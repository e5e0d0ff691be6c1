/// <summary>
/// An Imp move state that keeps MonsterMoveToPositionState behavior unchanged.
/// </summary>
public class ImpMoveToPositionState : MonsterMoveToPositionState
{
    public ImpMoveToPositionState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
