/*
 * Applies a merging buff to the owner and keeps an effect attached to the owner while it lasts.
 * Active sends the network message and distributes a clone of the invoke buffs, whose first entry
 * merges under one overlap key with _buffMaxValue passed in. It creates the effect only when none
 * exists. Leave, passed as the overlap's callback, deletes that effect so the next Active creates
 * a new one.
 */
using OBTARIX;
using P2PAutoInvoke;
using System.Collections.Generic;
using UnityEngine;

namespace AutoInvoke
{
    public class HammerlinCentrifugalForce : InvokePassive
    {
        public const int EffectAssetPathKey = 567616;

        private int _buffCode;
        /// <summary>
        /// Exposed through GetBuffTime, read once from the data row at construction.
        /// </summary>
        private float _buffTime;
        private float _buffMaxValue;
        private SimpleEffect _effect;

        private HammerlinBase _ownerHammerlin;

        public HammerlinCentrifugalForce(ObjectBase owner, int code, int id, ProcessType processType = ProcessType.None)
            : base(owner, code, id, processType)
        {
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(EffectAssetPathKey);

            // Only logs a mismatch and finishes construction anyway.
            if (owner._ObjectCode != 300000004) { UnityEngine.Debug.LogError("code error. owner is not hammerlin"); }
            _buffCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff1_code");
            _buffTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff1_time");
            _buffMaxValue = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff1_formula");

            _ownerHammerlin = _Owner as HammerlinBase;
            if (_ownerHammerlin == null)
            {
                Debug.LogError("_ownerHammerlin is null");
            }
        }

        public float GetBuffTime()
        {
            return _buffTime;
        }

        public override void Active(params object[] args)
        {
            // Sent with no target list.
            NetProxy.PlayerProxy.InvokePassive(_ownerHammerlin, Key.Hammerlin_CentrifugalForce, _Code, null);

            List<BuffEvent> buffList = GameUtil.CloneBuffList(_buffEvents);
            _ownerHammerlin.SetSendBuffEvents(buffList);
            SetBuffEvents(buffList);

            if (buffList != null && 0 < buffList.Count)
            {
                // Only the first buff gets the overlap, so repeated activations merge under the
                // shared key instead of adding separate buffs. Leave is handed to it as the
                // callback.
                buffList[0]._BuffOverlap = new BuffOverlap(BuffOverlapType.Merge, BuffOverlapKey.Passive_CetrifugalForceAttackSpeedUp, _buffMaxValue, Leave);
            }

            // The effect is kept across activations until Leave clears it, so repeated triggers do
            // not spawn duplicates.
            if (_effect == null)
            {
                _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(EffectAssetPathKey, Constants.AssetCacheType.AssetBundleCacheAutoDelete, _Owner.transform);
            }

            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffList, null, null);

            SingletonGameObjectBase<SoundManager>.Instance.Play(456001
                                                , 1.0f, false, OBTARIX.Audio.MagnifyType.None);
            _CurCoolTime = _coolTime;
        }

        private void Leave()
        {
            if (_effect != null)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
                _effect = null;
            }
        }
    }
}
