/*
 * Runs the archer's skill 2 single-arrow shot, driven by animation events. Enter caches the hand
 * and bow bones, and StartSkillAnimation attaches a link effect to weapon_R and a cast effect to
 * the owner. The MovingEnd event records the bow position as the shooting point, and the Attack
 * event launches one arrow projectile from that point with a trail and a ground shadow. Attack
 * reads the shooting point's value, so MovingEnd has to arrive first in the animation. Leave
 * clears the shooting point and deletes whichever effects are still held.
 */
using UnityEngine;
using Constants;
using Proj;

// "활 강공격" 공격.
// __2015_SEASON2__
public class SkeletonArcherSkillAction2State : MonsterSkillStateBase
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
	/// Created with each skill animation on the owner and deleted in Leave.
	/// </summary>
	protected SimpleEffect _castEff;
	/// <summary>
	/// Created only when a weapon_R bone exists under the owner.
	/// </summary>
	protected SimpleEffect _linkWeaponR;

	// Elite일때와 Normal일때 다르다.
    protected Vector3? _shootingPos = null;
    #endregion	// ********** Member Variables **********
    
	
	#region ********** Constructor **********
    public SkeletonArcherSkillAction2State( MonsterRootBase owner ) : base( owner )
    {   }
    #endregion	// ********** Constructor **********

	public override string GetSkillAnimationName()
    {
        // Asks the owner for its animation name for skill slot 2.
        return _owner.GetSkillAnimationName( 2 );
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

        // The link effect is parented to weapon_R so it follows that bone; if the bone is missing,
        // no link effect is made.
        Transform weaponRTrans = GameUtil.FindTransformByName( _owner.transform, "weapon_R" );
        if( weaponRTrans != null )
            _linkWeaponR = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey( "atk02_link_effect" ), "AssetBundleCacheAutoDelete", weaponRTrans );

        _castEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey( "atk02_effect" ), "AssetBundleCacheAutoDelete", _owner.transform );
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
		
        // Cleared so a later cast cannot fire from this cast's bow position.
        _shootingPos = null;
		
		_owner._NavAgentController.Stop( false );// 스킬 시전 중 이동함.
		
        // 발동까지 딜레이 중이면 이펙트가 있을테고...
        if( _castEff != null )
        {
            // Each effect is deleted by its hash code with no delay and then nulled, so a second
            // Leave does nothing.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _castEff.GetHashCode(), 0f );
            _castEff = null;
        }

        // 발동 순간 이펙트이다.
        if( _shootEff != null )
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _shootEff.GetHashCode(), 0f );
            _shootEff = null;
        }

        if( _linkWeaponR != null )
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _linkWeaponR.GetHashCode(), 0f );
            _linkWeaponR = null;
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
						// Each arrow gets its own projectile state machine with ready, move and
						// finish states.
						StateMachine<Constants.ObjectState, object> projState = new StateMachine<ObjectState, object>();
						projState.AddState(ObjectState.CommonStart, new ProjectileReadyState());
						projState.AddState(ObjectState.CommonMove, new ProjectileMoveState());
						projState.AddState(ObjectState.CommonEnd, new ProjectileFinish2State());
						ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
						// Lifetime is reduced by the horizontal distance from owner to shooting
						// point; the point is flattened to the owner's height, so a bow 1.5 units
						// ahead and 2 units up lowers _LifeValue by 1.5.
						projInfo._LifeValue -= 
                            Vector3.Distance(
                                _owner.transform.position,
                                new Vector3( _shootingPos.Value.x, _owner.transform.position.y, _shootingPos.Value.z )
                                );
						Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey( "arrow" ), "AssetBundleCacheAutoDelete", _shootingPos.Value, projInfo, projState);

						// The trail is loaded and parented to the projectile's model at zero
						// offset and rotation, so it travels with the arrow.
						GameObject tailObj = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( _owner.GetEffectPathKey( "atk02_arrow_tail" ) );
						tailObj.transform.parent = proj._ModelObject.transform;
						tailObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
						tailObj.transform.localRotation = Quaternion.identity;

						// shadow.
						GameObject obShadow = SingletonBase<ShadowManager>.Instance.CreateShadow( proj.gameObject, 1.0f, 0f, 4003 );
						obShadow.transform.localRotation = Quaternion.identity;
						
						// The shadow drops by 90% of the height gap: with the owner at y 0 and the
						// shooting point at y 2, its local y becomes (0 - 2) * 0.9 = -1.8.
						Vector3 normalizePos = obShadow.transform.localPosition;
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
