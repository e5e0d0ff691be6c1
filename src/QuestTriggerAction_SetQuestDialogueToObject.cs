/*
 * Attaches a list of quest dialogues to an object. InitStart stamps the parent quest's code onto
 * every dialogue, and the trigger passes the quest code and an array copy of the list to the
 * ObjectBase held as the first parameter.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestTriggerAction_SetQuestDialogueToObject : QuestTriggerActionBase
{
    [HideInInspector]
    [SerializeField]
    protected Quest _quest;

    [SerializeField]
    protected List<QuestDialogue> _questDialogueList;

    [SerializeField]
    protected QuestTriggerParameters _questTriggerParameters;


    protected override void InitStart()
    {
        for(int i = 0; i < _questDialogueList.Count; ++i)
        {
            _questDialogueList[i]._QuestCode = _quest._Code;
        }
    }

    protected override void TriggerActionProccess()
    {
        if (_questTriggerParameters != null)
        {
            ObjectBase targetObject = _questTriggerParameters.GetFirstParameter() as ObjectBase;

            if (targetObject != null)
            {
                targetObject.SetQuestDialogue(_quest._Code, _questDialogueList.ToArray());
            }
        }
    }

    /// <summary>
    /// The incoming list is copied, so later changes to the caller's list do not affect this one,
    /// but the QuestDialogue items themselves are shared. Dialogues set after InitStart are not
    /// stamped and keep whatever quest code they already had.
    /// </summary>
    public void SetDialogueList(List<QuestDialogue> dialogueList)
    {
        _questDialogueList = new List<QuestDialogue>(dialogueList);
    }
}
