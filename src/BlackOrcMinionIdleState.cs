/// <summary>
/// Minion idle state that takes all of its behavior unchanged from MonsterIdleState.
/// </summary>
public class BlackOrcMinionIdleState : MonsterIdleState {
    public BlackOrcMinionIdleState(MonsterRootBase owner): base(owner) {
    }
}
