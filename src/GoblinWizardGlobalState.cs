/*
 * Wizard global message handler: it plays the sound for animation PlaySound events itself and
 * forwards every other event to MonsterGlobalState.
 */
using UnityEngine;

public class GoblinWizardGlobalState : MonsterGlobalState
{
	public GoblinWizardGlobalState(MonsterRootBase owner) : base(owner)
	{
	}

	public override bool OnMessage(System.Object senderObj, BaseEvent evt)
	{
		bool handled = false;
		
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvent = evt as AnimationEvent;
			
			switch (animationEvent._AniEventType)
			{
			case AnimationEventType.PlaySound:
				_owner._ObjectAudioController.PlaySound(animationEvent);
				handled = true;
				break;
			}
			break;
		}
		
		// A handled PlaySound returns here, so the base handler never sees that event.
		if (true == handled)
			return true;
		
		return base.OnMessage(senderObj, evt);
	}
}
