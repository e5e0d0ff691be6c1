/*
 * Gives the owning player two rounds of buffs on activation. The first round is the passive's own
 * buffs. The second is shield buffs loaded from the skill code 100 above this one and aimed
 * explicitly at the player. After both rounds, the shield buff found on the player gets its
 * crowd-control immunity count from that higher code's buff2_value. A short effect is shown on the
 * player, and nothing happens while the player is dead.
 */
using OBTARIX;
using AutoInvoke;
using Proj;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AutoInvoke
{
    public class Shield : InvokePassive
    {
        protected List<BuffEvent> _shieldBuffEvents;

        private Player _ownerPlayer;
        private Int32 nextComboSkillCode = 0;

        public Shield(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550129);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(567883);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(567884);

            // A passive with code 2005, for example, loads its shield buffs and immunity count
            // from code 2105.
            nextComboSkillCode = code + 100;

            _shieldBuffEvents = GameUtil.GetBuffs(nextComboSkillCode, _Owner);

            _ownerPlayer = _Owner as Player;
            // This is only logged. Active uses _ownerPlayer without a check, so the owner must be
            // a Player.
            if (_ownerPlayer == null)
                Debug.LogError("_ownerPlayer is null");

        }

        public override void Active(params object[] args)
        {
            if (_ownerPlayer._IsDie)
                return;

            // 패시브 발동 메시지
            #region net
            NetProxy.PlayerProxy.InvokePassive(_ownerPlayer, P2PAutoInvoke.Key.Shield, _Code, null);
            #endregion

            SimpleEffect sede1 = OBTARIX.SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(567883, "AssetBundleCacheAutoDelete", _ownerPlayer.transform);
            OBTARIX.SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(sede1.GetHashCode(), 1.2f);

            List<BuffEvent> buffs = null;
            buffs = GameUtil.CloneBuffList(_buffEvents);

            _ownerPlayer.SetSendBuffEvents(buffs);

            SetBuffEvents(buffs);

            OBTARIX.SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);

            // The second round repeats the send-and-distribute steps with a fresh copy of the
            // shield buffs, each retargeted to the player.
            buffs = GameUtil.CloneBuffList(_shieldBuffEvents);

            for (int i = 0; i < buffs.Count; ++i)
            {
                buffs[i]._TargetType = BuffTargrtType.Target;
                buffs[i]._Target = _ownerPlayer;
            }

            _ownerPlayer.SetSendBuffEvents(buffs);

            SetBuffEvents(buffs);

            OBTARIX.SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);


            // Looked up after distribution, so the immunity count is set only if the shield buff
            // is on the player at that point.
            InvokeShieldBuff buff = _ownerPlayer.GetBuff(BuffGroupCode.InvokeShiled) as InvokeShieldBuff;
            if (buff != null)
                buff.SetCCImmuneCount((int)(float)OBTARIX.SingletonGameObjectBase<DataTable>.Instance.GetData(nextComboSkillCode, "buff2_value"));

            _CurCoolTime = _coolTime;
        }
    }
}
