/// <summary>
/// The remote player's auto battle waits between attacks: the puppet stands.
/// </summary>
public class AutoBattleP2PPuppetPlayerAttackDelayState : P2PPuppetPlayerIdleState
{
	public AutoBattleP2PPuppetPlayerAttackDelayState(P2PPuppetStateHandler handler) : base(handler)
	{
	}
}
