/// <summary>
/// Black orc minion knockback state keeping the shared monster knockback behavior unchanged.
/// </summary>
public class BlackOrcMinionKnockBackState : MonsterKnockBackState
{
	public BlackOrcMinionKnockBackState(MonsterRootBase owner) : base(owner)
	{
	}
}
