/// <summary>
/// Minion prepare-combat state that takes all of its behavior unchanged from
/// MonsterPrepareCombatState.
/// </summary>
public class BlackOrcMinionPrepareCombatState : MonsterPrepareCombatState {
    public BlackOrcMinionPrepareCombatState(MonsterRootBase owner): base(owner) {
    }
}
