/// <summary>
/// Minion move-to-position state that takes all of its behavior unchanged from
/// MonsterMoveToPositionState.
/// </summary>
public class BlackOrcMinionMoveToPositionState : MonsterMoveToPositionState {
    public BlackOrcMinionMoveToPositionState(MonsterRootBase owner): base(owner) {
    }
}
