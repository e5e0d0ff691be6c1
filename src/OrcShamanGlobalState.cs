/*
 * Global shaman state that plays PlaySound animation events through the owner's audio controller
 * and consumes them; every other event goes to MonsterGlobalState.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using OBTARIX;
using Constants;

public class OrcShamanGlobalState : MonsterGlobalState
{
	public OrcShamanGlobalState(MonsterRootBase owner) : base(owner)
	{
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool ret = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			{
				AnimationEvent aniEvt = (evt as AnimationEvent);
				switch (aniEvt._AniEventType)
				{
				case AnimationEventType.PlaySound:
					{
						_owner._ObjectAudioController.PlaySound(aniEvt);
						ret = true;
					}
					break;
				}
			}
			break;
		}
		// Consumed sound events are not passed on, so the base handler never sees them as well.
		if (ret == true)
		{
			return true;
		}

		return base.OnMessage(senderObj, evt);
	}
}
