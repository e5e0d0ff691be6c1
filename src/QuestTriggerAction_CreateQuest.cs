/*
 * Checks that the quest code exists in the data table, reads its quest_owner column as a quest
 * owner type, and wraps both in a temporary quest info entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestTriggerAction_CreateQuest : QuestTriggerActionBase
{
    [SerializeField]
    private int _questCode;


    protected override void TriggerActionProccess()
    {
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_questCode))
        {
            List<TempQuestInfo> tempQuestInfoList = new List<TempQuestInfo>();

            QuestConstants.QuestOwnerType ownerType = (QuestConstants.QuestOwnerType)((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_questCode, "quest_owner"));

            tempQuestInfoList.Add(new TempQuestInfo(_questCode, ownerType, 1));
        }
    }
}
