using UnityEngine;

/// <summary>
/// The other user stands: the puppet is placed where it stopped, facing its direction.
/// </summary>
public class PuppetPlayerIdleState : PuppetPlayerStateBase
{
	public PuppetPlayerIdleState(PuppetStateHandler handler) : base(handler)
	{
	}

	public override void Enter()
	{
		base.Enter();
		Player owner = _handler._Owner;
		owner._MoveController.Stop();
		owner.transform.position = _handler._CurAct._position;
		if (_handler._CurAct._direction != Vector3.zero)
		{
			owner.transform.forward = _handler.GetDirection(_handler._CurAct._direction);
		}
		if (owner._AnimationController != null) // none before the model is made: ObjectBase.CompletePartsControllerProcess enters the state again then
			owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString(), WrapMode.Loop, false);
	}
}
