/*
 * Drives the alert for the next rune page the hero can buy. SetNewCondition walks the rune slot
 * rows of the data table and finds the first page the hero's level allows but has not yet bought.
 * It stores that page number in _runePageCode, with 0 meaning none. OnInitialize sets the old
 * value to the highest page already bought. Clicking or closing the content marks the current
 * value as seen, and a click also opens the rune management screen.
 */
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------------------------
public class AlertRunePageUnlock : AlertBase
{
    //----------------------------------------------------------------
    protected ValueCondition<int> _runePageCode = new ValueCondition<int>(0);
    //----------------------------------------------------------------
    public AlertRunePageUnlock() : base(Constants.AlertType.RunePageUnlock)
    {
    }

    //----------------------------------------------------------------
    public override bool SetNewCondition()
    {
        int characterLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
        // Page 1 is never checked for purchase. Each row that has a hero coin price stands for the
        // next page after it.
        int pageNumber = 1;
        int newCondition = 0;
        List<int> slotDataList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.RuneSlot));
        for(int index = 0; index < slotDataList.Count; ++index)
        {
            int needLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(slotDataList[index], "need_lv");
            int p_coin = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(slotDataList[index], "unlock_price_herocoin");
            // Rows above the hero's level are skipped but the loop goes on, so a later row with a
            // lower need_lv is still considered.
            if(characterLevel >= needLevel)
            {
                // Rows priced 0 do not advance pageNumber and can never be reported.
                if(p_coin > 0)
                {
                    // Example: with three priced rows in reach and pages 2 and 3 bought, the
                    // checks go to pages 2, 3 and then 4, and page 4 is reported if it is not
                    // bought.
                    if (SingletonBase<RuneManager>.Instance.IsRunePageBuy(pageNumber + 1) == false)
                    {
                        newCondition = pageNumber + 1;
                        break;
                    }
                    else
                    {
                        ++pageNumber;
                    }
                }
            }
        }

        _runePageCode.SetNewCondition(newCondition);
        if (newCondition <= 0)
            return false;

        return true;
    }

    //----------------------------------------------------------------
    public override bool IsAlertableCondition()
    {
        if (SetNewCondition() == false)
            return false;

        return _runePageCode.IsConditionChanged();
    }

    //----------------------------------------------------------------
    public override void OnClickAlert()
    {
        _runePageCode.ConditionEqualize();

        bool openResult = SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ManageRune);
    }

    //----------------------------------------------------------------
    public override void OnCloseContent()
    {
        SetNewCondition();
        _runePageCode.ConditionEqualize();
    }

    public override void OnInitialize()
    {
        int pageNumber = 1;
        // Scans pages 1 through _RuneMaxPage and keeps the highest one bought. If none is bought,
        // the value stays 1.
        for(int index = pageNumber; index <= RuneConstant.RuneCommonInfo._RuneMaxPage; ++index)
        {
            if(SingletonBase<RuneManager>.Instance.IsRunePageBuy(index))
            {
                pageNumber = index;
            }
        }
        // Only the old value is set here. The new value comes from the next SetNewCondition.
        _runePageCode.SetOldCondition(pageNumber);
    }
}
