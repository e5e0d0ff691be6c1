/*
 * Fires the archer's skill 4, a fan of arrows, driven by animation events. StartSkillAnimation
 * adds a shoot effect and, for elites, super armor. MovingEnd records the bow position as the
 * shooting point. Each wind_wing particle event spawns a world-parented effect at that point.
 * Attack fires _count arrows spaced _angle degrees apart around the archer's facing, falling back
 * to the current bow position if no shooting point was recorded. Leave removes super armor,
 * deletes the wind and shoot effects, and destroys any objects listed in _arrowObjs.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;
using System;
using Proj;

// "3방향 화살발사" 공격
// __2015_SEASON2__
public class SkeletonArcherSkillAction4State : MonsterSkillStateBase
{
    #region ********** Member Variables **********
	/// <summary>
	/// Objects are hidden on EndAni and destroyed and cleared in Leave.
	/// </summary>
	protected List<GameObject>	_arrowObjs = new List<GameObject>();
	/// <summary>
	/// One entry per wind_wing event; Leave deletes each non-null entry and then clears the list.
	/// </summary>
	protected List<SimpleEffect>	_windWings = new List<SimpleEffect>();

	/// <summary>
	/// Degrees between neighbouring arrows; with 15 and a count of 3, the arrows leave at -15, 0
	/// and +15 degrees from the facing.
	/// </summary>
	protected float _angle = 15f;
	/// <summary>
	/// The loop fires from -count/2 to +count/2, so odd counts give that many arrows but an even
	/// count gives one more, e.g. 4 fires 5.
	/// </summary>
	protected int _count = 3;// 발사 개수.
	protected bool _isLookAt = false;
    protected Transform _rightHandTrans;
	protected Transform _bowTrans;

	protected GameObject _arrowObj;
	// Elite일때와 Normal일때 다르다.
	protected Vector3? _shootingPos = null;
    #endregion	// ********** Member Variables **********


	/// <summary>
	/// Set on each StartSkillAnimation from the owner's Elite flag.
	/// </summary>
	private bool				_isElite;
	private SimpleEffect			_shootEff;

    public SkeletonArcherSkillAction4State( MonsterRootBase owner ) : base( owner )
    {   }


    public override string GetSkillAnimationName()
    {
        // Asks the owner for its animation name for skill slot 4.
        return _owner.GetSkillAnimationName( 4 );
    }

    public override void Enter()
    {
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

		_shootEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey( "atk01_effect" ), "AssetBundleCacheAutoDelete", _owner.transform );
		
		// Elite is tested as a bit in the owner's _ExistType flags.
		_isElite = GameUtil.IsMarked( (int)_owner._ExistType, (int)ActorExistType.Elite );
        
		// 1.4.9 엘리트는 발사 모션 중단 없음...
        if( _isElite )
            _owner.SetSuperArmor( true );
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

        // Super armor is cleared unconditionally, which also covers the elite case set at start.
        _owner.SetSuperArmor( false );

        _shootingPos = null;
		
		_owner._NavAgentController.Stop( false );// 스킬 시전 중 이동함.
        
        // Deletes every non-null wind effect; the list itself is cleared after the shoot effect
        // goes.
        for( int i = _windWings.Count - 1; 0 <= i; i-- )
        {
            if( _windWings[i] != null )
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _windWings[i].GetHashCode(), 0f );
            }
        }


		if( _shootEff != null )
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _shootEff.GetHashCode(), 0f );
			_shootEff = null;
		}

        _windWings.Clear();

		// Every listed object is destroyed with no delay before the list is cleared.
		for( int i = _arrowObjs.Count - 1; 0 <= i; i-- )
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject( _arrowObjs[i], 0f );
		}

        _arrowObjs.Clear();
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
						// Fixes the shooting point at the bow's world position for the wind
						// effects and the Attack event that follow.
						_shootingPos = _bowTrans.position;// 스킬 사용시점의 넉백 보정 위치.
						break;
					}
                    case AnimationEventType.SpawnParticle:
                    {
                        switch( animationEvent._KeyName )
                        {
                            case "wind_wing":// 엘리트일때와 Normal일때가 같은 이펙트 사용함.
                            {
								SimpleEffect simpleEffect = 
                                    SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( 
                                        _owner.GetEffectPathKey( animationEvent._KeyName.ToLower() ),
                                        "AssetBundleCacheAutoDelete",
                                        _owner.transform
                                        );

								// Reparented to the effect manager so it stays where it spawned
								// rather than following the archer; if MovingEnd has already set
								// the shooting point, it is moved there.
								simpleEffect.SetParent( SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform );// 바닥이름표처럼 이동하지 않음.
								if( _shootingPos != null )// 발사 시점으로 이동함.
									simpleEffect.transform.position = _shootingPos.Value;

                                _windWings.Add( simpleEffect );
                                break;	
                            }
                        }
                        break;
                    }

					case AnimationEventType.EndAni:
					{
						// Hides every listed arrow object; EndAni is then consumed.
						foreach( GameObject arrow_obj in _arrowObjs )
						{
							arrow_obj.SetActive( false );
						}

						ret = true;
						break;
					}

					case AnimationEventType.Attack:
					{
						// 발사 위치가 없을 경우 기본 위치.
						if( _shootingPos == null )
							_shootingPos = _bowTrans.position;

						// halfCount is _count / 2 by shift; with 3 the loop runs i = -1, 0, 1.
						int halfCount = _count >> 1;
						for( int i = -halfCount; i <= halfCount; ++i )
						{
							// Each arrow gets its own projectile state machine and its own
							// projectile info.
							StateMachine<Constants.ObjectState, object> projState = new StateMachine<Constants.ObjectState, object>();
							projState.AddState(ObjectState.CommonStart, new ProjectileReadyState());
							projState.AddState(ObjectState.CommonMove, new ProjectileMoveState());
							projState.AddState(ObjectState.CommonEnd, new ProjectileFinish2State());
							ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
                            // Each arrow loses the same horizontal owner-to-bow distance from its
                            // lifetime, because the shooting point is flattened to the owner's
                            // height.
                            projInfo._LifeValue -= 
                                Vector3.Distance(
                                    _owner.transform.position,
                                    new Vector3( _shootingPos.Value.x, _owner.transform.position.y, _shootingPos.Value.z )
                                        );
						
							// The yaw of _angle * i is applied to forward and then the owner's
							// local rotation; with i = -1 and 15 degrees, the arrow turns 15
							// degrees left of the archer's facing.
							Vector3 direction = _owner.transform.localRotation * Quaternion.Euler( 0f, _angle * i, 0f ) * Vector3.forward;

							// The y part is dropped so every arrow travels horizontally.
							projInfo._MoveDirection = new Vector3( direction.x, 0f, direction.z );
							Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(
                                _owner.GetEffectPathKey( "arrow" ),
                                "AssetBundleCacheAutoDelete",
                                _shootingPos.Value,
                                projInfo,
                                projState
                                );

							// shadow.
							GameObject obShadow = 
                                SingletonBase<ShadowManager>.Instance.CreateShadow(
                                    proj.gameObject,
                                    1.0f,
                                    0f,
                                    4003
                                    );
							obShadow.transform.localRotation = Quaternion.identity;
						
							Vector3 normalizePos = obShadow.transform.localPosition;
							// The shadow drops by 80% of the height gap here: an owner at y 0 and
							// a shooting point at y 2 give a local y of -1.6.
							normalizePos.y = ( _owner.transform.position.y - _shootingPos.Value.y ) * 0.8f;
							obShadow.transform.localPosition = normalizePos;

							// Aims each arrow along its own move direction by looking at a point
							// 0.01 units ahead.
							proj.transform.LookAt( proj.transform.position + (projInfo._MoveDirection * 0.01f) );
						}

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
