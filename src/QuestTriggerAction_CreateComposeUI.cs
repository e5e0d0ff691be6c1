/*
 * Finds the hero's item with the given code and opens the equipment level-up UI for it; when no
 * item matches, nothing opens.
 */
using UnityEngine;

public class QuestTriggerAction_CreateComposeUI : QuestTriggerActionBase
{
    public int _ItemCode = 0;

    protected override void TriggerActionProccess()
    {
        ItemBase findedItem = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _ItemCode);

        if(findedItem != null)
        {
            UIEquipLevelUp.Create((findedItem as EquipmentItem));
        }
    }
}
