/*
 * Turns an MP amount into a shield buff sized from max HP, merges it with any shield already
 * active, and caps it. Active parses the amount from args[0] and reports it over the network. It
 * computes the value and distributes a clone of the invoke buffs carrying it under the mana-shield
 * overlap key. If no shield effect is showing, it attaches one near the spine bone. Leave, the
 * overlap's callback, deletes that effect and plays a short explosion effect.
 */
using OBTARIX;
using P2PAutoInvoke;
using System.Collections.Generic;
using UnityEngine;

namespace AutoInvoke
{
    public class WizardManaShield : InvokePassive
    {
        public const int ShieldAssetPathKey = 567614;
        public const int ExplosionAssetPathKey = 567615;

        private int _buffCode;
        private float _buffTime;
        private float _buffMaxValue;

        private float _shieldRatio;
        private float _manaRatio;
        private float _maxBuffMpResult;

        private SimpleEffect _shildEffect;

        private WizardBase _ownerWizard;

        public WizardManaShield(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(ShieldAssetPathKey);
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(ExplosionAssetPathKey);

            if (owner._ObjectCode != 300000003) { UnityEngine.Debug.LogError("code error. owner is not wizard!"); }
            _buffCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff1_code");
            _buffTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff1_time");
            _buffMaxValue = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_Code, "buff1_formula");

            // Three tuning values, read from fixed rows and shared by every instance: the shield
            // ratio, the weight of extra MP, and the cap on the MP multiplier.
            _shieldRatio = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(800103306, "value");
            _manaRatio = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(800103307, "value");
            _maxBuffMpResult = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(800103308, "value");

            _ownerWizard = _Owner as WizardBase;
            if (_ownerWizard == null)
            {
                Debug.LogError("_ownerWizard is null");
            }
        }

        public override void Active(params object[] args)
        {
            if (args == null)
            {
                Debug.LogError("args is null");
                return;
            }

            if (args.Length < 1)
            {
                Debug.LogError("args.Length < 1");
                return;
            }

            int hasMp = 0;
            // Accepts anything whose ToString is an integer, such as 120 or "120". A float like
            // 12.5 fails to parse.
            if (!int.TryParse(args[0].ToString(), out hasMp))
            {
                Debug.LogError("parse failed.");
                return;
            }

            List<int> hasMpList = new List<int>();
            hasMpList.Add(hasMp);
            NetProxy.PlayerProxy.InvokePassive(_ownerWizard, Key.Wizard_Manashield, _Code, hasMpList);

            float paragonMp = _ownerWizard.ClassParagonLevelMp;
            float ownerMaxHp = _ownerWizard._MaxHp;
            float levelMaxMp = _ownerWizard.GetStatusValue(ObjectStatusType.Level_MaxMP);
            float additionalMp = _ownerWizard._MaxMp - levelMaxMp;
            // MP beyond the level base raises the multiplier, capped by _maxBuffMpResult. With a
            // level max MP of 100, a max MP of 150 and a mana ratio of 0.5, the multiplier is 1 +
            // 0.5 × 0.5 = 1.25.
            float manaIncreaseRatio = 1.0f + ((additionalMp / levelMaxMp) * _manaRatio);
            if (_maxBuffMpResult < manaIncreaseRatio)
                manaIncreaseRatio = _maxBuffMpResult;

            // The value is max HP × (hasMp / level max MP) × shield ratio × multiplier. With 1000
            // HP, hasMp 80, level max 100, ratio 0.3 and multiplier 1.25, that is 1000 × 0.8 ×
            // 0.375 = 300.
            float buffValue = ownerMaxHp * ((hasMp / levelMaxMp) * (_shieldRatio * manaIncreaseRatio));
            Buff buff = _ownerWizard.GetOverlapBuff(BuffOverlapKey.Passive_ManaShield);
            // The current shield's value is added before capping, so repeated triggers accumulate.
            if (buff != null)
            {
                buffValue += buff._BuffValue;
            }

            // Capped at _buffMaxValue percent of max HP. A value of 20 with 1000 HP caps at 200,
            // so the 300 above becomes 200.
            float rate = buffValue / ownerMaxHp;
            float maxRate = (_buffMaxValue * 0.01f);
            if (maxRate < rate)
                buffValue = ownerMaxHp * maxRate;

            List<BuffEvent> buffList = GameUtil.CloneBuffList(_buffEvents);
            if (buffList == null)
                return;

            _Owner.SetSendBuffEvents(buffList);
            SetBuffEvents(buffList);
            // The assigned value is the already-summed total, merged under the shared key with
            // Leave as the callback.
            buffList[0]._BuffOverlap = new BuffOverlap(BuffOverlapType.Merge, BuffOverlapKey.Passive_ManaShield, _buffMaxValue, Leave);
            buffList[0]._BuffValue = buffValue;
            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffList, null, null);

            if (_shildEffect == null)
            {
                _shildEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(ShieldAssetPathKey,
                    Constants.AssetCacheType.AssetBundleCacheAutoDelete, _ownerWizard.transform.position);
                
                // Attaches a TraceObject bound to the spine bone, with the offset between effect
                // and bone measured at creation.
                Transform spineTrans = GameUtil.FindTransformByName(_ownerWizard._PartsController._MeshObject.transform, "Bip001 Spine");
                TraceObject traceObject = _shildEffect._RootObject.AddComponent<TraceObject>();
                if (traceObject != null)
                    traceObject.SetOffset(spineTrans.transform, _shildEffect.transform.position - spineTrans.position);
            }

            _CurCoolTime = _coolTime;
        }

        /// <summary>
        /// Passed as the overlap callback. Clearing the field lets the next Active create a fresh
        /// shield effect.
        /// </summary>
        private void Leave()
        {
            if (_shildEffect != null)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shildEffect.GetHashCode());
                _shildEffect = null;
            }

            SimpleEffect fx = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(ExplosionAssetPathKey, Constants.AssetCacheType.AssetBundleCacheAutoDelete, _Owner.transform);
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(fx.GetHashCode(), 1.2f);
        }
    }
}
