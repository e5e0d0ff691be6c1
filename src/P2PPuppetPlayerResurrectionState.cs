/*
 * Plays the revive clip on the puppet: it resets the owner and shows a revive effect for as long
 * as the state runs.
 */
using UnityEngine;

/// <summary>
/// The remote player gets up again: revive animation and effect, then stands.
/// </summary>
public class P2PPuppetPlayerResurrectionState : P2PPuppetPlayerActionState
{
	protected SimpleEffect _reviveEffect = null;

	public P2PPuppetPlayerResurrectionState(P2PPuppetStateHandler handler) : base(handler)
	{
		_clipName = Constants.ActorCommonAniName.revive_001.FastToString();
	}

	public override void Enter()
	{
		base.Enter();
		// The owner is reset on entry, after the base Enter has run.
		_handler._Owner.Reset();
		// The effect is attached to the owner's transform rather than its mesh, unlike the
		// abnormal-state effects.
		_reviveEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.Revive), "AssetBundleCacheAutoDelete", _handler._Owner.transform);
	}

	public override void Leave()
	{
		base.Leave();
		if (_reviveEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_reviveEffect.GetHashCode());
			_reviveEffect = null;
		}
	}
}
