/*
 * Reacts to LeaveStageEvent messages: when the event's stage code equals _stageCode, it starts
 * _InTimeChecker and returns true; otherwise OnMessage returns false.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_LeaveStageEvent : QuestTriggerConditionBase
{
	[SerializeField]
	protected int _stageCode;

	////////////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// 상속받은 클래스와 부모 클래스 각각에서 override된 클래스를 호출해주려면 사용.
	/// </summary>
	public override void StartProcess()
	{

	} // StartProcess ()

	////////////////////////////////////////////////////////////////////////////////////////////////////

	public override bool OnMessage( object sender, BaseEvent evt )
	{
		bool receiveMessage		= false;

		switch( evt._commonEventType )
		{
		case CommonEventType.LeaveStageEvent :
			{
				// The cast is null-checked below, so an event tagged LeaveStageEvent but of
				// another type is ignored.
				LeaveStageEvent leaveStageEvent = evt as LeaveStageEvent;
				
				if( leaveStageEvent != null && leaveStageEvent._StageCode == _stageCode )
				{
					receiveMessage = true;
					_InTimeChecker.Start();
				}
			}
			break;
		}

		return receiveMessage;
	} // OnMessage ()
} // QuestTriggerCondition_LeaveStageEvent
