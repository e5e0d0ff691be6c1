/// <summary>
/// Fungus move-to-position state that only passes its owner on to the base.
/// </summary>
public class FungusMoveToPositionState : MonsterMoveToPositionState {
	public FungusMoveToPositionState(MonsterRootBase owner) : base(owner) {
	}
}
