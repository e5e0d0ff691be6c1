/*
 * Completes on a ConfirmQuestEvent. With a quest code of 0, the event must name the parent quest's
 * code. Otherwise the confirmed code is looked up through QuestManager.GetQuest and its code
 * compared with the configured one.
 */
using UnityEngine;

public class QuestTriggerCondition_ConfirmQuestEvent : QuestTriggerConditionBase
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
		case CommonEventType.ConfirmQuestEvent:
		{
			ConfirmQuestEvent confirmQuestEvent = evt as ConfirmQuestEvent;
			if (_questCode == 0)
			{
				if(_quest != null && confirmQuestEvent._QuestCode == _quest._Code)
				{
					ret = true;
					_InTimeChecker.Start();
				}
			}
			else
			{
				// If no quest is found for the confirmed code, the event is ignored.
				RenewalQuest confirmQuest = SingletonGameObjectBase<QuestManager>.Instance.GetQuest(confirmQuestEvent._QuestCode);
				if(confirmQuest != null && confirmQuest._Code == _questCode)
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
