/*
 * Builds the monthly attendance popup from data-table rows and marks each day's progress. Setup
 * loads the reward codes sorted by "attendance_value", turns the first 28 into day slots and keeps
 * the last for the over-28-day panel, so its three content steps must run in that order. The day
 * reached in the attendance info decides which slots show as rewarded or as today, and at most one
 * reward popup opens, whose confirm runs the info's reward action once. Closing runs one queued
 * close action, may show a notice popup, then destroys the container.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using static UI;
using ClientCommon;

public class UIAttendance : UIContainerBase 
{
    private BTButton _btnPopupBg;
    private SpriteText _txtTitle;
    private BTButton _btnPopupFg;
    private SpriteText _txtMent;
    private UITable _slotTable;
    private UIButton _btnOk;
    private SpriteText _txtOk;
    private BTButton _btnAfterDayBg;
    private BTButton _btnSelect;
    private SpriteText _txtOverDayMent;
    private Transform _reward;
    private SimpleSprite _imgItem;
    private SpriteText _txtReward;

    /// <summary>
    /// Code of the last sorted row, set by SetAttendanceSlots and read by Set28DayOverReward for
    /// the extra reward panel.
    /// </summary>
    private int _overDayTableCode;
    /// <summary>
    /// Sorted row codes; after SetAttendanceSlots it holds only the 28 day codes.
    /// </summary>
    private List<int> _tableCodes = new List<int>();
    /// <summary>
    /// Same list object the caller passed in, so entries removed on close are gone for the caller
    /// too.
    /// </summary>
    private List<Action> _onCloseActionList;
    
    public static string GetDefaultName()
    {
        return "UIAttendance";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }

    public static UIAttendance Create(AttendanceManager.AttendanceInfo attendanceInfo, List<Action> onCloseActionList = null)
    {
        var ui = Create<UIAttendance>(GetDefaultName(), 351054, false);
        ui.Setup(attendanceInfo, onCloseActionList);
        return ui;
    }

    protected override void SetChild()
    {
        base.SetChild();
        _btnPopupBg = FindChildComponent<BTButton>( transform, "_btnPopupBg");
        _txtTitle = FindChildComponent<SpriteText>( _btnPopupBg.transform, "_txtTitle");
        _btnPopupFg = FindChildComponent<BTButton>( _btnPopupBg.transform, "_btnPopupFg");
        _txtMent = FindChildComponent<SpriteText>( _btnPopupFg.transform, "_txtMent");
        _slotTable = FindChildComponent<UITable>( _btnPopupFg.transform, "_slotTable");
        _btnOk = AddInputDelegate<UIButton>( _btnPopupBg.transform, "_btnOk", OnClickOk);
        _txtOk = FindChildComponent<SpriteText>( _btnOk.transform, "_txtOk");
        _btnAfterDayBg = FindChildComponent<BTButton>( _btnPopupBg.transform, "_btnAfterDayBg");
        _btnSelect = FindChildComponent<BTButton>( _btnAfterDayBg.transform, "_btnSelect");
        _txtOverDayMent = FindChildComponent<SpriteText>( _btnSelect.transform, "_txtOverDayMent");
        _reward = FindChildComponent<Transform>( _btnSelect.transform, "_reward");
        _imgItem = FindChildComponent<SimpleSprite>( _reward, "_imgItem");
        _txtReward = FindChildComponent<SpriteText>( _reward, "_txtReward");
    }

    /// <summary>
    /// Codes are loaded before the slots and the over-day panel read them; Open and the transform
    /// effect come last, after all content exists.
    /// </summary>
    private void Setup(AttendanceManager.AttendanceInfo attendanceInfo, List<Action> onCloseActionList)
    {
        _txtTitle.Text = LocalizationUtil.GetMent(920261001);
        _txtMent.Text = LocalizationUtil.GetMent(920261002);
        _txtOk.Text = LocalizationUtil.GetMent(920261005);
        
        SetRewardCodesByTable();
        SetAttendanceSlots(attendanceInfo);
        Set28DayOverReward(attendanceInfo);

        _onCloseActionList = onCloseActionList;
        
        Open();
        UIContainerRoot.TransformEffect(transform);
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();

        // Only the first action runs per close and is then removed, so a shared list is consumed
        // one entry per popup.
        if (_onCloseActionList != null && _onCloseActionList.Count > 0)
        {
            _onCloseActionList[0]();
            _onCloseActionList.RemoveAt(0);
        }

        // The notice popup shows at most once while GameInfo's flag stays set, and only when
        // QuestManager reports no compulsion tutorial; the flag is set before ShowPopup so later
        // closes skip it.
        if (!QuestManager.Instance.IsExistCompulsionTutorial() && !GameInfo.Instance._IsOpenNoticePopup)
        {
            GameInfo.Instance._IsOpenNoticePopup = true;
            IgaworksManager.Instance.ShowPopup(IgaworksManager.eNOTICE_POPUP_TYPE.SKYISLAND);
        }
        
        UIControlManager.Instance.DestroyUIContainer(_name);
    }

    private void SetRewardCodesByTable()
    {
        _tableCodes = OBTARIX.DataTable.Instance.GetCodes(23, 1);
        // Ascending order by "attendance_value" puts slots in day order and leaves the largest
        // value last for the over-day reward.
        _tableCodes.Sort((x, y) =>
        {
            return (((int)OBTARIX.DataTable.Instance.GetData(x, "attendance_value")).CompareTo((int)OBTARIX.DataTable.Instance.GetData(y, "attendance_value")));
        });
    }

    private void SetAttendanceSlots(AttendanceManager.AttendanceInfo attendanceInfo)
    {
        // Needs exactly 28 day rows plus one over-day row; any other count logs an error and
        // builds no slots.
        if (_tableCodes.Count != 29)
        {
            Debug.LogError("_tableCodes.Count != 29");
            return;
        }
        
        
        _overDayTableCode = _tableCodes[_tableCodes.Count - 1];
        // Remove drops the first matching code, leaving 28 codes for the slots.
        _tableCodes.Remove(_overDayTableCode);

        int tableIndex = 0;
        _tableCodes.ExForeach(code =>
        {
            // Incremented before use, so tableIndex is the 1-based day of the slot being built.
            tableIndex++;

            UIBtnAttendanceSlot slot = UIBtnAttendanceSlot.Create(_slotTable.transform, AttendanceType.Month, code);

            // Example: with attendanceDay 5, slots 1 to 4 are marked rewarded, slot 5 gets the
            // today state, and slots 6 to 28 keep their created state.
            if (tableIndex < attendanceInfo.attendanceDay)
            {
                slot.SetRewarded();
            }

            if (tableIndex == attendanceInfo.attendanceDay)
            {
                slot.SetRewardToday();
                // When the reward still needs showing, a popup opens for today's code; otherwise
                // today's slot is also marked rewarded.
                if (attendanceInfo.isNeedToShowRewardEarn)
                {
                    UIAttendanceReward.Create(code, () =>
                    {
                        slot.PlayRewardAnimation();
                        
                        // The action runs once, then it and the show flag are cleared, so a later
                        // popup built from the same info marks the slot rewarded instead of
                        // offering the reward again.
                        if (attendanceInfo.rewardAction != null)
                        {
                            attendanceInfo.rewardAction();
                            attendanceInfo.rewardAction = null;
                            attendanceInfo.isNeedToShowRewardEarn = false;
                        }
                    });
                }
                else
                {
                    slot.SetRewarded();
                }

            }

            slot.gameObject.name += code;

            _slotTable.InsertItem(slot, false);
        });

        // Slots are inserted without layout and positioned once after the loop.
        _slotTable.Reposition();
    }

    private void Set28DayOverReward(AttendanceManager.AttendanceInfo attendanceInfo)
    {
        // Slot indices stop at 28, so from day 29 on this is the only place a reward popup opens;
        // up to day 28 only the slot loop can open one.
        if (attendanceInfo.isNeedToShowRewardEarn && attendanceInfo.attendanceDay > 28)
        {
            UIAttendanceReward.Create(_overDayTableCode, () =>
            {
                if (attendanceInfo.rewardAction != null)
                {
                    attendanceInfo.rewardAction();
                    attendanceInfo.rewardAction = null;
                    attendanceInfo.isNeedToShowRewardEarn = false;
                }
            });
        }

        // The over-day panel's text, icon and count are filled on every Setup, whatever the day.
        _txtOverDayMent.Text = LocalizationUtil.GetMent(920261003);
        
        var rewardType = (Constants.RewardType)(int)OBTARIX.DataTable.Instance.GetData(_overDayTableCode, "get_type");
        
        int iconPath = AttendanceManager.Instance.GetRewardIconPathKey(rewardType, _overDayTableCode);
        ChangeSimpleSprite(_imgItem, iconPath, 64, 64,false);

        int rewardCount = (int) OBTARIX.DataTable.Instance.GetData(_overDayTableCode, "get_count");
        _txtReward.Text = rewardCount.ToString();
    }

    /// <summary>
    /// Only a tap acts: other pointer targets are dropped, click feedback and sound play, then
    /// Close leads into CloseProccess.
    /// </summary>
    protected void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
            Close();
        }
    }
}
