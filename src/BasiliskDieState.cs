/// <summary>
/// Basilisk: the common monster Die state.
/// </summary>
public class BasiliskDieState : MonsterDieState
{
	public BasiliskDieState(MonsterRootBase owner) : base(owner)
	{
	}
}
