/// <summary>
/// Minion attack-delay state that takes all of its behavior unchanged from MonsterAttackDelayState.
/// </summary>
public class BlackOrcMinionAttackDelayState : MonsterAttackDelayState {
    public BlackOrcMinionAttackDelayState(MonsterRootBase owner): base(owner) {
    }
}
