/*
 * Reacts when the owning knight is handed an incoming buff: it shows a shield facing the attacker
 * and sends a buff back along that line. Active expects the knight and the incoming BuffEvent in
 * args, and ignores percent-of-HP buffs and buffs without an owner. It then sends the network
 * message, makes the knight frame-invincible, spawns a shield effect deleted after 1.2 seconds,
 * and distributes a buff set from oust_dis and oust_time along the knight-to-attacker direction.
 * _ResultType stays None on every exit except the successful one, which sets Defend.
 */
using OBTARIX;
using P2PAutoInvoke;
using System.Collections.Generic;
using UnityEngine;

namespace AutoInvoke
{
    public class KnightShield : InvokePassive
    {
        public const int ShieldAssetPathKey1 = 567610;
        public const int ShieldAssetPathKey2 = 567611;
        private float _oustDistance;
        private float _oustTime;
        private int _useShieldAssetPathKey;

        private KnightBase _ownerKnight;

        public KnightShield(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            // The last three digits of code choose the shield art. Code 1002 gives offset 2 and
            // the first asset; code 1005 gives 5 and the second.
            int masteryOffset = code % 1000;
            if (masteryOffset < 3)
                _useShieldAssetPathKey = ShieldAssetPathKey1;
            else
                _useShieldAssetPathKey = ShieldAssetPathKey2;

            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(_useShieldAssetPathKey);

            if (owner._ObjectCode != 300000001) { UnityEngine.Debug.LogError("code error. owner is not knight!"); }
            int buffCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "buff1_code");

            // Scaled by 0.01, so a table value of 300 becomes 3.
            _oustDistance = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "oust_dis") * 0.01f;
            _oustTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "oust_time");
            _ownerKnight = _Owner as KnightBase;
            if (_ownerKnight == null)
            {
                Debug.LogError("_ownerKnight is null");
            }
        }

        public override void Active(params object[] args)
        {
            // Reset first so every early return reports None.
            _ResultType = ResultType.None;

            if (args == null)
            {
                Debug.LogError("args is null");
                return;
            }

            // Needs both the sender at index 0 and the incoming buff at index 1.
            if (args.Length < 2)
            {
                Debug.LogError("args length < 1");
                return;
            }

            if (_ownerKnight._IsDie)
                return;

            if (args[0] == null)
                return;

            Player owner = args[0] as Player;
            // Handles only the knight's own hits. A different player, or a sender that is not a
            // Player and so casts to null, is rejected.
            if (owner != _ownerKnight)
            {
                Debug.LogError("sender != owner");
                return;
            }

            if (args[1] == null)
            {
                Debug.LogError("args[1] is null");
                return;
            }

            BuffEvent takeBuff = args[1] as BuffEvent;
            if (takeBuff == null)
            {
                Debug.LogError("takeBuff is null");
                return;
            }

            // Percentage-of-HP buffs pass through without a shield and without starting the
            // cooldown.
            if (takeBuff._BuffValueType == BuffValueType.MaxHpPercent || takeBuff._BuffValueType == BuffValueType.CurHpPercent)
                return;

            ObjectBase causeObj = takeBuff._Owner;
            if (causeObj == null)
                return;

            List<ObjectBase> causeObjs = new List<ObjectBase>();
            causeObjs.Add(causeObj);
            NetProxy.PlayerProxy.InvokePassive(_ownerKnight, Key.Knight_Shield, _Code, GameUtil.GetUniqueCodeList(causeObjs));

            _ownerKnight.SetFrameInvincible(true);

            Vector3 causeObjPos = causeObj.transform.position;
            Vector3 ownerKnightPos = _ownerKnight.transform.position;
            // Zeroes the heights so the shield turns only around the vertical axis.
            causeObjPos.y = 0.0f;
            ownerKnightPos.y = 0.0f;
            Vector3 moveDir = (causeObjPos - ownerKnightPos).normalized;
            Quaternion dir = Quaternion.LookRotation(moveDir);
            SimpleEffect shield = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_useShieldAssetPathKey, Constants.AssetCacheType.AssetBundleCacheAutoDelete, _ownerKnight.transform.position, dir);
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(shield.GetHashCode(), 1.2f);
            
            List<BuffEvent> buffList = GameUtil.CloneBuffList(_buffEvents);
            if (buffList == null)
                return;

            _Owner.SetSendBuffEvents(buffList);
            SetBuffEvents(buffList);
            // Only the first cloned buff takes the distance and duration. moveDir goes to the
            // distribution so the buff follows the knight-to-attacker line.
            buffList[0]._BuffValue = _oustDistance;
            buffList[0]._BuffTotalTime = _oustTime;
            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffList, null, moveDir);
            _ResultType = ResultType.Defend;
            _CurCoolTime = _coolTime;
        }
    }
}
