/*
 * Completes on a CameraEvent message only if it is a CameraDirectionEndEvent; other events
 * carrying that type are ignored.
 */
using UnityEngine;

public class QuestTriggerCondition_CompleteDirectionCamera : QuestTriggerConditionBase
{
	public override bool OnMessage(object sender, BaseEvent evt)
	{
		bool ret = false;
		
		if(evt == null)
			return ret;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.CameraEvent:
		{
			CameraDirectionEndEvent cameraEndEvent = evt as CameraDirectionEndEvent;
			if(cameraEndEvent != null)
			{
				ret = true;
				_InTimeChecker.Start();
			}
		}
			break;

		default:
			break;
		}
		
		return ret;
	}
}
