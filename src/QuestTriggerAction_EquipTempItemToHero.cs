/*
 * Asks the item manager to create one temporary item of the serialized code, provided the hero
 * exists and the code is positive; the request is a single-entry list with a count of 1.
 */
using UnityEngine;

using System.Collections.Generic;

public class QuestTriggerAction_EquipTempItemToHero : QuestTriggerActionBase
{
    [SerializeField]
    protected int _itemCode;

    protected override void TriggerActionProccess()
    {
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && _itemCode > 0)
        {
            List<Constants.RequestCreateItemInfo> createItems = new List<Constants.RequestCreateItemInfo>();

            createItems.Add(new Constants.RequestCreateItemInfo(_itemCode, 1, true));

            SingletonBase<ItemManager>.Instance.RequestCreateItem_Temp(createItems);
        }
    }
}
