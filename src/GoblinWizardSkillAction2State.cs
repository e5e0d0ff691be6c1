/*
 * Runs a ground-targeted ice spell around one aim point. Enter resets the point to the world
 * origin, and if there is no target it hands control to next-action thinking. When
 * TargetDelayAfterAction runs, the point is set to the target's position. Animation events then
 * place effects and particles relative to that point, and the Attack event spreads cloned buffs
 * around it. Elite owners hold super armor from the start of the animation until Leave. Leave
 * turns super armor off, deletes each particle this state still holds and stops the nav agent.
 */
using UnityEngine ;
using System.Collections.Generic;
using OBTARIX;

public class GoblinWizardSkillAction2State : MonsterSkillStateBase
{
    /// <summary>
    /// Particle handles are kept so that Leave can delete any that are still alive when the state
    /// exits, including exits that interrupt the animation.
    /// </summary>
    protected SimpleParticle _castingParticle ;
    protected SimpleParticle _flareParticle ;
    protected SimpleParticle _iceTailParticle ;
    protected SimpleParticle _magicCircleParticle ;
    protected SimpleParticle _magicCircleTargetParticle ;

    /// <summary>
    /// The aim point stays at the world origin until TargetDelayAfterAction copies the target
    /// position into it. The Attack buffs, the casting particle, the iceball and the target magic
    /// circle are all placed here, so they land where the target was at capture time.
    /// </summary>
    protected Vector3 _spawnPosition = new Vector3( 0.0f , 0.0f , 0.0f ) ;
    /// <summary>
    /// This staff bone is found by name on the first ice-tail or flare event. It is then cached on
    /// this state object and reused on later casts.
    /// </summary>
    protected Transform _staffRoot ;

    /// <summary>
    /// This is recomputed on every cast in StartSkillAnimation from the owner's Elite flag.
    /// </summary>
    private bool _isElite ;

    public GoblinWizardSkillAction2State( MonsterRootBase owner ) : base( owner )
    {
    }

    /// <summary>
    /// For an ObdeniaGoblinWizard owner, skill 2 resolves to atk_002, or to atk_002_boss when the
    /// Elite bit is set.
    /// </summary>
    public override string GetSkillAnimationName()
    {
		return _owner.GetSkillAnimationName( 2 ) ;
    }

