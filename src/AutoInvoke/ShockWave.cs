/*
 * Makes each target the centre of a four-way wave. For every target, up to the per-activation
 * limit, four effect projectiles are placed at the target, facing its forward, right, back and
 * left directions. Each projectile's ready state hands over to the play state at once. The play
 * state plays the effect and ends when the effect stops, its particles die, or the passive's owner
 * is gone or dead. Hits come from animation events on the effect. Attack keys 1 to 3 look up the
 * matching crack particle and distribute the projectile's buffs at enemies, in a circle sized from
 * that particle.
 */
using OBTARIX;
using AutoInvoke;
using System;
using System.Collections.Generic;
using UnityEngine;
using Proj;

namespace AutoInvoke
{
    public class ShockWave : InvokePassive
    {
        public ShockWave(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(567886);
        }

        public override void Active(params object[] args)
        {
            List<ObjectBase> targetList = args[0] as List<ObjectBase>;
            if (null == targetList)
                return;

            if (targetList.Count == 0)
                return;

            // 패시브 발동 메시지
            #region net
            NetProxy.PlayerProxy.InvokePassive(_Owner as Player, P2PAutoInvoke.Key.ShockWave, _Code, GameUtil.GetUniqueCodeList(targetList));
            #endregion

            int totalCount = 0;
            // The limit counts targets, not projectiles, so a limit of 2 produces 8 projectiles.
            for (int targetIndex = 0; targetIndex < targetList.Count; ++targetIndex)
            {
                // Directions come from the target's own orientation, not the owner's.
                Vector3[] dirList = new Vector3[]
                {
                    targetList[targetIndex].transform.forward,
                    targetList[targetIndex].transform.right,
                    -(targetList[targetIndex].transform.forward),
                    -(targetList[targetIndex].transform.right)
                };

                for (int i = 0; i < dirList.Length; ++i)
                {
                    // 발사체 정보 생성
                    Proj.EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo(_Owner, _buffEvents);

                    /* 타격이펙트 생성 및 설정 */
                    var effect = OBTARIX.SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(567886, "AssetBundleNoCache", targetList[targetIndex].transform);

                    OBTARIX.SingletonGameObjectBase<AsyncCreateManager>.Instance.CachingOrSetTrasnformInfo(567886, effect.gameObject);

                    effect.Stop();
                    OBTARIX.SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
                    projInfo._Effect = effect;

                    // 상태/목표 설정
                    StateMachine<Constants.ObjectState, System.Object> sm = new StateMachine<Constants.ObjectState, System.Object>();
                    sm.AddState(Constants.ObjectState.CommonStart, new ShockWaveReadyState());
                    // _Owner is an ObjectBase, so this binds to the ObjectBase constructor and the
                    // play state watches the passive's owner.
                    sm.AddState(Constants.ObjectState.CommonMove, new ShockWavePlayState(_Owner));
                    sm.AddState(Constants.ObjectState.CommonEnd, new ShockWaveFinishState());

                    Projectile proj = OBTARIX.SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile
                        (
                        0,
                        null,
                        targetList[targetIndex].transform.position + dirList[i] * 1.0f * 0.01f,
                        projInfo,
                        sm,
                        targetList[targetIndex].transform
                        );

                    // Each projectile faces its own direction. OnMessage later uses this forward
                    // when distributing buffs.
                    proj.transform.forward = dirList[i];

                    proj.transform.parent = OBTARIX.SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
                }

                ++totalCount;
                if (totalCount >= _onceInvokeCount)
                    break;
            }

            _CurCoolTime = _coolTime;
        }

        #region Shock Wave State
        /// <summary>
        /// Passes straight through to the play state on entry.
        /// </summary>
        protected class ShockWaveReadyState : EffectProjectileReadyState
        {
            public ShockWaveReadyState()
            {

            }

            public ShockWaveReadyState(Projectile owner)
                : base(owner)
            {

            }

