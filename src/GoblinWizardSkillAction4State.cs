/*
 * Fires a horizontal fan of projectiles from in front of the wizard on the Attack event.
 * StartSkillAnimation records whether the owner is elite, and only elites get a casting effect on
 * the staff bone. The elite flag also sets how far forward the projectiles spawn. Update drives
 * the start and target delays, and once the start delay is done and the animation has stopped, it
 * moves to ActorAttackDelay. EndAni and Leave both delete the casting particle, and Leave also
 * removes the elite casting effect and stops the nav agent.
 */
using UnityEngine ;
using OBTARIX;

public class GoblinWizardSkillAction4State : MonsterSkillStateBase
{
    /// <summary>
    /// This is the yaw step in degrees between neighbouring projectiles in the fan.
    /// </summary>
    protected float _angle = 15.0f;
    /// <summary>
    /// Projectiles are fired for i from -(_count&gt;&gt;1) to +(_count&gt;&gt;1). The default 3
    /// gives i = -1, 0, 1 at -15°, 0° and 15°. An even count such as 4 gives halfcnt 2 and
    /// therefore 5 projectiles.
    /// </summary>
    protected int _count = 3 ;

    protected bool _isLookAt ;
    protected System.Nullable<Vector3> _shootingPos ;

    protected SimpleParticle _castingParticle ;
    protected SimpleEffect _castingEff ;
    protected Transform _staffRoot ;
    protected Transform _castingDummy ;
    protected bool _isElite ;

    public GoblinWizardSkillAction4State( MonsterRootBase owner ) : base( owner )
    {
    }

    public override string GetSkillAnimationName()
    {
        // For an ObdeniaGoblinWizard owner, skill 4 uses the same atk_001 or atk_001_boss
        // animation as skill 1.
        return _owner.GetSkillAnimationName( 4 ) ;
    }

