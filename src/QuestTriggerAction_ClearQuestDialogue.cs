/*
 * Clears the quest dialogue controller's state when the action fires.
 */
using UnityEngine;

public class QuestTriggerAction_ClearQuestDialogue : QuestTriggerActionBase
{
    protected override void TriggerActionProccess()
    {
        SingletonBase<QuestDialogueController>.Instance.Clear();
    }
}
