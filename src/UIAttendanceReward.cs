/*
 * Shows a single reward popup for one attendance row code. Setup stores the close action, fills
 * the title, a ment with the row's "attendance_value" day substituted in, the button text, the
 * reward icon, count and piece image, then opens and starts a particle effect on the icon. The OK
 * and close buttons both run the stored action before closing, while back input closes without it;
 * closing only destroys the container.
 */
using System;
using Holoville.HOTween;
using UnityEngine;
using static UI;

public class UIAttendanceReward : UIContainerBase
{
    private UIButton _btnBg;
    private BTButton _btnPopUpBg;
    private SpriteText _txtTitle;
    private UIButton _btnOk;
    private SpriteText _txtOk;
    private BTButton _btnMentBg;
    private SpriteText _txtMent;
    private SpriteText _txtReward;
    private SimpleSprite _imgItem;
    private PackedSprite _imgPeice;
    private UIButton _btnClose;
    /// <summary>
    /// Invoked by OnClickConfirm when not null.
    /// </summary>
    private Action _closeAction;

    private UIParticleController _particle;

    public static string GetDefaultName()
    {
        return "UIAttendanceReward";
    }

    protected override void SetChild()
    {
        base.SetChild();
        _btnBg = FindChildComponent<UIButton>(transform, "_btnBg");
        _btnPopUpBg = FindChildComponent<BTButton>(transform, "_btnPopUpBg");
        _txtTitle = FindChildComponent<SpriteText>(_btnPopUpBg.transform, "_txtTitle");
        _btnOk = AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnOk", OnClickConfirm);
        _txtOk = FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
        _btnMentBg = FindChildComponent<BTButton>(_btnPopUpBg.transform, "_btnMentBg");
        _txtMent = FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtMent");
        _txtReward = FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtReward");
        _imgItem = FindChildComponent<SimpleSprite>(_txtReward.transform, "_imgItem");
        _imgPeice = FindChildComponent<PackedSprite>(_imgItem.transform, "_imgPeice");
        _btnClose = AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnClose", OnClickConfirm);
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
        UIControlManager.Instance.DestroyUIContainer(_name);
    }

    public static UIAttendanceReward Create(int rewardCode, Action closeAction = null)
    {
        var ui = Create<UIAttendanceReward>(GetDefaultName(), 351055);
        ui.Setup(rewardCode, closeAction);
        return ui;
    }

    public void Setup(int rewardCode, Action closeAction)
    {
        _closeAction = closeAction;
        
        //출석부에서 출력되는 보상 받기 팝업
        _txtTitle.Text = LocalizationUtil.GetMent(920261101);
        var GetMent = LocalizationUtil.GetMent(920261102);
        var day = (int)OBTARIX.DataTable.Instance.GetData(rewardCode, "attendance_value");
        // The day number is converted to text and substituted into the localized ment; for example
        // attendance_value 7 becomes "7" in the shown text.
        Constants.StringReplace tempMent = new Constants.StringReplace(GetMent, day.ToString());
        _txtMent.Text = tempMent._NewText;
        _txtOk.Text = LocalizationUtil.GetMent(920261005);

        SetReward(rewardCode);

        // Open comes before the effect, which is parented under the icon set by SetReward.
        Open();
        CreateEffect(_imgItem.transform);
        UIContainerRoot.TransformEffect(transform);
    }

    private void SetReward(int rewardCode)
    {
        var rewardType = (Constants.RewardType)(int)OBTARIX.DataTable.Instance.GetData(rewardCode, "get_type");
        
        // The icon key comes from AttendanceManager using both the reward type and the row code.
        int iconPath = AttendanceManager.Instance.GetRewardIconPathKey(rewardType, rewardCode);
        ChangeSimpleSprite(_imgItem, iconPath, 64, 64,false);

        // The piece image starts hidden and is turned on only for item-piece items or pet rewards.
        _imgPeice.gameObject.SetActive(false);
        // The column to read is chosen by AttendanceManager; a value of 0 or less skips the item
        // lookup.
        var rewardClassCode = (int)OBTARIX.DataTable.Instance.GetData(rewardCode, 
            AttendanceManager.Instance.GetAttendanceColumnByClassCode());

        if (rewardClassCode > 0)
        {
            ItemTableInfo itemTableInfo = ItemTableInfo.GetItemInfo(rewardClassCode);
            var sortType = (Constants.ItemSortType)itemTableInfo.SortType;
            if (sortType == Constants.ItemSortType.ItemPiece)
            {
                _imgPeice.gameObject.SetActive(true);
            }
        }
        if (rewardType == Constants.RewardType.Pet)
        {
            //펫도 조각 붙여줌
            _imgPeice.gameObject.SetActive(true);
        }

        var rewardCount = (int) OBTARIX.DataTable.Instance.GetData(rewardCode, "get_count");
        // The count is shown as a plain number with no formatting.
        _txtReward.Text = rewardCount.ToString();
    }

    protected void OnClickConfirm(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
            
            // The action runs before Close, so it happens while the popup still exists.
            if (_closeAction != null)
            {
                _closeAction();
            }

            Close();
        }
    }


    private void CreateEffect(Transform tr)
    {
        // The null check creates the effect once per popup instance; a later call leaves the
        // existing one as is.
        if (_particle == null)
        {
            _particle = CreateChild<UIParticleController>(tr, 567734,
                "UIRuneComposeResultEffect",
                new Vector3(0f, 0f, 40f));
            _particle.transform.localScale = new Vector3(1f, 1f, 1f);
            _particle.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
            _particle.gameObject.SetActive(true);
            _particle.Play();
        }
    }
}
