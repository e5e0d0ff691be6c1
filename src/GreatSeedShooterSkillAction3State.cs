/*
 * Casts a monster skill that drops seed projectiles around the target. StartSkillAnimation plays
 * the one-shot skill clip and a start effect. Each Attack animation event then rebuilds a list of
 * _attackCount positions and spawns one seed at the position indexed by _spawnIndex, which goes up
 * by one per event and is reset in Leave. Each seed runs its own three-state machine:
 * GreatSeedShooterReadyState plays an opening clip, GreatSeedShooterGroundPlayState waits for a
 * nearby target or for its lifetime to end and then applies the projectile's buffs with a burst
 * effect, and ProjectileFinishState ends it.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;
using Proj;

public class GreatSeedShooterSkillAction3State : MonsterSkillStateBase {

    protected Transform _neck05Trans;
    protected SimpleEffect _attackEff;

    /// <summary>
    /// Candidate drop positions, rebuilt from scratch on every Attack event by MakeAttackPosition.
    /// </summary>
    private List<Vector3> _attackPostionList;
    /// <summary>
    /// Index of the position that the next Attack event spawns a seed at. Reset to zero in Leave.
    /// </summary>
    private int _spawnIndex;

    /// <summary>
    /// Number of positions generated per Attack event. Only one of them is used per event.
    /// </summary>
    private int _attackCount = 10;

    public GreatSeedShooterSkillAction3State( MonsterRootBase owner ) : base( owner ) { }

    public override string GetSkillAnimationName() {
        return _owner.GetSkillAnimationName( 3 );
    }

    public override void Enter() {
        base.Enter();
    }

    public override void StartSkillAnimation() {
        if( _attackPostionList == null ) {
            _attackPostionList = new List<Vector3>();
        }

        if( _neck05Trans == null ) {
            _neck05Trans = GameUtil.FindTransformByName( _owner.transform, "neck_05" );
        }

        // The move controller is null-checked here. The target is not checked on the next line, so
        // a target must exist when the skill animation starts.
        if( _owner._MoveController != null ) {
            _owner._MoveController.Stop();
        }

        _owner.transform.LookAt( _owner._TargetObject.transform );

        _owner._AnimationController.Play( GetSkillAnimationName(), WrapMode.Once );

        // The start effect is owned by the monster and deleted in Leave.
        _attackEff = EffectManager.Instance.CreateEffect( _owner.GetEffectPathKey( "atk3_start" ), "AssetBundleCacheAutoDelete", _owner.transform );
        _attackEff.SetOwner( _owner );
    }

    /// <summary>
    /// Fills the list with _attackCount positions. Index 0 is the target's position, or, with no
    /// target, a point 0.03 units in front of the owner. Every later index is offset from the same
    /// centre on both the x and z axes.
    /// </summary>
    private void MakeAttackPosition() {
        _attackPostionList.Clear();

        float radius = _owner._Radius;

        Vector3 center = _owner.transform.position + _owner.transform.forward * 3.0f * 0.01f;
        if( _owner._TargetObject != null ) {
            center = _owner._TargetObject.transform.position;
        }

        for( int i=0;i< _attackCount;++ i ) {
            Vector3 rndPos = Vector3.zero;
            if (i > 0) {
                bool bRndX = false;
                bool bRndZ = false;

                // Random.Range with integer arguments returns 1 to 99, so each axis is flipped to
                // negative in 49 of 99 cases.
                if (Random.Range(1, 100) > 50) {
                    bRndX = true;
                }

                if (Random.Range(1, 100) > 50) {
                    bRndZ = true;
                }

                // Each axis offset is the owner's radius plus up to about 0.05. Example: with a
                // radius of 1 and a roll of 0.02 on x, x is offset by 1.02, or by -1.02 if
                // flipped. The seed therefore lands near a diagonal corner of a square around the
                // centre, never inside the radius.
                float rndX = Random.Range(0, 0.049999997f);
                float rndZ = Random.Range(0, 0.049999997f);

                rndPos.x = rndX + radius;
                rndPos.z = rndZ + radius;

                if (bRndX) {
                    rndPos.x *= -1;
                }

                if( bRndZ ) {
                    rndPos.z *= -1;
                }

                _attackPostionList.Add(center + rndPos);
            }
            else
            {
                Vector3 pos = _owner.transform.position + _owner.transform.forward * 3.0f * 0.01f;
                if (_owner._TargetObject != null) {
                    pos = _owner._TargetObject.transform.position;
                }
                _attackPostionList.Add(pos);
            }
        }
    }

    public override void Update() {
        base.Update();
    }

    public override void Leave() {
        base.Leave();

        if( _attackEff != null ) {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _attackEff.GetHashCode() );
            _attackEff = null;
        }

        if( _attackPostionList != null ) {
            _attackPostionList.Clear();
        }
        _spawnIndex = 0;
    }

    public override bool OnMessage( object senderObj, BaseEvent evt ) {
        bool regist = false;
        switch( evt._commonEventType ) {
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvt = evt as AnimationEvent;
                switch( aniEvt._AniEventType ) {
                    case AnimationEventType.Attack:
                        // The list is rebuilt before each spawn, so every seed uses positions
                        // computed from the target's location at that moment. The first event
                        // drops on the target and later events drop at offsets around it.
                        MakeAttackPosition();
                        SpawnSeeds();
                        regist = true;
                        break;
                    // Other animation events are consumed without action, so they never reach the
                    // base handler.
                    case AnimationEventType.Other:
                        regist = true;
                        break;
                }
                break;
        }

        if( regist ) { return true; }

        return base.OnMessage( senderObj, evt );
    }

    private void SpawnSeeds() {
        // Once the index has passed all the generated positions, further Attack events spawn
        // nothing until Leave resets it.
        if( _spawnIndex >= _attackPostionList.Count ) { return; }

        EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo( _owner, _BuffEvents );
        // Seed lifetime comes from the projectile row that the monster's monster_skill3_code
        // column points to.
        int projCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData( _owner._ObjectCode, "monster_skill3_code" );
        float lifeValue = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( projCode, "proj_lifevalue" );

        var projState = new StateMachine<Constants.ObjectState, object>();

        var readyState = new GreatSeedShooterReadyState();
        // Each seed gets its own newly built ready, play and finish states, so no state data is
        // shared between seeds.
        readyState.SetActionValue( 0.6f );
        projState.AddState( Constants.ObjectState.CommonStart, readyState );

        var seedState = new GreatSeedShooterGroundPlayState();
        projInfo._LifeValue = lifeValue;
        // The ground state receives the lifetime as a float and the burst effect key from
        // GetEffectPathKey. Its SetActionValue keeps each argument only if its runtime type
        // matches.
        seedState.SetActionValue( projInfo._LifeValue, _owner.GetEffectPathKey( "atk3_seed_boom" ) );
        projState.AddState( Constants.ObjectState.CommonMove, seedState );

        projState.AddState( Constants.ObjectState.CommonEnd, new ProjectileFinishState() );

        SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile( _owner.GetEffectPathKey( "atk3_seed_drop" ), "AssetBundleCacheAutoDelete", _attackPostionList[_spawnIndex], projInfo, projState );

        _spawnIndex++;
    }

    /// <summary>
    /// Plays the seed's opening clip on the first child of its effect projectile, then moves the
    /// projectile to CommonMove once the clip stops.
    /// </summary>
    public class GreatSeedShooterReadyState : ProjectileReadyState {

        protected Projectile _effectProjectile;
        protected Animation _effAnimation;

        public GreatSeedShooterReadyState() : base() { }

        public GreatSeedShooterReadyState( Projectile owner ) : base( owner ) {
            _effectProjectile = _owner as EffectProjectile;
            if( _effectProjectile != null ) {
                _effAnimation = _effectProjectile.transform.GetChild( 0 ).animation;
            }
        }

        /// <summary>
        /// The parameterless constructor used in SpawnSeeds leaves the owner unset, so SetOwner
        /// repeats the projectile and animation lookup once an owner is assigned.
        /// </summary>
        public override void SetOwner( Projectile owner ) {
            base.SetOwner( owner );

            _effectProjectile = _owner as EffectProjectile;
            if( _effectProjectile != null ) {
                _effAnimation = _effectProjectile.transform.GetChild( 0 ).animation;
            }
        }

        public override void Enter() {
            base.Enter();

            if( _effAnimation != null ) {
                _effAnimation.Play( "seedshooter_atk03_seed_start_effect" );
            }
        }

        public override void Update() {
            // Without an animation component there is nothing to wait for, and this state performs
            // no transition of its own.
            if( _effAnimation == null ) { return; }

            if( _effAnimation.isPlaying == false ) {
                _effectProjectile.ChangeState( Constants.ObjectState.CommonMove, true );
            }
        }
    }
    
    /// <summary>
    /// Seed state that detonates once: either when its play time runs out or as soon as a target
    /// search around it finds anything. Detonation distributes the projectile's buffs, spawns a
    /// burst effect and ends the projectile.
    /// </summary>
    public class GreatSeedShooterGroundPlayState : BaseProjectileState {
        protected float _playTime;
        protected float _curTick;
        protected float _atkTick = 0.05f;

        protected Projectile _effectProjectile;

        protected int _effectPathKey;
        
        /// <summary>
        /// Set on detonation so Update stops searching and no second Attack is raised.
        /// </summary>
        private bool _bUsed;
        private List<BuffEvent> _tempBuffs;

        public GreatSeedShooterGroundPlayState() : base() { }

        public GreatSeedShooterGroundPlayState( Projectile owner ) : base( owner ) {
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void SetOwner( Projectile owner ) {
            base.SetOwner( owner );
            _effectProjectile = _owner;
        }

        public override void SetActionValue( params object[] args ) {
            if( args[0] is float ) {
                _playTime = (float)args[0];
            }

            if( args[1] is int ) {
                _effectPathKey = (int)args[1];
            }
        }

        public override void Enter() {
            base.Enter();

            _bUsed = false;

            // The cloned list is used only for the proximity search. The first buff's angle is
            // widened to 360 for that search, and the distribution in OnMessage clones the buffs
            // again, so it uses the original angles.
            _tempBuffs = GameUtil.CloneBuffList( _owner._Buffs );
            if( _tempBuffs.Count > 0 ) {
                _tempBuffs[0]._BuffAngle = 360;
            }

            if( _effectProjectile == null ) {
                _effectProjectile = _owner as EffectProjectile;
            }
            
            // The scale is reset to one before the idle clip plays on the first child.
            _effectProjectile.transform.localScale = Vector3.one;
            if( _effectProjectile.transform.GetChild( 0 ).animation != null ) {
                _effectProjectile.transform.GetChild( 0 ).animation.Play( "seedshooter_atk03_seed_idle_effect" );
            }
        }

        public override void Update() {
            if( _bUsed ) { return; }

            // Counts the play time down to zero or below. At that point the next branch forces a
            // detonation even with no target nearby.
            if( _playTime >0 )
            {
                _playTime -= Time.deltaTime;
            }

            if( _playTime <=0)
            {
                _effectProjectile.OnMessage( _effectProjectile, new AnimationEvent( "", AnimationEventType.Attack, 0 ) );
            }
            else
            {
                // Searches at the seed's x and z but at the projectile's spawn height, along its
                // normalized move direction. Any hit triggers the Attack event.
                List<ObjectBase> finded = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets( _tempBuffs, new Vector3( _owner.transform.position.x, _owner._SpawnHeight, _owner.transform.position.z ), _owner._MoveDirection.normalized );
                if( finded.Count > 0 ) {
                    _effectProjectile.OnMessage( _effectProjectile, new AnimationEvent( "", AnimationEventType.Attack, 0 ) );
                }
            }
        }
        
        public override void Leave() {
            base.Leave();

        }

        public override bool OnMessage( object sender, BaseEvent evt ) {
            switch( evt._commonEventType ) {
                case CommonEventType.AnimationEvent:
                    AnimationEvent aniEvt = evt as AnimationEvent;
                    switch( aniEvt._AniEventType ) {
                        case AnimationEventType.Attack:
                            // Buffs are recloned from the projectile so the distributed copies
                            // carry the original angles rather than the 360 used for searching.
                            _tempBuffs = GameUtil.CloneBuffList( _owner._Buffs );
                            // With an empty buff list there is no distribution, no effect, no
                            // sound and no state change. _bUsed is still set below, so the seed
                            // then stays idle.
                            if ( _tempBuffs.Count > 0 ) {
                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( _tempBuffs, _owner.transform.position );
                                SimpleEffect pEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_effectPathKey, "AssetBundleCacheAutoDelete", _owner.transform.position, _owner.transform.rotation);
                                if( pEff != null )
                                {
                                    // The burst effect removes itself after 0.7 seconds.
                                    pEff.SelfDestroy( 0.7f );
                                }

                                _effectProjectile.ChangeState(Constants.ObjectState.CommonEnd, true);

                                SingletonGameObjectBase<SoundManager>.Instance.Play( 452301 );
                            }
                            _bUsed = true;
                            break;
                    }
                    break;
            }
            // Always returns false, so callers never see the event as handled by this state.
            return false;
        }
    }
}
