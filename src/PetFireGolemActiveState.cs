/*
 * Runs the fire golem's active skill. Enter turns the pet toward a point just ahead of the
 * summoner, plays skill1 once, spawns the "effect" and "atk" effects on the pet, and caches the
 * second skill's buffs on the first entry. An Attack event with key index 1 sends a clone of the
 * first skill's buffs, and key index 2 a clone of the second's; the camera shakes when anything is
 * hit. Leave deletes both effects.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class PetFireGolemActiveState : PetActiveState 
{
	protected SimpleEffect _effect = null;
	protected SimpleEffect _atkEffect = null;              // FireGolem 테이블 이펙트 키 (임시) 

	protected List<BuffEvent> _secondBuffEvents;

	public PetFireGolemActiveState(PetBase owner) : base(owner)
	{
		_isRevive = false;
	}	
	
	public override void Enter()
	{
		base.Enter();

		// Without a summoner the pet keeps its facing.
		if (_owner._Summoner != null)
		{
			_owner.transform.LookAt(_owner._Summoner.transform.position + _owner._Summoner.transform.forward * 0.01f);
		}

		_owner._AnimationController.Play("skill1", WrapMode.Once, false);
		_effect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("effect"), "AssetBundleCacheNoDelete", _owner.transform);
		_atkEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk"), "AssetBundleCacheNoDelete", _owner.transform);

		if(_secondBuffEvents == null)
		{
			// Fetched only once per state instance, so later entries reuse the same list, and each
			// Attack sends a clone of it.
			_secondBuffEvents = GameUtil.GetBuffs(_owner.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_2), _owner);
		}
	}

	public override void Leave()
	{
		base.Leave();

		if(_effect != null)
		{
			EffectManager.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}

		if(_atkEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_atkEffect.GetHashCode());
			_atkEffect = null;
		}
	}
	
	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool ret = false;
		
		switch (evt._commonEventType) 
		{
			case CommonEventType.AnimationEvent:		// 에니메이션 관련 이벤트.
				AnimationEvent aniEvt = evt as AnimationEvent;
				
				switch (aniEvt._AniEventType) 
				{
					case AnimationEventType.Attack:
					{
						if(null == _owner._Summoner || _owner._Summoner._IsDie)	//	AlreadyDead 처리.
						{
							// A missing or dead summoner consumes the event without any hits.
							return true;
						}

						List<BuffEvent> list = null;

						if(aniEvt._KeyIndex == 1)
						{
							list = GameUtil.CloneBuffList(_BuffEvents);
						}
						else if(aniEvt._KeyIndex == 2)
						{
							list = GameUtil.CloneBuffList(_secondBuffEvents);
						}

						_owner.SetSendBuffEvents(list);
						
						List<ObjectBase> hitList = ObjectManager.Instance.AutoDistributionBuffs(list);
						// The camera shakes only when at least one object was hit.
						if (hitList.Count > 0)
						{
							ShakeCamera(true);
						}

						ret = true;
					}
					break;
				}
				break;
		}
		
		if (ret)
		{
			return ret;
		}
		
		return base.OnMessage(senderObj, evt);
	}
}
