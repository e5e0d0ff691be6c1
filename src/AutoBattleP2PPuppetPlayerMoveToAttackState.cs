/// <summary>
/// The remote player's auto battle closes in on its target: the puppet runs to the act
/// position.
/// </summary>
public class AutoBattleP2PPuppetPlayerMoveToAttackState : P2PPuppetPlayerRunState
{
	public AutoBattleP2PPuppetPlayerMoveToAttackState(P2PPuppetStateHandler handler) : base(handler)
	{
	}
}
