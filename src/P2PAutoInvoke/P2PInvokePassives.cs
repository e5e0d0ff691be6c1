/*
 * Implements three peer-to-peer passive skills, each triggered through Active. The knight shield
 * plays a short shield effect turned toward the first attacked object. The archer freeze arrow
 * fires a projectile whose three-state machine explodes only when both a hit and explosion targets
 * are found. The wizard mana shield turns spent mana into a merged shield buff capped by max HP
 * and keeps a spine-attached effect until the buff leaves. Each constructor registers its effect
 * asset keys as shared combat assets and logs an error when the owner's object code is not the one
 * expected.
 */
using System.Collections.Generic;
using UnityEngine;

namespace P2PAutoInvoke
{
    public class P2PInvokePassive : AutoInvoke.InvokePassive
    {
        /// <summary>
        /// Every P2P passive passes ProcessType.None to the base invoke passive.
        /// </summary>
        public P2PInvokePassive(ObjectBase owner, int code, int id) : base(owner, code, id, AutoInvoke.ProcessType.None) { }
    }

    //------------------------------------------------------------------------------------------------------------------
    //------------------------------------------------------------------------------------------------------------------

    public class P2PKnightShield : P2PInvokePassive
    {
        private const int ShieldAssetPathKey1 = 567610;
        private const int ShieldAssetPathKey2 = 567611;

        private int _useShieldAssetPathKey;
        private Player _player;

        public P2PKnightShield(ObjectBase owner, int code, int id) : base(owner, code, id)
        {
            // The last three digits of code pick the effect key: 0 to 2 give the first key and
            // anything higher gives the second, so a code ending in 002 uses the first and one
            // ending in 005 the second.
            int index = code % 1000;

            if (index < 3)
                _useShieldAssetPathKey = ShieldAssetPathKey1;
            else
                _useShieldAssetPathKey = ShieldAssetPathKey2;

            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(_useShieldAssetPathKey);

            if (owner._ObjectCode != 300000001)
                Debug.LogError("code error. owner is not knight!");

            // This is null when the owner is not a Player, and then every Active call logs an
            // error and returns.
            _player = owner as Player;
        }

