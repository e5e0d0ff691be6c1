/*
 * Implements a passive that drops a tornado effect projectile on each of up to _onceInvokeCount
 * targets, together with the three states that run it. Active reports the invocation with the
 * targets' unique codes. It then creates an effect at each target, detaches it from EffectManager,
 * and spawns a projectile wired to TornadoReadyState, TornadoPlayState and TornadoFinishState. The
 * ready state plays the effect and its start clip and waits for an EndAni event. The play state
 * chases nearby enemies with decaying speed, ticks Attack events that apply the buffs, and ends
 * when its lifetime runs out or the passive owner dies; the finish state hides the projectile and
 * marks it finished.
 */
using UnityEngine;
using System.Collections.Generic;
using AutoInvoke;
using Proj;
using System;
using Global;
using Constants;
using Network;
using P2PAutoInvoke;
using MadLevelManagement;

namespace AutoInvoke
{
    //! @class AutoInvoke.Tornado
    public class Tornado : InvokePassive
    {
        public Tornado(ObjectBase owner, int code, int id, ProcessType processType)
            : base(owner, code, id, processType)
        {
            // Registers the effect code used in Active and the sound code played by
            // TornadoReadyState.Enter.
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(567887);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(455500);
        }

        public override void Active(params object[] args)
        {
            // args[0] must be a list of ObjectBase; a null cast result or an empty list ends the
            // call before anything is sent or spawned.
            List<ObjectBase> targets = args[0] as List<ObjectBase>;

            if(targets == null)
                return;

            if (0 == targets.Count)
                return;

            // The invocation is reported through NetProxy.PlayerProxy before any local projectile
            // exists, with the owner cast to Player and the targets' unique codes.
            NetProxy.PlayerProxy.InvokePassive(_Owner as global::Player, P2PAutoInvoke.Key.Tornade, _Code, GameUtil.GetUniqueCodeList(targets));
            
            int count = 0;
			for(int i = 0; i < targets.Count; ++i)
			{
				//! @var proj
	            //! @brief 최종적으로 생성할 프로젝트의 정보
	            Proj.EffectProjectileInfo proj = GameUtil.GetDefaultEffectProjectileInfo(_Owner, _buffEvents);

	            //! @var effect
	            //! @brief 이펙트 아이디
	            int effectID = 567887;
	            // The effect is created under the target's transform, then
	            // CachingOrSetTrasnformInfo is called with its ID and game object.
	            SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectID, "AssetBundleCacheAutoDelete", targets[i].transform, null);
	            SingletonGameObjectBase<AsyncCreateManager>.Instance.CachingOrSetTrasnformInfo(effectID, effect.gameObject);

	            effect.Stop();
	            // Stopped and then removed from EffectManager so the projectile carries it;
	            // EffectProjectile.Initialize reparents it and DestroyMeshObject destroys it.
	            SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
	            proj._Effect = effect;

	            StateMachine<ObjectState, System.Object> stateMachine = new StateMachine<Constants.ObjectState, System.Object>();
	            stateMachine.SetGlobalState(new EffectProjectileGlobalState());
	            stateMachine.AddState(Constants.ObjectState.CommonStart, new TornadoReadyState());
	            // The play state gets the passive owner so it can end when that owner is null or
	            // dead.
	            stateMachine.AddState(Constants.ObjectState.CommonMove, new TornadoPlayState(_Owner));
	            stateMachine.AddState(Constants.ObjectState.CommonEnd, new TornadoFinishState());

	            // Spawned at the target's position, then moved under the ObjectManager object.
	            Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, targets[i].transform.position, proj, stateMachine, targets[i].transform, true);
                projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
	            
	            ++count;

				// Caps spawns per call: with five targets and _onceInvokeCount 2, only the first
				// two get a tornado. The check runs after the spawn, so a cap of 0 still yields
				// one.
				if(count >= _onceInvokeCount)
					break;
			}

