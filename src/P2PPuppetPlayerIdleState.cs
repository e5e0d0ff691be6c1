using UnityEngine;

/// <summary>
/// The remote player stands: the puppet walks the last step to where it stopped, then idles
/// facing its direction.
/// </summary>
public class P2PPuppetPlayerIdleState : P2PPuppetPlayerStateBase
{
	public P2PPuppetPlayerIdleState(P2PPuppetStateHandler handler) : base(handler)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_handler._Owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString(), WrapMode.Loop, false);
	}

	public override void Update()
	{
		base.Update();
		Vector3 direction = _handler.GetDirection(_handler._CurAct._position - _handler._Owner.transform.position);
		Vector3 movement = _handler.GetMovement(direction);
		if (movement != Vector3.zero)
		{
			_handler._Owner._NavAgentController.Move(movement);
		}
		else if (_handler._CurAct._direction != Vector3.zero)
		{
			_handler.SetOwnerDirection(_handler.GetDirection(_handler._CurAct._direction));
		}
	}
}
