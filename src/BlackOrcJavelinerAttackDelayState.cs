/// <summary>
/// Javeliner attack-delay state that keeps the base behavior but marks itself as an animation-type
/// state.
/// </summary>
public class BlackOrcJavelinerAttackDelayState : MonsterAttackDelayState {
    public BlackOrcJavelinerAttackDelayState(MonsterRootBase owner) : base(owner) {
        _stateType = StateType.Animation;
    }
}  
