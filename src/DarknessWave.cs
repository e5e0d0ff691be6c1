/*
 * Plays a one-shot dark burst skill. PrepareAssets registers the effect assets for the current
 * _effectLevel, and PreLoadEffects loads them. Enter plays a hand effect and a detached explosion
 * effect, and may make the wizard invincible for a time read from the table. Damage is not dealt
 * on entry. It is dealt when the animation sends an Attack event to OnMessage, which gives the
 * skill's buffs to ObjectManager to distribute. Events this class does not consume fall through to
 * the base skill.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class DarknessWave : WizardSkillBase
{
	public DarknessWave()
	{
		_AnimationFileName = "skill01_001";
	}

	public override void PrepareAssets()
	{
		// Each level from 1 to 4 registers its own pair of asset codes; any other level registers
		// nothing here.
		switch(_effectLevel)
		{
		case 1:
			Assets.Instance.AddSharingCombatAsset(565904);	//skill01
			Assets.Instance.AddSharingCombatAsset(565905);	//skill01_boom
			break;
		case 2:
			Assets.Instance.AddSharingCombatAsset(566000);	//skill01
			Assets.Instance.AddSharingCombatAsset(566001);	//skill01_boom
			break;
		case 3:
			Assets.Instance.AddSharingCombatAsset(566100);	//skill01
			Assets.Instance.AddSharingCombatAsset(566101);	//skill01_boom
			break;
		case 4:
			Assets.Instance.AddSharingCombatAsset(566122);	//skill01
			Assets.Instance.AddSharingCombatAsset(566123);	//skill01_boom
			break;
		}		
	}

	public override void PreLoadEffects()
	{
		SimpleEffect effect = null;

		// Each effect is created and then deleted straight away under the no-delete cache tag, so
		// its asset is loaded before the skill is cast.
		effect = EffectManager.Instance.CreateEffect(GetSkillEffectPath("skill01"), "AssetBundleCacheNoDelete");
		if(effect != null)
		{
			EffectManager.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		}

		effect = EffectManager.Instance.CreateEffect(GetSkillEffectPath("skill01_boom"), "AssetBundleCacheNoDelete");
		if(effect != null)
		{
			EffectManager.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);	
		}
	}

	public override void Enter()
	{
		// The critical check runs before base.Enter and before any Attack event can arrive.
		GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode);

		base.Enter();

		float effectLifeTime = 0;
		// 손 이펙트
		SimpleEffect handEffect = EffectManager.Instance.CreateEffect(GetSkillEffectPath("skill01"), "AssetBundleCacheNoDelete", _wizardRoot.transform);
		effectLifeTime = handEffect.Play();
		if(effectLifeTime > 0.0f)
			handEffect.SelfDestroy(effectLifeTime);

		// 폭발 이펙트
		SimpleEffect effect = EffectManager.Instance.CreateEffect(GetSkillEffectPath("skill01_boom"), "AssetBundleCacheNoDelete", _wizardRoot.transform);
		// The explosion is reparented to the effect manager so it stays where it spawned instead
		// of following the wizard.
		effect.SetParent(EffectManager.Instance.transform);
		effectLifeTime = effect.Play();
		if(effectLifeTime > 0.0f)
			effect.SelfDestroy(effectLifeTime);

		// 스킬 시전중에는 모두 무적
		float unbeatable = (float)DataTable.Instance.GetData(_MyCode, "unbeatable");
		// A table value of 0 or less skips invincibility. Above attack speed 1 the duration
		// shrinks: for example, 1.2 at speed 1.5 becomes 0.8.
		if(unbeatable > 0.0f)
		{
			if(_wizardRoot._AtkSpeed > 1.0f)
			{
				unbeatable /= _ownerRoot._AtkSpeed;
			}

			// 시전 시간 끝날때 까지
			_wizardRoot.SetInvincible(unbeatable);
		}
	}
	
	public override void Leave()
	{
		base.Leave();
	}	

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;

		if(evt != null)
		{
			switch(evt._commonEventType)
			{
			case CommonEventType.AnimationEvent:
				AnimationEvent ae = evt as AnimationEvent;
				switch(ae._AniEventType)
				{
				case AnimationEventType.SpawnEffect:
					result = true;
					break;
				// Scales the list returned by CloneBuffList by 1.0 and distributes it. The hit
				// feedback plays only when at least one object was hit.
				case AnimationEventType.Attack:
					List<BuffEvent> newBuffs = GameUtil.CloneBuffList(_BuffEvents);
					SetDamageValue(newBuffs, 1.0f);
					List<ObjectBase> hits = ObjectManager.Instance.AutoDistributionBuffs(newBuffs);
					if(hits.Count > 0)
					{
						PlayHittingSense();
					}

					result = true;
					break;
				}
				break;
			}
		}

		if(result == false)
		{
			result = base.OnMessage(senderObj, evt);
		}		

		return result;
	}
}
