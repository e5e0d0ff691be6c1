/*
 * Implements a passive that drops a chasing tornado projectile onto each target, up to
 * _onceInvokeCount per activation. Each projectile's effect is created at its target, stopped, and
 * handed to a state machine with three nested states. The ready state plays a one-shot start
 * animation and sound, then moves on when the EndAni animation event arrives. The play state loops
 * an animation and chases enemies at a speed that slowly decays. It also sends Attack events at
 * the tick interval until its life time runs out or the passive's owner dies. The finish state
 * hides the projectile and marks it finished.
 */
using OBTARIX;
using System.Collections.Generic;
using UnityEngine;

namespace P2PAutoInvoke
{
    public class P2PTornado : P2PInvokePassive
    {
        public P2PTornado( ObjectBase owner, int code, int id )
            : base( owner, code, id )
        {
            // Registers the effect and sound codes used later by Active and TornadoReadyState.
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset( 567887 );
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset( 455500 );
        }

        public override void Active( params object[] args )
        {
            // A null or empty list returns without spawning anything; args itself is used without
            // a null check.
            List<ObjectBase> lstTargets = args[0] as List<ObjectBase>;
            if ( lstTargets == null )
            {
                return;
            }

            if ( lstTargets.Count == 0 )
            {
                return;
            }

            // The count is checked only after a spawn. So with 5 targets and _onceInvokeCount 2,
            // the first two targets get projectiles, and a count of zero or less still yields one.
            int tickCount = 0;
            for ( int i = 0; i < lstTargets.Count; i++ )
            {
                Proj.EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo(
                    _Owner, _buffEvents );

                // The effect is created under the target's transform, passed to
                // CachingOrSetTrasnformInfo, then stopped and dropped from the manager so the
                // states control its playback.
                SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                    567887, "AssetBundleCacheAutoDelete",
                    lstTargets[i].transform );

                SingletonGameObjectBase<AsyncCreateManager>.Instance.CachingOrSetTrasnformInfo(
                    567887, effect.gameObject );

                effect.Stop();

                SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect( effect.GetHashCode() );
                projInfo._Effect = effect;

                StateMachine<Constants.ObjectState, object> fsm = new StateMachine<Constants.ObjectState, object>();
                fsm.SetGlobalState( new EffectProjectileGlobalState() );
                fsm.AddState( Constants.ObjectState.CommonStart, new TornadoReadyState() );
                // Only the play state is given the passive's owner, whose death ends every
                // tornado.
                fsm.AddState( Constants.ObjectState.CommonMove, new TornadoPlayState( _Owner ) );
                fsm.AddState( Constants.ObjectState.CommonEnd, new TornadoFinishState() );

                // The projectile spawns at the target's position with the target's transform
                // passed in, then is reparented under the ObjectManager's object.
                Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile( 0, null,
                    lstTargets[i].transform.position, projInfo, fsm, lstTargets[i].transform, true );
                proj.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;

                tickCount++;
                if ( tickCount >= _onceInvokeCount )
                {
                    break;
                }
            }
        }

        #region FSM State

        #region Ready

        /// <summary>
        /// Plays the start animation once and waits for its EndAni event before moving to
        /// CommonMove.
        /// </summary>
        public class TornadoReadyState : BaseProjectileState
        {
            protected EffectProjectile _effectProjectile;

            public TornadoReadyState()
            {
            }

            public TornadoReadyState(Projectile owner) :
                base(owner)
            {
            }

            public override void SetOwner(Projectile owner)
            {
                base.SetOwner( owner );
                _effectProjectile = _owner as EffectProjectile;
            }

            public override void Enter()
            {
                base.Enter();
                _owner.transform.localScale = Vector3.one;

                // Without an Animation component the effect, the start clip and the sound are all
                // skipped.
                if ( _effectProjectile._Effect.animation == null )
                {
                    return;
                }

                _effectProjectile._Effect.Play();
                // Once wrap mode makes the start clip play a single time; OnMessage then reacts to
                // EndAni.
                _effectProjectile._Effect.animation["orclord_set_effect_start_ani"].wrapMode = WrapMode.Once;
                _effectProjectile._Effect.animation.Play( "orclord_set_effect_start_ani" );
                SingletonGameObjectBase<SoundManager>.Instance.Play(
                    455500 );
            }

            /// <summary>
            /// EndAni switches to CommonMove and is reported handled. Every other event goes to the
            /// base handler.
            /// </summary>
            public override bool OnMessage( object senderObj, BaseEvent evt )
            {
                bool bMessageBroadcast = false;
                switch ( evt._commonEventType )
                {
                    case CommonEventType.AnimationEvent:
                        {
                            AnimationEvent eventObj = evt as AnimationEvent;

                            switch ( eventObj._AniEventType )
                            {
                                case AnimationEventType.EndAni:
                                    _owner.ChangeState( Constants.ObjectState.CommonMove );
                                    bMessageBroadcast = true;
                                    break;
                            }
                        }
                        break;
                }

                if ( bMessageBroadcast )
                {
                    return true;
                }
                return base.OnMessage( senderObj, evt );
            }
        }

        #endregion

        #region Play

