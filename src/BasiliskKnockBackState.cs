/// <summary>
/// Basilisk: the common monster KnockBack state.
/// </summary>
public class BasiliskKnockBackState : MonsterKnockBackState
{
	public BasiliskKnockBackState(MonsterRootBase owner) : base(owner)
	{
	}
}
