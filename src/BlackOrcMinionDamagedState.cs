/// <summary>
/// Minion damaged state that takes all of its behavior unchanged from MonsterDamagedState.
/// </summary>
public class BlackOrcMinionDamagedState : MonsterDamagedState {
    public BlackOrcMinionDamagedState(MonsterRootBase owner) : base(owner) {
    }
}
