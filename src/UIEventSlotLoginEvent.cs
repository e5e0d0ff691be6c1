/*
 * Shows one login-event reward row: a title, a countdown, up to two reward icons and a claim
 * button driven by the item status. SetData stores the codes and enables the child object.
 * Initialize runs SetSlot, which looks up the EventItemInfo by slot code, builds a LoginDataTable
 * from its code, copies the remaining time and draws. Update counts that copy down every frame and
 * rewrites the countdown text while the status is 0. Tapping sends a reward request; on success it
 * shows a popup, redraws and refreshes UIHeroEvent if it is open.
 */
using UnityEngine;

public class UIEventSlotLoginEvent : UILItemChildContainerBaseEx
{
    enum BtnState
    {
        Processing = 0,
        Confirm,
        Complete,
    }

    /// <summary>
    /// One localized text code per BtnState, indexed by the enum value.
    /// </summary>
    int[] btnText = { 920205101, 920205102, 920205103 };

    int _eventCode;
    int _slotCode;
    EventItemInfo _eventInfo;
    LoginDataTable _dataInfo;

    Transform _bg;
    SpriteText _txtTitleName;
    SpriteText _txtRemainText;

    UIButton _btnConfirm;
    PackedSprite _imgBtnState;
    SpriteText _confirmText;

    int _totalItemCount = 2;
    Transform[] _itemSlotPos = new Transform[2];
    UIIconHelper[] _itemSlotList = new UIIconHelper[2];
    BtnState _btnState;
    /// <summary>
    /// Seconds left, counted down locally with Time.deltaTime and reloaded from _eventInfo on each
    /// SetSlot.
    /// </summary>
    float _remainTime;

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
        return 351401;
    }

    protected override void SetChildObject()
    {
        if (_child == null) { return; }

        _bg = _child.transform.FindChild("_btnEvnetPackageLoginEventSlot");

        for (int i = 0; i < _itemSlotPos.Length; i++)
        {
            _itemSlotPos[i] = _bg.FindChild(string.Format("_bgItemSlot0{0}", i + 1));
        }

        _txtTitleName = UIContainerRoot.FindChildComponent<SpriteText>(_bg, "_txtTitleName");
        _txtRemainText = UIContainerRoot.FindChildComponent<SpriteText>(_txtTitleName.transform, "_txtRemainText");
        _btnConfirm = UIContainerRoot.FindChildComponent<UIButton>(_bg, "_btnConfirm");
        _imgBtnState = UIContainerRoot.FindChildComponent<PackedSprite>(_btnConfirm.transform, "_imgBtnState");
        _confirmText = UIContainerRoot.FindChildComponent<SpriteText>(_btnConfirm.transform, "_txtText");

        _btnConfirm.AddInputDelegate(OnClickBtn);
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
        _remainTime = _eventInfo._remianTime;
        SetText();

        SetRewardItemList();
        SetBtn(_eventInfo._status);
    }

    void SetInfo()
    {
        EventInfo info = SingletonGameObjectBase<EventManager>.Instance._listEvent.GetInfo(_eventCode);
        _eventInfo = info._dicItemList[_slotCode];
        // The table is constructed directly, not taken from the shared LoginDataTable.GetData
        // instance, so every slot keeps its own row code.
        _dataInfo = new LoginDataTable(_eventInfo._code);
    }

    void SetText()
    {
        _txtTitleName.Text = LocalizationUtil.GetName(_dataInfo.NameCode);
        Vector3 remainTextPos = _txtRemainText.transform.localPosition;
        // Places the countdown 10 units to the right of the title's rendered width, so it follows
        // a title of any length.
        remainTextPos.x = _txtTitleName.TotalWidth + 10f;
        _txtRemainText.transform.localPosition = remainTextPos;
        SetRemainTime();
    }

    void SetRemainTime()
    {
        // Status 0 (Processing) shows the countdown. Any other status hides it.
        if (_eventInfo._status == 0)
        {
            // The format text is looked up with the same NameCode through GetMent, and the time
            // string is inserted into it.
            string str = LocalizationUtil.GetMent(_dataInfo.NameCode);
            // The cast truncates, so 12.7 seconds is shown as 12.
            string time = GameUtil.GetTimeText((int)_remainTime);

            _txtRemainText.gameObject.SetActive(true);
            _txtRemainText.Text = GameUtil.InsertName(str, time);
        }
        else 
        {
            _txtRemainText.gameObject.SetActive(false);
        }
        
    }

    void SetRewardItemList()
    {
        for (int i = 0; i < _itemSlotPos.Length; i++)
        {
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
        // LoginDataTable reads column idx + 1, so idx 0 requests reward_code1.
        icon.SetRewardData(_dataInfo.GetRewardCode(idx), SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode);

        string defaultName = icon.GetIconDefaultName();

        if (defaultName == string.Empty) { return; }
        if (_uiLitemRoot.transform.FindChild(defaultName) != null) { return; }

        GameObject clone = icon.GetIcon();
        if (clone == null) { return; }
        _uiLitemRoot.AddChildren(clone);
    }

    void SetBtn(int state)
    {
        _btnState = (BtnState)state;

        _imgBtnState.PlayAnim((int)_btnState);
        _confirmText.Text = LocalizationUtil.GetMent(btnText[(int)_btnState]);
        // Only the Confirm state makes the button tappable.
        _btnConfirm.controlIsEnabled = _btnState == BtnState.Confirm;
    }

    public override void Update()
    {
        // Once the time reaches zero the text stops updating until SetSlot reloads the time.
        if (_remainTime <= 0)
        {
            return;
        }

        _remainTime -= Time.deltaTime;

        if (_remainTime <= 0f)
        {
            // Clamps overshoot: with 0.5 left and a 0.8 frame, the time becomes 0 and the text is
            // written one last time.
            _remainTime = 0f;
        }

        SetRemainTime();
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
                    // SetSlot reloads status and remaining time, so the button and countdown
                    // reflect the claim.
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
