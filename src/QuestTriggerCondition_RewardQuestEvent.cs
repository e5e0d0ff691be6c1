/*
 * Reacts to RewardQuestEvent messages. With _questCode zero, the event's quest code must equal the
 * assigned _quest's code; otherwise, the quest that GetTutorial returns for the event's code must
 * carry _questCode. A match starts _InTimeChecker and makes OnMessage return true.
 */
using UnityEngine;
using Constants;

////////////////////////////////////////////////////////////////////////////////////////////////////

public class QuestTriggerCondition_RewardQuestEvent : QuestTriggerConditionBase
{
	[SerializeField]
	[HideInInspector]
	protected Quest _quest;

	[SerializeField]
	protected int _questCode;

	////////////////////////////////////////////////////////////////////////////////////////////////////

	public override bool OnMessage( object sender, BaseEvent evt )
	{
		if( evt == null )
		{
			return false;
		}

		bool receiveMessage		= false;

		switch( evt._commonEventType )
		{
		case CommonEventType.RewardQuestEvent :
			{
				RewardQuestEvent rewardQuestEvent = evt as RewardQuestEvent;

				//	할당된 퀘스트 조건
				if( _questCode == 0 )
				{
					if( _quest != null && rewardQuestEvent._QuestCode == _quest._Code )
					{
						receiveMessage = true;
						_InTimeChecker.Start();
					}
				}
				else
				{
					Quest tmpClearedQuest	= SingletonGameObjectBase<QuestManager>.Instance.GetTutorial( rewardQuestEvent._QuestCode );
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

	/// <summary>
	/// Setting a non-zero code switches matching from _quest to the GetTutorial lookup.
	/// </summary>
	public void SetQuestCode( int code )
	{
		_questCode = code;
	}
} // QuestTriggerCondition_RewardQuestEvent
