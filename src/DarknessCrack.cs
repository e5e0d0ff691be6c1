/*
 * Runs a wizard skill that fires a dark ball, which then turns into a lingering area that deals
 * repeated damage and a final pull hit. The skill's Attack animation event at key 0 spawns a
 * projectile driven by a three-state machine: ready, then DarkBallMoveState, then
 * DarkBallFinishState. When the ball ends, the finish state first calls StartEffect at the ball's
 * position, then after a short delay calls BlackHoleEffect. BlackHoleEffect spawns a second,
 * effect-based projectile whose play state sends periodic damage until its time runs out. At that
 * point it plays the pull effect and sends one last damage set from a second skill code.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ProjectQ;
using Proj;

/// <summary>
/// Relies on base-class members such as _wizardRoot, _ownerRoot, _BuffEvents, _MyCode and
/// _effectLevel being set before Enter or the animation events arrive.
/// </summary>
public class DarknessCrack : WizardSkillBase
{
    /// <summary>
    /// Set in Enter from the wizard's "shot_dummy" child; the key-0 Attack event reads its
    /// position, so Enter must run before that event.
    /// </summary>
    protected Transform _attackSocketTrans = null;
    protected SimpleEffect _castingEffect = null;

    protected float _attackDelay = 0f;
    
    public DarknessCrack( ) : base()
    {
        _AnimationFileName = "skill05_001";
        // Passed to GameUtil.CheckUserSKillCritical in Enter as the code count for this skill.
        _SkillCodeCount = 2;
    }

    //------------------------------------------------------------------------------------------
    public override void PrepareAssets( )
    {
        // Registers the asset ids for the current effect level; levels 3 and 4 differ in one id.
        // Any other level adds only the two shared ids below.
        switch( _effectLevel )
        {
        case 1:
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 565916 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 565920 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 565918 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 565919 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 565917 );
            break;
        case 2:
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566012 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566016 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566014 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566015 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566013 );
            break;
        case 3:
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566112 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566116 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566114 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566115 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566113 );
            break;
        case 4:
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566112 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566116 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566135 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566115 );
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 566113 );
            break;
        }

        // These two ids are added whatever the effect level is.
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 454021 );
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset( 454022 );
    }

    /// <summary>
    /// Creates and at once deletes each of the five effects this skill uses later, so their first
    /// real use is not also their first load under the shared cache tag.
    /// </summary>
    public override void PreLoadEffects( )
    {
        SimpleEffect pPillar = null;
        pPillar = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill05"), "AssetBundleCacheNoDelete");
        if(pPillar != null)
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( pPillar.GetHashCode() );
        pPillar = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill05_blackhole"), "AssetBundleCacheNoDelete");
        if(pPillar != null)
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( pPillar.GetHashCode() );
        pPillar = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill05_blackhole_ready"), "AssetBundleCacheNoDelete");
        if(pPillar != null)
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( pPillar.GetHashCode() );
        pPillar = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill05_blackhole_pull"), "AssetBundleCacheNoDelete");
        if(pPillar != null)
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( pPillar.GetHashCode() );
        pPillar = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill05_ball"), "AssetBundleCacheNoDelete");
        if(pPillar != null)
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( pPillar.GetHashCode() );
    }

    //------------------------------------------------------------------------------------------
    public override void Enter( )
    {
        GameUtil.CheckUserSKillCritical( _ownerRoot, _MyCode, _SkillCodeCount );

        // Reads the invincibility duration for this skill code from the data table; zero or less
        // skips invincibility entirely.
        float unbeatableTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode,"unbeatable");
        if( unbeatableTime > 0f)
        {
            // With attack speed above 1 the window shrinks in proportion, e.g. 0.6s at speed 1.5
            // gives 0.4s; speeds at or below 1 keep the table value.
            if( _wizardRoot._AtkSpeed > 1f)
                unbeatableTime /= _ownerRoot._AtkSpeed;
            _wizardRoot.SetInvincible(unbeatableTime);
        }

        // Invincibility is applied before base.Enter, and the socket lookup and casting effect
        // come after it.
        base.Enter( );

        _attackDelay = 0f;
        _attackSocketTrans = GameUtil.FindTransformByName( _wizardRoot.transform, "shot_dummy" );
        // The cast effect is parented to the wizard's transform and is not kept in a field, so
        // Leave does not remove it.
        SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill05"), "AssetBundleCacheNoDelete", _wizardRoot.transform);
    }

    //------------------------------------------------------------------------------------------
    public override void Leave( )
    {
        base.Leave();

        // Clearing the reference after deletion makes a second Leave do nothing.
        if( _castingEffect != null )
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _castingEffect.GetHashCode() );
            _castingEffect = null;
        }
    }

    //------------------------------------------------------------------------------------------
    public override bool OnMessage( object senderObj, BaseEvent evt )
    {
        // Stays false for unhandled events so they fall through to base.OnMessage at the end,
        // including a null evt.
        bool result = false;
        if( evt != null )
        {
            switch( evt._commonEventType )
            {
            case CommonEventType.AnimationEvent :
                {
                    AnimationEvent animationEvent = evt as  AnimationEvent;
                    switch( animationEvent._AniEventType )
                    {
                    case AnimationEventType.Attack :
				        // Only key 0 launches the ball; keys 1 and 2 do nothing but still mark the
				        // event as handled.
				        if( animationEvent._KeyIndex == 0 )
                        {
                            // Damage values are written into the list returned by CloneBuffList,
                            // not into _BuffEvents, which BlackHoleEffect passes on later.
                            List<BuffEvent> buffEvents = GameUtil.CloneBuffList( _BuffEvents );
                            SetDamageValue( buffEvents, 1f );

                            Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo( _wizardRoot, buffEvents);
                            // The move state subtracts horizontal travel from this value each
                            // frame, so the ball ends once it has covered more than 0.05 units on
                            // the XZ plane.
                            projInfo._LifeValue = 0.05f;
                            projInfo._Velocity = 0.25f;

                            Vector3 spawnPos = new Vector3(0f, 0f, 0f);
                            // The zero vector above is overwritten; the ball starts at the
                            // "shot_dummy" socket.
                            spawnPos = _attackSocketTrans.position;

                            // Both lambdas capture this skill instance, so StartEffect and
                            // BlackHoleEffect read the skill's fields when the ball finishes, not
                            // when it is fired.
                            Action<Vector3> startEffect = (position)=>
                            {
                                StartEffect(position);
                            };

                            Action<Vector3> collEffect = (position) =>
                            {
                                BlackHoleEffect(position);
                            };

                            // The state keys map to the ball's lifecycle: CommonStart holds the
                            // ready state, CommonMove the straight flight, and CommonEnd the
                            // delayed finish.
                            StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
                            ProjectileReadyState readyState = new ProjectileReadyState();
                            stateMachine.AddState( Constants.ObjectState.CommonStart, readyState );
                            stateMachine.AddState( Constants.ObjectState.CommonMove, new DarkBallMoveState() );

                            DarkBallFinishState finishState = new DarkBallFinishState();
                            finishState.SetCompleteAction(startEffect, collEffect);

                            stateMachine.AddState( Constants.ObjectState.CommonEnd, finishState);

                            Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile( GetSkillEffectPath("skill05_ball"), "AssetBundleCacheNoDelete", spawnPos, projInfo, stateMachine );
                            proj.transform.position = spawnPos;
                            // Reparenting under the effect manager's object keeps the ball from
                            // following the wizard after launch; Unity keeps its world position on
                            // this assignment.
                            proj.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform;
                            // Faces the ball along the projectile info's move direction.
                            proj.transform.LookAt (proj.transform.position + projInfo._MoveDirection);
                        }
                        else if( animationEvent._KeyIndex == 1 )
                        {
                        }
                        else if( animationEvent._KeyIndex == 2 )
                        {
                        }
				        result = true;
                        break;

                    // SpawnEffect leaves result false, so base.OnMessage still handles it.
                    case AnimationEventType.SpawnEffect :
                        break;
                    }
                }
                break;
            }
        }
        
        if( !result )
            return base.OnMessage(senderObj,evt);

        return result;
    }

    private void StartEffect(Vector3 spawnPos)
    {
        // Lowers the ready effect slightly below the ball's position; BlackHoleEffect uses the
        // same 0.008 offset, so both effects line up.
        spawnPos.y -= 0.008f;
        SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill05_blackhole_ready"), "AssetBundleCacheNoDelete", spawnPos);
        // Moves the effect under the object manager rather than leaving it at its creation parent.
        effect.SetParent(SingletonGameObjectBase<ObjectManager>.Instance.transform);
    }

    private void BlackHoleEffect(Vector3 spawnPos)
    {
        // Uses the skill's _BuffEvents, not the damage-adjusted list built for the ball.
        EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo( _wizardRoot, _BuffEvents );
        StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
        stateMachine.AddState( Constants.ObjectState.CommonStart, new EffectProjectileReadyState() );

        DarknessCrackPlayState playState = new DarknessCrackPlayState();
        // Arguments are matched by position in DarknessCrackPlayState.SetActionValue: skill code,
        // pull effect path key, then the owner's _SkillAttack as the attack add ratio.
        playState.SetActionValue(_MyCode, GetSkillEffectPath("skill05_blackhole_pull"), _ownerRoot._SkillAttack);

        stateMachine.AddState( Constants.ObjectState.CommonMove, playState);
        stateMachine.AddState( Constants.ObjectState.CommonEnd, new EffectProjectileFinishState() );

        spawnPos.y -= 0.008f;
        // This effect projectile runs ready, play and finish states; the play state's timer
        // controls how long the area stays.
        SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile( GetSkillEffectPath("skill05_blackhole"), "AssetBundleCacheNoDelete", spawnPos, projInfo, stateMachine );
    }

    /// <summary>
    /// Damage-over-time state for the area projectile, which needs its owner to be an
    /// EffectProjectile, since Enter, Update and OnMessage all use _effectProjectile.
    /// </summary>
    public class DarknessCrackPlayState : BaseProjectileState
    {
        protected int _skillcode;

        protected float _playTime;
        /// <summary>
        /// Starts at 0, so the first Update fires a hit at once; after that a hit comes every
        /// _atkTick seconds.
        /// </summary>
        protected float _curTick;
        protected float _skilladdratio = 0f;
        /// <summary>
        /// A value of 0 or less makes PullEffect return without spawning anything or sending the
        /// final hit.
        /// </summary>
        private int _pullEffectPathKey = 0;

        protected EffectProjectile _effectProjectile;
        protected float _atkTick = 0.05f;

        public DarknessCrackPlayState() : base()
        {
        }

        public DarknessCrackPlayState(Projectile owner) : base(owner)
        {
            // The cast gives null when the owner is not an EffectProjectile.
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void SetOwner( Projectile owner )
        {
            base.SetOwner( owner );
            _effectProjectile = _owner as EffectProjectile;
        }

        /// <summary>
        /// Each value is taken only if its boxed type matches exactly; a float passed as args[1] or
        /// a double as args[2] is ignored, and the field keeps its previous value.
        /// </summary>
        public override void SetActionValue(params object[] args)
        {
            if (args[0] is int)
                _skillcode = (int)args[0];
            if (args[1] is int)
                _pullEffectPathKey = (int)args[1];
            if (args[2] is float)
                _skilladdratio = (float)args[2];
        }

        public override void Enter()
        {
            base.Enter();
            _playTime = _effectProjectile._LifeValue;
            // Values below 1 are scaled up by 100, e.g. a life value of 0.3 becomes 30 seconds of
            // play; values of 1 or more are used as seconds unchanged.
            if (_playTime < 1f) _playTime *= 100f;

            _atkTick = _effectProjectile._AttackTickTime;

            _effectProjectile.transform.localScale = Vector3.one;

            // Only a hero shooter shakes the main camera, for as long as the area plays, with
            // decreasing amplitude.
            if( _effectProjectile._ShootingOwner.IsHero() )
            {
                SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption( 0.001f, 0.04f);
                SingletonBase<CameraManager>.Instance._mainCamera.StartShake( _playTime, ShakeOption.Randomize, ShakeAmpOption.Decrease );
            }
        }

        public override void Update()
        {
            // If the shooter has died, the area ends at once without the pull effect or the final
            // hit.
            if( _owner._ShootingOwner != null && _owner._ShootingOwner._IsDie == true )
            {
                _effectProjectile.ChangeState( Constants.ObjectState.CommonEnd );
                return;
            }
            if( _playTime > 0f )
                _playTime -= Time.deltaTime;
            // Once the timer reaches zero, the pull effect and the key-1 hit fire before the
            // switch to the end state. The tick check below still runs in this same frame.
            if(_playTime <= 0f)
            {
                PullEffect();
                _effectProjectile.ChangeState( Constants.ObjectState.CommonEnd );
            }

            if( _curTick > 0f)
                _curTick -= Time.deltaTime;
            if( _curTick <= 0f )
            {
                _curTick = _atkTick;
                // Routes the periodic hit through this projectile's own OnMessage as an Attack
                // event with key 0, which the state's OnMessage handles below.
                _effectProjectile.OnMessage( _effectProjectile, new AnimationEvent(String.Empty, AnimationEventType.Attack, 0));
            }
        }

        public override void Leave( )
        {
            base.Leave();
        }

        #region massage effect play
        private void PullEffect()
        {
            if (_pullEffectPathKey <= 0)
                return;
            // Created at the area's transform, then moved under the object manager and given the
            // area as owner.
            SimpleEffect pullEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_pullEffectPathKey, "AssetBundleCacheNoDelete", _owner.transform);
            pullEffect.SetParent(SingletonGameObjectBase<ObjectManager>.Instance.transform);
            pullEffect.SetOwner(_owner);

            // Sends the final key-1 hit, which uses the buff set of the second skill code.
            _effectProjectile.OnMessage( _effectProjectile, new AnimationEvent(String.Empty, AnimationEventType.Attack, 1));
        }
        #endregion

        public override bool OnMessage( object sender, BaseEvent evt )
        {
            if( evt._commonEventType == CommonEventType.AnimationEvent )
            {
                AnimationEvent animationEvent = evt as  AnimationEvent;
                switch( animationEvent._AniEventType )
                {
                case AnimationEventType.Attack :
                    // Key 0 sends a copy of the projectile's buffs each tick, marked as
                    // skill-sourced and carrying the attack add ratio on every DamageEvent.
                    if( animationEvent._KeyIndex == 0 )
                    {
                        List<BuffEvent> sendBuffEvents = GameUtil.CloneBuffList( _effectProjectile._Buffs );
                        for(int i =0, count =sendBuffEvents.Count; i<count;++i)
                            sendBuffEvents[i]._SourceType = BuffSourceType.Skill;
                        
                        // SetSendBuffEvents is called before the add ratio is written into the
                        // damage events, so the ratio reaches the same list objects afterwards.
                        _owner.SetSendBuffEvents( sendBuffEvents );

                        for( int i = 0; i < sendBuffEvents.Count; i++ )
                        {
                            DamageEvent pInfoOb = sendBuffEvents[i] as DamageEvent;
                            if (pInfoOb != null)
                            {
                                pInfoOb._SkillAtkAddRatio = _skilladdratio;
                            }
                        }
                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( sendBuffEvents );
                    }
                    else if( animationEvent._KeyIndex == 1 )
                    {
                        // Key 1 looks up buffs for the skill code plus 100, e.g. code 5000 gives
                        // 5100, rather than using the projectile's own buffs.
                        List<BuffEvent> sendBuffEvents = GameUtil.GetBuffs(_skillcode+100, this._owner, null);
                        for(int i =0, count =sendBuffEvents.Count; i<count;++i)
                            sendBuffEvents[i]._SourceType = BuffSourceType.Skill;
                        
                        _owner.SetSendBuffEvents( sendBuffEvents );

                        for( int i = 0; i < sendBuffEvents.Count; i++ )
                        {
                            DamageEvent pInfoOb = sendBuffEvents[i] as DamageEvent;
                            if (pInfoOb != null)
                            {
                                pInfoOb._SkillAtkAddRatio = _skilladdratio;
                            }
                        }
                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( sendBuffEvents );
                    }
                    break;
                }
            }

            // Always reports the event as not consumed, whatever key arrived.
            return false;
        }
    }

    /// <summary>
    /// End state for the dark ball. On entry it hides the ball and plays the start effect at its
    /// last position; after the delay it runs the completion action once and marks the projectile
    /// finished.
    /// </summary>
    public class DarkBallFinishState : ProjectileFinishState
    {
        private System.Action<Vector3> _endAction = null;
        private System.Action<Vector3> _startEffectAction = null;

        public DarkBallFinishState() : base() { }

        public DarkBallFinishState( Projectile owner ) : base(owner) { }

        /// <summary>
        /// Also sets the delay to 0.3 seconds, which is the gap between the ready effect and the
        /// black hole spawn.
        /// </summary>
        public void SetCompleteAction( System.Action<Vector3> startEffectAction, System.Action<Vector3> completeAction)
        {
            _startEffectAction = startEffectAction;
            _endAction = completeAction;
            _delayTime = 0.3f;
        }

        public override void Enter()
        {
            base.Enter();
            // The ball is deactivated before the start action reads its position; the transform is
            // still valid for reading.
            _owner.gameObject.SetActive( false );
            if( _startEffectAction != null )
            {
                _startEffectAction( _owner.transform.position );
                // Setting the action to null makes a repeated Enter skip the start effect.
                _startEffectAction = null;
            }
        }

        public override void Update()
        {
            // Once the delay goes negative, SetFinished is called on every later Update, but the
            // completion action runs only once because it is set to null.
            _delayTime -= Time.deltaTime;
            if( _delayTime < 0f )
            {
                if( _endAction != null )
                {
                    _endAction( _owner.transform.position );
                    _endAction = null;
                }
                _owner.SetFinished( true );
            }
        }
    }


    #region state

    /// <summary>
    /// Flight state for the dark ball: it moves straight, shrinks its life value by the distance it
    /// travels, and switches to the end state when an attack check passes or when any Attack
    /// animation event reaches it.
    /// </summary>
    public class DarkBallMoveState : ProjectileMoveState
    {
        /// <summary>
        /// Cleared in Leave when present.
        /// </summary>
        protected List<ObjectBase> _targets = null;
        protected bool _isMove = true;

        public DarkBallMoveState(Projectile owner): base(owner)
        {
        }

        public DarkBallMoveState() : base()
        {
        }

        protected override bool CrashProcess()
        {
            return base.CrashProcess();
        }

        public override void Enter()
        {
            base.Enter();
            // Reactivates the ball's object, which DarkBallFinishState hides on entry.
            _owner.gameObject.SetActive( true );
        }

        public override void Leave()
        {
            base.Leave();
            if( _targets != null )
                _targets.Clear();
        }

        public override bool OnMessage( object sender, BaseEvent evt )
        {
            if( evt._commonEventType == CommonEventType.AnimationEvent )
            {
                AnimationEvent animationEvent = evt as  AnimationEvent;
                switch( animationEvent._AniEventType )
                {
                case AnimationEventType.Attack :
                    // Any Attack animation event, whatever its key, ends the flight at once.
                    _owner.ChangeState( Constants.ObjectState.CommonEnd );
                    break;
                }
            }

            return false;
        }

        protected override bool LengthProcess()
        {
            bool result = false;
            // Only the horizontal distance counts, so vertical motion never uses up life; e.g.
            // moving from (0,2,0) to (0.03,5,0.04) costs 0.05.
            if( _owner._LifeValue > 0f )
            {
                Vector3 curPos = _owner.transform.position;
                curPos.y = 0;
                Vector3 prvPos = _owner._PrevPosition;
                prvPos.y = 0;
                _owner._LifeValue -= Vector3.Distance( curPos, prvPos );
            }

            // The check is strictly less than zero, so a life of exactly 0 does not end the
            // flight.
            if( _owner._LifeValue < 0f )
            {
                _isLifeEnd = true;
                result = true;
            }

            return result;
        }

        public override void Update()
        {
            if( _isMove )
                MoveStraight();

            if( _owner._CurAttackTickTime > 0f )
                _owner._CurAttackTickTime -= Time.deltaTime;
            // The end needs all three conditions: an attack check that passes, an attack tick
            // counted down to zero or less, and CheckEndState.
            if ( CheckAttackProcess() && _owner._CurAttackTickTime <= 0f && CheckEndState() )
            {     
                if( !_isLifeEnd )       // 수명이 다해서 화면을 벗어나는 경우는 이펙트 플레이 안함
                    CollisionEffect( _owner._ExplosionEffectPathKey );
                _owner.ChangeState( Constants.ObjectState.CommonEnd );
            }
        }
    }


    #endregion
}
