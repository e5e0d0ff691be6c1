using UnityEngine;

/// <summary>
/// The remote player died: the puppet falls and stays down until a resurrection act.
/// </summary>
public class P2PPuppetPlayerDieState : P2PPuppetPlayerStateBase
{
	public P2PPuppetPlayerDieState(P2PPuppetStateHandler handler) : base(handler)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_handler._Owner._MoveController.Stop();
		_handler._Owner.DieProcess();
		_handler._Owner._AnimationController.Play(Constants.ActorCommonAniName.die_001.FastToString(), WrapMode.Once, true);
	}
}
