/*
 * Handles harpy messages in every state: animation PlaySound events go to the owner's audio
 * controller, and all other messages pass to MonsterGlobalState.
 */
using UnityEngine;

/// <summary>
/// [Monster] 하피 - 글로벌
/// </summary>
/// <seealso cref="MonsterGlobalState" />
public class HarpyGlobalState : MonsterGlobalState
{
	public HarpyGlobalState(MonsterRootBase owner) : base(owner) { }
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool processed = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvt = evt as AnimationEvent;
			switch (animationEvt._AniEventType)
			{
			case AnimationEventType.PlaySound:
				_owner._ObjectAudioController.PlaySound(animationEvt);
				
				processed = true;
				break;
			}
			break;
		}
		// A handled sound returns early, so the base handler does not process it as well.
		if (processed)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}
