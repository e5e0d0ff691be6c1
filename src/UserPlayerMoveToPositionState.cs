using UnityEngine;

/// <summary>
/// Walks the player to _TargetPosition (used by the directions); ends in idle on arrival.
/// The optional float argument is the distance that counts as arrived.
/// </summary>
public class UserPlayerMoveToPositionState : UserPlayerStateBase
{
	protected float _arriveDistance = 0.01f;

	public UserPlayerMoveToPositionState(Player owner) : base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		if (args.Length > 0 && args[0] is float)
		{
			_arriveDistance = (float)args[0];
		}
	}

	public override void Enter()
	{
		base.Enter();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString(), WrapMode.Loop, false);
	}

	public override void Update()
	{
		base.Update();

		Vector3 toTarget = _owner._TargetPosition - _owner.transform.position;
		toTarget.y = 0.0f;
		if (toTarget.magnitude <= _arriveDistance)
		{
			_owner.ChangeState(Constants.ObjectState.ActorIdle, true);
			return;
		}

		Vector3 dir = toTarget.normalized;
		_owner.transform.LookAt(_owner.transform.position + dir * 0.01f);
		Vector3 delta = dir * _owner._RunSpeed * Time.deltaTime;
		if (delta.magnitude > toTarget.magnitude)
		{
			delta = toTarget;
		}
		_owner._NavAgentController.Move(GameUtil.CorrectMoveDelta(delta, 0.5f));
	}

	public override void Leave()
	{
		base.Leave();
		_owner._MoveController.Stop();
	}
}
