/*
 * Opens the skip-quest UI for the code of the hidden, serialized quest when the action fires.
 */
using UnityEngine;

public class QuestTriggerAction_CreateUISkipQuest : QuestTriggerActionBase
{
    [SerializeField]
    [HideInInspector]
    protected Quest _quest;

    protected override void TriggerActionProccess()
    {
        UISkipQuest.Create(_quest._Code);
    }
}
