/*
 * Runs an elite start sequence in three phases, with Update dispatching on _state. Ready plays
 * start_ready_001 once and waits for the owner's direction trigger. Play runs start_001 and
 * switches to a looping idle_001 when it ends, and Wait holds until the owner can fight. The state
 * then hands off to ActorReadyOrder if this client is neither monster order master nor net master,
 * otherwise to ActorNextActionThink. Animation events spawn the "start" particle, which Leave
 * deletes, and resize the shadow when the start clip begins.
 */
using UnityEngine;
using Constants;

public class SeedShooterEliteStartState : BaseMonsterState
{
	public enum State
	{
		Ready,
		Play,
		Wait,
	}

	/// <summary>
	/// The phase is reset to Ready on both Enter and Leave, so each entry starts from the
	/// beginning.
	/// </summary>
	protected State _state = State.Ready;

	protected SimpleParticle _startParticle = null;

	public SeedShooterEliteStartState( MonsterRootBase owner )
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
		case State.Wait:
			UpdateWait();
			break;
		}
	}

	protected void UpdateReady()
	{
		if( _owner._DirectionTrigger == true )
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
			_owner._AnimationController.Play( Constants.ActorCommonAniName.idle_001.FastToString(), WrapMode.Loop, false );

			_state = State.Wait;
		}
	}

	protected void UpdateWait()
	{
		if( _owner._IsAbleCombat == true )
		{
			// The state waits for orders only when both master checks fail; if either role is
			// held, this client picks the next action itself.
			if( SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() == false && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false )
				_owner.ChangeState( Constants.ObjectState.ActorReadyOrder );
			else
				_owner.ChangeState( Constants.ObjectState.ActorNextActionThink );
		}
	}

	public override void Leave()
	{
		_state = State.Ready;

		// The particle is deleted through ParticleManager by its hash code and the field is
		// cleared, so a particle is not carried into a later entry.
		if( _startParticle != null )
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle( _startParticle.GetHashCode() );
			_startParticle = null;
		}
	}

	/// <summary>
	/// Events handled here return true without reaching the base state. Everything else goes to
	/// base.OnMessage, including particle events with keys other than "start".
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
					// An owner that is not a SeedShooter fails the cast, so its shadow is left
					// alone. For a SeedShooter, only x and z change to 0.0285 and y is kept.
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
