/*
 * Handles events for all skeleton minion states. An animation PlaySound event goes to the owner's
 * audio controller and is reported as handled. Every other event, including other animation event
 * types, goes to MonsterGlobalState.
 */
using UnityEngine;

public class SkeletonMinionGlobalState : MonsterGlobalState 
{
	public SkeletonMinionGlobalState(MonsterRootBase owner)
		:base(owner)
	{
		
	}

	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool handled = false;
		
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent animationEvent = evt as AnimationEvent;
				
				switch(animationEvent._AniEventType)
				{
				case AnimationEventType.PlaySound:
					
						_owner._ObjectAudioController.PlaySound(animationEvent);
						handled = true;
						
					break;
				}
				break;
			}
		}
		
		if (handled == true)
			return handled;
		
		return base.OnMessage (senderObj, evt);
	}
}
