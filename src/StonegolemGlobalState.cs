/*
 * Intercepts PlaySound animation events and plays them through the owner's audio controller,
 * marking them consumed; every other event goes to MonsterGlobalState.
 */
using UnityEngine;

public class StonegolemGlobalState : MonsterGlobalState
{
    public StonegolemGlobalState(MonsterRootBase owner)
        : base(owner)
    {
	}

    public override bool	OnMessage( object senderObj , BaseEvent evt )
	{
		bool isConsumption = false;
		AnimationEvent aniEvent = null;
		switch( evt._commonEventType )
		{
		/////////////////////////
		// 애니메이션 이벤트
		case CommonEventType.AnimationEvent:
			aniEvent = evt as AnimationEvent;
			// Other animation event types leave isConsumption false.
			switch( aniEvent._AniEventType )
			{
			case AnimationEventType.PlaySound:
				_owner._ObjectAudioController.PlaySound(aniEvent);
				isConsumption = true;
				break;
			}
			break;
		}
		
		if( isConsumption == true )
			return true;
		
		return base.OnMessage( senderObj, evt );
	}
}
