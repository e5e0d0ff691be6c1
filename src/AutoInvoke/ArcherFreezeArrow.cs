/*
 * Fires a freezing arrow at the first of the objects passed to Active, and makes that arrow burst
 * on impact. The ArcherFreezeArrow constructor preloads the arrow and explosion assets and loads a
 * second buff set from the data row at code + 100. Active reports the targets over the network,
 * copies the owner's current attack range into that set's damage events, and builds a three-state
 * projectile whose move state gets the same list. FreezeArrowPlayState first searches with the
 * arrow's own buffs, and it explodes only when the second set also finds targets.
 */
using OBTARIX;
using Proj;
using P2PAutoInvoke;
using System.Collections.Generic;
using UnityEngine;

namespace AutoInvoke
{
    public class ArcherFreezeArrow : InvokePassive
    {
        public const int ArrowAssetPathKey = 567612;
        public const int ExplosionAssetPathKey = 567613;

        protected ArcherBase _Owner;
        /// <summary>
        /// Loaded from the row at code + 100, so code 500 reads row 600. These buffs are applied by
        /// the explosion, and this one list instance is shared with every arrow this passive fires.
        /// </summary>
        protected List<BuffEvent> _collisionBuffs;
        /// <summary>
        /// Looked up on the first Active and cached for later shots.
        /// </summary>
        protected Transform _leftHandTrans;

        public ArcherFreezeArrow(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(ArrowAssetPathKey);
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(ExplosionAssetPathKey);

            // Only logs a mismatch and goes on. If the cast on the next line fails, _Owner is
            // null.
            if (owner._ObjectCode != 300000002) { UnityEngine.Debug.LogError("code error. owner is not archer!"); }
            _Owner = owner as ArcherBase;
            _collisionBuffs = GameUtil.GetBuffs(code + 100, _Owner);
        }

        public override void Active(params object[] args)
        {
            // Without explosion buffs nothing fires, so there is no network message and no
            // cooldown reset.
            if (_collisionBuffs == null)
                return;

            var objs = args[0] as List<ObjectBase>;
            if (objs == null)
                return;

            if (objs.Count == 0)
                return;

            // Sends the unique codes of every passed object, even though only objs[0] steers the
            // arrow.
            NetProxy.PlayerProxy.InvokePassive(_Owner, Key.Archer_FreezeArrow, _Code, GameUtil.GetUniqueCodeList(objs));

            // Rewritten on every shot with the owner's current minimum and maximum attack. Arrows
            // already in flight share these same damage objects.
            for (int i = 0; i < _collisionBuffs.Count; i++)
            {
                DamageEvent damage = _collisionBuffs[i] as DamageEvent;
                if (damage != null)
                {
                    damage._NormalAtkMax = _Owner._MaxNormalAtk;
                    damage._NormalAtkMin = _Owner._MinNormalAtk;
                }
            }

            // Flattened to the horizontal plane but not normalized: a target at (3,5,4) and an
            // owner at (0,0,0) give (3,0,4).
            Vector3 moveDir = objs[0].transform.position - _Owner.transform.position;
            moveDir.y = 0.0f;

            // The arrow's own hit buffs are a fresh clone for each shot, unlike the shared
            // explosion list.
            List<BuffEvent> buffList = GameUtil.CloneBuffList(_buffEvents);
            Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_Owner, buffList);
            projInfo._MoveDirection = moveDir;

            Vector3 leftHandPos = new Vector3(0.0f, 0.0f, 0.0f);
            if (_leftHandTrans == null)
                _leftHandTrans = GameUtil.FindTransformByName(_Owner.transform, "weapon_l");

            if (_leftHandTrans != null)
                leftHandPos = _leftHandTrans.position;
            else
                leftHandPos = _Owner.transform.position + (projInfo._MoveDirection * 0.5f) * 0.01f + Vector3.up * 0.01f;

            StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
            stateMachine.AddState(Constants.ObjectState.CommonStart, new FreezeArrowReadyState());
            stateMachine.AddState(Constants.ObjectState.CommonMove, new FreezeArrowPlayState(_collisionBuffs));
            stateMachine.AddState(Constants.ObjectState.CommonEnd, new FreezeArrowFinishState());

            Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(ArrowAssetPathKey, Constants.AssetCacheType.AssetBundleCacheAutoDelete,
                leftHandPos, projInfo, stateMachine);
            proj.transform.forward = moveDir;

            // The cooldown restarts only after an arrow has been created.
            _CurCoolTime = _coolTime;
        }
    }

    public class FreezeArrowReadyState : ProjectileReadyState
    {
        public FreezeArrowReadyState() : base() { }

        public FreezeArrowReadyState(Projectile owner) : base(owner) { }

    }
    public class FreezeArrowPlayState : ProjectileMoveState
    {
        private List<BuffEvent> _explosionBuffs;

        public FreezeArrowPlayState() : base() { }

        public FreezeArrowPlayState(Projectile owner) : base(owner) { }

        public FreezeArrowPlayState(List<BuffEvent> buffs)
            : base()
        {
            _explosionBuffs = buffs;
        }
        /// <summary>
        /// Returns false when the arrow's own buffs reach nothing. When they hit objects but the
        /// explosion search finds none, it removes those objects' unique codes from
        /// _AttackActorSeqs and returns false. Otherwise it spawns the explosion effect at the
        /// arrow, schedules its deletion after 2 seconds, applies the explosion buffs to expObjs
        /// through Crash, and returns true.
        /// </summary>
        protected override bool CrashProcess()
        {
            List<ObjectBase> objs = SearchTarget(_owner._Buffs);
            if (objs == null || objs.Count == 0)
                return false;

            List<ObjectBase> expObjs = SearchTarget(_explosionBuffs);
            if (expObjs == null || expObjs.Count == 0)
            {
                for (int i = 0; i < objs.Count; i++)
                    _owner._AttackActorSeqs.Remove(objs[i]._UniqueCode);

                return false;
            }
                

            SimpleEffect expFx = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(ArcherFreezeArrow.ExplosionAssetPathKey, Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform.position);
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(expFx.GetHashCode(), 2.0f);
            Crash(_explosionBuffs, expObjs);
            return true;
        }
    }

    public class FreezeArrowFinishState : ProjectileFinishState
    {
        public FreezeArrowFinishState() : base() { }

        public FreezeArrowFinishState(Projectile owner) : base(owner) { }

    }
}
