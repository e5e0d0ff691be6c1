/*
 * Advances the quest by one step after reporting the quest code and current step to
 * CheckPlayTutorial.
 */
using UnityEngine;

public class QuestTriggerAction_QuestStepProgress : QuestTriggerActionBase
{
    [HideInInspector]
    [SerializeField]
    protected Quest _quest;

    protected override void TriggerActionProccess()
    {
        // The check runs before ProgressStep, so it receives the step being left rather than the
        // next one.
        SingletonGameObjectBase<QuestManager>.Instance.CheckPlayTutorial(_quest._Code, _quest._CurrentStep);

        _quest.ProgressStep(1);
    }
}