	public override void Enter() 
    {
        base.Enter() ;
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation() ;

        _isElite = GameUtil.IsMarked( ( int )_owner._ExistType , ( int )Constants.ActorExistType.Elite ) ;
        if ( _isElite )
        {
            // The elite casting effect hangs on the Dummy001 bone. If the bone is missing, no
            // effect is created and Leave has nothing to delete.
            _castingDummy = GameUtil.FindTransformByName( _owner.transform, "Dummy001" ) ;
            if ( _castingDummy != null )
            {
                _castingEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey( "04_casting" ) , "AssetBundleCacheAutoDelete" , _castingDummy ) ;
            }
        }
        _isLookAt = true ;
    }

    public override void Update()
    {
        // The target delay is updated every frame. The start delay is updated only while
        // _checkStartDelay is set. Only after that does a stopped animation end the skill.
        UpdateTargetDelay() ;

        if ( _checkStartDelay == true )
        {
            UpdateDelay() ;
        }
        else
        {
            if ( _owner._AnimationController._IsPlaying == false )
            {
                // The skill goes to ActorAttackDelay once the animation controller reports it is
                // no longer playing.
                _owner.ChangeState( Constants.ObjectState.ActorAttackDelay , true ) ;
            }
        }
    }

	public override void Leave() 
    {
        base.Leave() ;

        if ( _castingParticle != null )
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _castingParticle.GetHashCode() , 0.0f ) ;
            _castingParticle = null ;
        }

        // The elite casting effect is removed through EffectManager, while the casting particle is
        // removed through ParticleManager.
        if ( _castingEff != null )
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _castingEff.GetHashCode( ) , 0.0f ) ;
            _castingEff = null ;
        }

        _owner._NavAgentController.Stop( false ) ;
	}

    public override bool OnMessage( object senderObj , BaseEvent evt )
    {
        bool isProcess = false ;
        CommonEventType eventType = evt._commonEventType ;

        switch( eventType )
        {
            case CommonEventType.AnimationEvent :
            {
                AnimationEvent animEvent = evt as AnimationEvent ;
                switch( animEvent._AniEventType )
                {
                    case AnimationEventType.MovingEnd :
                    {
                        _isLookAt = false ;
                        break ;
                    }
                    case AnimationEventType.SpawnParticle :
                    {
                        switch( animEvent._KeyName )
                        {
                            case "01_casting" :
                            {
                                if ( _staffRoot == null )
                                {
                                    _staffRoot = GameUtil.FindTransformByName( _owner.transform , "Dummy001" ) ;
                                }

                                int effectPathKey = _owner.GetEffectPathKey( animEvent._KeyName.ToLower() ) ;
                                // The casting particle is parented to the staff bone, which is
                                // looked up once and cached on this state.
                                _castingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle( effectPathKey , "AssetBundleCacheAutoDelete" , _staffRoot ) ;
                                break ;
                            }
                        }
                        break ;
                    }
                    case AnimationEventType.Attack :
                    {
                        // The elite spawn offset is 0.0275 forward, and the normal one is 0.0175.
                        // Both spawn 0.01 above the owner's position.
                        var halfcnt = _count >> 1 ;
                        var yPos = 0.0275f ;
                        if ( !_isElite )
                        {
                            yPos = 0.0175f ;
                        }

                        for ( int i = -halfcnt ; i <= halfcnt ; i++ )
                        {
                            StateMachine<Constants.ObjectState , object> stateMachine = new StateMachine<Constants.ObjectState , object>() ;
                            stateMachine.AddState( Constants.ObjectState.CommonStart , new ProjectileReadyState() ) ;
                            stateMachine.AddState( Constants.ObjectState.CommonMove , new ProjectileMoveState() ) ;
                            stateMachine.AddState( Constants.ObjectState.CommonEnd , new ProjectileFinish2State() ) ;

                            Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo( _owner, _BuffEvents ) ;
                            projInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey( "01_hit" ) ;
                            // The lifetime is shortened by the length of the spawn offset. This
                            // uses the _MoveDirection returned by GetDefaultProjectileInfo,
                            // because the per-projectile direction is only set two lines below.
                            // For a unit horizontal direction on an elite, that is
                            // √(0.0275²+0.01²) ≈ 0.0293.
                            projInfo._LifeValue -= Vector3.Distance( new Vector3( 0.0f, 0.0f , 0.0f ) , projInfo._MoveDirection * yPos + Vector3.up * 0.01f ) ;
                            // The owner's local rotation is yawed by _angle·i and applied to
                            // forward. The result is flattened to y = 0, so projectiles travel
                            // level even if the owner is tilted.
                            var dir = _owner.transform.localRotation * Quaternion.Euler( 0 , _angle * i , 0 ) * Vector3.forward ;
                            projInfo._MoveDirection = new Vector3( dir.x , 0 , dir.z ) ;

                            // Each projectile spawns at the owner position plus the flattened
                            // direction times the offset, raised by 0.01, and runs the ready, move
                            // and finish states built above.
                            Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile( _owner.GetEffectPathKey( "01_iceball" ) , "AssetBundleCacheAutoDelete" , _owner.transform.position + projInfo._MoveDirection * yPos + Vector3.up * 0.01f , projInfo , stateMachine ) ;
                            proj.transform.LookAt( proj.transform.position + projInfo._MoveDirection * 0.01f ) ;
                            // A shadow is attached to the projectile. Both rotations are then
                            // reset to identity, and the shadow is lowered to local y = -0.9.
                            GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow( proj.gameObject , 100.0f , 0.0f , ( int )Constants.Layer.TransparentFX ) ;  

                            proj.transform.localRotation = Quaternion.identity ;
                            shadow.transform.localRotation = Quaternion.identity ;
                            Vector3 pos = shadow.transform.localPosition ;
                            pos.y = -0.9f ;
                            shadow.transform.localPosition = pos ;
                        }

                        isProcess = true ;
                        break ;
                    }
                    case AnimationEventType.EndAni :
                    {
                        // The casting particle is removed as soon as the animation ends, not only
                        // on Leave. This case leaves isProcess false, so base.OnMessage still sees
                        // EndAni.
                        if ( _castingParticle != null )
                        {
                            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _castingParticle.GetHashCode() , 0.0f ) ;
                            _castingParticle = null ;
                        }
                        break ;
                    }
                }
                break ;
            }
        }

        // Only Attack sets isProcess. MovingEnd, SpawnParticle and EndAni are also passed to
        // base.OnMessage after being handled here.
        if ( isProcess == false )
            return ( base.OnMessage( senderObj , evt ) ) ;
        return true ;
    }
}
