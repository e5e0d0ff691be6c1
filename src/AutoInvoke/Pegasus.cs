/*
 * Stacks two buffs on the owner each time the passive fires and shows an aura that reflects the
 * stack level. Active clones the configured buffs and marks the first as a merging overlap keyed
 * to attack speed and the second keyed to attack. Both overlaps are capped at the table value, and
 * the buffs are then distributed. While either stack is below its cap a normal aura is kept; once
 * both are capped, the normal aura is swapped for a max aura. Flags stop repeated activations from
 * creating duplicate auras. Leave, which is handed to the first overlap, deletes both auras and
 * clears the flags.
 */
using OBTARIX;
using AutoInvoke;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AutoInvoke
{
    public class Pegasus : InvokePassive
    {
        private int _buffCode; // 강화 버프 코드
        private float _buffTime; // 버프 지속 시간
        /// <summary>
        /// Filled from buff1_formula and used as the stack cap for both overlaps.
        /// </summary>
        private float _buffMaxValue; // 버프 중첩 최대치
        private SimpleEffect _normalEffect;
        private SimpleEffect _maxEffect;
        /// <summary>
        /// These flags, not the effect references, decide whether an aura must be created, so they
        /// must be cleared whenever that aura is deleted.
        /// </summary>
        private bool _isCreatedNormalEffect = false;
        private bool _isCreatedMaxEffect = false;

        public Pegasus(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            _buffCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "buff1_code");
            _buffTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "buff1_time");
            _buffMaxValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "buff1_formula");

            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(567953);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(567954);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(567955);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(456001);
        }

        public override void Active(params object[] args)
        {
            // Guards the args array itself before reading args[0].
            if (args == null || args.Length <= 0)
                return;

            List<ObjectBase> targetList = args[0] as List<ObjectBase>;
            if (null == targetList)
                return;

            if (targetList.Count == 0)
                return;

            // The overlap checks below need an Actor. A non-Actor owner logs an error and stops
            // before anything is sent.
            Actor targetOwner = _Owner as Actor;
            if (targetOwner == null)
            {
                Debug.LogError("actor is null");
                return;
            }

            // 패시브 발동 메시지
            #region net
            NetProxy.PlayerProxy.InvokePassive(_Owner as Player, P2PAutoInvoke.Key.AttackSpeedUp, _Code, GameUtil.GetUniqueCodeList(targetList));
            #endregion

            // 버프를 부여
            List<BuffEvent> buffs = GameUtil.CloneBuffList(_buffEvents);

            _Owner.SetSendBuffEvents(buffs);

            SetBuffEvents(buffs);


            // 버프 중첩 설정
            if (buffs != null)
            {
                // Overlaps are set only on buffs that exist: the first gets the attack-speed key
                // and the Leave callback, the second the attack key.
                if (0 < buffs.Count)
                    buffs[0]._BuffOverlap = new BuffOverlap(BuffOverlapType.Merge, BuffOverlapKey.Passive_PegasusAttackSpeedUp, _buffMaxValue, Leave);

                if (1 < buffs.Count)
                    buffs[1]._BuffOverlap = new BuffOverlap(BuffOverlapType.Merge, BuffOverlapKey.Passive_PegasusAttackUp, _buffMaxValue);
            }

            // A short activation effect on the owner, scheduled for deletion after 0.5 seconds.
            SimpleEffect sede2 = OBTARIX.SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(567953, "AssetBundleCacheAutoDelete", _Owner.transform);
            OBTARIX.SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(sede2.GetHashCode(), 0.5f);

            OBTARIX.SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);

            // Checked after the buffs are distributed; both keys must be at their maximum count
            // for the max aura to appear.
            if (targetOwner.IsBuffOverlapMaxCount(BuffOverlapKey.Passive_PegasusAttackSpeedUp)
                && targetOwner.IsBuffOverlapMaxCount(BuffOverlapKey.Passive_PegasusAttackUp))
            {
                // The normal aura is deleted immediately and its flag cleared, so it can be
                // created again on a later activation.
                if (_isCreatedNormalEffect && _normalEffect != null)
                {
                    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_normalEffect.GetHashCode(), 0);
                    _isCreatedNormalEffect = false;
                }

                if (!_isCreatedMaxEffect)
                {
                    _maxEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(567955, "AssetBundleCacheAutoDelete", _Owner.transform);
                    _isCreatedMaxEffect = true;
                }
            }
            else
            {
                if (!_isCreatedNormalEffect)
                {
                    _normalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(567954, "AssetBundleCacheAutoDelete", _Owner.transform);
                    _isCreatedNormalEffect = true;
                }
            }

            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(456001, 1.0f);
        }

        /// <summary>
        /// Deletes whichever auras are still referenced and clears their flags, so the next
        /// activation creates them again.
        /// </summary>
        private void Leave()
        {
            if (_maxEffect != null)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_maxEffect.GetHashCode(), 0);
                _isCreatedMaxEffect = false;
            }

            if (_normalEffect != null)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_normalEffect.GetHashCode(), 0);
                _isCreatedNormalEffect = false;
            }
        }
    }
}
