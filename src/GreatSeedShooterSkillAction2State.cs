/*
 * Drives a monster's channelled spit skill in three phases. Update waits out the base start delay,
 * then calls UpdateStart, UpdateLoop or UpdateEnd according to _state. StartSkillAnimation must
 * run first: it loads the loop length and tick interval from the data table, resets the timers and
 * plays the start clip. During the loop an Attack animation event is raised on the owner at each
 * tick, and OnMessage turns each Attack event into buff distribution, applied only once per actor
 * for some buff codes through _attackedActorSeqs. Leave deletes the particles and restores the
 * owner flags, and the nested projectile state uses the same tick-and-record scheme on a
 * projectile's own buffs.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;
using Proj;

public class GreatSeedShooterSkillAction2State : MonsterSkillStateBase {

    /// <summary>
    /// Phase of the cast. StartSkillAnimation resets it to Start, UpdateStart moves it to Loop, and
    /// ChangeEndState moves it to End.
    /// </summary>
    protected enum State {
        Start,
        Loop,
        End,
    }

    protected State _state;

    /// <summary>
    /// Seconds spent in the Loop phase so far, compared against _maxAtkTime.
    /// </summary>
    protected float _curAtkTime;
    /// <summary>
    /// Nullable so the data-table lookup in StartSkillAnimation runs only on the first cast; later
    /// casts reuse the cached value.
    /// </summary>
    protected float? _maxAtkTime;

    /// <summary>
    /// Seconds between Attack ticks in the loop. The 0.1 default only lasts until the first cast
    /// replaces it with the table value, or with 0.2 when that value is not positive.
    /// </summary>
    protected float _totalDelayTime = 0.1f;
    /// <summary>
    /// Countdown to the next loop tick. It is refilled from _totalDelayTime each time a tick fires.
    /// </summary>
    protected float _curDelayTime;

    protected bool _isAttack;

    /// <summary>
    /// Actor unique code and buff code pairs already applied during this cast; cleared in Leave, so
    /// each actor takes each listed buff at most once per cast.
    /// </summary>
    protected List<KeyValuePair<int, int>> _attackedActorSeqs = new List<KeyValuePair<int, int>>();

    /// <summary>
    /// Neck bone used as the parent for the spit and smoke particles. It is found by name once and
    /// then cached.
    /// </summary>
    protected Transform _neck05Trans;
    protected Vector3? _targetPos;
    /// <summary>
    /// While true, Update turns the owner each frame to face the target's position, flattened to
    /// the owner's height. A MovingEnd event clears it.
    /// </summary>
    protected bool _isLookAt;

    protected SimpleParticle _smokeParticle;
    protected SimpleParticle _targetParticle;
    protected SimpleParticle _spitParticle;

    /// <summary>
    /// While true, Update copies the target's position into _targetPos each frame. A MovingEnd
    /// event clears it.
    /// </summary>
    protected bool _updatePos;

    public GreatSeedShooterSkillAction2State( MonsterRootBase owner ) : base( owner ) {
    }

    public override void SetActionValue( params object[] args ) {
        base.SetActionValue( args );
    }

    public override string GetSkillAnimationName() {
        return _owner.GetSkillAnimationName( 2 );
    }

    public override void Enter() {
        base.Enter();
    }

    public override void StartSkillAnimation() {
        // Example: with a proj_lifevalue of 3 and a proj_tic of 0.2, the loop lasts 3 seconds and
        // fires about 15 ticks.
        if( _maxAtkTime == null ) {
            int projCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData( _owner._ObjectCode, "monster_skill2_code" );
            _maxAtkTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( projCode, "proj_lifevalue" );
            _totalDelayTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( projCode, "proj_tic" );
            // With a tick of zero the countdown would be refilled to zero and a tick would fire
            // every frame, so non-positive values fall back to 0.2.
            if( _totalDelayTime <= 0 ) {
                _totalDelayTime = 0.2f;
            }
        }

        if( _neck05Trans == null ) {
            _neck05Trans = GameUtil.FindTransformByName( _owner.transform, "neck_05" );
        }

        _state = State.Start;
        _owner._MoveController.Stop();
        // Dereferences _TargetObject without a check, so a target must exist when the skill
        // animation starts.
        _owner.transform.LookAt( _owner._TargetObject.transform );
        _owner._TargetPosition = _owner._TargetObject.transform.position;

        _owner._AnimationController.Play( GetSkillAnimationName() + "_start", WrapMode.Once );
        _curAtkTime = 0;
        // The countdown starts full, so the first loop tick fires one interval after the loop
        // begins rather than at once.
        _curDelayTime = _totalDelayTime;
        _isAttack = false;

        _isLookAt = true;

        // Switched off for the whole cast; Leave sets it back to true.
        _owner._IsLookAttacker = false;

        _updatePos = true;
    }

    protected void UpdateStart() {
        // Waits for the one-shot start clip to finish, then switches to the looping clip and the
        // loop particles.
        if( _owner._AnimationController._IsPlaying == false ) {
            _state = State.Loop;
            CleanStartStateEffect();

            _owner._AnimationController.Play( GetSkillAnimationName() + "_loop", WrapMode.Loop );

            // The null checks stop duplicate particles from being created. Leave deletes and nulls
            // both, so each cast creates a fresh pair.
            if( _targetParticle == null ) {
                _targetParticle = ParticleManager.Instance.CreateParticle( _owner.GetEffectPathKey( "target" ), "AssetBundleCacheAutoDelete", _owner.transform );
            }

            if( _spitParticle == null ) {
                _spitParticle = ParticleManager.Instance.CreateParticle( _owner.GetEffectPathKey( "spit" ), "AssetBundleCacheAutoDelete", _neck05Trans );
            }
        }
    }

    protected void UpdateLoop() {
        // The end test runs before time is added. For example, with a 3-second limit the frame
        // that first finds _curAtkTime at or above 3 starts the end clip, and no tick fires on
        // that frame.
        if( _curAtkTime >= _maxAtkTime.Value ) {
            OffLoopStateEffect();
            ChangeEndState();
            return;
        }

        _curAtkTime += Time.deltaTime;

        // The countdown is only decremented while it is not negative. The reset below brings it
        // back to the full interval once it reaches zero.
        if( _curDelayTime >= 0 ) {
            _curDelayTime -= Time.deltaTime;
        }

        // Keeps the owner turning to follow the target during the loop.
        _owner.RotationTrace( _owner._TargetObject, 48.5f );

        if( _curDelayTime <= 0 ) {
            _curDelayTime = _totalDelayTime;
            // Raises an Attack animation event on the owner, the same event type that OnMessage
            // below converts into buff distribution.
            _owner.OnMessage( _owner, new AnimationEvent( _owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 0 ) );
        }
    }

    /// <summary>
    /// Turns looping off so the target and spit particles finish their current cycle instead of
    /// vanishing. Leave deletes them afterwards.
    /// </summary>
    protected void OffLoopStateEffect() {
        if( _targetParticle != null ) {
            foreach( ParticleSystem pS in _targetParticle._ParticleSystems ) {
                pS.loop = false;
            }
        }

        if( _spitParticle != null ) {
            foreach( ParticleSystem pS in _spitParticle._ParticleSystems ) {
                pS.loop = false;
            }
        }
    }

    protected void CleanStartStateEffect() {
        
    }

    /// <summary>
    /// Deletes the loop particles through the manager using their hash codes as keys, then nulls
    /// the references so the next cast recreates them.
    /// </summary>
    protected void CleanLoopStateEffect() {
        if( _targetParticle != null ) {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _targetParticle.GetHashCode() );
            _targetParticle = null;
        }

        if( _spitParticle != null ) {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _spitParticle.GetHashCode() );
            _spitParticle = null;
        }
    }

    protected void CleanEndStateEffect() {
        if( _smokeParticle != null ) {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _smokeParticle.GetHashCode() );
            _smokeParticle = null;
        }
    }

    protected void ChangeEndState() {
        _state = State.End;
        _owner._AnimationController.Play( GetSkillAnimationName() + "_end", WrapMode.Once );
    }

    /// <summary>
    /// Once the one-shot end clip has finished, hands the owner back to the attack-delay state.
    /// </summary>
    protected void UpdateEnd() {
        if( _owner._AnimationController._IsPlaying == false ) {
            _owner.ChangeState( Constants.ObjectState.ActorAttackDelay, true );
            return;
        }
    }

    public override void Update() {
        // While the base start delay is still running, none of the phase logic, look-at or
        // position tracking runs.
        UpdateTargetDelay();
        if( _checkStartDelay ) {
            UpdateDelay();
            return;
        }

        switch( _state ) {
            case State.Start: UpdateStart(); break;
            case State.Loop: UpdateLoop(); break;
            case State.End: UpdateEnd(); break;
        }

        // The look-at target keeps the owner's own height, so the owner only turns around its
        // vertical axis.
        if( _isLookAt ) {
            if (_owner._TargetObject != null) {
                _owner.transform.LookAt(new Vector3(_owner._TargetObject.transform.position.x, _owner.transform.position.y,
                                                    _owner._TargetObject.transform.position.z));
            }
        }

        if (_updatePos) {
            if (_owner._TargetObject != null) {
                _targetPos = _owner._TargetObject.transform.position;
            }
        }
    }

    public override void Leave() {
        base.Leave();

        CleanStartStateEffect();
        CleanLoopStateEffect();
        CleanEndStateEffect();

        _targetPos = null;

        // Stops both the move controller and the navigation agent, so the owner does not resume
        // any path it had when the skill ended.
        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop();

        // Clearing the record lets the next cast hit the same actors again with the recorded buff
        // codes.
        _attackedActorSeqs.Clear();

        _owner._IsLookAttacker = true;
    }

    public override bool OnMessage( object senderObj, BaseEvent evt ) {
        bool regist = false;
        switch( evt._commonEventType ) {
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvt = evt as AnimationEvent;
                switch( aniEvt._AniEventType ) {
                    // Freezes the facing direction and the tracked position for the rest of the
                    // cast.
                    case AnimationEventType.MovingEnd:
                        _isLookAt = false;
                        _updatePos = false;
                        break;

                    case AnimationEventType.SpawnParticle:
                        switch( aniEvt._KeyName ) {
                            // Only the key "2_smoke" is handled here. Other particle keys leave
                            // regist false and fall through to the base handler.
                            case "2_smoke": _smokeParticle = ParticleManager.Instance.CreateParticle( _owner.GetEffectPathKey( aniEvt._KeyName.ToLower() ), "AssetBundleCacheAutoDelete", _neck05Trans ); regist = true; break;
                        }
                        break;
                    case AnimationEventType.Attack:
                        // Each Attack event works on fresh copies of the skill's buff events, so
                        // the events it distributes are never the _BuffEvents instances
                        // themselves.
                        List<BuffEvent> events = GameUtil.CloneBuffList( _BuffEvents );

                        _owner.SetSendBuffEvents( events );

                        int cntBuff = events.Count;
                        for( int i = 0; i < cntBuff; ++i ) {
                            switch( events[i]._BuffCode )
                            {
                                // For these two buff codes, targets are searched around the owner,
                                // and an actor is skipped if it already received that buff code
                                // during this cast. Over a 15-tick loop, an actor in range the
                                // whole time gets each of these buffs once.
                                case 330130010:
                                case 330130014:
                                    List<ObjectBase> finded = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets( events[i], _owner.transform.position );
                                    for( int k=0; k<finded.Count;++k)
                                    {
                                        bool bFounded = false;
                                        // 밀리전에서는 1회의 공격에 다단히트가 가능하므로 예외 처리
                                        if (_attackedActorSeqs.Contains(new KeyValuePair<int, int>(finded[k]._UniqueCode, (int)events[i]._BuffCode))) {
                                            bFounded = true;
                                        }

                                        if (bFounded == false) {
                                            _attackedActorSeqs.Add(new KeyValuePair<int, int>(finded[k]._UniqueCode, (int)events[i]._BuffCode));
                                            SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent(finded[k], events[i]);
                                        }
                                    }
                                    break;
                                // All other buff codes are passed to automatic distribution on
                                // every tick, so they can apply repeatedly during one loop.
                                default:
                                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff( events[i].Clone() );
                                    break;
                            }

                        }
                        regist = true;
                        break;
                }
                break;
        }

        // Events handled here stop at this state; unhandled ones go to the base state.
        if( regist ) { return true; }

        return base.OnMessage( senderObj, evt );
    }

    /// <summary>
    /// Projectile state that, for its lifetime, raises an Attack event on its projectile every 0.1
    /// seconds and applies the projectile's own buffs at its position. For the listed buff codes
    /// each target is hit at most once per projectile.
    /// </summary>
    public class GreatSeedShooterSkillAction2ProjectilePlayState : BaseProjectileState {

        /// <summary>
        /// Remaining lifetime in seconds, copied from the projectile's _LifeValue on Enter.
        /// </summary>
        protected float _totalTime;
        /// <summary>
        /// _curTick starts at zero, so the first Update drives it negative and fires an Attack at
        /// once. After that one fires every _totalTick seconds.
        /// </summary>
        protected float _curTick;
        protected float _totalTick = 0.1f;

        /// <summary>
        /// Actor unique code and buff code pairs, kept per projectile and cleared in Leave, so each
        /// projectile hits an actor once with each listed buff code.
        /// </summary>
        protected List<KeyValuePair<int, int>> _attackedActorSeqs = new List<KeyValuePair<int, int>>();

        public GreatSeedShooterSkillAction2ProjectilePlayState() : base() { }

        public GreatSeedShooterSkillAction2ProjectilePlayState( Projectile owner ) : base( owner ) { }

        public override void Enter() {
            base.Enter();

            _totalTime = _owner._LifeValue;
        }

        public override void Update() {
            if( _totalTime >= 0 ) {
                _totalTime -= Time.deltaTime;
            }

            if( _curTick >= 0 ) {
                _curTick -= Time.deltaTime;
            }

            // When the lifetime runs out, particle looping is turned off so the visuals can finish
            // their cycle, and the projectile moves to its end state.
            if( _totalTime <= 0 ) {
                foreach( ParticleSystem pS in _owner._particleController._ParticleSystems ) {
                    pS.loop = false;
                }
                _owner.ChangeState( Constants.ObjectState.CommonEnd, true );
                return;
            }

            if( _curTick <= 0 ) {
                _curTick = _totalTick;
                _owner.OnMessage( _owner, new AnimationEvent( "", AnimationEventType.Attack, 0 ) );
            }
        }

        public override void Leave() {
            base.Leave();
            _attackedActorSeqs.Clear();
        }

        public override bool OnMessage( object senderObj, BaseEvent evt ) {
            bool bProc = false;
            switch( evt._commonEventType ) {
                case CommonEventType.AnimationEvent:
                    AnimationEvent aniEvt = evt as AnimationEvent;
                    switch( aniEvt._AniEventType ) {
                        case AnimationEventType.Attack:
                            // Iterates the projectile's buff list directly. For the listed codes,
                            // targets near the projectile are deduplicated by unique code and buff
                            // code through this state's own _attackedActorSeqs.
                            foreach( var buff in _owner._Buffs ) {
                                switch( buff._BuffCode ) {
                                    case 330120001:
                                    case 330120002:
                                    case 330120003:
                                    case 330120004:
                                    case 330120005:
                                    case 330120006:
                                    case 330130010:
                                        List<ObjectBase> finded = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets( buff, _owner.transform.position );
                                        foreach( var target in finded ) {
                                            bool bFounded = false;
                                            // 밀리전에서는 1회의 공격에 다단히트가 가능하므로 예외 처리
                                            if( _attackedActorSeqs.Contains( new KeyValuePair<int, int>( target._UniqueCode, (int)buff._BuffCode ) ) ) {
                                                bFounded = true;
                                            }

                                            if( bFounded == false ) {
                                                _attackedActorSeqs.Add( new KeyValuePair<int, int>( target._UniqueCode, (int)buff._BuffCode ) );
                                                SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent( target, buff );
                                            }
                                        }
                                        break;
                                    default:
                                    // All other buff codes are distributed as clones on every
                                    // tick, with no deduplication.
                                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff( buff.Clone() );
                                        break;
                                }
                            }
                            bProc = true;
                            break;
                    }
                    break;

                default:
                    break;
            }
            // Only Attack animation events are consumed; anything else is passed to the base
            // projectile state.
            if( bProc == false ) {
                return base.OnMessage( senderObj, evt );
            }
            return true;
        }
    }
}
