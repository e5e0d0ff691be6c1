/*
 * A skill that plays one animation with an effect. On each Attack animation event, it sends a
 * fresh copy of the skill's buffs from just behind the owner, in the owner's facing direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class FiregolemSkillAction3State : MonsterSkillStateBase
{
	protected SimpleEffect _attackEffect;

	public FiregolemSkillAction3State(MonsterRootBase owner)
		: base(owner)
	{ }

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

		// The effect is kept in a field so Leave can delete it.
		_attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_03"), "AssetBundleCacheAutoDelete", _owner.transform);
	}

	public override void Leave()
	{
		base.Leave();

		_owner._NavAgentController.Stop();

		if (_attackEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
			_attackEffect = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		var success = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				{
					var animEvt = evt as AnimationEvent;

					switch (animEvt._AniEventType)
					{
						case AnimationEventType.Attack:
							{
								// Cloning gives each hit its own buff list; the origin sits 0.005
								// behind the owner along its forward axis.
								List<BuffEvent> buffEvent = GameUtil.CloneBuffList(_BuffEvents);
								_owner.SetSendBuffEvents(buffEvent);

								Vector3 pos = _owner.transform.position - (_owner.transform.forward * 0.005f);
								SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvent, pos, _owner.transform.forward);

								success = true;
							}
							break;
					}
				}
				break;
		}

		if (success)
			return true;

		// Events not handled here go to the base handler.
		return base.OnMessage(senderObj, evt);
	}
}
