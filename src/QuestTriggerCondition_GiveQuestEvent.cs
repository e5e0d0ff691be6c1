/*
 * Reacts to GiveQuestEvent messages and starts _InTimeChecker when the given quest matches. With
 * _questCode zero, it compares the event's code against the assigned _quest. Otherwise it resolves
 * the event's code through QuestManager.GetTutorial and compares that quest's code with
 * _questCode. OnMessage returns true only on a match.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_GiveQuestEvent : QuestTriggerConditionBase
{
	[HideInInspector]
	[SerializeField]
	protected Quest _quest;

	[SerializeField]
	protected int _questCode;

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
		case CommonEventType.GiveQuestEvent :
			{
				GiveQuestEvent giveQuestEvent = evt as GiveQuestEvent;

				//	할당된 퀘스트 조건
				if( _questCode == 0 )
				{
					if( _quest != null && giveQuestEvent._QuestCode == _quest._Code )
					{
						receiveMessage = true;
						_InTimeChecker.Start();
					}
				}
				else
				{
					// When GetTutorial returns no quest for the event's code, there is no match.
					Quest tmpClearedQuest	= SingletonGameObjectBase<QuestManager>.Instance.GetTutorial( giveQuestEvent._QuestCode );
					if( tmpClearedQuest != null && tmpClearedQuest._Code == _questCode )
					{
						receiveMessage = true;
						_InTimeChecker.Start();
					}
				}
			}
			break;
		}

		return receiveMessage;
	} // OnMessage ()
} // QuestTriggerCondition_GiveQuestEvent
