/// <summary>
/// Kobold archer: the common monster MoveToPosition state.
/// </summary>
public class KoboldArcherMoveToPositionState : MonsterMoveToPositionState
{
	public KoboldArcherMoveToPositionState(MonsterRootBase owner) : base(owner)
	{
	}
}
