/*
 * Handles one activation of this passive. It broadcasts the activation and finds the target
 * nearest the owner. It then collects monsters and puppets, minus traps, in a small circle around
 * that target and sorts them by distance. One delayed effect projectile is spawned per object, up
 * to the per-activation limit. Each projectile waits its delay, plays its effect and sound, hands
 * out a copy of its buffs once, and switches to a finish state 2.2 seconds after starting. The
 * cooldown is reset only when the filtered list is not empty.
 */
using OBTARIX;
using AutoInvoke;
using Proj;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AutoInvoke
{
    public class AreaSuperSmash : InvokePassive
    {
        /// <summary>
        /// Registers the same asset key that _EffectPathKey holds. EmitEffect creates its impact
        /// effect from _EffectPathKey, so the two numbers must be changed together.
        /// </summary>
        public AreaSuperSmash(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(567882);
        }

        public static int _EffectPathKey = 567882;

        /// <summary>
        /// args[0] must be a List&lt;ObjectBase&gt; and args must hold at least one element. A null
        /// or empty list ends the call before anything is sent.
        /// </summary>
        public override void Active(params object[] args)
        {
            List<ObjectBase> targetList = args[0] as List<ObjectBase>;
            if (null == targetList)
                return;

            if (targetList.Count == 0)
                return;

            // 패시브 발동 메시지
            #region net
            NetProxy.PlayerProxy.InvokePassive(_Owner as Player, P2PAutoInvoke.Key.AreaSuperSmash, _Code, GameUtil.GetUniqueCodeList(targetList));
            #endregion

            // The target nearest the owner becomes the centre of the search. The activation
            // message has already gone out even if this returns.
            ObjectBase nearObj = GameUtil.GetNearObject(targetList, _Owner.transform.position);
            if (nearObj == null)
                return;

            // This BuffEvent serves only as a search shape for SearchBuffTargets: a full
            // 360-degree circle of scope 0.1 centred on the nearest target.
            BuffEvent buffEvent = new BuffEvent();
            buffEvent._Owner = _Owner;
            buffEvent._BuffAreaType = BuffAreaType.Circle;
            buffEvent._BuffScope = 0.1f;
            buffEvent._BuffAngle = 360.0f;
            Vector3 nearObjPos = nearObj.transform.position;
            List<ObjectBase> buffTargets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvent, nearObjPos);
            // Trap은 제외
            buffTargets.RemoveAll(obj => 
            {
                // Returning true removes the object. Only monsters or puppets survive, and any
                // trap among them is dropped as well.
                if (!obj.IsMonster() && !obj.IsPuppet())
                    return true;

                if (obj.IsTrap())
                    return true;

                return false;
            });

            // Sorts by ascending distance from the centre, so the closest survivor is hit first
            // with no delay and later ones are staggered outward.
            buffTargets.Sort((x, y) => 
            {
                Vector3 xToPos = nearObjPos - x.transform.position;
                return xToPos.magnitude.CompareTo((nearObjPos - y.transform.position).magnitude);
            });


            // With no valid targets the method returns before the cooldown is reset.
            if (buffTargets.Count == 0)
                return;

            // count rises on every pass, so it equals i and target i waits i * 0.1 seconds; the
            // fourth target waits 0.3. The loop stops after _onceInvokeCount effects.
            for (int count = 0, i = 0; i < buffTargets.Count; ++i)
            {
                if (count >= _onceInvokeCount)
                    break;

                EmitEffect(buffTargets[i], (count++) * 0.1f);
            }

            _CurCoolTime = _coolTime;
        }

        /// <summary>
        /// Builds one delayed effect projectile on obj. The impact effect is created, stopped and
        /// handed to projInfo, and the ready state plays it once its delay runs out.
        /// </summary>
        private void EmitEffect(ObjectBase obj, float delayTime)
        {
            // 발사체 정보 생성
            Proj.EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo(_Owner, _buffEvents);

            /* 타격이펙트 생성 및 설정 */
            var impactEffect = OBTARIX.SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_EffectPathKey, "AssetBundleCacheAutoDelete", obj.transform);

            OBTARIX.SingletonGameObjectBase<AsyncCreateManager>.Instance.CachingOrSetTrasnformInfo(_EffectPathKey, impactEffect.gameObject);

            // Stopped here because playback must wait for the ready state's delay.
            impactEffect.Stop();
            OBTARIX.SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(impactEffect.GetHashCode());
            projInfo._Effect = impactEffect;

            // 상태/목표 설정
            StateMachine<Constants.ObjectState, System.Object> sm = new StateMachine<Constants.ObjectState, System.Object>();
            sm.SetGlobalState(new EffectProjectileGlobalState());
            // The delay goes into the start state. The end state is entered from it once the
            // effect has run.
            sm.AddState(Constants.ObjectState.CommonStart, new AreaSuperSmashReadyState(delayTime));
            sm.AddState(Constants.ObjectState.CommonEnd, new AreaSuperSmashFinishState());

            Projectile proj = OBTARIX.SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile
            (
                0,
                null,
                obj.transform.position,
                projInfo,
                sm,
                obj.transform,
                true
            );

            proj.transform.parent = OBTARIX.SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
        }

        #region Area State
        /// <summary>
        /// Waits _startDelay seconds, then plays the effect and sound on one frame. It hands out
        /// the buffs on the next frame and ends after 2.2 seconds of accumulated time.
        /// </summary>
        public class AreaSuperSmashReadyState : BaseProjectileState
        {
            protected float _startDelay;
            protected float _elapsedTime;

            protected bool _effectStarted = false;
            protected bool _buffProcessed = false;
            protected EffectProjectile _effectProjectile;

            public AreaSuperSmashReadyState()
            {
            }

            public AreaSuperSmashReadyState(Projectile owner)
                : base(owner)
            {
            }

            /// <summary>
            /// The only constructor that sets a delay. With the others _startDelay stays 0 and the
            /// effect starts on the first Update.
            /// </summary>
            public AreaSuperSmashReadyState(float startDelay)
            {
                _startDelay = startDelay;
            }

            public override void SetOwner(Projectile owner)
            {
                base.SetOwner(owner);

                // Update uses _effectProjectile without a check, so the owning projectile must be
                // an EffectProjectile.
                _effectProjectile = _owner as EffectProjectile;
            }

            public override void Enter()
            {
                base.Enter();
            }

            public override void Update()
            {
                base.Update();

                // The delay keeps decreasing on every frame even after it goes negative; only its
                // sign matters.
                _startDelay -= Time.deltaTime;

                if (_startDelay > 0.0f)
                    return;

                // 이펙트가 시작되지 않았다면 이펙트 시작
                if (!_effectStarted)
                {
                    // Scale is restored to one when the effect appears; the finish state sets it
                    // back to zero.
                    _owner.transform.localScale = Vector3.one;
                    _effectProjectile._Effect.Play();
                    OBTARIX.SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(456914, 1.0f);
                    _effectStarted = true;
                }
                // 버프를 부여하지 않았다면 버프 부여
                else
                {   
                    // Time is counted only from the frame after the effect started, so the end
                    // comes slightly more than 2.2 seconds after Play.
                    _elapsedTime += Time.deltaTime;

                    if (!_buffProcessed)
                    {
                        // 버프를 할당
                        List<BuffEvent> sendBuffs = GameUtil.CloneBuffList(_owner._Buffs);
                        // A copy of the projectile's buffs is tagged with the Invoke source type
                        // and distributed. _buffProcessed keeps later frames from repeating this.
                        _owner.SetSendBuffEvents(sendBuffs);

                        // 버프 소스 타입
                        for (int i = 0, size = sendBuffs.Count; i < size; ++i)
                            sendBuffs[i]._SourceType = BuffSourceType.Invoke;

                        OBTARIX.SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffs);
                        _buffProcessed = true;
                    }

                    // 종료
                    if (_elapsedTime >= 2.2f)
                    {
                        _owner.ChangeState(Constants.ObjectState.CommonEnd);
                    }
                }
            }
        }

        /// <summary>
        /// On entry, hides the projectile by scaling it to zero and marks it finished.
        /// </summary>
        public class AreaSuperSmashFinishState : BaseProjectileState
        {
            public AreaSuperSmashFinishState()
                : base()
            {

            }

            public override void Enter()
            {
                base.Enter();

                _owner.transform.localScale = new Vector3(0, 0, 0);
                _owner.SetFinished(true);
            }
        }
        #endregion
    }
}
