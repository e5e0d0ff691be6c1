/*
 * First SeedShooter skill: it plays the skill 1 animation and reacts to its animation events.
 * Particle events attach bobble_start to the owner and 1_smoke to the neck_05 bone. The Attack
 * event fires a projectile from neck_05 with its own three-state machine and a projectile shadow.
 * Leave deletes any particles the state still holds.
 */
using UnityEngine;
using Constants;
using HutongGames.PlayMaker;
using Proj;

public class SeedShooterSkillActionState : MonsterSkillStateBase
{
	/// <summary>
	/// The bone is looked up on the first Enter and kept for later entries.
	/// </summary>
	protected Transform _neck05Trans = null;
	protected SimpleParticle _startParticle = null;
	protected SimpleParticle _smokeParticle = null;

	protected bool _isLookAt = false;

	public SeedShooterSkillActionState( MonsterRootBase owner )
		: base( owner )
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName( 1 );
	}

	public override void Enter()
	{
		if( _neck05Trans == null )
		{
			_neck05Trans = GameUtil.FindTransformByName( _owner.transform, "neck_05" );
		}

		base.Enter();
	}

	public override void Update()
	{
		base.Update();
	}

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

	public override bool OnMessage( object senderObj, BaseEvent evt )
	{
		bool result = false;

		switch( evt._commonEventType )
		{
		case CommonEventType.AnimationEvent:
			{
				AnimationEvent aniEvent = evt as AnimationEvent;

				switch( aniEvent._AniEventType )
				{
				case AnimationEventType.MovingEnd:
				{
					_isLookAt = false;
				}
				break;
				case AnimationEventType.SpawnParticle:
				{
					switch( aniEvent._KeyName )
					{
					case "bobble_start":
						_startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle( _owner.GetEffectPathKey( aniEvent._KeyName.ToLower() ), "AssetBundleCacheAutoDelete", _owner.transform );
						result = true;
						break;
					case "1_smoke":
						// The smoke is parented to the cached neck_05 transform, so it follows
						// that bone.
						_smokeParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle( _owner.GetEffectPathKey( aniEvent._KeyName.ToLower() ), "AssetBundleCacheAutoDelete", _neck05Trans );
						result = true;
						break;
					}
				}
				break;
				case AnimationEventType.Attack:
				{
					// Each shot gets a new machine that runs ready, then move, then a finish
					// state.
					StateMachine<Constants.ObjectState, object> fsm = new StateMachine<Constants.ObjectState, object>();
					fsm.AddState( Constants.ObjectState.CommonStart, new ProjectileReadyState() );
					fsm.AddState( Constants.ObjectState.CommonMove, new ProjectileMoveState() );
					fsm.AddState( Constants.ObjectState.CommonEnd, new ProjectileFinish2State() );

					Transform hitTransform = GameUtil.FindTransformByName( _owner.transform, "neck_05" );

					ProjectileInfo info = GameUtil.GetDefaultProjectileInfo( _owner, _BuffEvents );
					info._ExplosionEffectPathKey = _owner.GetEffectPathKey( "bobble_hit" );
					
					// 높이 계산은 여기서...
					info._LifeValue -= Vector3.Distance( _owner.transform.position, hitTransform.position );

					Projectile p = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile( _owner.GetEffectPathKey( "bobble" ), "AssetBundleCacheAutoDelete", hitTransform.position, info, fsm, null, true, 0 );

					// 몬스터 기둥 타입이면 투사체 그림자 크기를 키운다...
					bool isMonsterCyliner = GameUtil.IsMarked( (int)_owner._ExistType, (int)Constants.ActorExistType.Elite );

					float shadowScale = 1.1f;
					if( isMonsterCyliner == true )
					{
						shadowScale = 1.5f;
					}

                    GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow( p.gameObject, 1.0f * shadowScale, 0.0f, Constants.ShadowType.Projectile );
					shadow.transform.localRotation = Quaternion.identity;

					Vector3 vHeight = shadow.transform.localPosition;
					// The shadow is offset by the neck's height relative to the root, scaled by
					// 0.9 and 100; for example, a neck 0.02 above the root gives y = (0 - 0.02) *
					// 0.9 * 100 = -1.8.
					vHeight.y = ( _owner.transform.position.y - hitTransform.position.y ) * 0.9f * 100;
					shadow.transform.localPosition = vHeight;

					shadow.transform.localScale = Vector3.one;

					result = true;
				}
				break;				
				}
			}
			break;
		default:
			break;
		}

		if( result == true )
			return true;

		return base.OnMessage( senderObj, evt );
	}
}
