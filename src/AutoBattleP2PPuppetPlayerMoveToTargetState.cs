/// <summary>
/// The remote player's auto battle closes in on its target: the puppet runs to the act
/// position.
/// </summary>
public class AutoBattleP2PPuppetPlayerMoveToTargetState : P2PPuppetPlayerRunState
{
	public AutoBattleP2PPuppetPlayerMoveToTargetState(P2PPuppetStateHandler handler) : base(handler)
	{
	}
}
