/// <summary>
/// Fungus next-action-think state; all of its behavior is inherited from
/// MonsterNextActionThinkState.
/// </summary>
public class FungusNextActionThinkState : MonsterNextActionThinkState {
	public FungusNextActionThinkState(MonsterRootBase owner) : base(owner) {
	}
}
