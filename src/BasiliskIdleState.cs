/// <summary>
/// Basilisk: the common monster Idle state.
/// </summary>
public class BasiliskIdleState : MonsterIdleState
{
	public BasiliskIdleState(MonsterRootBase owner) : base(owner)
	{
	}
}
