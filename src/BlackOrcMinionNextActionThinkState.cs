/// <summary>
/// Minion next-action state that takes all of its behavior unchanged from
/// MonsterNextActionThinkState.
/// </summary>
public class BlackOrcMinionNextActionThinkState : MonsterNextActionThinkState {
    public BlackOrcMinionNextActionThinkState(MonsterRootBase owner) : base(owner) {
    }
}
