/// <summary>
/// Javeliner stun state that takes all of its behavior unchanged from MonsterStunState.
/// </summary>
public class BlackOrcJavelinerStunState : MonsterStunState {
    public BlackOrcJavelinerStunState(MonsterRootBase owner): base(owner) {

    }
}
