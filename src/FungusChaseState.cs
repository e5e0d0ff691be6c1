/// <summary>
/// Fungus chase state, inheriting MonsterChaseState behavior without any changes.
/// </summary>
public class FungusChaseState : MonsterChaseState {
	public FungusChaseState(MonsterRootBase owner) : base(owner) {
	}
}
