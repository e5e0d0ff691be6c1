/*
 * Creates the chapter start UI for the parent quest's code with a null second argument, and does
 * nothing when no parent quest is set.
 */
using UnityEngine;

public class QuestTriggerAction_ShowUIChapterStart : QuestTriggerActionBase
{
    [SerializeField]
    [HideInInspector]
    protected Quest _parentQuest;

    protected override void TriggerActionProccess()
    {
        if (_parentQuest != null)
        {
            UIQuestChapterStart.Create(_parentQuest._Code, null);
        }
    }
}
