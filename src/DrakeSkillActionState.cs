/*
 * Drake's first skill: MonsterSkillStateBase runs the attack itself, and this class only spawns
 * the "tooth" particle on the owner's transform when that animation event arrives. All other
 * events go to the base.
 */
using System;
using UnityEngine;
using Constants;

public class DrakeSkillActionState : MonsterSkillStateBase
{
	public DrakeSkillActionState(MonsterRootBase owner) : base(owner)
	{

	}

	public override string GetSkillAnimationName()
	{
		// Slot 1 maps to _atk01 through Drake.GetSkillAnimationName.
		return _owner.GetSkillAnimationName(1);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isProcessed = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			{
				AnimationEvent animEvent = evt as AnimationEvent;
				switch (animEvent._AniEventType)
				{
				case AnimationEventType.SpawnParticle:
					{
						switch (animEvent._KeyName)
						{
							case "tooth":
								{
									SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
									isProcessed = true;
								}
								break;
						}
					}
					break;
				}
			}
			break;
		}

		if (isProcessed)
			return true;

		return base.OnMessage(senderObj, evt);
	}

	// 그외 공격 상태는 자동으로 처리되니 자신만의 독특한 처리만 하시면 됩니다.
}
