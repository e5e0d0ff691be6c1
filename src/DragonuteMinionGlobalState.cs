/*
 * Global state for the minion: it plays sounds that animation events request and leaves every
 * other message to MonsterGlobalState.
 */
using UnityEngine;

public class DragonuteMinionGlobalState : MonsterGlobalState
{
	public DragonuteMinionGlobalState(MonsterRootBase owner) : base(owner)
	{
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool handled = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent animationEvent = evt as AnimationEvent;
			switch (animationEvent._AniEventType)
			{
			case AnimationEventType.PlaySound:
				this._owner._ObjectAudioController.PlaySound(animationEvent);
				handled = true;
				break;
			}
			break;
		}
		}
		// A PlaySound event sets handled, which short-circuits the base handler. Every other event
		// reaches the base handler.
		return handled || base.OnMessage(senderObj, evt);
	}
}
