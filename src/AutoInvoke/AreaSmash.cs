/*
 * Strikes a chain of delayed smash effects around the object nearest to the owner. Active reports
 * the passed objects, picks the nearest one, and searches a small circle around it for monsters
 * and puppets that are not traps. It sorts these by distance and passes up to _onceInvokeCount of
 * them to EmitEffect, with delays of 0, 0.1, 0.2 seconds and so on. Each EmitEffect builds an
 * effect projectile whose SmashReadyState waits out its delay, plays the stopped effect and
 * distributes the buffs once. After 2.2 seconds it switches to SmashFinishState, which hides and
 * finishes the projectile.
 */
using OBTARIX;
using Proj;
using P2PAutoInvoke;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AutoInvoke
{
    public class AreaSmash : InvokePassive
    {
        /// <summary>
        /// Static, so all instances share one key, which is used both to preload and to create the
        /// effect.
        /// </summary>
        public static int _EffectPathKey = 567881;

        public AreaSmash(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(_EffectPathKey);
        }

        public override void Active(params object[] args)
        {
            List<ObjectBase> objs = args[0] as List<ObjectBase>;
            if (objs == null)
                return;

            if (objs.Count == 0)
                return;

            NetProxy.PlayerProxy.InvokePassive(_Owner as Player, Key.AreaSmash, _Code, GameUtil.GetUniqueCodeList(objs));


            ObjectBase nearObj = GameUtil.GetNearObject(objs, _Owner.transform.position);
            if (nearObj == null)
                return;

            // Serves only as a search shape: a full 360-degree circle of scope 0.1 centered on the
            // nearest object. It is never distributed as a buff.
            BuffEvent evt = new BuffEvent();
            evt._Owner = _Owner;
            evt._BuffAreaType = BuffAreaType.Circle;
            evt._BuffScope = 0.1f;
            evt._BuffAngle = 360.0f;


            Vector3 nearObjPos = nearObj.transform.position;
            List<ObjectBase> target = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(evt, nearObjPos);
            // Keeps only monsters and puppets, and drops traps even when they also count as
            // monsters or puppets.
            target.RemoveAll(obj => {
                if (!obj.IsMonster() && !obj.IsPuppet())
                    return true;

                if (obj.IsTrap())
                    return true;

                return false;
            });

            // Sorts nearest first, so the closest targets get the shortest delays.
            target.Sort(
                (x, y) =>
                {
                    Vector3 distXPos = x.transform.position - nearObjPos;
                    float magX = distXPos.magnitude;

                    return magX.CompareTo((y.transform.position - nearObjPos).magnitude);
                });

            // The network message has already gone out, but an empty search still skips the
            // cooldown reset.
            if (target.Count == 0)
                return;


            int currCount = 0;
            for (int i = 0; i < target.Count; ++i)
            {
                // Each extra target starts 0.1 seconds later. With _onceInvokeCount 3 and five
                // targets, the delays are 0, 0.1 and 0.2, and the last two targets are skipped.
                if (currCount >= _onceInvokeCount)
                    break;

                EmitEffect(target[i], currCount * 0.1f);
                ++currCount;
            }

            _CurCoolTime = _coolTime;
        }

        private void EmitEffect(ObjectBase obj, float delayTime)
        {
            EffectProjectileInfo effectInfo = GameUtil.GetDefaultEffectProjectileInfo(_Owner, _buffEvents);

            SimpleEffect fx = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_EffectPathKey, Constants.AssetCacheType.AssetBundleCacheAutoDelete, obj.transform);
            SingletonGameObjectBase<AsyncCreateManager>.Instance.CachingOrSetTrasnformInfo(_EffectPathKey, fx.gameObject);
            // The effect starts stopped. SmashReadyState plays it only after the delay runs out,
            // reaching it through effectInfo._Effect.
            fx.Stop();

            SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(fx.GetHashCode());

            effectInfo._Effect = fx;

            StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
            stateMachine.SetGlobalState(new EffectProjectileGlobalState());
            stateMachine.AddState(Constants.ObjectState.CommonStart, new SmashReadyState(delayTime));
            stateMachine.AddState(Constants.ObjectState.CommonEnd, new SmashFinishState());

            Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null,
                obj.transform.position, effectInfo, stateMachine, obj.transform);
            proj.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
        }

        #region SmashReadyState

        public class SmashReadyState : BaseProjectileState
        {
            // 재생 딜레이. 시간에 따라 재생(약식)
            protected float _startDelay;

            /// <summary>
            /// Counts from the frame after the effect starts playing, not from when the state was
            /// entered.
            /// </summary>
            protected float _elapsedTime;
            protected bool _effectStarted;
            /// <summary>
            /// Guards the distribution so each projectile sends its buffs exactly once.
            /// </summary>
            protected bool _buffProcessed;
            /// <summary>
            /// Update reads _Effect through this cast, so the owner must be an EffectProjectile
            /// with its effect set.
            /// </summary>
            protected EffectProjectile _effectProjectile;

            public SmashReadyState() : base() { }

            public SmashReadyState(Projectile owner) : base(owner) { }

            public SmashReadyState(float startDelay)
            {
                _startDelay = startDelay;
            }

            public override void SetOwner(Projectile owner)
            {
                base.SetOwner(owner);
                _effectProjectile = _owner as EffectProjectile;
            }

            public override void Enter()
            {
                base.Enter();
            }

            /// <summary>
            /// Each frame subtracts deltaTime from the delay. On the first frame where it reaches
            /// zero or below, Update resets the scale to one, plays the effect and a sound, and
            /// returns. From the next frame it accumulates _elapsedTime, distributes the buffs on
            /// that frame, and ends the state once 2.2 seconds have built up. With a delay of 0.1
            /// and 0.05-second frames, the effect plays on the second frame and the buffs go out on
            /// the third.
            /// </summary>
            public override void Update()
            {
                base.Update();

                _startDelay -= Time.deltaTime;
                if (_startDelay > 0)
                    return;


                if (_effectStarted == false)
                {
                    _owner.transform.localScale = Vector3.one;
                    _effectProjectile._Effect.Play();
                    SingletonGameObjectBase<SoundManager>.Instance.Play(456914
                                            , 1.0f, false, OBTARIX.Audio.MagnifyType.None);
                    _effectStarted = true;

                    return;
                }

                _elapsedTime += Time.deltaTime;

                if (_buffProcessed == false)
                {
                    // Clones the buffs so the projectile's own list stays untouched. Each clone is
                    // marked as an invoke source and then distributed with null position and
                    // direction.
                    List<BuffEvent> buffList = GameUtil.CloneBuffList(_owner._Buffs);
                    _owner.SetSendBuffEvents(buffList);
                    for (int i = 0, count = buffList.Count; i < count; i++)
                        buffList[i]._SourceType = BuffSourceType.Invoke;

                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffList, null, null);

                    _buffProcessed = true;
                }

                if (_elapsedTime >= 2.2f)
                    _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
            }
        }

        #endregion

        #region SmashFinishState

        public class SmashFinishState : BaseProjectileState
        {
            public SmashFinishState() : base() { }

            /// <summary>
            /// Scales the projectile to zero to hide the effect, then marks it finished.
            /// </summary>
            public override void Enter()
            {
                base.Enter();
                _owner.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
                _owner.SetFinished(true);
            }
        }

        #endregion
    }
}