            // The cooldown restarts after the loop, whatever number of tornadoes was spawned.
            _CurCoolTime = _coolTime;
        }

        //! @class AutoInvoke.Tornado.TornadoReadyState
        //! @brief 유지형 시작 상태
        public class TornadoReadyState : BaseProjectileState
        {
            /// <summary>
            /// Set only in SetOwner; Enter relies on it.
            /// </summary>
            protected EffectProjectile _effectProjectile = null;

            //! @fn TornadoReadyState()
            //! @brief 생성자
            public TornadoReadyState() : base()
            {
            }

            //! @fn TornadoReadyState(Projectile owner)
            //! @brief 생성자
            //! @param[in] owner. 이 상태의 실행 주체인 투사체
            public TornadoReadyState(Projectile owner) : base(owner)
            {
            }

            public override void SetOwner(Projectile owner)
            {
                base.SetOwner(owner);

                _effectProjectile = _owner as EffectProjectile;
            }

            //! @fn override void Enter()
            //! @brief 상태 머신의 상태가 현재 상태로 전이되었을 때 한번 실행된다.
            public override void Enter()
            {
                base.Enter();

                // Restores full scale and plays the effect; when the effect has its own Animation,
                // the start clip runs once.
                _owner.transform.localScale = Vector3.one;

                _effectProjectile._Effect.Play();

                if (_effectProjectile._Effect.animation != null)
                {
                    _effectProjectile._Effect.animation["orclord_set_effect_start_ani"].wrapMode = WrapMode.Once;
                    _effectProjectile._Effect.animation.Play("orclord_set_effect_start_ani");
                }

                SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(455500);
            }

            public override bool OnMessage(System.Object senderObj, BaseEvent evt)
            {
                bool isMessageProcess = false;
                switch (evt._commonEventType)
                {
                    case CommonEventType.AnimationEvent:
                        {
                            AnimationEvent animEvt = evt as AnimationEvent;
                            switch (animEvt._AniEventType)
                            {
                                // Leaving for CommonMove depends only on an EndAni animation event
                                // reaching this state.
                                case AnimationEventType.EndAni:
                                    {
                                        _owner.ChangeState(ObjectState.CommonMove);
                                        isMessageProcess = true;
                                        break;
                                    }

                                default:
                                    break;
                            }
                            break;
                        }

                    default:
                        break;
                }

                if (isMessageProcess) return true;
                // Any other event falls through to the base handler.
                return base.OnMessage(senderObj, evt);
            }
        }

        //! @class AutoInvoke.Tornado.TornadoPlayState
        //! @brief 유지형 실행 상태
        public class TornadoPlayState : BaseProjectileState
        {
            protected EffectProjectile _effectProjectile = null;
            protected Animation[] _animations = null;

            /// <summary>
            /// Nullable so the first Enter fills them from _LifeValue and _AttackTickTime, and
            /// later Enters keep those first values.
            /// </summary>
            protected float? _totalTime = null;
            protected float? _totalTickTime = null;

            /// <summary>
            /// Remaining lifetime and time until the next Attack; Update counts both down by
            /// deltaTime.
            /// </summary>
            protected float _curTime = default(float);
            protected float _curTickTime = default(float);

            //! @var _passiveOwner
            //! @brief 패시브를 갖고있는 오브젝트
            protected ObjectBase _passiveOwner = null;
            /// <summary>
            /// Chase speed; Enter sets it to three times _Velocity and CalcSpeed lowers it.
            /// </summary>
            public float _moveVelocity = 20.0f;
            /// <summary>
            /// Used by Tornado.Active; it passes no owner to the base, so the projectile and
            /// _effectProjectile come from SetOwner.
            /// </summary>
            public TornadoPlayState(ObjectBase passiveOwner)
            {
                _passiveOwner = passiveOwner;
            }

            //! @fn TornadoPlayState(Projectile owner)
            //! @brief 생성자
            public TornadoPlayState(Projectile owner) : base(owner)
            {
            }

            public override void SetOwner(Projectile owner)
            {
                base.SetOwner(owner);

                _effectProjectile = _owner as EffectProjectile;
            }

            //! @fn override void Enter()
            //! @brief 상태 머신의 상태가 현재 상태로 전이되었을 때 한번 실행된다.
            public override void Enter()
            {
                base.Enter();

                if (_totalTime == null) _totalTime = _owner._LifeValue;

                if (_totalTickTime == null) _totalTickTime = _owner._AttackTickTime;

                _curTime = _totalTime.Value;
                // A zero tick time makes the first Update send an Attack at once.
                _curTickTime = 0.0f;

                // Example: with _Velocity 4 the tornado starts at 12 and slows toward 4 in
                // CalcSpeed.
                _moveVelocity = _owner._Velocity * 3.0f;

                if (_effectProjectile._Effect.animation == null)
                    return;

                // Loop wrap keeps the clip running for the whole play state.
                _effectProjectile._Effect.animation["orclord_set_effect_ani"].wrapMode = WrapMode.Loop;
                _effectProjectile._Effect.animation.Play("orclord_set_effect_ani");
            }

            public override void Leave()
            {
                base.Leave();
            }

            //! @fn override void Update()
            //! @brief 상태 머신의 상태가 갱신될 때 매번 실행된다.
            public override void Update()
            {
                base.Update();

                // Ends when the lifetime has run out or the passive owner is null or dead; the
                // rest of this Update is then skipped.
                if (_curTime <= 0.0f || _passiveOwner == null || _passiveOwner._IsDie)
                {
                    _owner.ChangeState(ObjectState.CommonEnd);
                }
                else
                {
                    if (_curTickTime > 0.0f)
                    {
                        _curTickTime -= Time.deltaTime;
                    }

                    _curTime -= Time.deltaTime;
                    if (_owner._Target != null)
                    {
                        // A dead target is dropped so a new one is searched in the same frame.
                        if (_owner._Target._IsDie)
                        {
                            _owner.SetTarget(null);
                        }
                    }

                    if (_owner._Target == null)
                    {
                        // SearchEnemy is asked for a new target around the projectile; when it
                        // returns null, the tornado stays put this frame but keeps ticking.
                        _owner.SetTarget(GameUtil.SearchEnemy(_owner, 0.099999994f, 360.0f, false));
                    }

                    // Moves only while more than 0.003 away, stepping toward the target at
                    // _moveVelocity.
                    if (_owner._Target != null && Vector3.Distance(_owner._Target.transform.position, _owner.transform.position) > 0.003f)
                    {
                        Vector3 targetPos = _owner._Target.transform.position;

                        Vector3 dir = (targetPos - _owner.transform.position).normalized;
                        _owner.transform.position += dir * _moveVelocity * Time.deltaTime;
                    }

                    CalcSpeed();

                    if (_curTickTime <= 0.0f)
                    {
                        // Example: with _totalTickTime 0.5, Attacks fire at the start and about
                        // every half second after; the counter restarts from the full value rather
                        // than carrying the overshoot.
                        _curTickTime = _totalTickTime.Value;
                        _owner.OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.Attack));
                    }
                }
            }

            private void CalcSpeed()
            {
                // Lowers speed by 0.1 per second while it is above the projectile's _Velocity.
                // Going from 12 to 4 takes 80 seconds, so a shorter lifetime ends the play state
                // before base speed is reached.
                if (_moveVelocity > 0 && _moveVelocity > _owner._Velocity)
                {
                    _moveVelocity -= (0.1f * Time.deltaTime);
                }
            }

            public override bool OnMessage(System.Object sender, BaseEvent evt)
            {
                bool isMessageProcess = false;
                switch (evt._commonEventType)
                {
                    case CommonEventType.AnimationEvent:
                        {
                            AnimationEvent animEvt = evt as AnimationEvent;
                            switch (animEvt._AniEventType)
                            {
                                case AnimationEventType.Attack:
                                    {
                                        //! @var cloneBuffs
                                        //! @brief 버프 리스트를 복사해오고
                                        List<BuffEvent> cloneBuffs = GameUtil.CloneBuffList(_owner._Buffs);

                                        // Clones go to SetSendBuffEvents and are tagged with
                                        // BuffSourceType.Invoke before being distributed with a
                                        // null second argument.
                                        _owner.SetSendBuffEvents(cloneBuffs);

                                        for (int i = 0, size = cloneBuffs.Count; i < size; ++i)
                                        {
                                            cloneBuffs[i]._SourceType = BuffSourceType.Invoke;
                                        }

                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(cloneBuffs, null);

                                        isMessageProcess = true;
                                    }
                                    break;
                            }
                        }
                        break;
                }

                // Handled Attacks stop here; other events go to the base handler.
                if (isMessageProcess) return true;
                return base.OnMessage(sender, evt);
            }
        }

        //! @class AutoInvoke.Tornado.TornadoFinishState
        //! @brief 끝 처리 상태
        public class TornadoFinishState : BaseProjectileState
        {
            //! @fn TornadoFinishState()
            //! @brief 생성자
            public TornadoFinishState() : base()
            {
            }

            //! @fn TornadoFinishState(Projectile owner)
            //! @brief 생성자
            //! @param[in] owner. 이 상태의 실행 주체인 프로젝터일
            public TornadoFinishState(Projectile owner) : base(owner)
            {
            }

            //! @fn override void Enter()
            //! @brief 상태 머신의 상태가 현재 상태로 전이되었을 때 실행된다.
            public override void Enter()
            {
                _owner.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
                _owner.SetFinished(true);
            }
        }
    }
}
