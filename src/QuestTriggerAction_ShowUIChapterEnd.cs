/*
 * Creates the chapter end UI for the parent quest's code with a null second argument, and does
 * nothing when no parent quest is set.
 */
using UnityEngine;

public class QuestTriggerAction_ShowUIChapterEnd : QuestTriggerActionBase
{
    [SerializeField]
    [HideInInspector]
    protected Quest _parentQuest;
    
    protected override void TriggerActionProccess()
    {
        if (_parentQuest != null)
        {
            UIQuestChapterEnd.Create(_parentQuest._Code, null);
        }
    }
}
