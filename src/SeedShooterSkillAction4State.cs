/*
 * Drives the seed shooter's fourth skill, which fires a fan of bubble projectiles from the neck
 * bone. The skill clip's SpawnParticle events create a start particle on the body and a smoke
 * particle on the neck, and Leave deletes both. Its Attack event fires projectiles spread _angle
 * degrees apart around the owner's facing. Each projectile gets its own ready, move and finish
 * state machine and a shadow placed down toward the ground.
 */
using UnityEngine;

public class SeedShooterSkillAction4State : MonsterSkillStateBase
{
	// 시작 파티클.
	protected SimpleParticle			_startParticle;
	// 연기 파티클.
	protected SimpleParticle			_smokeParticle;
	// Neck Transform
	protected Transform					_neck05Trans;
	// 회전각.
	protected float						_angle = 15;
	// 쏠 개수
	protected int						_count = 3;
	// 발사 위치
	protected Vector3?					_shootingPos;
	protected bool						_isLookAt = false;

	//-------------------------------------------------------------------------------------------------------------------
	public SeedShooterSkillAction4State( MonsterRootBase owner )
	: base( owner )
	{
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName( 4 );
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override void Enter()
	{
		// The neck bone is looked up once and cached for the smoke particle.
		if( _neck05Trans == null )
		{
			_neck05Trans = GameUtil.FindTransformByName( _owner.transform, "neck_05" );
		}

		base.Enter();
	}

	//-------------------------------------------------------------------------------------------------------------------
	public override void Update()
	{	
		base.Update();
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override void Leave()
	{
		base.Leave();
		if( _startParticle != null )
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _startParticle.GetHashCode() );
			_startParticle = null;
		}
		
		if( _smokeParticle != null )
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _smokeParticle.GetHashCode() );
			_smokeParticle = null;
		}
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override bool OnMessage( object senderObj, BaseEvent evt )
	{
		bool isConsume = false;
		switch( evt._commonEventType )
		{
		// Animation 이벤트 메시지
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			switch( aniEvent._AniEventType )
			{
			// 이동 종료
			case AnimationEventType.MovingEnd:
				_isLookAt = false;
				break;
				
			// 이펙트 생성
			case AnimationEventType.SpawnParticle:
				switch( aniEvent._KeyName )
				{
				// Attached to the owner's root transform and kept so Leave can delete it.
				case "bobble_start":	// 시작 이펙트.
					_startParticle  = SingletonGameObjectBase<ParticleManager>.        Instance.CreateParticle( _owner.GetEffectPathKey( aniEvent._KeyName.ToLower() ), "AssetBundleCacheAutoDelete", _owner.transform, null );
					isConsume = true;
					break;
				// Attached to the neck bone and kept so Leave can delete it.
				case "1_smoke":
					_smokeParticle = SingletonGameObjectBase<ParticleManager>.       Instance.CreateParticle( _owner.GetEffectPathKey( aniEvent._KeyName.ToLower() ), "AssetBundleCacheAutoDelete", _neck05Trans, null );
					isConsume = true;
					break;
				}
				break;
				
				// 공격
			case AnimationEventType.Attack:
				// The firing point is read from the neck bone again at each Attack, so it follows
				// the current pose.
				_shootingPos = GameUtil.FindTransformByName( _owner.transform, "neck_05" ).position;
				
				// With _count 3, half is 1 and i runs -1, 0, 1, giving -15, 0 and 15 degrees. An
				// even count fires one extra shot; e.g. 4 gives i from -2 to 2, which is five
				// shots.
				int half = _count >> 1;
				bool isTracePlayer = GameUtil.IsMarked( (int)_owner._ExistType, (int)Constants.ExistType.CheckPlayerState );
				for( int i=-half;  i<=half;  i++ )
				{
					StateMachine<Constants.ObjectState, object>			stateMachine = new StateMachine<Constants.ObjectState, object>();

					stateMachine.AddState( Constants.ObjectState.CommonStart,       new ProjectileReadyState() );
					stateMachine.AddState( Constants.ObjectState.CommonMove,        new ProjectileMoveState() );
					stateMachine.AddState( Constants.ObjectState.CommonEnd, 		new ProjectileFinish2State() );
					
					Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo( _owner, _BuffEvents );
					projInfo._ExplosionEffectPathKey	= _owner.GetEffectPathKey( "bobble_hit" );
					// Life is reduced by the horizontal distance from the owner to the firing
					// point; e.g. a neck 0.4 units ahead takes 0.4 off the life value.
					projInfo._LifeValue 				-= Vector3.Distance( _owner.transform.position, new Vector3( _shootingPos.Value.x, _owner.transform.position.y, _shootingPos.Value.z ) );
					
					// Turns forward by _angle × i in yaw and then by the owner's local rotation; y
					// is dropped so the shot travels flat.
					Vector3 dir = _owner.transform.localRotation * Quaternion.Euler( 0, _angle * i, 0 ) * Vector3.forward;
					projInfo._MoveDirection = new Vector3( dir.x, 0, dir.z );

					Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile( _owner.GetEffectPathKey( "bobble" ), "AssetBundleCacheAutoDelete",
					                                                                                      _shootingPos.Value, projInfo, stateMachine, null, true );
					
					// Points the projectile along its direction by looking at a spot 0.01 ahead of
					// it.
					proj.transform.LookAt( proj.transform.position + projInfo._MoveDirection * 0.01f );


					// The shadow scale is 1.1, or 1.5 when the owner's exist type has the
					// CheckPlayerState mark.
					float shadow_size = 1.1f;
					if(isTracePlayer)
					{
						shadow_size = 1.5f;
					}

					GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow( proj.gameObject, 1.0f * shadow_size, 0.0f, Constants.ShadowType.Default );
					shadow.transform.localRotation = Quaternion.identity;
					Vector3 pos = shadow.transform.localPosition;
					// Moves the shadow down by 90% of the drop from the firing point to the
					// owner's height, times 100 in local space; e.g. a neck 0.5 above the owner
					// gives y = -45.
					pos.y = ( _owner.transform.position.y - _shootingPos.Value.y ) * 0.9f * 100;
					shadow.transform.localPosition = pos;
					shadow.transform.localScale = Vector3.one;
				}
				
				isConsume = true;
				break;
			}
			break;
		}
		
		if( isConsume == true )
		{
			return true;
		}
		
		return base.OnMessage( senderObj, evt );
	}
}
