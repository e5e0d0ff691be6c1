/*
 * Runs an event window with a column of tab buttons and a scrolling reward list for the selected
 * tab. SetData builds one button slot per tab and activates tab 0, which requests that tab's
 * rewards from the activity protocol. SetRewards takes a reward list, lays out the title and
 * description, works out the current tab's growth-fund state and fills the scroll list grouped by
 * reward state. selectedPanel indexes _buttonSlots and is read by every method that acts on the
 * current tab, so SetData has to run before SetRewards, RefreshGrowthBtn, RenewMainButton or the
 * growth-fund handlers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 이벤트
/// </summary>
public class UIActivity : UIContainerBase
{
	#region
    private const int ResoucePathKey = 1000001;
    private const int RewardItemWidth = 1018;
    private const int RewardItemHeight = 182;
    private const int ButtonItemWidth = 200;
    private const int ButtonItemHeight = 61;
    /// <summary>
    /// SetRewards sizes both the reward rows and the title sprite with this width.
    /// </summary>
    private const int ScrollWindowMaxWidth = 1018;
    private const int ScrollWindowMaxHeight = 580;
    private const int ScrollSpace = 4;
    private const int TitleImgHeight = 150;
    private const float DescriptionBottomHeight = 0.1f;
    /// <summary>
    /// A warm off-white (red 1, green 247/255, blue 213/255) that SetRewards applies to the
    /// description text on every call.
    /// </summary>
    private Color DescriptionTextColor = new Color(1.0f, 247.0f / 255.0f, 213.0f / 255.0f);
    #endregion
    #region 허상
    /// <summary>
    /// 사신의 강림 UI
    /// </summary>
    protected UICommonBase _uiTitle;
    protected Transform _rewardList;
    protected SimpleSprite _title;
    protected UIText _description;
    protected BTButton _growthBtn;
    protected UIScrollList _scrollList;
    protected UIScrollList _buttonList;
    protected int _growthCost = 100;
    /// <summary>
    /// One slot per tab, in the order SetData received them; selectedPanel is an index into this
    /// list.
    /// </summary>
    protected List<UIActivityButtonSlotRoot> _buttonSlots;
    /// <summary>
    /// Rebuilt on each SetRewards call and scanned by RenewMainButton; it stays null until
    /// SetRewards has run, and a foreach over null throws.
    /// </summary>
    protected List<UIActivitySlotRoot> _rewardSlots;
    #endregion
    public int selectedPanel;
    public static string GetDefaultName()
    {
        return "UIActivity";
    }

    /// <summary>
    /// 생성함수
    /// </summary>
    public static UIActivity Create()
    {
        // Only values 1 and 2 of the stored Language preference show a one-button popup in the
        // matching language, any other value shows nothing, and every path returns null without
        // building a window.
        switch (PlayerPrefs.GetInt("Language"))
        {
            case 1:
                UISystemPopUp.Show(new SystemPopupInfo(string.Empty, "개발이 진행 중입니다.", null, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.None), false);
                break;
            case 2:
                UISystemPopUp.Show(new SystemPopupInfo(string.Empty, "Development is in progress.", null, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.None), false);
                break;
        }
        return null;
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    protected override void SetActivatedInputBack()
    { }

    /// <summary>
    /// The title bar is created separately in Setup, so it is closed here on its own before
    /// UIControlManager destroys this container by its _name.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();
        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

    protected override void OnActiveBackStepUI(bool isActive)
    {
        // Each time the window becomes active again, the reward states and tab red dots are
        // recounted.
        if (isActive == true)
        {
            //설정창 레드닷 확인
            RenewMainButton();                    
        }
    }
	#region 디버깅용
	//필요에 따라 각 UIBlock에 재정의. 기본 동작은 CloseProccess 호출.
	public void CloseObject()
	{
		CloseProccess();
	}
    #endregion
    /// <summary>
    /// The body runs only while _isOpened is false. The title bar is created once and then reused.
    /// Open is called before the child lookups, and the growth button starts hidden with
    /// OnClickGrowth as its tap handler until RefreshGrowthBtn decides whether to show it.
    /// </summary>
    private void Setup()
    {
        if (_isOpened == false)
        {
            // "사신의 강림" UI
            if (_uiTitle == null)
            {
                _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIHeroEvent, UIConstants.Property.StageInstant, UIConstants.Property.Stamina, UIConstants.Property.Gem, UIConstants.Property.None);
            }
            Open();

            _rewardList = FindChildComponent<Transform>(transform, "_rewardList");
            _scrollList = FindChildComponent<UIScrollList>(_rewardList, "_scrollList");
            _buttonList = FindChildComponent<UIScrollList>(this.transform, "_buttonList");
            
            _title = FindChildComponent<SimpleSprite>(_rewardList, "_title");
            _description = FindChildComponent<UIText>(_rewardList, "_description");
            _growthBtn = FindChildComponent<BTButton>(_rewardList, "_growthBtn");

            _growthBtn.SetInputDelegate(OnClickGrowth);
            _growthBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Creates a new slot list in _buttonList, one slot for each entry in order. selectedPanel is
    /// reset to 0 before ActivitedPanel(0), so the deselect step there touches slot 0. With an
    /// empty list, that indexing goes out of range.
    /// </summary>
    public bool SetData(List<ActivityButtonInfo> activityButtonInfos)
    {
        _buttonSlots = new List<UIActivityButtonSlotRoot>();
        foreach (var item in activityButtonInfos)
        {
            var slot = UIActivityButtonSlotRoot.Create(this, item, _buttonList, ButtonItemWidth, ButtonItemHeight, -10);
            UIActivityButtonSlotBase itemSlot = slot.GetItemSlot();
            itemSlot.EnableChildObject();
            _buttonSlots.Add(slot);
        }
        selectedPanel = 0;

        ActivitedPanel(0);
        
        return true;
    }

    public bool SetRewards(List<ActivityRewardInfo> activityRewardInfs)
    {
        // Reads the current tab's data, so _buttonSlots must already exist from SetData.
        ActivityButtonInfo selectedButton = _buttonSlots[selectedPanel].GetItemSlot().data;

        //title
        SetYInVec3(215, _title.transform);
        SetYInVec3(155, _description.transform);

         // viewableArea is a Vector2, which is a struct, so it is copied, changed and assigned
         // back to set only the height.
         Vector2 tempViewableArea = _scrollList.viewableArea;
         tempViewableArea.y = 426;
         _scrollList.viewableArea = tempViewableArea;
         SetYInVec3(-77f, _scrollList.transform);

        // A failed sprite change is only logged, so the rest of the layout and the list rebuild
        // still run.
        try
        {
            SingletonGameObjectBase<UIControlManager>.Instance.ChangeSimpleSprite(_title, selectedButton.titleImgKey, ScrollWindowMaxWidth, TitleImgHeight);
        } catch(System.Exception)
        {
            Debug.LogError("Change Sprite Error.");
        }
        _title.transform.renderer.material.shader = Shader.Find("BRARANO/UI/Transparent+0");
        _description.Text = LocalizationUtil.GetMent(selectedButton.discriptionCode);
        _description.color = DescriptionTextColor;

        // The button is placed relative to the title: x + 419 and y − 35, at z −500. With the
        // title at (0, 215) it ends up at (419, 180, −500).
        _growthBtn.transform.localPosition = new Vector3(_title.transform.localPosition.x + 509 - 90, _title.transform.localPosition.y - 75 + 40, -500);
        _scrollList.ClearList(true);
        _scrollList.SetupCameraAndSizes();

        var buttonSlot = _buttonSlots[selectedPanel];
        // Reset to None first, so a tab with no BuyGrowthFund entry hides the growth button. When
        // several such entries exist, the last one wins.
        buttonSlot.GetItemSlot().data.growthFundType = ActivityButtonInfo.GrowthFundType.None;
        foreach (var item in activityRewardInfs)
        {
            if (item.conditionType == ActivityRewardInfo.ConditionType.BuyGrowthFund)
            {
                ActivityButtonInfo info = buttonSlot.GetItemSlot().data;
                // Example with completeValue 1: progress 1 gives CanBuy, progress −1 gives Ready,
                // progress 0 gives CannotBuy. If completeValue is −1 or lower, progress −1 already
                // meets the first test and gives CanBuy.
                if (item.progressValue >= item.completeValue)
                {
                    info.growthFundType = ActivityButtonInfo.GrowthFundType.CanBuy;
                }
                else if (item.progressValue == -1)
                {
                    info.growthFundType = ActivityButtonInfo.GrowthFundType.Ready;
                }
                else
                {
                    info.growthFundType = ActivityButtonInfo.GrowthFundType.CannotBuy;
                }
                info.detailOperationId = item.id;
                try
                {
                    // Only the count of the first cost is used. An empty costs list logs an error
                    // and leaves the earlier fundCost in place.
                    info.fundCost = item.costs[0].count;
                } catch (System.Exception)
                {
                    Debug.LogError("Error cost_item in Growth fund.");
                }
            }
        }

        List<ActivityRewardInfo> canReceiveRewards = new List<ActivityRewardInfo>();
        List<ActivityRewardInfo> normalRewards = new List<ActivityRewardInfo>();
        List<ActivityRewardInfo> completeRewards = new List<ActivityRewardInfo>();
        foreach(var item in activityRewardInfs)
        {
            // The state is computed after the loop above, so it sees the growthFundType just
            // derived for this tab.
            UIActivitySlotBase.ButtonState state = item.GetButtonState(buttonSlot.GetItemSlot().data);
            switch(state)
            {
                case UIActivitySlotBase.ButtonState.CanExchange:
                case UIActivitySlotBase.ButtonState.Reward:
                    canReceiveRewards.Add(item);
                    break;
                case UIActivitySlotBase.ButtonState.Complete:
                case UIActivitySlotBase.ButtonState.ExchangeComplete:
                    completeRewards.Add(item);
                    break;
                default:
                    normalRewards.Add(item);
                    break;
            }
        }

        _rewardSlots = new List<UIActivitySlotRoot>();
        // Rows are added with receivable rewards first, then pending ones, then completed ones,
        // each group in input order. BuyGrowthFund entries never become rows and appear only
        // through the growth button.
        for(int j = 0; j < 3; j++)
        {
            List<ActivityRewardInfo> list;
            if(j == 0)
            {
                list = canReceiveRewards;
            } else if(j == 1)
            {
                list = normalRewards;
            } else
            {
                list = completeRewards;
            }
            foreach (var item in list)
            {
                if (item.conditionType == ActivityRewardInfo.ConditionType.BuyGrowthFund)
                {
                    continue;
                }
                var slot = UIActivitySlotRoot.Create(this, buttonSlot, item, _scrollList, ScrollWindowMaxWidth, RewardItemHeight, -10);
                UIActivitySlotBase itemSlot = slot.GetItemSlot();
                itemSlot.EnableChildObject();
                _rewardSlots.Add(slot);
            }
        }

        RefreshGrowthBtn();

        return true;
    }

    public UIActivityButtonSlotRoot GetCurrentButton()
    {
        return _buttonSlots[selectedPanel];
    }

    /// <summary>
    /// CannotBuy and CanBuy both show an enabled button with the same label, Ready shows it
    /// disabled with a different label, and None hides it. The label child is looked up again on
    /// every call.
    /// </summary>
    public void RefreshGrowthBtn()
    {
        UIText btnText;
        var currentButton = GetCurrentButton();
        switch (currentButton.GetItemSlot().data.growthFundType)
        {
            case ActivityButtonInfo.GrowthFundType.CannotBuy:
            case ActivityButtonInfo.GrowthFundType.CanBuy:
                _growthBtn.gameObject.SetActive(true);
                _growthBtn.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
                btnText = FindChildComponent<UIText>(_growthBtn.transform, "_text");
                btnText.Text = "购买基金";
                break;
            case ActivityButtonInfo.GrowthFundType.Ready:
                _growthBtn.gameObject.SetActive(true);
                _growthBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
                btnText = FindChildComponent<UIText>(_growthBtn.transform, "_text");
                btnText.Text = "已购买";
                break;
            case ActivityButtonInfo.GrowthFundType.None:
                _growthBtn.gameObject.SetActive(false);
                break;
        }
    }

    protected void MoveToShop()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop);
    }

    protected void BuyFund()
    {
        var item = GetCurrentButton().GetItemSlot().data;
        // Sends the tab id together with detailOperationId, which SetRewards copied from the
        // BuyGrowthFund entry's id.
        ProtocolManager.Instance.activityProtocol.RequestGrowthFund(this, item.tabId, item.detailOperationId);
    }

    /// <summary>
    /// The Cancel callback for the growth-fund popups; it does nothing.
    /// </summary>
    protected void CancelEvent()
    {

    }

    /// <summary>
    /// Only a TAP reacts. CannotBuy opens a popup whose OK goes to the gem shop, and CanBuy opens
    /// one whose OK calls BuyFund. Ready and None open nothing.
    /// </summary>
    protected void OnClickGrowth(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            ActivityButtonInfo button = GetCurrentButton().GetItemSlot().data;
            switch(button.growthFundType)
            {
                case ActivityButtonInfo.GrowthFundType.CannotBuy:
                    UISystemPopUp.Show(new SystemPopupInfo(921001065, MoveToShop, CancelEvent, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel));
                    break;
                case ActivityButtonInfo.GrowthFundType.CanBuy:
                    UISystemPopUp.Show(new SystemPopupInfo(921001060, BuyFund, CancelEvent, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel));
                    break;
            }
        }
    }

    /// <summary>
    /// A reward counts only when progressValue equals completeValue exactly, so progress past
    /// completion is not counted. Only active slots redraw their state. The current tab's
    /// tabCompleteState becomes 1 when at least one reward counts and 0 otherwise, and then its red
    /// dot is refreshed.
    /// </summary>
    public void RenewMainButton()
    {
        int rewardCount = 0;
        foreach(UIActivitySlotRoot item in _rewardSlots)
        {
            ActivityRewardInfo info = item.GetItemSlot().data;
            if(info.progressValue == info.completeValue)
            {
                rewardCount++;
            }
            if(item.isActiveAndEnabled)
            {
                item.GetItemSlot().SetState();
            }            
        }
        GetCurrentButton().GetItemSlot().data.tabCompleteState = rewardCount > 0 ? 1 : 0;
        GetCurrentButton().GetItemSlot().RefreshRedDot();
        int buttonCount = 0;
        foreach(var item in _buttonSlots)
        {
            var info = item.GetItemSlot().data;
            if(info.tabCompleteState == 1)
            {
                buttonCount++;
            }
        }
    }

    //임시
    private void SetYInVec3(float y, Transform tran)
    {
        // Keeps x and z and replaces only the local y.
        Vector3 tempV3 = tran.localPosition;
        tran.localPosition = new Vector3(tempV3.x, y, tempV3.z);
    }

    /// <summary>
    /// The previous tab is deselected before selectedPanel changes, then the new tab's tabId is
    /// used to request its reward list. An index outside _buttonSlots throws.
    /// </summary>
    private void ActivitedPanel(int panelId)
    {
        _buttonSlots[selectedPanel].GetItemSlot().Selected(false);
        _buttonSlots[panelId].GetItemSlot().Selected(true);
        selectedPanel = panelId;
        int tabId = _buttonSlots[panelId].GetItemSlot().data.tabId;
        ProtocolManager.Instance.activityProtocol.RequestRewardList(this, tabId);
    }

    /// <summary>
    /// Activates the first tab whose data code matches; when nothing matches, nothing changes.
    /// </summary>
    public void ActivitedPanelByCode(int code)
    {
        for(int i = 0; i < _buttonSlots.Count; i++)
        {
            if(_buttonSlots[i].GetItemSlot().data.code == code)
            {
                ActivitedPanel(i);
                return;
            }
        }
    }
}
