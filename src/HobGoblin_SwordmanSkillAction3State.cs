/*
 * Wraps the base skill flow for skill 3. The effect key is looked up by the owner under "atk03",
 * and the effect lives until Leave. Each Attack animation event hands a buff list to the owner and
 * to ObjectManager, and the base handler is then skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;
using Constants;

/// <summary>
/// Skill 3: spawns the atk03 effect on the owner and sends buffs when an attack animation
/// event arrives.
/// </summary>
public class HobGoblin_SwordmanSkillAction3State : MonsterSkillStateBase
{
	protected SimpleEffect _attackEffect;

	public HobGoblin_SwordmanSkillAction3State(MonsterRootBase owner) : base(owner){}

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
		int effectPathKey = _owner.GetEffectPathKey("atk03");
        _attackEffect = EffectManager.Instance.CreateEffect(effectPathKey, Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform, null);
    }

    public override void Leave()
    {
        base.Leave();
        _owner._NavAgentController.Stop();
		// After deletion by hash code the field is nulled, so a later Leave does not delete again.
		if (_attackEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_attackEffect.GetHashCode());
			_attackEffect = null;
		}
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool processed = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			switch (aniEvent._AniEventType)
			{
			case AnimationEventType.Attack:
				// A new list from CloneBuffList of _BuffEvents is built on every Attack event; the
				// owner records it and ObjectManager distributes it.
				List<BuffEvent> buffEventList = GameUtil.CloneBuffList(_BuffEvents);
				_owner.SetSendBuffEvents(buffEventList);
                ObjectManager.Instance.AutoDistributionBuffs(buffEventList);
				// Setting processed makes the method return true here, so the base handler never
				// sees Attack events.
				processed = true;
				break;
			}
			break;
		}
		if (processed == true)
			return processed;

		return base.OnMessage(senderObj, evt);
	}
}
