/*
 * Shows one growth-event reward row: a title, up to two reward icons, and a claim button whose
 * look follows the item status and the user's VIP level. SetData stores the event and slot codes
 * and enables the child object. Initialize runs SetSlot, which finds the EventItemInfo for the
 * slot code in the event's dictionary, builds an EventItemDataTable from its code and draws.
 * Tapping sends a reward request. On success it shows a popup, redraws the row and refreshes
 * UIHeroEvent if that container is open.
 */
using UnityEngine;

public class UIEventSlotGrowthEvent : UILItemChildContainerBaseEx
{
    /// <summary>
    /// Values 0 to 2 are read straight from the item's _status. Vip is assigned only locally, when
    /// the user's VIP code is too low.
    /// </summary>
    enum BtnState
    {
        Processing = 0,
        Confirm,
        Complete,
        Vip
    }

    /// <summary>
    /// One localized text code per BtnState, indexed by the enum value.
    /// </summary>
    int[] btnText = { 920205101, 920205102, 920205103, 920205104 };

    int _eventCode;
    int _slotCode;
    EventItemInfo _eventInfo;
    EventItemDataTable _dataInfo;

    Transform _bg;
    SpriteText _txtTitleName;

    UIButton _uiBtnReceive;
    PackedSprite _imgBtnState;
    PackedSprite _imgLock;
    SpriteText _confirmText;

    BTButton _imgReceived;
    
    int _totalItemCount = 2;
    Transform[] _itemSlotPos = new Transform[2];
    UIIconHelper[] _itemSlotList = new UIIconHelper[2];
    BtnState _btnState;

    protected override void Initialize()
    {
        SetSlot();
    }

    protected override GameObject GetChildResource()
    {
        return null;
    }

    protected override int GetChildObjectPathKey()
    {
        return 351399;
    }

    protected override void SetChildObject()
    {
        if (_child == null) { return; }

        _bg = _child.transform.FindChild("_btnEvnetPackageGrowthSlot");

        for (int i = 0; i < _itemSlotPos.Length; i++)
        {
            // Finds the positions _bgItemSlot01 and _bgItemSlot02 under the row background.
            _itemSlotPos[i] = _bg.FindChild(string.Format("_bgItemSlot0{0}", i + 1));
        }

        _txtTitleName = UIContainerRoot.FindChildComponent<SpriteText>(_bg, "_txtTitleName");
        _uiBtnReceive = UIContainerRoot.FindChildComponent<UIButton>(_bg, "_uiBtnReceive");
        _imgBtnState = UIContainerRoot.FindChildComponent<PackedSprite>(_uiBtnReceive.transform, "_imgBtnState");
        _imgLock = UIContainerRoot.FindChildComponent<PackedSprite>(_uiBtnReceive.transform, "_imgLock");
        _confirmText = UIContainerRoot.FindChildComponent<SpriteText>(_uiBtnReceive.transform, "_txtText");

        _imgReceived = UIContainerRoot.FindChildComponent<BTButton>(_bg, "_imgReceived");

        _uiBtnReceive.AddInputDelegate(OnClickBtn);
    }

    public void SetData(int eventCode, int slotCode)
    {
        _eventCode = eventCode;
        _slotCode = slotCode;
        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    public void SetSlot()
    {
        SetInfo();
        _txtTitleName.Text = LocalizationUtil.GetName(_dataInfo.NameCode);

        SetRewardItemList();
        SetBtn(_eventInfo._status);
    }

    void SetInfo()
    {
        EventInfo info = SingletonGameObjectBase<EventManager>.Instance._listEvent.GetInfo(_eventCode);
        _eventInfo = info._dicItemList[_slotCode];
        // A new data table is built on every SetSlot, so a redraw picks up the item's current
        // code.
        _dataInfo = new EventItemDataTable(_eventInfo._code);
    }

    void SetRewardItemList()
    {
        for (int i = 0; i < _itemSlotPos.Length; i++)
        {
            // Hiding every position first keeps icons from an earlier draw from staying visible
            // when there are fewer rewards.
            _itemSlotPos[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < _dataInfo.RewardCount; i++) 
        {
            SetRewardItem(i);
        }
    }

    private void SetRewardItem(int idx)
    {
        _itemSlotPos[idx].gameObject.SetActive(true);
        UIIconHelper icon = UIIconHelper.Create(_itemSlotPos[idx], new Vector2(0f, 0f), 1f);
        _uiLitemRoot.AddChildren(icon.gameObject);
        // The reward code for position idx is requested as idx + 1 from EventItemDataTable.
        icon.SetRewardData(_dataInfo.GetRewardCode(idx + 1), SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode);

        string defaultName = icon.GetIconDefaultName();

        if (defaultName == string.Empty) { return; }
        // The icon object is added to the root only if it has a default name and no child of that
        // name exists yet, so a shared icon is attached once.
        if (_uiLitemRoot.transform.FindChild(defaultName) != null) { return; }

        GameObject clone = icon.GetIcon();
        if (clone == null) { return; }
        _uiLitemRoot.AddChildren(clone);
    }

    void SetBtn(int state)
    {
        _btnState = (BtnState)state;

        // The VIP check overrides any status: with VIP code 2 and NeedVipCode 3, even a claimable
        // item becomes Vip, shows the lock and disables the button.
        if (SingletonBase<GameInfo>.Instance._userInfo._VipCode._Value < _dataInfo.NeedVipCode)
        {
            _btnState = BtnState.Vip;
        }

        if (_btnState == BtnState.Vip)
        {
            _imgLock.gameObject.SetActive(true);
        }
        else 
        {
            _imgLock.gameObject.SetActive(false);        
        }

        if (_btnState == BtnState.Complete)
        {
            _imgReceived.gameObject.SetActive(true);
        }
        else 
        {
            _imgReceived.gameObject.SetActive(false);
        }

        _imgBtnState.PlayAnim((int)_btnState);
        // Only the Confirm state makes the button tappable.
        _uiBtnReceive.controlIsEnabled = _btnState == BtnState.Confirm;

        string str = LocalizationUtil.GetMent(btnText[(int)_btnState]);
        string vipLevel = _dataInfo.NeedVipValue.ToString();
        // NeedVipValue is inserted into the text in every state, not only for Vip.
        _confirmText.Text = GameUtil.InsertName(str, vipLevel);
    }

    protected void OnClickBtn(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

            // A failed request changes nothing; the slot keeps its current state.
            SingletonGameObjectBase<EventManager>.Instance.SendEventReward(_eventCode, _dataInfo._code, (isSuccess) =>
            {
                if (isSuccess == true)
                {
                    UISystemPopUp.Show(new SystemPopupInfo(920805004, null, UISystemPopUp.ButtonTextCode.OK), false);
                    // SetSlot re-reads the status from EventManager, so the button reflects the
                    // claim.
                    SetSlot();

                    if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIHeroEvent.GetDefaultName()) == true)
                    {
                        UIHeroEvent parent = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIHeroEvent.GetDefaultName()) as UIHeroEvent;
                        parent.Refresh();
                    }
                }
            });
        }
    }
}
