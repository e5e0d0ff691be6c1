/*
 * Starts _InTimeChecker when a StageCommand message carries the command type set in
 * _stageCommandType, and returns whether it did.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_StageCommand : QuestTriggerConditionBase
{
	[SerializeField]
	protected StageCommandType _stageCommandType;

	////////////////////////////////////////////////////////////////////////////////////////////////////

	public override bool OnMessage( object sender, BaseEvent evt )
	{
		bool receiveMessage		= false;

		if( evt == null )
		{
			return receiveMessage;
		}

		switch( evt._commonEventType )
		{
		case CommonEventType.StageCommand :
			{
				// A failed cast or another command type leaves the result false, as a null event
				// does.
				StageCommandEvent stageCommandEvent = evt as StageCommandEvent;

				if( stageCommandEvent != null && _stageCommandType == stageCommandEvent._StageCommandType )
				{
					receiveMessage = true;
					_InTimeChecker.Start();
				}
			}
			break;
		}

		return receiveMessage;
	} // OnMessage ()
} // QuestTriggerCondition_StageCommand
