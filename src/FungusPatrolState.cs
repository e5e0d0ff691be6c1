/// <summary>
/// Fungus patrol state that behaves exactly as MonsterPatrolState.
/// </summary>
public class FungusPatrolState : MonsterPatrolState {
	public FungusPatrolState(MonsterRootBase owner) : base(owner) {
	}
}
