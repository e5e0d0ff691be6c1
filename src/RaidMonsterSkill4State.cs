using UnityEngine;

/// <summary>
/// Fourth skill of a raid boss: faces the target, plays the boss's skill-4 clip and hands out the
/// skill's buffs on its attack events.
/// </summary>
public class RaidMonsterSkill4State : RaidMonsterSkillStateBase
{
	public RaidMonsterSkill4State(MonsterRootBase owner) : base(owner)
	{
		_skillNum = 4;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (evt != null && evt._commonEventType == CommonEventType.AnimationEvent)
		{
			AnimationEvent aniEvent = evt as AnimationEvent;
			if (aniEvent._AniEventType == AnimationEventType.Attack && _BuffEvents != null)
			{
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(GameUtil.CloneBuffList(_BuffEvents));
				return true;
			}
		}
		return base.OnMessage(senderObj, evt);
	}
}
