/*
 * Global state that runs alongside every SeedShooter state. It plays sounds from animation events
 * and points next-action changes at ActorNextActionThink.
 */
using UnityEngine;
using Constants;
using HutongGames.PlayMaker;

public class SeedShooterGlobalState : MonsterGlobalState
{
	public SeedShooterGlobalState( MonsterRootBase owner )
		: base( owner )
	{
	}

	protected override void ChangeNextActionState()
	{
		// This sets _AbsoluteStatKey instead of calling ChangeState.
		_owner._AbsoluteStatKey = ObjectState.ActorNextActionThink;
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
				case AnimationEventType.PlaySound:
				{
					// PlaySound events are consumed here, and all other events fall through to
					// MonsterGlobalState.
					_owner._ObjectAudioController.PlaySound( aniEvent );					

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
