/*
 * Starts _InTimeChecker for any ModeInfinityEvent message whose object is a
 * ModeInfinityResultEvent, with no further filter, and returns whether it did.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_ModeInfinityResultEvent : QuestTriggerConditionBase
{
	public override bool OnMessage( object sender, BaseEvent evt )
	{
		bool receiveMessage		= false;

		// A null event returns false before its type is read.
		if( evt == null )
		{
			return receiveMessage;
		}

		switch( evt._commonEventType )
		{
		case CommonEventType.ModeInfinityEvent :
			{
				ModeInfinityResultEvent modeInfinityResultEvent = evt as ModeInfinityResultEvent;

				if( modeInfinityResultEvent != null )
				{
					receiveMessage = true;
					_InTimeChecker.Start();
				}		
			}
			break;
		}

		return receiveMessage;
	} // OnMessage ()
} // QuestTriggerCondition_ModeInfinityResultEvent