        public override void Active(params object[] args)
        {
            if (args == null) return;
            if (args.Length < 1) return;

            Player player = _player;
            if (player == null)
            {
                Debug.LogError("p == null");
                return;
            }

            if (player._IsDie)
                return;

            // args[0] must be a List<ObjectBase> of attacked objects; anything else, or an empty
            // list, does nothing.
            List<ObjectBase> listAttackedActor = args[0] as List<ObjectBase>;
            if (listAttackedActor == null || listAttackedActor.Count == 0) return;

            ObjectBase listAttackedActor_0 = listAttackedActor[0];

            Vector3 targeterPos = listAttackedActor_0.transform.position;
            Vector3 ownerPos = player.transform.position;

            // Heights are dropped so the shield turns only around the vertical axis.
            targeterPos.y = 0;
            ownerPos.y = 0;

            Vector3 dir = (targeterPos - ownerPos).normalized;
            Quaternion rot = Quaternion.LookRotation(dir);

            SimpleEffect shield = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_useShieldAssetPathKey, Constants.AssetCacheType.AssetBundleCacheAutoDelete, player.transform.position, rot);
            // The effect is deleted by its hash code 1.2 s after it is created.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(shield.GetHashCode(), /*life time*/1.2f);
        }
    }

    //------------------------------------------------------------------------------------------------------------------
    //------------------------------------------------------------------------------------------------------------------

    public class P2PArcherFreezeArrow : P2PInvokePassive
    {
        protected ArcherBase _Owner;
        protected List<BuffEvent> _collisionBuffs;
        protected Transform _leftHandTrans;

        public P2PArcherFreezeArrow(ObjectBase owner, int code, int id) : base(owner, code, id)
        {
            const int startAssetPath = 567612;
            const int explisionAssetPath = 567613;
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(startAssetPath);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(explisionAssetPath);

            if (owner._ObjectCode != 300000002)
                Debug.LogError("code error. owner is not archer!");

            _Owner = owner as ArcherBase;
            // The buffs for code + 100 (code 5000 reads 5100) become the explosion buffs of each
            // projectile's move state.
            _collisionBuffs = GameUtil.GetBuffs(code + 100, _Owner, null);
        }

        public override void Active(params object[] args)
        {
            List<ObjectBase> listAttackedActor = args[0] as List<ObjectBase>;
            if (listAttackedActor == null) return;
            if (listAttackedActor.Count == 0) return;

            // dir keeps the full horizontal offset to the first attacked object; it is not
            // normalized here, and its height is zeroed so it points horizontally.
            Vector3 dir = listAttackedActor[0].transform.position - _Owner.transform.position; dir.y = 0;

            // Each shot gets its own copy of the passive's buff events for its projectile info.
            List<BuffEvent> cloneBuffs = GameUtil.CloneBuffList(_buffEvents);
            Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_Owner, cloneBuffs);
            projInfo._MoveDirection = dir;

            Vector3 startPoint = new Vector3(0f, 0f, 0f);

            // The left-hand bone is looked up once and cached; while it is missing, each
            // activation searches again.
            if (_leftHandTrans == null)
                _leftHandTrans = GameUtil.FindTransformByName(_Owner.transform, "weapon_l");

            if (_leftHandTrans != null)
            {
                startPoint = _leftHandTrans.position;
            }
            else
            {
                // Fallback start point: dir (2, 0, 0) gives an offset of (0.01, 0.01, 0) from the
                // owner.
                startPoint = _Owner.transform.position +
                              projInfo._MoveDirection * 0.5f * 0.01f + Vector3.up * 0.01f;
            }

            // A fresh state machine is built for each projectile, mapping its start, move and end
            // states; only the move state gets the explosion buffs.
            StateMachine<Constants.ObjectState, object> FSMProj = new StateMachine<Constants.ObjectState, object>();
            FSMProj.AddState(Constants.ObjectState.CommonStart, new P2PFreezeArrowReadyState());
            FSMProj.AddState(Constants.ObjectState.CommonMove, new P2PFreezeArrowPlayState(_collisionBuffs));
            FSMProj.AddState(Constants.ObjectState.CommonEnd, new P2PFreezeArrowFinishState());

            Projectile pj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(567612, Constants.AssetCacheType.AssetBundleCacheAutoDelete, startPoint, projInfo,
                FSMProj, null, true, 0);
            // Points the projectile along the same direction set in its info.
            pj.transform.forward = dir;
        }
    }

    //------------------------------------------------------------------------------------------------------------------

    public class P2PFreezeArrowReadyState : ProjectileReadyState
    {
        public P2PFreezeArrowReadyState() { }
        public P2PFreezeArrowReadyState(Projectile owner) : base(owner) { }
    }

    public class P2PFreezeArrowPlayState : ProjectileMoveState
    {
        private List<BuffEvent> _explosionBuffs;

        public P2PFreezeArrowPlayState() { }
        public P2PFreezeArrowPlayState(Projectile owner) : base(owner) { }
        public P2PFreezeArrowPlayState(List<BuffEvent> buffs)
        {
            _explosionBuffs = buffs;
        }

        /// <summary>
        /// Returns true only when the projectile's own buffs find a collision target and the
        /// explosion buffs also find targets. In that case it plays the explosion at the projectile
        /// and switches to the end state.
        /// </summary>
        protected override bool CrashProcess()
        {
            List<ObjectBase> collisionTarget = SearchTarget(_owner._Buffs);
            if (collisionTarget == null || collisionTarget.Count == 0)
            {
                return false;
            }

            List<ObjectBase> explosiontarget = SearchTarget(_explosionBuffs);
            if (explosiontarget == null || explosiontarget.Count == 0)
            {
                // 실패할 경우 아지 공격한적이 없는 상황으로 변경시켜줘야함.
                for (int i = 0; i < collisionTarget.Count; ++i)
                {
                    _owner._AttackActorSeqs.Remove(collisionTarget[i]._UniqueCode);
                }
                return false;
            }

            const int explisionAssetPath = 567613;
            SimpleEffect explosion = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(explisionAssetPath, Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform.position, null);
            // The explosion effect is deleted 2 s after it is created.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(explosion.GetHashCode(), /*life time*/2f);

            _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
            return true;
        }
    }

    public class P2PFreezeArrowFinishState : ProjectileFinishState
    {
        public P2PFreezeArrowFinishState() { }
        public P2PFreezeArrowFinishState(Projectile owner) : base(owner) { }
    }

    //------------------------------------------------------------------------------------------------------------------
    //------------------------------------------------------------------------------------------------------------------

    public class P2PWizardManaShield : P2PInvokePassive
    {
        private int _buffCode;
        private float _buffTime;
        private float _buffMaxValue;

        private float _shieldRatio;
        private float _manaRatio;
        private float _maxBuffMpResult;

        private SimpleEffect _shildEffect;

        private WizardBase _ownerWizard;

        public P2PWizardManaShield(ObjectBase owner, int code, int id) : base(owner, code, id) 
        {
            const int leftAsseyPath = 567614;
            const int explodeAssetPath = 567615;

            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(leftAsseyPath);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(explodeAssetPath);

            if (owner._ObjectCode != 300000003)
                Debug.LogError("code error. owner is not wizard!");

            // The buff code, its duration and a percent cap on the shield as a share of max HP
            // come from this passive's data row; the three ratios below come from fixed rows.
            _buffCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "buff1_code");
            _buffTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "buff1_time");
            _buffMaxValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "buff1_formula");

            _shieldRatio = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800103306, "value");
            _manaRatio = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800103307, "value");
            _maxBuffMpResult = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800103308, "value");

            // _Owner here is the base class's owner field; an owner that is not a WizardBase is
            // only logged.
            _ownerWizard = _Owner as WizardBase;
            if (_ownerWizard == null)
                Debug.LogError("_ownerWizard is null");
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

            int usedMana = 0;
            // args[0] is converted through ToString, so an int or a numeric string works, while a
            // value such as 12.5 fails to parse and ends the call.
            if (!int.TryParse(args[0].ToString(), out usedMana))
            {
                Debug.LogError("parse failed.");
                return;
            }

            float paragonLevelMp = _ownerWizard.ClassParagonLevelMp;

            float currHp = _ownerWizard._MaxHp;
            float levelMp = _ownerWizard.GetStatusValue(ObjectStatusType.Level_MaxMP);
            // currMp is the max MP above the level-based part. Example: max 1500 with level MP
            // 1000 gives 500, and with a mana ratio of 0.4 the multiplier is 1 + 0.5 * 0.4 = 1.2,
            // capped at _maxBuffMpResult.
            float currMp = _ownerWizard._MaxMp - levelMp;
            float resultCalc = 1.0f + ((currMp / levelMp) * _manaRatio);

            if (_maxBuffMpResult < resultCalc)
                resultCalc = _maxBuffMpResult;

            // currHp holds max HP. Example: max HP 2000, 100 mana used, level MP 1000, shield
            // ratio 0.5 and multiplier 1.2 give 2000 * 0.1 * 0.5 * 1.2 = 120.
            float calcResult = currHp * ((usedMana / levelMp) * _shieldRatio * resultCalc);

            Buff buff = _ownerWizard.GetOverlapBuff(BuffOverlapKey.Passive_ManaShield);
            // An existing mana shield buff adds its value, so repeated triggers stack up to the
            // cap.
            if (buff != null)
                calcResult += buff._BuffValue;

            float maxRatio = calcResult / currHp;
            // The formula value is a percent of max HP, so 30 caps the shield at 600 for a max HP
            // of 2000.
            float testMax = _buffMaxValue * 0.01f;

            if (testMax < maxRatio)
                calcResult = currHp * testMax;

            // The cloned buffs are stored as the owner's send buffs and as this passive's own
            // before they are distributed.
            List<BuffEvent> sendBuffs = GameUtil.CloneBuffList(_buffEvents);
            _Owner.SetSendBuffEvents(sendBuffs);
            SetBuffEvents(sendBuffs);

            // Only the first buff carries the shield: it is merged under the mana shield key with
            // the cap value, and Leave is handed over as the callback.
            sendBuffs[0]._BuffOverlap =
                new BuffOverlap(BuffOverlapType.Merge, BuffOverlapKey.Passive_ManaShield, _buffMaxValue, Leave);
            sendBuffs[0]._BuffValue = calcResult;
            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffs);

            // The shield effect is created only when none exists, so repeated triggers keep a
            // single effect until Leave clears it.
            if (_shildEffect == null)
            {
                _shildEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(567614, Constants.AssetCacheType.AssetBundleCacheAutoDelete, _ownerWizard.transform.position, null);
                Transform attachPoint = GameUtil.FindTransformByName(_ownerWizard._PartsController._MeshObject.transform, "Bip001 Spine");
                TraceObject tObject = _shildEffect._RootObject.AddComponent<TraceObject>();

                if (tObject != null)
                {
                    // Passes the spine bone and the effect's offset from it, taken at creation.
                    tObject.SetOffset(attachPoint.transform, (_shildEffect.transform.position - attachPoint.position));
                }
            }
        }

        /// <summary>
        /// Removes the lasting shield effect and nulls the field so the next Active creates a new
        /// one, then plays the second effect at the owner for 1.2 s.
        /// </summary>
        void Leave()
        {
            if (_shildEffect != null)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shildEffect.GetHashCode());
                _shildEffect = null;
            }

            SimpleEffect shield = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(567615, Constants.AssetCacheType.AssetBundleCacheAutoDelete, _Owner.transform);
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(shield.GetHashCode(), /*life time*/1.2f);
        }
    }
}
