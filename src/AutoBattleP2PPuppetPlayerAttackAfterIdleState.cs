/// <summary>
/// The remote player's auto battle rests after an attack: the puppet stands.
/// </summary>
public class AutoBattleP2PPuppetPlayerAttackAfterIdleState : P2PPuppetPlayerIdleState
{
	public AutoBattleP2PPuppetPlayerAttackAfterIdleState(P2PPuppetStateHandler handler) : base(handler)
	{
	}
}
