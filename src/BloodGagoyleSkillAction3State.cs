/*
 * Drives skill 3: starting its animation spawns an attack effect on the monster and a link effect
 * on the "Bip001 Spine1" bone, and Leave deletes both. Attack events are left to the base handler.
 */
using UnityEngine;

public class BloodGagoyleSkillAction3State : MonsterSkillStateBase
{
	protected SimpleEffect _atkEffect;
	protected SimpleEffect _atkLinkEffect;
	protected Transform _spine;

	public BloodGagoyleSkillAction3State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(3);
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		// The bone lookup runs once per state instance and is reused on later casts.
		if (_spine == null)
		{
			_spine = GameUtil.FindTransformByName(_owner.transform, "Bip001 Spine1");
		}

		_atkEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("atk03"), "AssetBundleCacheAutoDelete", _owner.transform);

		_atkLinkEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("atk03_link"), "AssetBundleCacheAutoDelete", _spine);
	}

	public override void Leave()
	{
		base.Leave();

		_owner._NavAgentController.Stop(false);

		if (_atkEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_atkEffect.GetHashCode());
			_atkEffect = null;
		}

		if (_atkLinkEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_atkLinkEffect.GetHashCode());
			_atkLinkEffect = null;
		}
	}
}