	public override void Enter() 
    {
        // The reset happens before base.Enter so that a point captured in an earlier cast is never
        // reused if this cast loses its target before capture.
        _spawnPosition = new Vector3( 0.0f , 0.0f , 0.0f ) ;

        base.Enter() ;

        // Without a target, the skill is not played and the owner goes straight to next-action
        // thinking.
        if ( _owner._TargetObject == null )
        {
            _owner.ChangeState( Constants.ObjectState.ActorNextActionThink , true ) ;
        }
	}

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation() ;
        // IsMarked tests the Elite bit in the owner's exist-type flags. Only elite owners gain
        // super armor, but Leave clears it for every owner.
        _isElite = GameUtil.IsMarked( ( int )_owner._ExistType , ( int )Constants.ActorExistType.Elite ) ;
        if ( _isElite )
        {
            _owner.SetSuperArmor( true ) ;
        }
    }

    /// <summary>
    /// The aim point is fixed here, so a target that moves afterwards is not followed. Without a
    /// target at this moment the point is left as it is.
    /// </summary>
    public override void TargetDelayAfterAction()
    {
        if ( _owner._TargetObject != null )
            _spawnPosition = _owner._TargetObject.transform.position ;

        base.TargetDelayAfterAction() ;
    }

	public override void Leave() 
    {
        // Super armor is switched off without checking _isElite. For non-elite owners this is a
        // no-op by intent of the flag flow above.
        base.Leave() ;
        _owner.SetSuperArmor( false ) ;
        // Each particle is deleted by its hash code with zero delay, and the field is then nulled,
        // so that a repeated Leave does not delete it again.
        if ( _castingParticle != null )
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _castingParticle.GetHashCode() , 0.0f ) ;
            _castingParticle = null ;
        }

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

        if ( _magicCircleParticle != null )
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _magicCircleParticle.GetHashCode() , 0.0f ) ;
            _magicCircleParticle = null ;
        }

        if ( _magicCircleTargetParticle != null )
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _magicCircleTargetParticle.GetHashCode() , 0.0f ) ;
            _magicCircleTargetParticle = null ;
        }

        _owner._NavAgentController.Stop( false ) ;
	}

    public override bool OnMessage( object senderObj , BaseEvent evt )
    {
        // isProcess records whether this state consumed the event. Unconsumed events, including
        // every non-animation event, fall through to base.OnMessage.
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
                        // The owner stores the CloneBuffList result, and the same list is
                        // distributed, so _BuffEvents itself is the list reused on every cast.
                        List<BuffEvent> clonedBuffs = GameUtil.CloneBuffList( _BuffEvents ) ;
                        _owner.SetSendBuffEvents( clonedBuffs ) ;

                        // Buffs are centred on the captured aim point, not on the target's current
                        // position. For example, a target captured at (4,0,2) that has since moved
                        // still takes the hit only if it is near (4,0,2).
                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( clonedBuffs , _spawnPosition ) ;
                        isProcess = true ;
                        break ;
                    }
                    case AnimationEventType.SpawnParticle :
                    {
                        // Key matching is exact and case-sensitive. ToLower applies only to the
                        // effect path lookup. A key not listed here leaves isProcess false and
                        // goes to base.OnMessage.
                        switch( animEvent._KeyName )
                        {
                            case "casting" :
                            {
                                int effectPathKey = _owner.GetEffectPathKey( animEvent._KeyName.ToLower() ) ;
                                // The particle is created on the owner, then re-parented under the
                                // ParticleManager object and moved to the aim point. This way it
                                // stays on the ground instead of following the wizard.
                                _castingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle( effectPathKey , "AssetBundleCacheAutoDelete" , _owner.transform ) ;
                                _castingParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform ;
                                _castingParticle.transform.position = _spawnPosition ;
                                isProcess = true ;
                                break ;
                            }
                            case "ef_icetail" :
                            {
                                if ( _staffRoot == null )
                                {
                                    _staffRoot = GameUtil.FindTransformByName( _owner.transform , "Dummy001" ) ;
                                }

                                int effectPathKey = _owner.GetEffectPathKey( animEvent._KeyName.ToLower() ) ;
                                // The ice tail stays parented to the staff bone, so it moves with
                                // the staff for as long as it lives.
                                _iceTailParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle( effectPathKey , "AssetBundleCacheAutoDelete" , _staffRoot  ) ;

                                isProcess = true ;
                                break ;
                            }
                            case "ef_flare" :
                            {
                                if ( _staffRoot == null )
                                {
                                    _staffRoot = GameUtil.FindTransformByName( _owner.transform , "Dummy001" ) ;
                                }

                                int effectPathKey = _owner.GetEffectPathKey( animEvent._KeyName.ToLower() ) ;
                                // The flare starts at the staff bone but is re-parented to the
                                // ParticleManager object. It therefore stays where it was spawned.
                                _flareParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle( effectPathKey , "AssetBundleCacheAutoDelete" , _staffRoot ) ;
                                _flareParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform ;

                                isProcess = true ;
                                break ;
                            }
                            case "ef_iceball" :
                            {
                                GameUtil.GetDefaultEffectProjectileInfo( _owner , _BuffEvents ) ;
                                int effectPathKey = _owner.GetEffectPathKey( animEvent._KeyName.ToLower() ) ;
                                // The iceball effect is placed at the aim point, detached from the
                                // owner and given the owner as its owner. It removes itself after
                                // a fixed 1.2.
                                var simpleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( effectPathKey , "AssetBundleCacheAutoDelete" , _owner.transform ) ;
                                simpleEffect.transform.position = _spawnPosition ;
                                simpleEffect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform ;
                                simpleEffect.SetOwner( _owner ) ;
                                simpleEffect.SelfDestroy( 1.2f ) ;
                                isProcess = true ;
                                break ;
                            }
                            case "ef_magic-circle" :
                            {
                                int effectPathKey = _owner.GetEffectPathKey( animEvent._KeyName.ToLower() ) ;
                                // The caster-side magic circle stays parented to the owner and
                                // follows it.
                                _magicCircleParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle( effectPathKey , "AssetBundleCacheAutoDelete" , _owner.transform ) ;

                                isProcess = true ;
                                break ;
                            }
                            case "ef_magic-circle_target" :
                            {
                                int effectPathKey = _owner.GetEffectPathKey( animEvent._KeyName.ToLower() ) ;
                                // The target magic circle is detached and placed on the aim point,
                                // marking where the Attack buffs will land.
                                _magicCircleTargetParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle( effectPathKey , "AssetBundleCacheAutoDelete" , _owner.transform ) ;
                                _magicCircleTargetParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform ;
                                _magicCircleTargetParticle.transform.position = _spawnPosition ;

                                isProcess = true ;
                                break ;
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
