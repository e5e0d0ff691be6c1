using UnityEngine;

/// <summary>
/// Base of the puppet states that play one clip where the remote act put the player, then stand
/// until the next act arrives.
/// </summary>
public class P2PPuppetPlayerActionState : P2PPuppetPlayerStateBase
{
	protected string _clipName = Constants.ActorCommonAniName.idle_001.FastToString();
	protected bool _isAttackSpeed = false;

	public P2PPuppetPlayerActionState(P2PPuppetStateHandler handler) : base(handler)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_handler._Owner._MoveController.Stop();
		if (_handler._CurAct._direction != Vector3.zero)
		{
			_handler.SetOwnerDirection(_handler.GetDirection(_handler._CurAct._direction));
		}
		float speed = _isAttackSpeed ? _handler._Owner._AtkSpeed : 1.0f;
		_handler._Owner._AnimationController.Play(_clipName, speed, WrapMode.Once, true);
	}

	public override void Update()
	{
		base.Update();
		if (_handler._Owner._AnimationController._IsPlaying == false)
		{
			_handler._Owner.ChangeState(Constants.ObjectState.ActorIdle, false);
		}
	}

	public override void Leave()
	{
		base.Leave();
		_handler._Owner._MoveController.Stop();
	}
}
