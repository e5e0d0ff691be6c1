/*
 * Drives the SeedShooter's opening sequence, registered as ActorStart. Ready plays start_ready_001
 * once. When the owner can fight, it faces and targets the top-threat actor and starts combat;
 * once it can fight or the direction trigger is set, start_001 plays. When that clip ends, the
 * state moves to ActorReadyOrder if this client is not monster order master, otherwise to
 * ActorNextActionThink. Animation events spawn the start particle and resize the shadow.
 */
using UnityEngine;
using Constants;

public class SeedShooterStartState : BaseMonsterState
{
	public enum State
	{
		Ready,
		Play,
	}

	protected State _state = State.Ready;

	protected SimpleParticle _startParticle = null;

	public SeedShooterStartState( MonsterRootBase owner )
		: base( owner )
	{
	}

	public override void Enter()
	{
		_state = State.Ready;
		_owner._AnimationController.Play( "start_ready_001", WrapMode.Once, false );
	}

	public override void Update()
	{
		switch( _state )
		{
		case State.Ready:
			UpdateReady();
			break;
		case State.Play:
			UpdatePlay();
			break;
		}
	}

	protected void UpdateReady()
	{
		// Both blocks run in the same frame and the phase then leaves Ready, so StartCombat is
		// called at most once per entry, even when no ranked target exists.
		if( _owner._IsAbleCombat == true )
		{
			if( _owner._ThreatLevelList.GetTargetByRank( 0 ) != null )
			{
				// The target's x and z are used with the owner's own y, so the owner turns only
				// around its vertical axis.
				_owner.transform.LookAt( new Vector3( _owner._ThreatLevelList.GetTargetByRank( 0 ).transform.position.x, _owner.transform.position.y, _owner._ThreatLevelList.GetTargetByRank( 0 ).transform.position.z ) );
				_owner.ChangeTarget( _owner._ThreatLevelList.GetTargetByRank( 0 ) );
			}

			_owner.StartCombat( true );
		}

		// A direction trigger alone is enough to play the start clip, without starting combat.
		if( _owner._IsAbleCombat == true || _owner._DirectionTrigger == true )
		{
			_owner._AnimationController.Play( Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once, false );

			_state = State.Play;
		}
	}

	protected void UpdatePlay()
	{
		// 애니메이션의 재생이 끝났다면
		if( _owner._AnimationController._IsPlaying == false )
		{
			// Unlike the elite start state, only the monster order master check is made here, not
			// the net master check.
			if( SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() == false )
			{
				_owner.ChangeState( Constants.ObjectState.ActorReadyOrder );
			}
			else
			{
				_owner.ChangeState( Constants.ObjectState.ActorNextActionThink );
			}
		}
	}

	public override void Leave()
	{
		// Resetting the phase on Leave makes the next entry begin at Ready.
		_state = State.Ready;

		if( _startParticle != null )
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _startParticle.GetHashCode() );
			_startParticle = null;
		}
	}

	/// <summary>
	/// Handling matches the elite start state: the "start" particle is kept for Leave to delete,
	/// StartAni sets the shadow's x and z scale, and unhandled events go to the base state.
	/// </summary>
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
				case AnimationEventType.SpawnParticle:
				{
					switch( aniEvent._KeyName )
					{
					case "start":
						_startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle( _owner.GetEffectPathKey( aniEvent._KeyName.ToLower() ), "AssetBundleCacheAutoDelete", _owner.transform );
						result = true;
						break;
					}
				}
				break;
				case AnimationEventType.StartAni:
				{
					SeedShooter owner = _owner as SeedShooter;
					if( owner != null )
					{
						// 스타트 시점에서 그림자 크기를 바꾼다
						owner._Shadow.transform.localScale = new Vector3( 0.0285f, owner._Shadow.transform.localScale.y, 0.0285f );
					}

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
