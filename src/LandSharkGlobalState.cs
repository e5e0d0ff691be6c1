/*
 * Global land shark state that plays sounds for PlaySound animation events and passes every other
 * message to MonsterGlobalState.
 */
using UnityEngine;
using Network;

public class LandSharkGlobalState : MonsterGlobalState
{
	public LandSharkGlobalState(MonsterRootBase owner) : base(owner) { }
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{	
		bool ret = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;	
			switch(aniEvent._AniEventType)
			{
			case AnimationEventType.PlaySound:
				_owner._ObjectAudioController.PlaySound(aniEvent);
				ret = true;
				break;
			}
			break;
		}
		
		// A handled message stops here so the base does not act on it too.
		if(ret)
			return true;		
		
		return base.OnMessage(senderObj, evt);
	}
}
