/*
 * Holds two passives. On each Active, the first one clones its buff list and registers the clone
 * as both the owner's outgoing buffs and its own. It caps attack-speed stacking at the table's
 * buff1_formula value with Leave as the callback, attaches an effect to the owner once,
 * distributes the buffs and plays a sound. Leave removes that effect so a later Active recreates
 * it. The second passive shows a short effect on its owning player whenever it fires while the
 * player is alive.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

namespace P2PAutoInvoke
{
	// 워 해머 - 원심력
	public class P2PHammerlinCentrifugalForce : P2PInvokePassive
	{
		int _buffCode;
		float _buffTime;
		float _buffMaxValue;
		SimpleEffect _effect;
		HammerlinBase _ownerHammerlin;

		public P2PHammerlinCentrifugalForce(ObjectBase owner, int code, int id)
			: base(owner, code, id)
		{
			// 이펙트 먼저 로드
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Passive_SpencerCentrifugalForceProc1Effect);

			// On an unexpected owner object code this only logs an error; construction continues
			// either way.
			if (owner._ObjectCode != 300000004)
			{
				Debug.LogError("code error. owner is not hammerlin");
			}

			// All three values come from the data table row for this passive's code. buff1_formula
			// becomes the stacking maximum.
			_buffCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff1_code");
			_buffTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff1_time");
			_buffMaxValue = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff1_formula");

			_ownerHammerlin = _Owner as HammerlinBase;

			if (null == _ownerHammerlin)
			{
				Debug.LogError("_ownerHammerlin is null");
			}
		}

		public override void Active(params object[] args)
		{
			List<BuffEvent> buffs = GameUtil.CloneBuffList(_buffEvents);
			_ownerHammerlin.SetSendBuffEvents(buffs);
			SetBuffEvents(buffs);

			// The overlap rule is set before AutoDistributionBuffs so the distributed buffs carry
			// it. A null or empty clone skips it.
			if (buffs != null && 0 < buffs.Count)
			{
				// 공격속도 증가는 최대까지 따로 처리한다.
				buffs[0]._BuffOverlap = new BuffOverlap(BuffOverlapType.Merge, BuffOverlapKey.Passive_CetrifugalForceAttackSpeedUp, _buffMaxValue, Leave);
			}

			// The effect is created only while none is held, so repeated triggers keep a single
			// effect on the owner.
			if (null == _effect)
			{
				_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect((int)AssetInfo.Passive_SpencerCentrifugalForceProc1Effect, "AssetBundleCacheAutoDelete", _ownerHammerlin.transform);
			}

			SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);

			SingletonGameObjectBase<SoundManager>.Instance.Play((int)AssetInfo.Generic_Sound2, 1.0f, false);
		}

		void Leave()
		{
			// 이펙트 떼는거
			if (null != _effect)
			{
				// A delay of 0 removes the effect at once. Clearing the field lets the next Active
				// create a fresh one.
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0);
				_effect = null;
			}
		}
	}

	// 암살자 - 방패 날리기
	public class P2PShield : P2PInvokePassive
	{
		Player _ownerPlayer;

		public P2PShield(ObjectBase owner, int code, int id)
			: base(owner, code, id)
		{
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.ShieldShoot);
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Passive_Shield_fooldProc1_Effect);
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Passive_Shield_fooldProc1_Effect1);

			_ownerPlayer = _Owner as Player;

			if(null == _ownerPlayer)
			{
				Debug.LogError("ownerPlayer is null");
			}			
		}
		
		public override void Active(params object[] args)
		{
			// Active relies on the owner being a Player. A dead owner gets no effect.
			if (_ownerPlayer._IsDie)
			{
				return;
			}

			SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect((int)AssetInfo.Passive_Shield_fooldProc1_Effect, "AssetBundleCacheAutoDelete", _ownerPlayer.transform);				
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 1.2f);				
		}
	}
}
