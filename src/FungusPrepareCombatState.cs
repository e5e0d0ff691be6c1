/// <summary>
/// Fungus prepare-combat state that adds nothing to MonsterPrepareCombatState.
/// </summary>
public class FungusPrepareCombatState : MonsterPrepareCombatState {
	public FungusPrepareCombatState(MonsterRootBase owner) : base(owner) {
	}
}
