/// <summary>
/// Javeliner run-away state that takes all of its behavior unchanged from MonsterRunAwayState.
/// </summary>
public class BlackOrcJavelinerRunAwayState : MonsterRunAwayState {
    public BlackOrcJavelinerRunAwayState(MonsterRootBase owner): base(owner) {

    }
}
