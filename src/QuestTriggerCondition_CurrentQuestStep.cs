/*
 * Starts the time checker when the parent quest's current step matches _isSame. If true, the quest
 * must be at _step; if false, it must be at any other step.
 */
using UnityEngine;

public class QuestTriggerCondition_CurrentQuestStep : QuestTriggerConditionBase
{
	[SerializeField]
	[HideInInspector]
	protected Quest _quest = null;

	[SerializeField]
	protected bool _isSame = false;

	[SerializeField]
	protected int _step = 0;

    protected override void CheckCondition()
	{
		bool isSame = false;
		if (_quest._CurrentStep == _step)
		{
			isSame = true;
		}

		if (_isSame == isSame)
		{
			_InTimeChecker.Start();
		}
	}
}
