/*
 * Frozen variant of the AI stop state. It reuses the stop state's flow and supplies the
 * frozen-specific parts: the abnormal flag set on the owner, the fade color, and a frozen effect
 * that is spawned on the character's spine bone, or on its root, and made to follow that anchor
 * through a TraceObject. SetActionValue runs the base setup first. Then, only if the owner is
 * already marked frozen, it passes the color fader a hold time.
 */
using UnityEngine;

public class AIPlayerFrozenState : AIPlayerStopState
{
	//====================================================================================================
	// constructor
	//====================================================================================================
	public AIPlayerFrozenState(Player owner)
		: base(owner)
	{
	}
	//====================================================================================================
	// Public Methods
	//====================================================================================================
	public override void SetActionValue(params object[] args)
	{
		base.SetActionValue(args);

		if (GameUtil.IsMarked((int)_owner._CurrentAbnormal, (int)Constants.AbnormalType.Frozen))
		{
			// The hold time is the inherited abnormal duration minus the fade-in time, floored at
			// zero. For example, 3 and 0.5 give 2.5, and 0.5 and 1 give 0.
			_owner._ColorFader.SetTime( Mathf.Max( _abnormalTime - _fadeInTime, 0), ColorFader.FadeState.Keep, true);
		}
	}
	//====================================================================================================
	// Protected Methods
	//====================================================================================================
	protected override void SetMarked(bool mark)
	{
		// The base state calls this to set or clear the Frozen bit in the owner's current abnormal
		// flags.
		_owner.SetCurAbnormal(Constants.AbnormalType.Frozen, mark);
	}
	//====================================================================================================
	protected override Color GetFadeColor()
	{
		return new Color(-1f,-1f,0);
	}
	//====================================================================================================
	protected override void SetAbnormalEffect()
	{
		// The effect anchors to the spine bone when it exists, spawned slightly below the bone.
		// Otherwise it spawns at the owner's position and the owner's transform becomes the
		// anchor.
		Transform transEffectTarget = GameUtil.FindTransformByName(_owner.transform, "Bip001 Spine");
		if( transEffectTarget != null)
		{
			_abnormalEffect	= 
				SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( 
					Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FrozenEffect)
					, "AssetBundleCacheAutoDelete", transEffectTarget.position + new Vector3(0,-0.0045f,0));
		}
		else
		{
			_abnormalEffect	= 
				SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( 
					Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FrozenEffect)
					, "AssetBundleCacheAutoDelete", _owner.transform.position);
			
			transEffectTarget = _owner.transform;
		}
		
		// A TraceObject is reused if the effect root already has one, and added otherwise. Its
		// offset is the effect's spawn position minus the anchor position, so the effect keeps
		// that displacement while following the anchor.
		TraceObject to = _abnormalEffect._RootObject.GetComponent<TraceObject>();
		if (to == null)
		{
			to = _abnormalEffect._RootObject.AddComponent<TraceObject>();
		}
		
		if (to != null)
		{
			to.SetOffset(transEffectTarget, _abnormalEffect.transform.position - transEffectTarget.position, null);
		}

	}
}
