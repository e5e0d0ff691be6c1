/*
 * Shows the totals of a run of repeated stage play: four counters and a scrolling grid of the
 * gathered items, built from the ResultInfo passed to Create. SetChild finds the widgets by path
 * and wires the confirm button. SetUp stores the stage code, info and callback, then fills the
 * labels, counters and item rows before opening. The confirm button and back input both call
 * Close, and CloseProccess calls the after-action with true before destroying the container.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween.Core;

public class UIContinuallyPlayingResultPopup : UIContainerBase
{
    private UIText _txtPopupTitle;
    private UIText _txtItemScroll;
    private UIText _txtCharacterEXP;
    private UIText _txtGold;
    private UIText _txtFairyDust;
    private UIText _txtStarPiece;
    private UIText _txtConfirm;
    private UIButton _btnConfirm;
    private UIScrollListEx _scrList;
    /// <summary>
    /// Index-aligned with ResultInfo._totalInfo: 0 character EXP, 1 gold, 2 fairy dust, 3 star
    /// pieces, going by the paths found in SetChild.
    /// </summary>
    private UIText[] _txtCount = new UIText[4];
    private System.Action<bool> _afterAction;
    private StageReplayManager.ResultInfo _autoInfo;
    /// <summary>
    /// SetText uses this to pick the EXP label through IsHardModeCode, so SetUp stores it before
    /// SetText runs.
    /// </summary>
    private int _currStageCode;
    
    public static string GetDefaultName()
    {
        return "UIContinuallyPlayingResultPopup";
    }

    public static UIContinuallyPlayingResultPopup Create(int stageCode, StageReplayManager.ResultInfo info, System.Action<bool> afterAction = null)
    {
        var newUi =
            UIContainerBase.Create<UIContinuallyPlayingResultPopup>(
                GetDefaultName(),
                351381, false, null);

        if (newUi != null)
            newUi.SetUp(stageCode, info, afterAction);

        return newUi;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }

    protected override void SetChild()
    {
        _txtPopupTitle = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_txtPopupTitle");
        _txtConfirm = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_btnConfirm/_txtConfirm");
        _txtItemScroll = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_stateItemScrollList/_imgItemScrollListBg/_txtItemScroll");
        _txtCharacterEXP = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_stateCharacterEXP/_txtCharacterEXP");
        _txtGold = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_stateGold/_txtGold");
        _txtFairyDust = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_stateFairyDust/_txtFairyDust");
        _txtStarPiece = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_stateStarPieces/_txtStarPiece");

        _txtCount[0] = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_stateCharacterEXP/_txtCharacterEXP_Count");
        _txtCount[1] = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_stateGold/_txtGold_Count");
        _txtCount[2] = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_stateFairyDust/_txtFairyDust_Count");
        _txtCount[3] = UIContainerRoot.FindChildComponent<UIText>(
                                    transform,
                                    "_btnBg/_stateStarPieces/_txtStarPiece_Count");

        _btnConfirm = UIContainerRoot.FindChildComponent<UIButton>(
                                    transform,
                                    "_btnBg/_btnConfirm");

        _scrList = UIContainerRoot.FindChildComponent<UIScrollListEx>(transform, "_btnBg/_stateItemScrollList/_imgItemScrollListBg/_scr");

        if (_btnConfirm != null)
            _btnConfirm.AddInputDelegate(OnClickConfirm);
 
    }

    /// <summary>
    /// The stage code and info are stored first because SetText, SetResultInfo and SetResultItem
    /// all read them.
    /// </summary>
    public void SetUp(int stageCode, StageReplayManager.ResultInfo info, System.Action<bool> afterAction = null)
    {
        _afterAction = afterAction;
        _currStageCode = stageCode;
        _autoInfo = info;
        SetText();
        SetResultInfo();
        SetResultItem();
        Open();
    }

    private void SetText()
    {
        if (_txtPopupTitle != null)
        {
            _txtPopupTitle.Text = LocalizationUtil.GetMent(920297301);
        }
        if (_txtItemScroll != null)
        {
            _txtItemScroll.Text = LocalizationUtil.GetMent(920297307);
        }
        if (_txtCharacterEXP != null)
        {
            bool isHard = Constants.StageTable.IsHardModeCode(_currStageCode);
            _txtCharacterEXP.Text = LocalizationUtil.GetMent(isHard ? 920297303 : 920297302);
        }
        if (_txtGold != null)
        {
            _txtGold.Text = LocalizationUtil.GetMent(920297304);
        }
        if (_txtFairyDust != null)
        {
            _txtFairyDust.Text = LocalizationUtil.GetMent(920297305);
        }
        if (_txtStarPiece != null)
        {
            _txtStarPiece.Text = LocalizationUtil.GetMent(920297306);
        }
        if (_txtConfirm != null)
        {
            _txtConfirm.Text = LocalizationUtil.GetMent(920297308);
        }
    }

    /// <summary>
    /// With null info every counter shows 0; "N0" adds group separators and no decimals, so 12345
    /// shows as "12,345" under a culture that uses commas.
    /// </summary>
    private void SetResultInfo()
    {
        int[] ResultCountAry = new int[4];

        for (int i = 0; i < ResultCountAry.Length; i++)
        {
            if(_txtCount == null || _txtCount[i] == null)
                continue;
            if (_autoInfo != null)
            {
                ResultCountAry[i] = _autoInfo._totalInfo[i];
            }
            else
            {
                ResultCountAry[i] = 0;
            }
            _txtCount[i].Text = ResultCountAry[i].ToString("N0");
        }
    }

    private void SetResultItem()
    {
        if (_autoInfo == null)
        {
            return;
        }

        // No items, an empty item map or no scroll list leaves the grid empty.
        if (_autoInfo._TotalRootingItem == null || _autoInfo._TotalRootingItem.Count <= 0)
        {
            return;
        }

        if (_scrList == null)
        {
            return;
        }
        var resultList = MakeDisPlayItemList(_autoInfo._TotalRootingItem);
        _scrList.SetSize(580f, 85f);

        // Rows of five: for 7 items, 7 / 5 + 1 gives 2 rows; the first takes five items, then
        // gridCount drops to 2 for the last row. gridCount only ever shrinks, which is enough
        // because only the last row can be short.
        int rowCount = (resultList.Count / 5) + 1 ;
        int gridCount = 5;
        
        for (int i = 0; i < rowCount; i++)
        {
            var addedSlot = _scrList.AddItem<UIBtnContinuallyPlayingResultSlot>();
            List<ItemBase> slotItemList = new List<ItemBase>();
            if(resultList.Count < gridCount)
            {
                gridCount = resultList.Count;
            }
            slotItemList.AddRange(resultList.GetRange(0, gridCount));
            // Removing the items just placed keeps the next GetRange starting at index 0.
            resultList.RemoveRange(0, gridCount);
            addedSlot.SetData(slotItemList, _scrList);
        }
    }

    /// <summary>
    /// Equipment is split into one EquipmentItem per unit, so a count of 3 gives three entries of
    /// quantity 1; any other item becomes a single ItemBase that carries the whole count.
    /// </summary>
    private List<ItemBase> MakeDisPlayItemList(Dictionary<int, int> rootingItem)
    {
        List<ItemBase> resultItemList = new List<ItemBase>();

        foreach (var item in rootingItem)
        {
            if (InventoryInfo.GetTypeByIndex(item.Key) == InventoryCategory.Equip)
            {
                for (int i = 0; i < item.Value; i++)
                {
                    resultItemList.Add(new EquipmentItem(item.Key, 1));
                }
            }
            else
            {
                resultItemList.Add(new ItemBase(item.Key, item.Value));
            }
        }

        return resultItemList;
    }

    /// <summary>
    /// The after-action runs on every close, with true, before the container is destroyed.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();
        if (_afterAction != null)
        {
            _afterAction(true);
        }
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

    /// <summary>
    /// Only a TAP closes the popup; closing leads to CloseProccess, which reports to the
    /// after-action.
    /// </summary>
    protected void OnClickConfirm(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
            Close();
        }
    }
}
