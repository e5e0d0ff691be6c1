/*
 * Stands the player with movement stopped and the idle clip looping. It switches to running as
 * soon as the input direction's squared length exceeds 0.0001, which is a length over 0.01.
 */
using UnityEngine;

/// <summary>
/// Standing still; movement input switches to running.
/// </summary>
public class UserPlayerIdleState : UserPlayerStateBase
{
	public UserPlayerIdleState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString(), WrapMode.Loop, false);
	}

	public override void Update()
	{
		base.Update();
		if (SingletonGameObjectBase<InputController>.Instance.GetMovementDirection().sqrMagnitude > 0.0001f)
		{
			_owner.ChangeState(Constants.ObjectState.ActorRun, true);
		}
	}
}
