/*
 * Queues the dialogue list in the quest dialogue controller and asks it to show the next dialogue.
 * InitStart first stamps the parent quest's code onto every dialogue.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestTriggerAction_ShowQuestDialogue : QuestTriggerActionBase
{
    [SerializeField]
    [HideInInspector]
    protected Quest _quest;

    [SerializeField]
    protected List<QuestDialogue> _questDialogueList;

    protected override void InitStart()
    {
        for (int i = 0; i < _questDialogueList.Count; ++i)
        {
            _questDialogueList[i]._QuestCode = _quest._Code;
        }
    }

    protected override void TriggerActionProccess()
    {
        // Queuing comes first, so these entries are already in the controller when it tries to
        // show the next dialogue.
        SingletonBase<QuestDialogueController>.Instance.AddDialogue(_questDialogueList.ToArray());
        SingletonBase<QuestDialogueController>.Instance.TryShowNextDialogue();
    }

    /// <summary>
    /// The list is copied, but the items are shared; dialogues set after InitStart are not stamped
    /// with the quest code.
    /// </summary>
    public void SetDialogueList(List<QuestDialogue> dialogueList)
    {
        _questDialogueList = new List<QuestDialogue>(dialogueList);
    }
}
