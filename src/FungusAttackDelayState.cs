/// <summary>
/// Fungus attack-delay state; all of its behavior is inherited unchanged from
/// MonsterAttackDelayState.
/// </summary>
public class FungusAttackDelayState : MonsterAttackDelayState {
	public FungusAttackDelayState(MonsterRootBase owner) : base(owner) {
	}
}
