/// <summary>
/// Javeliner return-to-spawn state that takes all of its behavior unchanged from
/// MonsterReturnToSpawnPosState.
/// </summary>
public class BlackOrcJavelinerReturnToSpawnPosState : MonsterReturnToSpawnPosState {
    public BlackOrcJavelinerReturnToSpawnPosState(MonsterRootBase owner): base(owner) {

    }
}
