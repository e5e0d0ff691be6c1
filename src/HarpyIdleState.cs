/// <summary>
/// Harpy idle state; all of its behavior comes unchanged from MonsterIdleState.
/// </summary>
public class HarpyIdleState : MonsterIdleState
{
	public HarpyIdleState(MonsterRootBase owner) : base(owner) { }
}
