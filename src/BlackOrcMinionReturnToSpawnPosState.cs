/// <summary>
/// Minion return-to-spawn state that takes all of its behavior unchanged from
/// MonsterReturnToSpawnPosState.
/// </summary>
public class BlackOrcMinionReturnToSpawnPosState : MonsterReturnToSpawnPosState {
    public BlackOrcMinionReturnToSpawnPosState(MonsterRootBase owner): base(owner) {
    }
}
