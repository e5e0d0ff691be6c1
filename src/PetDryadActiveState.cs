/*
 * Runs the dryad's active skill. Enter plays the skill1 clip once and spawns the skill effect at
 * the summoner, then reparents it under the effect manager's transform. An Attack event with key
 * index 1 sends the first skill's buffs from the summoner, with single-target buffs aimed at the
 * summoner, and the second skill's buffs from the pet toward the summoner. Key index 0 is consumed
 * with no effect. Leave deletes the spawned effect.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class PetDryadActiveState : PetActiveState 
{
	// 실행 이펙트.
	protected SimpleEffect _startEffect = null;
	
	public PetDryadActiveState(PetBase owner) : base(owner)
	{
	}	
	
	public override void Enter()
	{
		base.Enter();

		// 이펙트 처리.
		AttachEffects();

		_owner._AnimationController.Play("skill1", WrapMode.Once, false);
	}

	/// <summary>
	/// 이펙트 처리.
	/// </summary>
	private void AttachEffects()
	{
		if (null != _owner._Summoner)
		{
			_startEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("skill"), "AssetBundleCacheNoDelete", _owner._Summoner.transform);
			if (null != _startEffect)
			{
				_startEffect.SetParent(EffectManager.Instance.transform);
			}
		}
	}

	/// <summary>
	/// 이펙트 제거.
	/// </summary>
	private void DeleteEffects()
	{
		if (null != _startEffect)
		{
			EffectManager.Instance.DeleteEffect(_startEffect.GetHashCode());
			_startEffect = null;
		}
	}
	
	public override void Leave()
	{
		base.Leave();

		// 이펙트 제거.
		DeleteEffects();
	}
	
	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool ret = false;
		
		switch (evt._commonEventType) 
		{
			case CommonEventType.AnimationEvent:		// 에니메이션 관련 이벤트.
			{
				AnimationEvent aniEvt = evt as AnimationEvent;
				
				switch (aniEvt._AniEventType) 
				{
					case AnimationEventType.Attack:
					{
						if(null == _owner._Summoner || _owner._Summoner._IsDie)			//	AlreadyDead 처리.
						{
							return true;
						}

						// Key index 0 is swallowed here, so the base state never sees it.
						if(aniEvt._KeyIndex == 0) 
						{
							ret = true;
						}
						else if(aniEvt._KeyIndex == 1)
						{
							// The buffs are fetched fresh on every key-1 event instead of being
							// cloned from a cached list.
							List<BuffEvent> spawnBuffs = GameUtil.GetBuffs(_owner.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), _owner._Summoner);

							// 바뀐 내용으로 처리.
							if(null != spawnBuffs)
							{
								for(int i = 0; i < spawnBuffs.Count; ++i)
								{
									// Only buffs aimed at a single target are pointed at the
									// summoner; the others keep their own targeting.
									if(spawnBuffs[i]._TargetType == BuffTargrtType.Target)
									{
										spawnBuffs[i]._Target = _owner._Summoner;
									}
								}
							}

							_owner.SetSendBuffEvents(spawnBuffs);
							ObjectManager.Instance.AutoDistributionBuffs(spawnBuffs);

							List<BuffEvent> curePetBuffs = GameUtil.GetBuffs(_owner.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_2), _owner, _owner._Summoner);
							_owner.SetSendBuffEvents(curePetBuffs);
							ObjectManager.Instance.AutoDistributionBuffs(curePetBuffs);

							ret = true;
						}
					}
					break;
				}

				break;
			}
		}
		
		if(ret)
		{
			return true;
		}
		
		// Key indexes other than 0 and 1, and all other events, fall through to the base state.
		return base.OnMessage(senderObj, evt);
	}
}
