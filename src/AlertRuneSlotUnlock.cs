/*
 * Drives the alert for a rune slot that opens at exactly the hero's current level. SetNewCondition
 * walks the rune slot rows in the data table and stops at the first priced row whose page is not
 * bought. From the rows it reaches, it keeps the code of the last one whose need_lv equals the
 * hero's level. OnInitialize runs the same walk but keeps the last reachable row at any level, and
 * stores it as the old value. _runeSlotCode holds the code, with 0 meaning none. Clicking or
 * closing the content marks it as seen, and a click opens the rune management screen.
 */
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------------------------
public class AlertRuneSlotUnlock : AlertBase
{
    //----------------------------------------------------------------
    protected ValueCondition<int> _runeSlotCode = new ValueCondition<int>(0);
    //----------------------------------------------------------------
    public AlertRuneSlotUnlock() : base(Constants.AlertType.RuneSlotUnlock)
    {
    }

    //----------------------------------------------------------------
    public override bool SetNewCondition()
    {
        int characterLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
        // Each priced row counts as the next page, starting after page 1, the same way
        // AlertRunePageUnlock counts pages.
        int pageNumber = 1;
        int newCondition = 0;
        List<int> slotDataList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.RuneSlot));
        for(int index = 0; index < slotDataList.Count; ++index)
        {
            int needLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(slotDataList[index], "need_lv");
            int p_coin = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(slotDataList[index], "unlock_price_herocoin");
            if(characterLevel >= needLevel)
            {
                if(p_coin > 0)
                {
                    // A bought page lets the walk go on. An unbought page ends it, so slots on
                    // later pages are never chosen.
                    if(SingletonBase<RuneManager>.Instance.IsRunePageBuy(pageNumber + 1))
                    {
                        ++pageNumber;
                    }
                    else
                    {
                        break;
                    }
                }

                // Only a row whose level requirement equals the hero's level is reported. If
                // several rows match, the last one reached wins. Example: at level 20, with
                // reachable rows needing 10, 20 and 20, the second row needing 20 is taken.
                if(characterLevel == needLevel)
                {
                    // The reported value is the row's own code from the RuneSlot category.
                    newCondition = slotDataList[index];
                }
            }
        }

        _runeSlotCode.SetNewCondition(newCondition);
        if (newCondition <= 0)
            return false;

        return true;
    }

    //----------------------------------------------------------------
    public override bool IsAlertableCondition()
    {
        if (SetNewCondition() == false)
            return false;

        return _runeSlotCode.IsConditionChanged();
    }

    //----------------------------------------------------------------
    public override void OnClickAlert()
    {
        _runeSlotCode.ConditionEqualize();

        bool openResult = SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ManageRune);
    }

    //----------------------------------------------------------------
    public override void OnCloseContent()
    {
        SetNewCondition();
        _runeSlotCode.ConditionEqualize();
    }

    public override void OnInitialize()
    {
        int characterLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
        int pageNumber = 1;
        int newCondition = 0;
        List<int> slotDataList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.RuneSlot));
        for(int index = 0; index < slotDataList.Count; ++index)
        {
            int needLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(slotDataList[index], "need_lv");
            int p_coin = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(slotDataList[index], "unlock_price_herocoin");
            if(characterLevel >= needLevel)
            {
                if(p_coin > 0)
                {
                    if(SingletonBase<RuneManager>.Instance.IsRunePageBuy(pageNumber + 1))
                        ++pageNumber;
                    else
                        break;
                }

                // Unlike SetNewCondition, this keeps any reachable row, so it ends on the last
                // slot the hero can already use.
                newCondition = slotDataList[index];
            }
        }

        // If no row is reachable, 0 is stored as the old value.
        _runeSlotCode.SetOldCondition(newCondition);
    }
}
