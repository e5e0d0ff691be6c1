/*
 * Casts a close strike: Enter applies the shared critical and invincibility setup and plays a
 * level-keyed effect on the owner. Each Attack event of the animation applies damaged copies of
 * the skill's buffs just ahead of the owner. Leave detaches the effect from the owner before
 * deleting it a second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThunderStrike : HammerlinSkillBase
{
	protected SimpleEffect _effect;

	public ThunderStrike()
	:base()
	{
		_AnimationFileName = "skill04_001";
	}

	public override void SetTableData()
	{
		base.SetTableData();
	}
	
	/// <summary>
	/// Registers one shared combat asset for the current effect level; other levels register
	/// nothing.
	/// </summary>
	public override void PrepareAssets()
	{
		switch(_effectLevel)
		{
			case 1:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550084);
				}
				break;
			case 2:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550066);
				}
				break;
			case 3:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550050);
				}
				break;
			case 4:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550023);
				}
				break;
		}
	}
	
	public override void PreLoadEffects()
	{
		SimpleEffect effect = null;
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill4"+_effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform, null);
		if(effect!=null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		}
	}

	public override void Enter()
	{
		//크리티컬 체크
		GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, 1);

		//無敵設定
		float invincibleTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
		if(invincibleTime > 0.0f)
		{
			float atkspeed = _hammerlinRoot._AtkSpeed;
			if(atkspeed > 1.0f)
			{
				invincibleTime /= atkspeed;
			}
			_hammerlinRoot.SetInvincible(invincibleTime);
		}

		_DefaultAvoidancePriority = 35; // 적들이 회피비율이 높을것 같음
		
		base.Enter();
		
		// The effect is parented to the owner while the skill runs and plays at the owner's attack
		// speed.
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill4"+_effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform, null);
		_effect.SetAnimationSpeed(_ownerRoot._AtkSpeed);
	}
	
	public override void Leave()
	{
		if(_effect != null)
		{
			// Reparented first, so during the one-second delay before deletion it sits under
			// EffectManager rather than the owner.
			_effect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 1.0f);
			_effect = null;
		}
		
		base.Leave();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool handled = false;
		
		if(evt != null)
		{
			switch(evt._commonEventType)
			{
				case CommonEventType.AnimationEvent:
				{
					AnimationEvent animEvent = evt as AnimationEvent;

					switch(animEvent._AniEventType)
					{
						case AnimationEventType.Attack:
						{
							// Every Attack event clones and damages the buffs again, so a clip
							// with several such events applies several hits.
							List<BuffEvent> buffs = GameUtil.CloneBuffList(_BuffEvents);
							SetDamageValue(buffs, 1.0f);
							// The strike point is 2.0 times 0.01, that is 0.02 units, in front of
							// the owner, aimed along the owner's forward.
							SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs,
								_ownerRoot.transform.position + _ownerRoot.transform.forward*2.0f*0.01f, _ownerRoot.transform.forward);

							handled = true;
						}
						break;
					}
				}
				break;
			}
		}
		
		if(handled == false)
		{
			return base.OnMessage(senderObj, evt);
		}
		
		return true;
	}
}
