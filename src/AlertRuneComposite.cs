/*
 * Drives the rune crafting alert by listing every design scroll whose two craft materials the hero
 * holds in the needed amounts. On each check, SetNewCondition rebuilds this list of item codes
 * from RuneManager's design lists and ItemManager's inventory and stores it in _runeList.
 * IsAlertableCondition fires only when the list is non-empty and _runeList reports a change. A
 * click marks the list as seen, opens the design crafting screen and selects the first craftable
 * scroll. Closing the content only marks the current list as seen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------------------------
public class AlertRuneComposite : AlertBase
{
    //----------------------------------------------------------------
    private ListCondition<int> _runeList = new ListCondition<int>();
    //----------------------------------------------------------------
    public AlertRuneComposite() : base(Constants.AlertType.RuneComposite)
    {
    }

    //----------------------------------------------------------------
    public override bool SetNewCondition()
    {
        List<int> newList = new List<int>();
        // Enum.GetValues returns the values sorted by number. The loop stops at the Count member,
        // so only the design types before it are scanned.
        Array arrType = Enum.GetValues(typeof(RuneConstant.RuneDesignType));
        for(int index = 0; index < arrType.Length; ++index)
        {
            RuneConstant.RuneDesignType type = (RuneConstant.RuneDesignType)((int)arrType.GetValue(index));
            if(type == RuneConstant.RuneDesignType.Count)
                break;

            List<ItemTableInfo> designList = SingletonBase<RuneManager>.Instance.GetDesignScrollList(type);
            for(int designIndex = 0; designIndex < designList.Count; ++designIndex)
            {
                ItemTableInfo designScroll = designList[designIndex];
                bool bCraftable = true;
                // Material slots 1 and 2 are both checked. A scroll is craftable only if each slot
                // has a nonzero code and the hero owns at least the required amount of that item.
                for(int materialIndex = 1; materialIndex <= 2; ++materialIndex)
                {
                    int materialCode = 0;
                    int materialCount = 0;
                    designScroll.GetCraftMaterialItemCode(materialIndex, out materialCode, out materialCount);
                    // An empty material slot makes the scroll not craftable, rather than letting
                    // it need only one material.
                    if(materialCode == 0)
                    {
                        bCraftable = false;
                        break;
                    }

                    ItemBase materialItem = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, materialCode);
                    if(materialItem == null)
                    {
                        bCraftable = false;
                        break;
                    }

                    // Example: a slot that needs 5 fails with 3 owned and passes with 5 owned.
                    if(materialItem._Amount < materialCount)
                    { 
                        bCraftable = false;
                        break;
                    }
                }

                // The Contains check keeps each item code once, even if the same scroll turns up
                // under more than one design type.
                if(bCraftable && newList.Contains(designScroll._ItemCode) == false)
                    newList.Add(designScroll._ItemCode);
            }
        }

        // The list is stored even when it is empty, so an empty result also replaces the previous
        // one.
        _runeList.SetNewCondition(newList);
        if (newList.Count == 0)
            return false;

        return true;
    }

    //----------------------------------------------------------------
    public override bool IsAlertableCondition()
    {
        if (SetNewCondition() == false)
            return false;

        return _runeList.IsConditionChanged();
    }

    //----------------------------------------------------------------
    public override void OnClickAlert()
    {
        _runeList.ConditionEqualize();

        bool openResult = SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.CreateItemDesign);

        UIRuneCreateShop ui_itemCreateShop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIRuneCreateShop.GetDefaultName()) as UIRuneCreateShop;
        if(ui_itemCreateShop != null && _runeList.NewCondition.Count != 0)
        {
            // This selects the first craftable scroll found, in design type order and then in list
            // order.
            ui_itemCreateShop.SelectTab(_runeList.NewCondition[0]);
        }
    }

    //----------------------------------------------------------------
    public override void OnCloseContent()
    {
        SetNewCondition();
        _runeList.ConditionEqualize();
    }
}
