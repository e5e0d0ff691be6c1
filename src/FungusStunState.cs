/// <summary>
/// Fungus stun state; its behavior is inherited from MonsterStunState.
/// </summary>
public class FungusStunState : MonsterStunState {
	public FungusStunState(MonsterRootBase owner) : base(owner) {
	}
}
