/*
 * Frozen variant of MonsterStopState, overriding its hooks. It sets or clears the owner's Frozen
 * abnormal flag, supplies the fade colour, and spawns a frozen effect that tracks the monster's
 * spine bone or root.
 */
using UnityEngine;

public class MonsterFrozenState : MonsterStopState
{
	public MonsterFrozenState(MonsterRootBase owner)
		: base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		base.SetActionValue(args);
		// If the monster is already frozen, the colour fade is reset to Keep for the abnormal time
		// minus the fade-in, clamped at zero. For example, 3 s of abnormal time with a 0.5 s
		// fade-in gives 2.5 s.
		if (GameUtil.IsMarked((int)_owner._CurrentAbnormal, (int)Constants.AbnormalType.Frozen))
		{
			_owner._ColorFader.SetTime(Mathf.Max(_abnormalTime - _fadeInTime, 0f), ColorFader.FadeState.Keep, true);
		}
	}

	protected override void SetMarked(bool mark)
	{
		_owner.SetCurAbnormal(Constants.AbnormalType.Frozen, mark);
	}

	protected override Color GetFadeColor()
	{
		return new Color(-1f, -1f, 0f);
	}

	protected override void SetAbnormalEffect()
	{
		Vector3 position = _owner.transform.position;
		// Uses the spine bone as the anchor when it exists and spawns the effect slightly below
		// it; otherwise the effect spawns at the monster's position and the root becomes the
		// anchor.
		Transform anchor = GameUtil.FindTransformByName(_owner.transform, "Bip001 Spine");
		if (anchor != null)
		{
			_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FrozenEffect), "AssetBundleCacheAutoDelete", anchor.position + new Vector3(0f, -0.0045f, 0f));
		}
		else
		{
			_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FrozenEffect), "AssetBundleCacheAutoDelete", position);
			anchor = _owner.transform;
		}
		// Reuses or adds a TraceObject and records the effect's current offset from the anchor, so
		// the effect keeps that offset as the anchor moves.
		TraceObject traceObject = _abnormalEffect._RootObject.GetComponent<TraceObject>();
		if (traceObject == null)
		{
			traceObject = _abnormalEffect._RootObject.AddComponent<TraceObject>();
		}
		if (traceObject != null)
		{
			traceObject.SetOffset(anchor, _abnormalEffect.transform.position - anchor.position);
		}
	}
}
