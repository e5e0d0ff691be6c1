/*
 * Global state that matches PlaySound animation events. Because result stays false, every message
 * still reaches MonsterGlobalState.
 */
using UnityEngine;

/**
 * Global State
**/
public class MandrakeGlobalState : MonsterGlobalState
{	
	#region constructor
	
	public MandrakeGlobalState(MonsterRootBase owner) : base(owner)
	{}
	
	#endregion
	
	#region FSM function

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
	    bool result = false;

	    switch (evt._commonEventType)
	    {
	        case CommonEventType.AnimationEvent:

	            AnimationEvent animationEvent = (AnimationEvent) evt;
	            switch (animationEvent._AniEventType)
	            {
	                case AnimationEventType.PlaySound:
	                    
						break;
	            }

	            break;
	    }

	    // Forwards to the base unless a case here set result to true, and no case here does.
	    return (result == true) ? result : base.OnMessage(senderObj, evt);
	}

	#endregion

}
