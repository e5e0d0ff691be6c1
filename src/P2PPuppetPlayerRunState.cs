using UnityEngine;

/// <summary>
/// The remote player runs: the puppet runs to the position of the latest act. SetDash speeds it
/// up by the dash ratio of the data table.
/// </summary>
public class P2PPuppetPlayerRunState : P2PPuppetPlayerStateBase
{
	public P2PPuppetPlayerRunState(P2PPuppetStateHandler handler) : base(handler)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_handler._Owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString(), WrapMode.Loop, false);
	}

	public void SetDash()
	{
		// The table value is a percentage: 50 runs at 1.5 times the run speed.
		float dashRatio = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109008, "value") * 0.01f;
		_handler.SetSpeed(1.0f + dashRatio);
	}

	public override void Update()
	{
		base.Update();
		Vector3 direction = _handler.GetDirection(_handler._CurAct._position - _handler._Owner.transform.position);
		Vector3 movement = _handler.GetMovement(direction);
		if (movement == Vector3.zero)
		{
			if (_handler._CurAct._direction != Vector3.zero)
			{
				_handler.SetOwnerDirection(_handler.GetDirection(_handler._CurAct._direction));
			}
			return;
		}
		_handler.SetOwnerDirection(direction);
		_handler._Owner._NavAgentController.Move(movement);
	}

	public override void Leave()
	{
		base.Leave();
		_handler.SetSpeed(1.0f);
		_handler._Owner._MoveController.Stop();
	}
}
