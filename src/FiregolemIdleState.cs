/// <summary>
/// Fire golem idle state; all behaviour comes from MonsterIdleState.
/// </summary>
public class FiregolemIdleState : MonsterIdleState
{
	public FiregolemIdleState(MonsterRootBase owner) : base(owner)
	{
	}
}