            public override void Enter()
            {
                base.Enter();

                _effectProjectile.ChangeState(Constants.ObjectState.CommonMove);
            }
        }

        protected class ShockWavePlayState : EffectProjectilePlayState
        {
            protected ObjectBase _passiveOwner;

            public ShockWavePlayState(ObjectBase passiveOwner)
            {
                _passiveOwner = passiveOwner;
            }

            public ShockWavePlayState(Projectile owner)
                : base(owner)
            {

            }

            /// <summary>
            /// Only starts the effect; the effect's animation events then drive the hits through
            /// OnMessage.
            /// </summary>
            public override void Enter()
            {
                _effectProjectile._Effect.Play();
            }

            public override void Update()
            {
                // Any of these ends the wave: no effect, its animation no longer playing, a
                // particle controller that is no longer alive, or a missing or dead passive owner.
                if (_effectProjectile._Effect == null ||
                     !_effectProjectile._Effect._IsAnimationPlaying ||
                    (_effectProjectile._Effect._ParticleController != null && !_effectProjectile._Effect._ParticleController.IsAlive) ||
                    _passiveOwner == null ||
                    _passiveOwner._IsDie)
                {
                    _effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);
                }
            }

            public override bool OnMessage(System.Object sender, BaseEvent evt)
            {
                bool isProcess = false;

                switch (evt._commonEventType)
                {
                    case CommonEventType.AnimationEvent:
                        {
                            AnimationEvent animEvent = evt as AnimationEvent;

                            switch (animEvent._AniEventType)
                            {
                                case AnimationEventType.Attack:
                                    {
                                        switch (animEvent._KeyIndex)
                                        {
                                            // Keys 1 to 3 each map to one child named with a
                                            // two-digit suffix; key 2 finds particle02, and under
                                            // it the Particle-crack01 transform.
                                            case 1:
                                            case 2:
                                            case 3:
                                                {
                                                    int particleNumber = animEvent._KeyIndex;

                                                    var particleInfo = sender as SimpleEffect;

                                                    Transform parTrs = GameUtil.FindTransformByName(particleInfo.transform, "particle" + particleNumber.ToString("00"));
                                                    Transform colEffect = GameUtil.FindTransformByName(parTrs, "Particle-crack01");


                                                    // Each event distributes a fresh copy of the
                                                    // projectile's buffs, so one wave can apply them up
                                                    // to three times.
                                                    List<BuffEvent> sendBuffs = GameUtil.CloneBuffList(_owner._Buffs);
                                                    _owner.SetSendBuffEvents(sendBuffs);
                                                    for (int i = 0, size = sendBuffs.Count; i < size; ++i)
                                                    {
                                                        // The radius is a quarter of the crack particle's
                                                        // start size over a full circle; a start size of 4
                                                        // gives 1. Each buff is tagged as invoke-sourced and
                                                        // aimed at enemies.
                                                        sendBuffs[i]._BuffScope = colEffect.particleSystem.startSize * 0.25f;
                                                        sendBuffs[i]._BuffAngle = 360.0f;
                                                        sendBuffs[i]._SourceType = BuffSourceType.Invoke;
                                                        sendBuffs[i]._TargetType = BuffTargrtType.Enemy;
                                                    }

                                                    // Centred on the crack particle's position and
                                                    // oriented by the projectile's forward.
                                                    OBTARIX.SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffs, colEffect.position, _owner.transform.forward);

                                                    OBTARIX.SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(450007, 1.0f);
                                                    isProcess = true;
                                                }
                                                break;

                                            default:
                                                break;
                                        }
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }
                        break;

                    default:
                        break;
                }

                // A handled attack key stops here; every other event falls back to the base
                // state's handling.
                if (isProcess)
                    return true;

                return base.OnMessage(sender, evt);

            }
        }

        protected class ShockWaveFinishState : EffectProjectileFinishState
        {
            public ShockWaveFinishState()
            {
            }

            public ShockWaveFinishState(Projectile owner)
                : base(owner)
            {
            }
        }
        #endregion
    }
}
