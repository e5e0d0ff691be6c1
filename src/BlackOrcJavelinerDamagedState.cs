/// <summary>
/// Javeliner damaged state that takes all of its behavior unchanged from MonsterDamagedState.
/// </summary>
public class BlackOrcJavelinerDamagedState : MonsterDamagedState {
    public BlackOrcJavelinerDamagedState(MonsterRootBase owner): base(owner) {
    }
}
