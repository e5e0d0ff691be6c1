/// <summary>
/// Move-to-position state; all of its behaviour comes from MonsterMoveToPositionState.
/// </summary>
public class OrcArcherMoveToPositionState : MonsterMoveToPositionState
{
    public OrcArcherMoveToPositionState(MonsterRootBase owner) : base(owner)
    {
    }
}
