/// <summary>
/// Fire golem chase state; all behaviour comes from MonsterChaseState.
/// </summary>
public class FiregolemChaseState : MonsterChaseState
{
	public FiregolemChaseState(MonsterRootBase owner) : base(owner)
	{
	}
}
