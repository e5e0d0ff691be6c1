/// <summary>
/// The remote player's auto battle walks to the next way point: the puppet runs to the act
/// position.
/// </summary>
public class AutoBattleP2PPuppetPlayerMoveToWayPointState : P2PPuppetPlayerRunState
{
	public AutoBattleP2PPuppetPlayerMoveToWayPointState(P2PPuppetStateHandler handler) : base(handler)
	{
	}
}
