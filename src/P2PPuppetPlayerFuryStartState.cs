using UnityEngine;

/// <summary>
/// The remote player's fury started; its buffs arrive from the remote side, so the puppet only
/// stands again.
/// </summary>
public class P2PPuppetPlayerFuryStartState : P2PPuppetPlayerStateBase
{
	public P2PPuppetPlayerFuryStartState(P2PPuppetStateHandler handler) : base(handler)
	{
	}

	public override void Update()
	{
		_handler._Owner.ChangeState(Constants.ObjectState.ActorIdle, false);
	}
}
