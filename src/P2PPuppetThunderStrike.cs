/*
 * Puppet thunder strike. Attack animation events are claimed as handled, while null events and all
 * other events go to the base ThunderStrike handler.
 */
using UnityEngine;
using Proj;

public class P2PPuppetThunderStrike : ThunderStrike
{
	public P2PPuppetThunderStrike()
		: base()
	{}
	
	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool isProcess = false;
		
		if ( evt != null )
		{
			switch (evt._commonEventType)
			{
			case CommonEventType.AnimationEvent:
				AnimationEvent aniEvent = evt as AnimationEvent;
				
				switch (aniEvent._AniEventType)
				{
				case AnimationEventType.Attack://이벤트 호출 키값
					isProcess = true;
					break;
				}
				break;
			}
		}
		
		if ( isProcess )
		{
			return true;
		}
		return base.OnMessage(senderObj, evt);
	}
}
