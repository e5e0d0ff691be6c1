using UnityEngine;

/// <summary>
/// The other user runs: the puppet runs to the position of the latest act.
/// </summary>
public class PuppetPlayerRunState : PuppetPlayerStateBase
{
	protected float _speedRatio = 1.0f;

	public PuppetPlayerRunState(PuppetStateHandler handler) : base(handler)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_handler._Owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString(), WrapMode.Loop, false);
	}

	/// <summary>
	/// The other user dashed: the puppet runs at the dash speed of the data table until it stops.
	/// </summary>
	public void SetDash()
	{
		_speedRatio = 1.0f + (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109008, "value") * 0.01f;
	}

	public override void Update()
	{
		base.Update();
		Player owner = _handler._Owner;
		Vector3 direction = _handler.GetDirection(_handler._CurAct._position - owner.transform.position);
		Vector3 movement = _handler.GetMovement(_handler._CurAct._position, direction) * _speedRatio;
		if (movement == Vector3.zero)
		{
			if (_handler._CurAct._direction != Vector3.zero)
			{
				owner.transform.forward = _handler.GetDirection(_handler._CurAct._direction);
			}
			return;
		}
		owner.transform.forward = direction;
		owner._NavAgentController.Move(movement);
	}

	public override void Leave()
	{
		base.Leave();
		_speedRatio = 1.0f;
		_handler._Owner._MoveController.Stop();
	}
}
