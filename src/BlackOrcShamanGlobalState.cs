/*
 * Plays sounds requested by PlaySound animation events and passes every other event, other
 * animation events included, to MonsterGlobalState.
 */
using UnityEngine;
using Constants;

public class BlackOrcShamanGlobalState : MonsterGlobalState
{
	public BlackOrcShamanGlobalState(MonsterRootBase owner):base(owner)
	{
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool eventProcResult = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent aniEvent = evt as AnimationEvent;
				switch (aniEvent._AniEventType)
				{
					case AnimationEventType.PlaySound:
					{
						_owner._ObjectAudioController.PlaySound(aniEvent);
						eventProcResult = true;
					}
					break;
				}
			}
			break;
		}

		// Returning early keeps a handled sound event from also reaching the base handler.
		if ( eventProcResult == true )
		{
			return true;
		}

		return base.OnMessage(senderObj, evt);
	}
}
