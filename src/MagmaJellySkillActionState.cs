/*
 * Runs the jelly's first skill. It creates effect "1" on the owner when the skill animation
 * starts, and in Leave deletes it before stopping movement.
 */
using UnityEngine;
using Constants;

public class MagmaJellySkillActionState : MonsterSkillStateBase
{
	protected SimpleEffect _effect;

	public MagmaJellySkillActionState(MonsterRootBase owner): base(owner)
	{
	}
		
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1"),"AssetBundleCacheAutoDelete", _owner.transform, null);
	}
	
	public override void Leave()
	{
		base.Leave();

		// The field is nulled after deletion, so a second Leave does not delete again by a stale
		// hash.
		if (_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}

		_owner._MoveController.Stop();
	}
}
