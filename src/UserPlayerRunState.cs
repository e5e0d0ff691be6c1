/*
 * Moves the player along the input direction each frame. The direction is flattened and
 * normalized, the player turns to face it, and it moves through the nav agent at run speed after
 * GameUtil.CorrectMoveDelta. A direction with a squared length of 0.0001 or less returns the
 * player to idle. An attack input switches to the running attack, but only when the state machine
 * has that state.
 */
using UnityEngine;

/// <summary>
/// Runs along the joystick direction; with no input the player stands again.
/// </summary>
public class UserPlayerRunState : UserPlayerStateBase
{
	public UserPlayerRunState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString(), WrapMode.Loop, false);
	}

	public override void Update()
	{
		base.Update();

		Vector3 dir = SingletonGameObjectBase<InputController>.Instance.GetMovementDirection();
		dir.y = 0.0f;
		if (dir.sqrMagnitude <= 0.0001f)
		{
			_owner.ChangeState(Constants.ObjectState.ActorIdle, true);
			return;
		}

		dir.Normalize();
		// LookAt uses only the direction, so a point 0.01 ahead is enough.
		_owner.transform.LookAt(_owner.transform.position + dir * 0.01f);
		_owner._NavAgentController.Move(GameUtil.CorrectMoveDelta(dir * _owner._RunSpeed * Time.deltaTime, 0.5f));
	}

	/// <summary>
	/// The attack button while running starts the running attack.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (evt != null && evt._commonEventType == CommonEventType.InputActionEvent)
		{
			InputActionEvnet input = evt as InputActionEvnet;
			if (input != null && input._actionCode == 1 && _owner._StateMachine.IsExistKey(Constants.ObjectState.ActorRunAttack))
			{
				_owner.ChangeState(Constants.ObjectState.ActorRunAttack, true);
				return true;
			}
		}
		return base.OnMessage(senderObj, evt);
	}

	public override void Leave()
	{
		base.Leave();
		_owner._MoveController.Stop();
	}
}
