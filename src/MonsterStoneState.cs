/*
 * Stone variant of MonsterStopState. It sets or clears the owner's Stone abnormal flag, forces a
 * 0.3 s fade-in, supplies the fade colour, and spawns a stone effect that tracks the monster's
 * spine bone or root.
 */
using UnityEngine;

public class MonsterStoneState : MonsterStopState
{
	protected float _stoneTime = 5f;

	public MonsterStoneState(MonsterRootBase owner)
		: base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		base.SetActionValue(args);
		// Set after the base call so it replaces whatever fade-in the base chose. For example, 2 s
		// of abnormal time then resets the fade with 1.7 s.
		_fadeInTime = 0.3f;
		if (GameUtil.IsMarked((int)_owner._CurrentAbnormal, (int)Constants.AbnormalType.Stone))
		{
			_owner._ColorFader.SetTime(Mathf.Max(_abnormalTime - _fadeInTime, 0f), ColorFader.FadeState.Keep, true);
		}
	}

	protected override void SetMarked(bool mark)
	{
		_owner.SetCurAbnormal(Constants.AbnormalType.Stone, mark);
	}

	protected override Color GetFadeColor()
	{
		return new Color(-0.6f, -0.6f, -0.6f);
	}

	protected override void SetAbnormalEffect()
	{
		Vector3 position = _owner.transform.position;
		// Uses the spine bone as the anchor when it exists and places the effect slightly below
		// it; otherwise it uses the monster's root.
		Transform anchor = GameUtil.FindTransformByName(_owner.transform, "Bip001 Spine");
		if (anchor != null)
		{
			_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StoneEffect), "AssetBundleCacheAutoDelete", anchor.position + new Vector3(0f, -0.0045f, 0f));
		}
		else
		{
			_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StoneEffect), "AssetBundleCacheAutoDelete", position);
			anchor = _owner.transform;
		}
		// Reuses or adds a TraceObject and stores the current effect-to-anchor offset so the
		// effect follows the anchor.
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
