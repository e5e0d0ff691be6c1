/// <summary>
/// Basilisk: the common monster MoveToPosition state.
/// </summary>
public class BasiliskMoveToPositionState : MonsterMoveToPositionState
{
	public BasiliskMoveToPositionState(MonsterRootBase owner) : base(owner)
	{
	}
}
