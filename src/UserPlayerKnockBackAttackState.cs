using UnityEngine;

/// <summary>
/// Counterattack out of a knock-back, played at attack speed; _startPos is where the knock-back
/// began.
/// </summary>
public class UserPlayerKnockBackAttackState : UserPlayerStateBase
{
	protected Vector3 _startPos = default(Vector3);

	public UserPlayerKnockBackAttackState(Player owner) : base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		if (args.Length > 0 && args[0] is Vector3)
		{
			_startPos = (Vector3)args[0];
		}
	}

	public override void Enter()
	{
		base.Enter();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.knockback_atk_001.FastToString(), _owner._AtkSpeed, WrapMode.Once, true);
	}

	public override void Update()
	{
		base.Update();
		if (_owner._AnimationController._IsPlaying == false)
		{
			ChangeIdleState();
		}
	}

	public override void Leave()
	{
		base.Leave();
		_owner._MoveController.Stop();
	}
}
