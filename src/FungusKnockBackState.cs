/// <summary>
/// Fungus knock-back state, unchanged from MonsterKnockBackState.
/// </summary>
public class FungusKnockBackState : MonsterKnockBackState {
	public FungusKnockBackState(MonsterRootBase owner) : base(owner) {
	}
}
