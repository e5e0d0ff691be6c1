/// <summary>
/// Minion patrol state that takes all of its behavior unchanged from MonsterPatrolState.
/// </summary>
public class BlackOrcMinionPatrolState : MonsterPatrolState {
    public BlackOrcMinionPatrolState(MonsterRootBase owner): base(owner) {
    }
}
