/*
 * Makes the player run away from a point for the abnormal time. The second argument gives the
 * point; each frame the player faces directly away from it on the ground plane and moves through
 * the nav agent at half run speed while the run clip loops.
 */
using UnityEngine;

/// <summary>
/// Afraid: runs away from where the fear came from (second argument, a position) for the buff
/// time.
/// </summary>
public class UserPlayerFearState : UserPlayerAbnormalState
{
	protected Vector3? _startPos = null;

	public UserPlayerFearState(Player owner) : base(owner)
	{
		_abnormalType = Constants.AbnormalType.Fear;
		_effectPrefab = Constants.CommonActorEffectPrefab.FearEffect;
		_clipName = Constants.ActorCommonAniName.run_001.FastToString();
	}

	public override void SetActionValue(params object[] args)
	{
		base.SetActionValue(args);
		if (args.Length >= 2 && args[1] is Vector3)
		{
			_startPos = (Vector3)args[1];
		}
	}

	public override void Update()
	{
		base.Update();
		Vector3 dir = _startPos.HasValue ? (_owner.transform.position - _startPos.Value).normalized : -_owner.transform.forward;
		dir.y = 0f;
		_owner.transform.LookAt(_owner.transform.position + dir);
		_owner._NavAgentController.Move(GameUtil.CorrectMoveDelta(dir * _owner._RunSpeed * 0.5f * Time.deltaTime, 0.5f));
	}

	public override void Leave()
	{
		base.Leave();
		// Cleared so that a later fear given no point does not flee from this one's point.
		_startPos = null;
	}
}
