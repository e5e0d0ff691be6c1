/// <summary>
/// Fire golem move state; all behaviour comes from MonsterMoveToPositionState.
/// </summary>
public class FiregolemMoveToPositionState : MonsterMoveToPositionState
{
	public FiregolemMoveToPositionState(MonsterRootBase owner) : base(owner)
	{
	}
}
