/// <summary>
/// Fungus idle state; everything is inherited from MonsterIdleState.
/// </summary>
public class FungusIdleState : MonsterIdleState {
	public FungusIdleState(MonsterRootBase owner) : base(owner) {
	}
}