        /// <summary>
        /// Chases enemies and sends periodic Attack events for as long as the life time lasts.
        /// </summary>
        public class TornadoPlayState : BaseProjectileState
        {
            protected EffectProjectile _effectProjectile;
            protected Animation[] _animations = null;
            public float _moveVelocity = 20;
            /// <summary>
            /// These stay null until the first Enter, which caches _LifeValue and _AttackTickTime;
            /// later entries reuse the cached values.
            /// </summary>
            protected float? _totalTime = null;
            protected float? _totalTickTime = null;
            protected float _curTime = 0;
            protected float _curTickTime = 0;
            /// <summary>
            /// Built by the passive-owner constructor. The projectile constructor leaves it null,
            /// and then the first Update moves straight to CommonEnd.
            /// </summary>
            protected ObjectBase _passiveOwner = null;

            public TornadoPlayState( ObjectBase passiveOwner )
            {
                _passiveOwner = passiveOwner;
            }

            public TornadoPlayState(Projectile owner) :
                base(owner)
            {
            }


            public override void SetOwner(Projectile owner)
            {
                base.SetOwner(owner);
                _effectProjectile = _owner as EffectProjectile;
            }


            public override void Enter()
            {
                base.Enter();
                if ( _totalTime == null )
                {
                    _totalTime = _owner._LifeValue;
                }

                if ( _totalTickTime == null )
                {
                    _totalTickTime = _owner._AttackTickTime;
                }

                _curTime = _totalTime.Value;
                // A zero tick timer makes the first Update send an Attack immediately.
                _curTickTime = 0;
                // Starts at triple speed; CalcSpeed then lowers it toward the base velocity.
                _moveVelocity = _owner._Velocity * 3f;

                _effectProjectile._Effect.animation["orclord_set_effect_ani"].wrapMode = WrapMode.Loop;
                _effectProjectile._Effect.animation.Play( "orclord_set_effect_ani" );
            }

            public override void Leave()
            {
                base.Leave();
            }

            public override void Update()
            {
                base.Update();

                if ( _owner == null )
                {
                    return;
                }

                if ( _curTickTime > 0 )
                {
                    _curTickTime -= Time.deltaTime;
                }

                if ( _curTime > 0 )
                {
                    _curTime -= Time.deltaTime;
                }

                // Runs only while time remains and the passive's owner is alive; otherwise the
                // state ends.
                if ( _curTime > 0 && _passiveOwner != null && !_passiveOwner._IsDie )
                {
                    // A dead target is dropped so that GameUtil.SearchEnemy picks a new one in the
                    // same frame.
                    if ( _owner._Target != null && _owner._Target._IsDie )
                    {
                        _owner.SetTarget(null);
                    }

                    if ( _owner._Target == null )
                    {
                        _owner.SetTarget(GameUtil.SearchEnemy(_owner, 0.099999994f));
                    }

                    if ( _owner._Target != null )
                    {
                        // Movement stops within 0.003 units of the target, so the direction is
                        // never normalized from a near-zero vector.
                        if ( Vector3.Distance( _owner._Target.transform.position, _owner.transform.position ) >
                             0.003f )
                        {
                            Vector3 dir = (_owner._Target.transform.position - _owner.transform.position).normalized;
                            _owner.transform.position += ( dir * _moveVelocity * Time.deltaTime );
                        }
                    }

                    CalcSpeed();

                    // Example: tick 0.5 with a life of 3 sends Attacks at about 0, 0.5, 1.0 and so
                    // on, about six in all.
                    if ( _curTickTime <= 0 )
                    {
                        _curTickTime = _totalTickTime.Value;
                        _owner.OnMessage( this, new AnimationEvent( string.Empty, AnimationEventType.Attack, 0 ) );
                    }
                }
                else
                {
                    _owner.ChangeState( Constants.ObjectState.CommonEnd);
                }
            }

            /// <summary>
            /// Lowers the speed by 0.1 per second while it is above the base velocity. Example:
            /// base 5 starts at 15, and after 1 second it is 14.9.
            /// </summary>
            private void CalcSpeed()
            {
                if ( _moveVelocity > 0f &&
                     _moveVelocity > _owner._Velocity )
                {
                    _moveVelocity -= ( 0.1f * Time.deltaTime );
                }
            }

            /// <summary>
            /// Attack events are reported handled without further work here; others go to the base
            /// handler.
            /// </summary>
            public override bool OnMessage( object sender, BaseEvent evt )
            {
                bool bMessageBroadcast = false;
                switch ( evt._commonEventType )
                {
                    case CommonEventType.AnimationEvent:
                        {
                            AnimationEvent eventObj = evt as AnimationEvent;

                            switch ( eventObj._AniEventType )
                            {
                                case AnimationEventType.Attack:
                                    bMessageBroadcast = true;
                                    break;
                            }
                        }
                        break;
                }

                if ( bMessageBroadcast )
                {
                    return true;
                }

                return base.OnMessage( sender, evt );
            }
        }

        #endregion

        #region Finish

        /// <summary>
        /// Hides the projectile by scaling it to zero and flags it finished through SetFinished.
        /// </summary>
        public class TornadoFinishState : BaseProjectileState
        {
            public TornadoFinishState()
            {
            }

            public TornadoFinishState(Projectile owner) :
                base(owner)
            {
            }

            public override void Enter()
            {
                _owner.transform.localScale = new Vector3( 0, 0, 0 );
                _owner.SetFinished( true );
            }
        }

        #endregion

        #endregion
    }
}
