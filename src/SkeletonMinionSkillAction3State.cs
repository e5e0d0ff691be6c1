/*
 * Skeleton minion skill slot 3. It plays the base skill start and, on each start, attaches an
 * atk03 effect to the owner, which Leave deletes. Its clip name comes from the owner's mapping for
 * skill 3.
 */
using UnityEngine;

public class SkeletonMinionSkillAction3State : MonsterSkillStateBase
{
	protected SimpleEffect _effect = null;

	public SkeletonMinionSkillAction3State(MonsterRootBase owner)
		: base(owner)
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

		_effect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk03"), "AssetBundleCacheAutoDelete", _owner.transform, null);
	}

	public override void Leave()
	{
		base.Leave();
		_owner._NavAgentController.Stop(false);
		// The effect reference is cleared after deletion so a later Leave does not delete it
		// twice.
		if (_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
			_effect = null;
		}
	}
}
