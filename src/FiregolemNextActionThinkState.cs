/// <summary>
/// Fire golem next-action state; all behaviour comes from MonsterNextActionThinkState.
/// </summary>
public class FiregolemNextActionThinkState : MonsterNextActionThinkState
{
	public FiregolemNextActionThinkState(MonsterRootBase owner) : base(owner)
	{
	}
}
