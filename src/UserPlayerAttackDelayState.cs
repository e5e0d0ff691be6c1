using UnityEngine;

/// <summary>
/// Pause after a swing: a combo input saved during the swing starts the next hit; otherwise the
/// player stands again after the attack delay, or runs at once on movement input.
/// </summary>
public class UserPlayerAttackDelayState : UserPlayerStateBase
{
	protected float _delayTime = 0.0f;

	public UserPlayerAttackDelayState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_delayTime = _owner._AttackDelayTime;
		_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString(), WrapMode.Loop, false);
	}

	public override void Update()
	{
		base.Update();

		if (_owner._isNextAttack)
		{
			_owner._isNextAttack = false;
			_owner.ChangeState(Constants.ObjectState.ActorAttack, true, false);
			return;
		}

		if (SingletonGameObjectBase<InputController>.Instance.GetMovementDirection().sqrMagnitude > 0.0001f)
		{
			_owner.ChangeState(Constants.ObjectState.ActorRun, true);
			return;
		}

		_delayTime -= Time.deltaTime;
		if (_delayTime <= 0.0f)
		{
			_owner.ResetAttackCount();
			_owner.ChangeState(Constants.ObjectState.ActorIdle, true);
		}
	}
}
