/*
 * Holds the user's player in a crowd-control state for a set time. Enter flags the abnormal type
 * on the player, halts both the nav and move controllers, parents the effect to the mesh, and
 * either freezes the current clip or loops the state's clip. Update adds up elapsed time, reports
 * the time left to the player each frame and goes back to idle once it reaches _abnormalTime.
 * Leave clears the flag, restores the clip speed and deletes the effect; subclasses only change
 * the fields their constructors set.
 */
using UnityEngine;

/// <summary>
/// Base of the user's crowd-control states (stun, stone, frozen, sleep, fear, magnet): marks the
/// abnormal type, shows its effect over the head, holds the player for the buff time (first float
/// argument), then stands again.
/// </summary>
public class UserPlayerAbnormalState : UserPlayerStateBase
{
	protected Constants.AbnormalType _abnormalType = Constants.AbnormalType.None;
	protected Constants.CommonActorEffectPrefab _effectPrefab = Constants.CommonActorEffectPrefab.StunEffect;
	protected string _clipName = Constants.ActorCommonAniName.idle_001.FastToString();
	protected bool _isAnimationStop = false;
	/// <summary>
	/// Default hold of 5 seconds, used until SetActionValue receives a float; a time set for one
	/// entry stays for later entries unless replaced.
	/// </summary>
	protected float _abnormalTime = 5f;
	protected float _elapsedTime;
	protected SimpleEffect _abnormalEffect = null;

	public UserPlayerAbnormalState(Player owner) : base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		// Only a boxed float counts, so an int or double first argument is ignored and the
		// previous time stays.
		if (args.Length > 0 && args[0] is float)
		{
			_abnormalTime = (float)args[0];
			_elapsedTime = 0f;
		}
	}

	public override void Enter()
	{
		base.Enter();
		_owner.SetCurAbnormal(_abnormalType, true);
		_owner._NavAgentController.Stop(false);
		_owner._MoveController.Stop();

		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(_effectPrefab), "AssetBundleCacheAutoDelete", _owner._PartsController._MeshObject.transform);
		if (_abnormalEffect != null)
		{
			// Raised by the owner's height so the effect sits at the top of the player rather than
			// at the mesh pivot.
			_abnormalEffect.transform.position += new Vector3(0, _owner._Height, 0);
		}

		if (_isAnimationStop)
		{
			_owner._AnimationController._CurClip.speed = 0;
		}
		else
		{
			_owner._AnimationController.Play(_clipName, WrapMode.Loop);
		}
		_elapsedTime = 0f;
	}

	public override void Update()
	{
		_elapsedTime += Time.deltaTime;
		// Clamped at zero so the last frame never reports a negative time: with 5 s set and 5.02 s
		// elapsed, 0 is reported and the state goes to idle.
		_owner.SetCurAbnormalTime(Mathf.Max(0f, _abnormalTime - _elapsedTime));
		if (_elapsedTime >= _abnormalTime)
		{
			ChangeIdleState();
		}
	}

	public override void Leave()
	{
		base.Leave();
		_owner.SetCurAbnormal(_abnormalType, false);
		if (_isAnimationStop && _owner._AnimationController._CurClip != null)
		{
			_owner._AnimationController._CurClip.speed = 1;
		}
		if (_abnormalEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_abnormalEffect.GetHashCode());
			_abnormalEffect = null;
		}
	}
}
