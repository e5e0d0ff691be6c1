/*
 * Builds the continuous-attendance popup that shows one weekly slot per ContinueType value. Setup
 * loads, for each of the three values, that week's row codes sorted by "attendance_value" into a
 * dictionary, then hands each list with the attendance info to a weekly slot placed in the table.
 * Closing runs one queued close action and destroys the container.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using static UI;
using ClientCommon;

public class UIAttendanceContinue : UIContainerBase
{
    public enum ContinueType
    {
        First,
        Second,
        Third
    }

    private UIButton _btnBg;
    private BTButton _btnPopupBg;
    private SpriteText _txtTitle;
    private BTButton _btnPopupFg;
    private SpriteText _txtMent;
    private UITable _slotTable;
    private UIButton _btnOk;
    private SpriteText _txtOk;
    private SpriteText _txtRewardDescription;

    /// <summary>
    /// Filled in Setup; Dictionary.Add throws on a repeated key, so Setup must run only once per
    /// instance.
    /// </summary>
    private Dictionary<ContinueType, List<int>> _tableCodeDic = new Dictionary<ContinueType, List<int>>();
    private List<Action> _onCloseActionList;
    
    public static string GetDefaultName()
    {
        return "UIAttendanceContinue";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }


    protected override void CloseProccess()
    {
        base.CloseProccess();

        // Only the first queued action runs and is removed from the caller's list, one per close.
        if (_onCloseActionList != null && _onCloseActionList.Count > 0)
        {
            _onCloseActionList[0]();
            _onCloseActionList.RemoveAt(0);
        }
        
        UIControlManager.Instance.DestroyUIContainer(_name);
    }

    public static UIAttendanceContinue Create(AttendanceManager.AttendanceInfo attendanceInfo, List<Action> onCloseActionList = null)
    {
        var ui = Create<UIAttendanceContinue>(GetDefaultName(), 4006);
        ui.Setup(attendanceInfo, onCloseActionList);
        return ui;
    }

    protected override void SetChild()
    {
        base.SetChild();
        _btnBg = FindChildComponent<UIButton>(transform, "_btnBg");
        _btnPopupBg = FindChildComponent<BTButton>(transform, "_btnPopupBg");
        _txtTitle = FindChildComponent<SpriteText>(_btnPopupBg.transform, "_txtTitle");
        _btnPopupFg = FindChildComponent<BTButton>(_btnPopupBg.transform, "_btnPopupFg");
        _txtMent = FindChildComponent<SpriteText>(_btnPopupFg.transform, "_txtMent");
        _slotTable = FindChildComponent<UITable>(_btnPopupFg.transform, "_slotTable");
        _btnOk = AddInputDelegate<UIButton>(_btnPopupBg.transform, "_btnOk", OnClickOk);
        _txtOk = FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
        _txtRewardDescription = FindChildComponent<SpriteText>(_btnPopupBg.transform, "_txtRewardDescription");
        
    }

    public void Setup(AttendanceManager.AttendanceInfo attendanceInfo, List<Action> onCloseActionList)
    {
        _txtTitle.Text = LocalizationUtil.GetMent(920224001);
        _txtMent.Text = LocalizationUtil.GetMent(920224002);
        _txtRewardDescription.Text = LocalizationUtil.GetMent(920224006);
        _txtOk.Text = LocalizationUtil.GetMent(920224007);
        
        foreach (var continueType in Enum.GetValues(typeof(ContinueType)))
        {
            // The week number is the enum index plus one, so First, Second and Third pass 101, 102
            // and 103 as the second GetCodes argument.
            List<int> codes = SetRewardCodesByTable((int) continueType + 1);
            _tableCodeDic.Add((ContinueType)continueType, codes);
        }

        // Slots are built from the filled dictionary; the close list is stored afterwards, and
        // Open and the transform effect come last.
        SetAttendanceWeekSlots(attendanceInfo);
        _onCloseActionList = onCloseActionList;
        Open();
        UIContainerRoot.TransformEffect(transform);
    }

    private List<int> SetRewardCodesByTable(int week)
    {
        List<int> codes = new List<int>();
        codes = OBTARIX.DataTable.Instance.GetCodes(23, 100 + week);
        // Ascending sort by "attendance_value" keeps each week's rows in day order.
        codes.Sort((x, y) =>
        {
            return (((int)OBTARIX.DataTable.Instance.GetData(x, "attendance_value")).CompareTo((int)OBTARIX.DataTable.Instance.GetData(y, "attendance_value")));
        });
        
        return codes;
    }

    private void SetAttendanceWeekSlots(AttendanceManager.AttendanceInfo attendanceInfo)
    {
        // Each key serves both as the slot's week type and to fetch that week's code list; its
        // name is appended to the slot object's name.
        _tableCodeDic.ExForeach(type =>
        {
            UIBtnAttendanceWeeklySlot slot = UIBtnAttendanceWeeklySlot.Create(_slotTable.transform, type, attendanceInfo, _tableCodeDic[type]);
            slot.gameObject.name += type.ToString();
            _slotTable.InsertItem(slot, false);
        });
        
        // Layout runs once after all slots are inserted.
        _slotTable.Reposition();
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
