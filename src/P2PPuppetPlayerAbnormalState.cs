/*
 * Holds the shared behaviour of the puppet's crowd-control states. On Enter the state sets the
 * abnormal flag, stops movement and attaches an effect above the mesh. It then either loops its
 * clip or freezes the clip that is already playing. Leave undoes each of these steps. Subclasses
 * change only the four fields in their constructors.
 */
using UnityEngine;

/// <summary>
/// Base of the puppet's crowd-control states: marks the abnormal type and shows its effect until
/// the remote side sends the next act.
/// </summary>
public class P2PPuppetPlayerAbnormalState : P2PPuppetPlayerStateBase
{
	protected Constants.AbnormalType _abnormalType = Constants.AbnormalType.Stun;
	protected Constants.CommonActorEffectPrefab _effectPrefab = Constants.CommonActorEffectPrefab.StunEffect;
	protected string _clipName = Constants.ActorCommonAniName.stun_001.FastToString();
	/// <summary>
	/// When true, the current clip is frozen at speed 0 and _clipName is not played.
	/// </summary>
	protected bool _isAnimationStop = false;
	protected SimpleEffect _abnormalEffect = null;

	public P2PPuppetPlayerAbnormalState(P2PPuppetStateHandler handler) : base(handler)
	{
	}

	public override void Enter()
	{
		base.Enter();
		Player owner = _handler._Owner;
		owner.SetCurAbnormal(_abnormalType, true);
		owner._MoveController.Stop();
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(_effectPrefab), "AssetBundleCacheAutoDelete", owner._PartsController._MeshObject.transform);
		if (_abnormalEffect != null)
		{
			// The effect is raised by the owner's height above the mesh origin.
			_abnormalEffect.transform.position += new Vector3(0, owner._Height, 0);
		}
		if (_isAnimationStop)
		{
			owner._AnimationController._CurClip.speed = 0;
		}
		else
		{
			owner._AnimationController.Play(_clipName, WrapMode.Loop);
		}
	}

	public override void Leave()
	{
		base.Leave();
		_handler._Owner.SetCurAbnormal(_abnormalType, false);
		if (_isAnimationStop && _handler._Owner._AnimationController._CurClip != null)
		{
			// The speed is restored only for states that stopped the animation, and only when a
			// clip exists.
			_handler._Owner._AnimationController._CurClip.speed = 1;
		}
		if (_abnormalEffect != null)
		{
			// The effect is released using the same hash-code key through which it is looked up.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_abnormalEffect.GetHashCode());
			_abnormalEffect = null;
		}
	}
}
