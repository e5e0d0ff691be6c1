/// <summary>
/// Basilisk: the common monster AttackDelay state.
/// </summary>
public class BasiliskAttackDelayState : MonsterAttackDelayState
{
	public BasiliskAttackDelayState(MonsterRootBase owner) : base(owner)
	{
	}
}
