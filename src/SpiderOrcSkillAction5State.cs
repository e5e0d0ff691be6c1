/*
 * Skill 5: starting the animation reads the base skill code from the data table, plays skill clip
 * 5 and attaches hand and smog effects. Attack animation events become buffs: key index 0 uses the
 * base code and any other index uses the code plus one. Leave stops the nav agent and deletes both
 * effects.
 */
using UnityEngine;

public class SpiderOrcSkillAction5State : MonsterSkillStateBase
{
	protected SimpleEffect _handEffect;
	protected SimpleEffect _smogEffect;
	private int _skillCode;

	public SpiderOrcSkillAction5State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(5);
	}

	public override void Enter()
	{
		base.Enter();
	}
    
	public override void StartSkillAnimation()
	{
		// _skillCode is set here, not in Enter, so an Attack event handled before this runs uses
		// codes 0 and 1.
		_skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill5_code");
		_owner._AnimationController.Play(GetSkillAnimationName(), WrapMode.Once);

		_handEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack5_hand"), "AssetBundleCacheAutoDelete", _owner.transform, null);
		_smogEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack5_smog"), "AssetBundleCacheAutoDelete", _owner.transform, null);
	}

	public override void Leave()
	{
		base.Leave();

		_owner._NavAgentController.Stop();

        if (_handEffect != null)
        {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_handEffect.GetHashCode(), 0f);
			_handEffect = null;
        }
        
        if (_smogEffect != null)
        {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_smogEffect.GetHashCode(), 0f);
			_smogEffect = null;
        }
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool retValue = false;
		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				{
					AnimationEvent animationEvent = evt as AnimationEvent;
					switch (animationEvent._AniEventType)
					{
						case AnimationEventType.Attack:
							{
								int skillCode = 0;
								// Example: with a base code of 5000, key index 0 gives 5000 and
								// index 1 or 2 gives 5001.
								if (animationEvent._KeyIndex == 0)
									skillCode = _skillCode;
								else
									skillCode = _skillCode + 1;

								var buffList = GameUtil.GetBuffs(skillCode, _owner, null);

								// A null buff list sends nothing, but the event is still marked
								// handled.
								if (buffList != null)
								{
									_owner.SetSendBuffEvents(buffList);
									SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffList);
								}
                            	retValue = true;
								break;
							}
						default:
							break;
					}
					break;
				}
			case CommonEventType.MoveEvent:
				// Move events fall through to the base handler.
				break;
		}

		if (retValue)
			return true;
		return base.OnMessage(senderObj, evt);
	}
}
