/// <summary>
/// Javeliner knock-back state that takes all of its behavior unchanged from MonsterKnockBackState.
/// </summary>
public class BlackOrcJavelinerKnockBackState : MonsterKnockBackState {
    public BlackOrcJavelinerKnockBackState(MonsterRootBase owner): base(owner) {

    }
}
