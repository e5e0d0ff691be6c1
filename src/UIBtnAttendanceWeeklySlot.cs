/*
 * Builds one week row of continuous attendance: seven day slots plus a week title and either a
 * highlight or a cover for the row. Create loads the row prefab, attaches this component if it is
 * missing and calls Setup. Setup sets the background frame and title by week type, then creates
 * one UIBtnAttendanceSlot per code. Each slot is marked as past, current or future by comparing it
 * with attendanceInfo.attendanceDay. For the current day it can open UIAttendanceReward, whose
 * callback plays the stamp animation and runs the pending reward action.
 */
using UnityEngine;
using System.Collections.Generic;
using definition;

public class UIBtnAttendanceWeeklySlot : UIContainerRoot
{
    #region // Object
    private BTButton _btnBg;
    private BTButton _btnCoverBg;
    private BTButton _btnSelect;
    private SpriteText _txtWeekName;
    private UITable _slotTable;

    private List<int> _attendCodeList = new List<int>();

    #endregion // Object
    public static string GetDefaultName()
    {
        return "UIBtnAttendanceWeeklySlot";
    }//return
    #region // Unity Methods
    private void Awake()
    {
        SetChild();
    }//Awake

    #endregion Unity Methods
    #region // internal method
    private void SetChild()
    {
        _btnBg = FindChildComponent<BTButton>(this.transform, "_btnBg");
        _btnCoverBg = FindChildComponent<BTButton>(_btnBg.transform, "_btnCoverBg");
        _btnSelect = FindChildComponent<BTButton>(_btnBg.transform, "_btnSelect");
        _txtWeekName = FindChildComponent<SpriteText>(_btnBg.transform, "_txtWeekName");
        _slotTable = FindChildComponent<UITable>(_btnBg.transform, "_slotTable");
    }//SetChild
    #endregion

    public static UIBtnAttendanceWeeklySlot Create(Transform parent, UIAttendanceContinue.ContinueType type, AttendanceManager.AttendanceInfo attendanceInfo, List<int> attendCodeList)
    {
        GameObject go         = SingletonGameObjectBase<ResourceManager>
        .Instance.LoadResource(351280, null, true) as GameObject;

        go.transform.parent = parent;
        go.transform.localPosition = Vector3.one;
        go.transform.localScale    = new Vector3(1f, 1f, 1f);

        UIBtnAttendanceWeeklySlot slotbtn = go.GetComponent<UIBtnAttendanceWeeklySlot>();
        if (null == slotbtn)
        {
            slotbtn = go.AddComponent<UIBtnAttendanceWeeklySlot>();
        }//if
        slotbtn.Setup(type, attendanceInfo, attendCodeList);

        return slotbtn;
    }//Create
    private void Setup(UIAttendanceContinue.ContinueType type, AttendanceManager.AttendanceInfo attendanceInfo, List<int> attendCodeList)
    {
        _attendCodeList = attendCodeList;

        _btnCoverBg.gameObject.SetActive(false);
        _btnSelect.gameObject.SetActive(false);

        // The week type's integer value picks the background frame, and also the title ment when
        // added to 920224003.
        _btnBg.SetFrame((int)type);

        int weeklyMent = 920224003;
        _txtWeekName.Text = LocalizationUtil.GetMent(weeklyMent + (int)type);

        SetAttendanceSlots(type, attendanceInfo, attendCodeList);
    }//Setup

    private void SetAttendanceSlots(UIAttendanceContinue.ContinueType type, AttendanceManager.AttendanceInfo attendanceInfo, List<int> attendCodeList)
    {
        // A row needs exactly seven codes; otherwise it logs an error and builds nothing, leaving
        // the cover and highlight hidden as Setup left them.
        if(attendCodeList.Count != 7)
        {
            Debug.LogError("_tableCodes.Count != 7");
            return;
        }

        bool isRewardWeek = false;

        // The counter is incremented before each use, so this row covers days type*7+1 to
        // type*7+7; for type 1 that is days 8 to 14.
        int tableIndex = (int)type * 7;
        attendCodeList.ExForeach((code) =>
        {                
            tableIndex++;

            // The slot type is the week type offset by 11 as an AttendanceType, and SetRewarded
            // picks its stamp from that value.
            UIBtnAttendanceSlot slot = UIBtnAttendanceSlot.Create(_slotTable.transform, (AttendanceType)(11 + (int)type), code);
            // With attendanceDay 10 in the type-1 row, days 8 and 9 are stamped, day 10 is marked
            // as today, and days 11 to 14 stay plain.
            if ( tableIndex < attendanceInfo.attendanceDay )
            {
                slot.SetRewarded();
            }
            if ( tableIndex == attendanceInfo.attendanceDay )
            {
                isRewardWeek = true;

                slot.SetRewardToday();

                // When the earn popup is due, the stamp waits for the popup's callback; otherwise
                // today is stamped at once. The callback runs rewardAction only if it is set, then
                // clears it and the flag.
                if (attendanceInfo.isNeedToShowRewardEarn)
                {
                    UIAttendanceReward.Create(code, () =>
                    {
                        slot.PlayRewardAnimation();
							
                        if (null != attendanceInfo.rewardAction)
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
            slot.gameObject.name += code.ToString();
            _slotTable.InsertItem(slot, false);
        });

        _slotTable.Reposition();

        // The row that contains today gets the highlight; every other row is covered.
        if (isRewardWeek)
        {
            _btnCoverBg.gameObject.SetActive(false);
            _btnSelect.gameObject.SetActive(true);
        }
        else
        {
            _btnCoverBg.gameObject.SetActive(true);
            _btnSelect.gameObject.SetActive(false);
        }
    }//SetAttendanceSlots
}//UIBtnAttendanceWeeklySlot
