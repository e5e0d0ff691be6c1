/// <summary>
/// Minion chase state that takes all of its behavior unchanged from MonsterChaseState.
/// </summary>
public class BlackOrcMinionChaseState : MonsterChaseState {
    public BlackOrcMinionChaseState(MonsterRootBase owner): base(owner) {
    }
}
