/*
 * Grants stacking attack-speed and attack buffs when triggered, and shows an aura that changes
 * once both stacks are full. Active clones the buff list and gives the first two buffs a merge
 * overlap capped at buff1_formula, with Leave attached only to the first. It then flashes a
 * half-second effect on the owner, distributes the buffs and chooses the aura. A normal aura shows
 * while either stack is below max and is swapped for a max aura once both are at max. Leave
 * removes whichever auras exist.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

namespace P2PAutoInvoke
{
	// 페가서스 - 질주
	public class P2PPegasus : P2PInvokePassive
	{
		float _buffTime;
		float _buffMaxValue;
		
		SimpleEffect _normalEffect;
		SimpleEffect _maxEffect;

		/// <summary>
		/// The created flags, not the effect fields, decide whether Active creates an aura again.
		/// Leave resets the flags without nulling the fields.
		/// </summary>
		bool _isCreatedNormalEffect;
		bool _isCreatedMaxEffect;
		
		public P2PPegasus(ObjectBase owner, int code, int id)
			: base(owner, code, id)
		{
			_buffTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff1_time");
			_buffMaxValue = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff1_formula");

			// 이펙트 먼저 로드
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Passive_Pegasus_fooldProc1_Effect);
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Passive_Pegasus_fooldProc1_Effect1);
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Passive_Pegasus_fooldProc1_Effect2);
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Generic_Sound2);
		}

		public override void Active(params object[] args)
		{
			Actor actor = _Owner as Actor;

			if(null == actor)
			{
				Debug.LogError("actor is null");

				return;
			}

			List<BuffEvent> buffs = GameUtil.CloneBuffList(_buffEvents);
			_Owner.SetSendBuffEvents(buffs);
			SetBuffEvents(buffs);
            
			// Index 0 is treated as attack speed and index 1 as attack. A list with a single buff
			// gets only the attack-speed rule.
			if (buffs != null)
			{
			    if (0 < buffs.Count)
				{
				    // 공격 속도 증가는 최대까지 처리해준다.
				    buffs[0]._BuffOverlap = new BuffOverlap(BuffOverlapType.Merge, BuffOverlapKey.Passive_PegasusAttackSpeedUp, _buffMaxValue, Leave);   
				}

			    if (1 < buffs.Count)
				{
				    // 공격력 증가는 최대까지 처리해준다.
				    buffs[1]._BuffOverlap = new BuffOverlap(BuffOverlapType.Merge, BuffOverlapKey.Passive_PegasusAttackUp, _buffMaxValue);
				}

			}

			// 영혼을 충족하여 버프시전 임시 이펙트
			SimpleEffect completeEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect((int)AssetInfo.Passive_Pegasus_fooldProc1_Effect, "AssetBundleCacheAutoDelete", _Owner.transform);				
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(completeEffect.GetHashCode(), 0.5f);

			// Buffs are distributed before the max check so the check sees the stacks this call
			// just added.
			SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);
			
			// 이펙트 생성 및 삭제
			if(actor.IsBuffOverlapMaxCount(BuffOverlapKey.Passive_PegasusAttackSpeedUp) && actor.IsBuffOverlapMaxCount(BuffOverlapKey.Passive_PegasusAttackUp))
			{
				// 둘 다 맥스라면
				if (_isCreatedNormalEffect && null != _normalEffect)
				{					
					SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_normalEffect.GetHashCode());
					_isCreatedNormalEffect = false;
				}
				
				// On a first trigger below max, the normal aura is created. A later trigger with
				// both stacks full deletes it and creates the max aura once. Further triggers
				// change nothing until Leave runs.
				if (!_isCreatedMaxEffect)
				{
					_maxEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect((int)AssetInfo.Passive_Pegasus_fooldProc1_Effect2, "AssetBundleCacheAutoDelete", _Owner.transform);
					_isCreatedMaxEffect = true;
				}
			}
			else
			{
				// 1개라도 맥스가 아니라면
				if (!_isCreatedNormalEffect)
				{
					_normalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect((int)AssetInfo.Passive_Pegasus_fooldProc1_Effect1, "AssetBundleCacheAutoDelete", _Owner.transform);
					_isCreatedNormalEffect = true;
				}
			}

			SingletonGameObjectBase<SoundManager>.Instance.Play((int)AssetInfo.Generic_Sound2, 1.0f, false);
		}

		/// <summary>
		/// Runs through the attack-speed overlap callback. It deletes both auras and clears the
		/// flags so the next trigger starts again from the normal aura.
		/// </summary>
		void Leave()
		{			
			if (null != _maxEffect)
			{
				// 이펙트 벗겨준다
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_maxEffect.GetHashCode());
                _isCreatedMaxEffect = false;
			}

			if(null != _normalEffect)
			{
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_normalEffect.GetHashCode());
                _isCreatedNormalEffect = false;
			}
		}
	}
}
