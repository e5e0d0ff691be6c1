/// <summary>
/// Plays animation sound events on the owner's audio controller and passes any other message to the
/// base global state.
/// </summary>
public class FiregolemGlobalState : MonsterGlobalState
{
	public FiregolemGlobalState(MonsterRootBase owner) : base(owner)
	{
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool handled = false;
		if (evt._commonEventType == CommonEventType.AnimationEvent)
		{
			AnimationEvent animationEvent = evt as AnimationEvent;
			if (animationEvent._AniEventType == AnimationEventType.PlaySound)
			{
				this._owner._ObjectAudioController.PlaySound(animationEvent);
				handled = true;
			}
		}
		// When the sound event was handled, the || short-circuits and the base handler is not
		// called.
		return handled || base.OnMessage(senderObj, evt);
	}
}
