/// <summary>
/// Fungus return-to-spawn state, inheriting MonsterReturnToSpawnPosState unchanged.
/// </summary>
public class FungusReturnToSpawnPosState : MonsterReturnToSpawnPosState {
	public FungusReturnToSpawnPosState(MonsterRootBase owner) : base(owner) {
	}
}
