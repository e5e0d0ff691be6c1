/*
 * Tells the parent quest to stop the triggers of its current step.
 */
using UnityEngine;

public class QuestTriggerAction_StopCurrentStepTriggers : QuestTriggerActionBase
{
	[SerializeField]
	[HideInInspector]
	protected Quest _quest = null;	// 부모.

	protected override void TriggerActionProccess()
	{
		_quest.StopCurrentStepTrigger();
	}
}
