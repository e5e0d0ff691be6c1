/*
 * Runs the shaman's skill 1: the base skill start runs, then the effect registered under the name
 * "1" is attached to the owner and removed again in Leave.
 */
using UnityEngine;

public class BlackOrcShamanSkillActionState : MonsterSkillStateBase
{
	protected SimpleEffect	_effect					= null;

	public BlackOrcShamanSkillActionState(MonsterRootBase owner) : base(owner)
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

		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1"), "AssetBundleCacheAutoDelete", _owner.transform);
	}

	public override void Leave()
	{
		base.Leave();

		if (_effect != null)
		{
			// Deleted by its hash code key and cleared so a repeated Leave does nothing.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _effect.GetHashCode() );
			_effect				= null;
		}
	}
}
