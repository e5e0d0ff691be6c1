/*
 * Starts _InTimeChecker for any PvpEvent message that is a PvpResultEvent, reading none of its
 * contents, and returns whether it did. A null event returns false.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_PvpResultEvent : QuestTriggerConditionBase
{
	public override bool OnMessage( object sender, BaseEvent evt )
	{
		bool receiveMessage		= false;

		if( evt == null )
		{
			return receiveMessage;
		}

		switch( evt._commonEventType )
		{
		case CommonEventType.PvpEvent :
			{
				PvpResultEvent pvpResultEvent	= evt as PvpResultEvent;

				if( pvpResultEvent != null )
				{
					receiveMessage = true;
					_InTimeChecker.Start();
				}		
			}
			break;
		}

		return receiveMessage;
	} // OnMessage ()
} // QuestTriggerCondition_PvpResultEvent
