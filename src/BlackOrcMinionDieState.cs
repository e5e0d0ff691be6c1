/*
 * Black orc minion death state reusing the shared monster die behavior.
 */
using Constants;

public class BlackOrcMinionDieState : MonsterDieState
{
	public BlackOrcMinionDieState(MonsterRootBase owner) : base(owner)
	{
	}
}
