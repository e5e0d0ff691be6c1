/*
 * Builds a one-entry list of item creation info from the inspector item code, amount and equip
 * flag when the action fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestTriggerAction_CreateItem : QuestTriggerActionBase
{
    [SerializeField]
    private int _itemCode = 0;

    [SerializeField]
    private int _amount;

    [SerializeField]
    private bool _isEquip = false;

    protected override void TriggerActionProccess()
    {
        List<Constants.RequestCreateItemInfo> requestItemInfo = new List<Constants.RequestCreateItemInfo>();
        Constants.RequestCreateItemInfo info = new Constants.RequestCreateItemInfo(_itemCode, _amount, _isEquip);
        requestItemInfo.Add(info);
    }
}
