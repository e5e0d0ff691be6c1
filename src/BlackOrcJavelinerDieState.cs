/// <summary>
/// Javeliner die state that takes all of its behavior unchanged from MonsterDieState.
/// </summary>
public class BlackOrcJavelinerDieState : MonsterDieState {
    public BlackOrcJavelinerDieState(MonsterRootBase owner): base(owner) {
    }
}
