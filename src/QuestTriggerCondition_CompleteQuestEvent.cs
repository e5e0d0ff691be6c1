/*
 * Completes on a CompleteQuestEvent. With a quest code of 0, the event must name the parent
 * quest's code. Otherwise the completed code is looked up among QuestManager's tutorials and
 * compared with the configured code.
 */
using UnityEngine;

public class QuestTriggerCondition_CompleteQuestEvent : QuestTriggerConditionBase
{
	[SerializeField]
	[HideInInspector]
	protected Quest _quest = null;

	[SerializeField]
	protected int _questCode = 0;	
	
	public override void StartProcess()
	{}
	
	public override bool OnMessage(object sender, BaseEvent evt)
	{
		bool ret = false;
		switch(evt._commonEventType)
		{
		case CommonEventType.CompleteQuestEvent:
		{
			CompleteQuestEvent completeQuestEvent = evt as CompleteQuestEvent;
			if(_questCode == 0)
			{
				if(_quest != null && completeQuestEvent._QuestCode == _quest._Code)
				{
					ret = true;
					_InTimeChecker.Start();
				}
			}
			else
			{
				// If the lookup finds no tutorial for the completed code, the event is ignored.
				Quest compeltedQuest = SingletonGameObjectBase<QuestManager>.Instance.GetTutorial(completeQuestEvent._QuestCode);
				if(compeltedQuest != null && compeltedQuest._Code == _questCode)
				{
					ret = true;
					_InTimeChecker.Start();
				}
			}
		}
			break;

		default:
			break;
		}
		
		return ret;
	}
}
