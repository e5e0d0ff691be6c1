/*
 * Orc soldier global state that consumes PlaySound animation events by handing them to the owner's
 * audio controller and returning true. Every other event, including other animation event types,
 * is passed on to MonsterGlobalState.OnMessage.
 */
using UnityEngine;

public class OrcSoldierGlobalState :	MonsterGlobalState
{
	public OrcSoldierGlobalState(MonsterRootBase owner) : base(owner) { }
	
	public override bool	OnMessage(object senderObj, BaseEvent evt)
	{
        bool	result = false;

		switch( evt._commonEventType )
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvent = (AnimationEvent)evt;
			switch( animationEvent._AniEventType )
			{
			case AnimationEventType.PlaySound:
	            _owner._ObjectAudioController.PlaySound( animationEvent );
                result = true;
            	break;
			}
			break;
		}
		
		if(result == true)
        {
            return true;
        }
		
		// 상위 클래스에 메시지를 전달한다.
		return	base.OnMessage( senderObj, evt );
	}
}
