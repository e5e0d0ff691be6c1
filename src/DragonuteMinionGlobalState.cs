using UnityEngine;

/// <summary>
/// Plays sound animation events on the owner's audio controller; other events go to the base
/// handler.
/// </summary>
public class DragonuteMinionGlobalState : MonsterGlobalState
{
	public DragonuteMinionGlobalState(MonsterRootBase owner) : base(owner)
	{
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool flag = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent animationEvent = evt as AnimationEvent;
			switch (animationEvent._AniEventType)
			{
			case AnimationEventType.PlaySound:
				this._owner._ObjectAudioController.PlaySound(animationEvent);
				flag = true;
				break;
			}
			break;
		}
		}
		// A handled sound event returns true without reaching the base handler.
		return flag || base.OnMessage(senderObj, evt);
	}
}
