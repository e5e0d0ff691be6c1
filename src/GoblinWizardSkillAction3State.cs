/*
 * Casts an ice spell that takes its aim during the "casting" animation event. That event spawns
 * short-lived magic circles and moves the target marker onto the target if there is one. The
 * marker's final position becomes the aim point. The later iceball effect and Attack buff
 * distribution both use this point. Enter resets the point to the origin. Leave deletes any held
 * particles and stops the nav agent.
 */
using UnityEngine ;
using System.Collections.Generic;
using OBTARIX;

public class GoblinWizardSkillAction3State : MonsterSkillStateBase
{
    protected SimpleParticle _flareParticle ;
    protected SimpleParticle _iceTailParticle ;

    /// <summary>
    /// This is reset to the origin on Enter and set from the target marker's position in the
    /// "casting" event.
    /// </summary>
    protected Vector3 _spawnPosition = new Vector3( 0.0f , 0.0f , 0.0f ) ;
    protected Transform _staffRoot ;

    public GoblinWizardSkillAction3State( MonsterRootBase owner ) : base( owner )
    {
    }

    /// <summary>
    /// For an ObdeniaGoblinWizard owner, skill 3 is atk_003 whether or not the owner is elite.
    /// </summary>
    public override string GetSkillAnimationName()
    {
		return _owner.GetSkillAnimationName( 3 ) ;
    }

	public override void Enter() 
    {
        // An Attack or iceball event arriving before "casting" in a cast uses the origin, not the
        // point from the previous cast.
        _spawnPosition = new Vector3( 0.0f , 0.0f , 0.0f ) ;

        base.Enter() ;
	}

	public override void Leave() 
    {
        base.Leave() ;

        // Each particle is deleted by hash code with zero delay and then nulled, so a second Leave
        // skips it.
        if ( _iceTailParticle != null )
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _iceTailParticle.GetHashCode() , 0.0f ) ;
            _iceTailParticle = null ;
        }

        if ( _flareParticle != null )
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _flareParticle.GetHashCode() , 0.0f ) ;
            _flareParticle = null ;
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
                    case AnimationEventType.Attack :
                    {
                        // The cloned list is both stored on the owner and distributed around the
                        // aim point, so _BuffEvents itself is left as the per-cast source.
                        List<BuffEvent> clonasdaBuffList = GameUtil.CloneBuffList( _BuffEvents ) ;
                        _owner.SetSendBuffEvents( clonasdaBuffList ) ;
                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( clonasdaBuffList , _spawnPosition ) ;

                        isProcess = true ;
                        break ;
                    }
                    case AnimationEventType.SpawnParticle :
                    {
                        switch( animEvent._KeyName )
                        {
                            case "casting" :
                            {
                                // The caster-side circle stays under the owner and removes itself
                                // after 0.5.
                                int magicCirclePathKey = _owner.GetEffectPathKey( "ef_magic-circle" ) ;
                                var simpleEffect1 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( magicCirclePathKey , "AssetBundleCacheAutoDelete" , _owner.transform ) ;
                                simpleEffect1.SelfDestroy( 0.5f ) ;

                                int magicCircleTargetPathKey = _owner.GetEffectPathKey( "ef_magic-circle_target" ) ;
                                var simpleEffect2 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( magicCircleTargetPathKey , "AssetBundleCacheAutoDelete" , _owner.transform ) ;
                                simpleEffect2.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform ;
                                // This reads the target when one is present; otherwise the marker
                                // stays where it was created on the owner.
                                if ( _owner._TargetObject != null )
                                    simpleEffect2.transform.position = _owner._TargetObject.transform.position ;
                                simpleEffect2.SelfDestroy( 0.5f ) ;

                                // The aim point is read back from the marker after the optional
                                // move, so the marker and every later placement agree. For
                                // example, with a target at (3,0,5) the point becomes (3,0,5).
                                _spawnPosition = simpleEffect2.transform.position ;

                                // The event's own key, lower-cased, selects a third effect. It is
                                // detached and placed on the aim point for a 0.4 lifetime.
                                int effectPathKey = _owner.GetEffectPathKey( animEvent._KeyName.ToLower() ) ;
                                var simpleEffect3 = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( effectPathKey , "AssetBundleCacheAutoDelete" , _owner.transform ) ;
                                simpleEffect3.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform ;
                                simpleEffect3.transform.position = _spawnPosition ;
                                simpleEffect3.SelfDestroy( 0.4f ) ;

                                if ( _staffRoot == null )
                                {
                                    _staffRoot = GameUtil.FindTransformByName( _owner.transform , "Dummy001" ) ;
                                }
                                // This case leaves isProcess false, so the "casting" event also
                                // reaches base.OnMessage.
                                break ;
                            }
                            case "ef_iceball" :
                            {
                                StateMachine<Constants.ObjectState , object> stateMachine = new StateMachine<Constants.ObjectState , object>() ;
                                stateMachine.SetGlobalState( new EffectProjectileGlobalState() ) ;
                                stateMachine.AddState( Constants.ObjectState.CommonStart , new ParticleEffectProjectileReadyState() ) ;
                                stateMachine.AddState( Constants.ObjectState.CommonMove , new ParticleEffectProjectilePlayState() ) ;
                                stateMachine.AddState( Constants.ObjectState.CommonEnd , new ParticleEffectProjectileFinishState() ) ;

                                int effectPathKey = _owner.GetEffectPathKey( animEvent._KeyName.ToLower() ) ;
                                var simpleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( effectPathKey , "AssetBundleCacheAutoDelete" , _owner.transform ) ;
                                // The iceball is placed on the aim point and detached from the
                                // owner. Its lifetime equals its own clip length.
                                simpleEffect.transform.position = _spawnPosition ;
                                simpleEffect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform ;
                                simpleEffect.SetOwner( _owner ) ;
                                simpleEffect.SelfDestroy( simpleEffect.GetClipLength() ) ;

                                // This returns at once, so the iceball event never reaches
                                // base.OnMessage.
                                return true ;
                            }
                        }
                        break ;
                    }
                }
                break ;
            }
        }

        if ( isProcess == true )
            return true ;

        return ( base.OnMessage( senderObj , evt ) ) ;
    }
}
