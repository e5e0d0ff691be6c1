/*
 * Runs the archer's skill 1 single-arrow shot. Enter caches the bones. StartSkillAnimation adds a
 * shoot effect and, for elites only, a link effect on the weapon_L bone. MovingEnd fixes the
 * shooting point at the bow. Attack launches one arrow projectile with a ground shadow from that
 * point, and reads the point's value, so MovingEnd must come first in the animation. Leave clears
 * the shooting point and deletes or destroys the effects and arrow object still held.
 */
using UnityEngine;
using Constants;
using Proj;

// "구식스킬" 공격
// __2015_SEASON2__
public class SkeletonArcherSkillActionState : MonsterSkillStateBase
{
    #region ********** Member Variables **********
    protected bool _isLookAt = false;
    protected Transform _rightHandTrans;
	/// <summary>
	/// Bow bone, looked up once; its position at MovingEnd becomes the shooting point.
	/// </summary>
	protected Transform _bowTrans;

	protected GameObject _arrowObj;
	protected SimpleEffect _shootEff;
	/// <summary>
	/// Created only for elite archers that have a weapon_L bone.
	/// </summary>
	protected SimpleEffect _linkWeaponL;

	// Elite일때와 Normal일때 다르다.
    protected Vector3? _shootingPos = null;
    #endregion	// ********** Member Variables **********
    
	
	#region ********** Constructor **********
    public SkeletonArcherSkillActionState( MonsterRootBase owner ) : base( owner )
    {   }
    #endregion	// ********** Constructor **********

	public override string GetSkillAnimationName()
    {
        // Asks the owner for its animation name for skill slot 1.
        return _owner.GetSkillAnimationName( 1 );		
    }

    public override void Enter()
    {
        // Bone lookups run only on the first Enter; later casts reuse the cached transforms.
        if (_rightHandTrans == null)
		{
            _rightHandTrans = GameUtil.FindTransformByName( _owner.transform, "Kobold_Archer_weapon02" );
		}

        if (_bowTrans == null)
		{
            _bowTrans = GameUtil.FindTransformByName( _owner.transform, "Dummy_bow" );
		}
        
        base.Enter();
    }

    /// <summary>
    /// Starts the skill animation.
    /// </summary>
    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

		// Elite일때와 Normal일때는 같은 이펙트를 스킬에 사용함.
        bool isEliteMonster = GameUtil.IsMarked( (int)_owner._ExistType, (int)ActorExistType.Elite );
        // Elite is a bit test on _ExistType; the link effect is also skipped when weapon_L is not
        // found.
        if( isEliteMonster )
        {
			Transform weaponLTrans = GameUtil.FindTransformByName( _owner.transform, "weapon_L" );
            if( weaponLTrans != null )
                _linkWeaponL = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey( "atk01_link_effect" ), "AssetBundleCacheAutoDelete", weaponLTrans );
        }

        _shootEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey( "atk01_effect" ), "AssetBundleCacheAutoDelete", _owner.transform );
							
		_isLookAt = true;
    }

    /// <summary>
    /// Updates this instance.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Deletes the create objs.
    /// </summary>
    public override void Leave()
    {
        base.Leave();
		
        _shootingPos = null;
		
		// Leave always calls Stop(false) on the nav agent, whatever point the skill reached.
		_owner._NavAgentController.Stop( false );// 스킬 시전 중 이동함.
		
		if( _shootEff != null )
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _shootEff.GetHashCode(), 0f );
			_shootEff = null;
		}

		if( _linkWeaponL != null )
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _linkWeaponL.GetHashCode(), 0f );
			_linkWeaponL = null;
		}

		// Here the arrow object is destroyed, while EndAni only deactivates it.
		if( _arrowObj != null )
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject( _arrowObj, 0f );
			_arrowObj = null;
		}
    }

    /// <summary>
    /// Called when [message].
    /// </summary>
    /// <param name="senderObj">The sender obj.</param>
    /// <param name="evt">The evt.</param>
    /// <returns></returns>
    public override bool OnMessage ( object senderObj, BaseEvent evt )
    {
        bool ret = false;

        switch( evt._commonEventType )
        {
            case CommonEventType.AnimationEvent:
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch( animationEvent._AniEventType )
				{
					case AnimationEventType.MovingEnd:
                    {
                        //skill_cast_end
						_isLookAt = false;
						// Captures the bow's world position at this frame, and the Attack event
						// fires from this fixed point even if the archer moves afterwards.
						_shootingPos = _bowTrans.position;// 스킬 사용시점의 넉백 보정 위치.
						break;
					}
                    case AnimationEventType.SpawnParticle:
                    {
                        switch( animationEvent._KeyName )
                        {
                            case "shoot_ready":
                            {
                                break;	
                            }
                        }
                        break;
                    }

					// EndAni is consumed here, so the base handler does not see it.
					case AnimationEventType.EndAni:
					{
						if( _arrowObj != null )
							_arrowObj.SetActive( false );

						ret = true;
						break;
					}

					case AnimationEventType.Attack:
					{
						StateMachine<Constants.ObjectState, object> projState = new StateMachine<ObjectState, object>();
						projState.AddState(ObjectState.CommonStart, new ProjectileReadyState());
						projState.AddState(ObjectState.CommonMove, new ProjectileMoveState());
						projState.AddState(ObjectState.CommonEnd, new ProjectileFinish2State());
						ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
						// Lifetime is reduced by the horizontal owner-to-bow distance, e.g. a bow
						// 1.5 units ahead lowers _LifeValue by 1.5 whatever its height.
						projInfo._LifeValue -= 
                            Vector3.Distance(
                                _owner.transform.position,
                                new Vector3( _shootingPos.Value.x, _owner.transform.position.y, _shootingPos.Value.z )
                                );
						Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey( "arrow" ), "AssetBundleCacheAutoDelete", _shootingPos.Value, projInfo, projState);

						// shadow.
						GameObject obShadow = SingletonBase<ShadowManager>.Instance.CreateShadow( proj.gameObject, 1.0f, 0f, 4003 );
						obShadow.transform.localRotation = Quaternion.identity;
						
						Vector3 normalizePos = obShadow.transform.localPosition;
						// The shadow drops by 90% of the height gap: an owner at y 0 and a
						// shooting point at y 2 give a local y of -1.8.
						normalizePos.y = ( _owner.transform.position.y - _shootingPos.Value.y ) * 0.9f;
						obShadow.transform.localPosition = normalizePos;

						// Aims the arrow along its move direction by looking at a point 0.01 units
						// ahead.
						proj.transform.LookAt( proj.transform.position + (projInfo._MoveDirection * 0.01f) );

						ret = true;
						break;
					}
				}

                break;
        }

        if( ret )
            return true;
        else
            return base.OnMessage(senderObj, evt);
    }
}
