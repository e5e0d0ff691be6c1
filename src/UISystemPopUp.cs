/*
 * Shows modal system popups one at a time from a static queue of SystemPopupInfo entries shared by
 * every instance. Show appends an entry, or puts it at the head when isAbsolute is true, and Popup
 * takes the head entry, reuses the open container when its path key matches or creates one
 * otherwise, then Init fills text, buttons and picture and opens it. OK, cancel, back input and
 * the optional timeout run the matching callback at most once and call Close, whose CloseProccess
 * calls Popup again, so the next queued entry is shown or, with an empty queue, the container is
 * destroyed. Init hides the UICtnMoveController container and the empty-queue branch of Popup
 * makes it visible again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISystemPopUp : UIContainerBase
{
    #region ButtonTextCode
    public enum ButtonTextCode
    {
        OK = 920800001,
        Cancel = 920800002,
        Retry = 920800003,
        Done = 920800004,
        Quit = 920800005,
        Accept = 920800006,
        Deny = 920800007,
        Contact = 920800009,
        None = 0,
    }
    #endregion ButtonTextCode

    #region Consts
    #endregion Consts

    #region Members

    protected BTButton _btnPopUpBg;
    protected SpriteText _txtTitle;
    protected UIButton _btnCancel;
    protected SpriteText _txtCancel;
    protected BTButton _btnMentBg;
    protected SpriteText _txtMent;
    protected SpriteText _txtMent_dynamic;
    protected PackedSprite _imgPictureBg;
    protected SimpleSprite _imgPicture;
    protected UIButton _btnOk;
    protected SpriteText _txtOk;

    protected SystemPopupInfo _systemPopupInfo;
    /// <summary>
    /// Real-time timestamp set in Init just before Open; Update measures the timeout from it.
    /// </summary>
    protected float _openTime;

    protected bool _isAbsolute;

    /// <summary>
    /// Static, so queued entries outlive the container and are the same list GamePopupList returns;
    /// index 0 is the next entry to show.
    /// </summary>
    protected static List<SystemPopupInfo> _gamePopupList = new List<SystemPopupInfo>();

    #endregion Members

    #region Property
    public SystemPopupInfo _SystemPopupInfo
    {
        get
        {
            return _systemPopupInfo;
        }
    }

		public List<SystemPopupInfo> GamePopupList
		{
			get
			{
				return _gamePopupList;
			}
	}
    #endregion Property

    #region Method
    public static void Clear()
    {
        // The queue is emptied first, so any later Popup call finds nothing to show.
        _gamePopupList.Clear();

        if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( GetDefaultName() ) )
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( GetDefaultName(), null );
        }
    }

    public static void Show(SystemPopupInfo popupInfo, bool isAbsolute = false)
    {
        if (isAbsolute)
        {
            // Example: while A is shown with B queued, an absolute C with A's path key makes the
            // queue C, B, A; Popup then shows C and leaves B, A, so A returns after B. If the path
            // keys differ, A is not put back.
            _gamePopupList.Insert(0, popupInfo);

            UISystemPopUp popup_ = null;

            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
            {
                popup_ = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UISystemPopUp;
                if (popup_._systemPopupInfo._PathKey == popupInfo._PathKey)
                    _gamePopupList.Add(popup_._systemPopupInfo);
            }

            // Shown at once, replacing whatever the open container displayed.
            Popup();
        }
        else
        {
            _gamePopupList.Add(popupInfo);
            // If a popup is already open the entry just waits; the current popup's CloseProccess
            // calls Popup and reaches it in order.
            if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
            {
                Popup();
            }
        }
    }

    public static void RemovePopup(int mentCode)
    {
        // Removes every queued entry with this ment code, not just the first.
        _gamePopupList.RemoveAll(x => x._mentCode == mentCode);

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UISystemPopUp popup_ = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UISystemPopUp;
            // Closing the displayed match goes through CloseProccess, so the next queued entry
            // appears in its place.
            if (popup_._SystemPopupInfo._mentCode == mentCode)
                popup_.Close();
        }
    }

    public static void ShowNotEnoughGem(System.Action okAction = null)
    {
        SystemPopupInfo popupInfo = new SystemPopupInfo( 920801002, okAction, null, ButtonTextCode.OK, ButtonTextCode.Cancel, null, null );
        UISystemPopUp.Show(popupInfo, false);
    }

    public static void ShowNotEnoughGold(System.Action okAction = null)
    {
        SystemPopupInfo popupInfo = new SystemPopupInfo( 920801001, okAction, null, ButtonTextCode.OK, ButtonTextCode.Cancel, null, null );
        UISystemPopUp.Show(popupInfo, false);
    }

    public static void ShowNotEnoughGoldAndBuy(int cash, System.Action okAction)
    {
		// {0} receives cash and {1} receives cash times gemToGoldRate; for example, cash 5 with a
		// rate of 100 fills in 5 and 500. The title uses the same code as ShowNotEnoughGold.
		SystemPopupInfo popupInfo = new SystemPopupInfo(LocalizationUtil.GetName(920801001),
			string.Format("是否需要花费{0}钻石\n购买{1}金币来完成操作", cash, cash * SingletonBase<GameDefines>.Instance.gemToGoldRate),
			okAction, null, StringConstants.StringConst.Ok, StringConstants.StringConst.Cancel, null, null, -1, 0, null);
		UISystemPopUp.Show(popupInfo, false);
    }

    public static void ShowNotEnoughHeroCoin(System.Action okAction = null)
    {
        SystemPopupInfo popupInfo = new SystemPopupInfo( 920801015, okAction, null, ButtonTextCode.OK, ButtonTextCode.Cancel, null, null );
        UISystemPopUp.Show(popupInfo, false);
    }

    public static void ShowNotEnoughCoin(SystemMentTextCode type, System.Action cmdOk = null, System.Action cmdCancel = null)
    {
        SystemPopupInfo popupInfo = new SystemPopupInfo((int)type, cmdOk, cmdCancel, ButtonTextCode.OK, ButtonTextCode.Cancel, null, null );
        UISystemPopUp.Show(popupInfo, false);
    }

    public static void ShowNotEnoughRedTicket()
    {
        SystemPopupInfo popupInfo = new SystemPopupInfo(920801015, (System.Action)null, ButtonTextCode.OK);
        UISystemPopUp.Show(popupInfo, false);
    }

    public static void ShowNotEnoughPowder( System.Action okAction )
    {
        SystemPopupInfo popupInfo = new SystemPopupInfo( 920842009, okAction, null, ButtonTextCode.OK, ButtonTextCode.Cancel, null, null );
        UISystemPopUp.Show(popupInfo, false);
    }

    public static void ShowPurchasePopup( string purchaseName, string price, System.Action okAction )
    {
        int ment;

        ment = 920854007;

		// purchaseName and price are passed as the replacement strings, in that order.
		SystemPopupInfo popupInfo = new SystemPopupInfo( ment, okAction, null, ButtonTextCode.OK, ButtonTextCode.Cancel, null, new string[] { purchaseName, price } );
        UISystemPopUp.Show(popupInfo, false);
    }

    #region Protected

    protected static SystemPopupInfo DeQueueGamePopupInfo()
    {
        // Removes and returns the head entry, or returns null when the queue is empty, which Popup
        // treats as the signal to tear down.
        if (_gamePopupList.Count > 0)
        {
            SystemPopupInfo ret_ = _gamePopupList[0];
            _gamePopupList.RemoveAt(0);
            return ret_;
        }
        return null;
    }

    protected static void Popup()
    {
        string path = GetDefaultName();
        SystemPopupInfo popupInfo_ = DeQueueGamePopupInfo();
        if ( popupInfo_ == null )
        {
            // Empty queue: the container is destroyed and the UICtnMoveController that Init hid is
            // shown again.
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(path, null);
            if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UICtnMoveController.GetDefaultName() ) )
            {
                SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICtnMoveController.GetDefaultName()).IsVisible = true;
            }
        }
        else
        {
            UISystemPopUp popUp_ = null;
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(path))
            {
                popUp_ = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(path) as UISystemPopUp;
                // Only a container created for the same path key is reused; otherwise a new one is
                // created under the same name with the new key.
                if (popUp_._systemPopupInfo._PathKey != popupInfo_._PathKey)
                    popUp_ = UIContainerBase.Create<UISystemPopUp>(path, popupInfo_._PathKey, false, null);
            }
            else
            {
                popUp_ = UIContainerBase.Create<UISystemPopUp>(path, popupInfo_._PathKey, false, null);
            }

            // The info must be assigned before Init, which reads every field from it and does
            // nothing while it is null.
            popUp_._systemPopupInfo = popupInfo_;
            popUp_.Init();
            UIContainerRoot.TransformEffect(popUp_._btnPopUpBg.transform);
        }
    }

    #endregion Protected

    #region Public

    public static string GetDefaultName()
    {
        return "UISystemPopUp";
    }

    protected override void SetActivatedInputBack()
    {
        // Sets the back-input flag; OnInputBack below decides what back does.
        this._IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        // Back input presses cancel when the cancel button is showing, so a one-button popup
        // treats back as OK and still runs its OK callback.
        if (_btnCancel.gameObject.activeInHierarchy)
        {
            OnClickCancel();
        }
        else
        {
            OnClickOk();
        }
    }

    public void Remove(SystemPopupInfo info)
    {
        // If info is the one on display the popup closes and the next entry follows; otherwise
        // List.Remove drops the first queued match, and an info found in neither place is ignored.
        if (_systemPopupInfo == info)
        {
            Close();
        }
        else
        {
            _gamePopupList.Remove(info);
        }
    }

    #endregion Public

    #region Unity

    void Update()
    {
        // A _timedout of zero or less turns the timeout off. Example: opened at 100.0 with
        // _timedout 5, the popup closes on the first frame after 105.0.
        if (_isOpened && _systemPopupInfo != null && _systemPopupInfo._timedout > 0)
        {
            if (Time.realtimeSinceStartup - _openTime > _systemPopupInfo._timedout)
            {
                UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
                if (_systemPopupInfo != null)
                {
                    // The timeout prefers its own callback and falls back to the cancel callback;
                    // whichever runs is nulled so it cannot run twice.
                    if (_systemPopupInfo._timedoutEvent != null)
                    {
                        _systemPopupInfo._timedoutEvent();
                        _systemPopupInfo._timedoutEvent = null;
                    }
                    else if (_systemPopupInfo._cancelEvent != null)
                    {
                        _systemPopupInfo._cancelEvent();
                        _systemPopupInfo._cancelEvent = null;
                    }
                }

                Close();
            }
        }
    }

    #endregion Unity

    #region Custom

    protected override void SetChild()
    {
        base.SetChild();
        // Lookups nest under the background button; the OK and cancel buttons get their tap
        // handlers wired here.
        _btnPopUpBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnPopUpBg");
        _txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnPopUpBg.transform, "_txtTitle");
        _btnCancel = UIContainerRoot.AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnCancel", OnClickCancel);
        _txtCancel = UIContainerRoot.FindChildComponent<SpriteText>(_btnCancel.transform, "_txtCancel");
        _btnMentBg = UIContainerRoot.FindChildComponent<BTButton>(_btnPopUpBg.transform, "_btnMentBg");
        _txtMent = UIContainerRoot.FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtMent");
        _txtMent_dynamic = UIContainerRoot.FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtMent_dynamic");
        _imgPictureBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnMentBg.transform, "_imgPictureBg");
        _imgPicture = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgPictureBg.transform, "_imgPicture");
        _btnOk = UIContainerRoot.AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnOk", OnClickOk);
        _txtOk = UIContainerRoot.FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
    }

    protected virtual void Init()
    {
        if (_systemPopupInfo != null)
        {
            // Timestamp taken before Open, so the timeout counts from the moment of opening.
            _openTime = Time.realtimeSinceStartup;
            Open();

            SetFriendImgPicture();

            Constants.FontReplace entry = new Constants.FontReplace(_systemPopupInfo._title, "[#ffffff]");
            _txtTitle.Text = entry._NewText;

            entry = new Constants.FontReplace(_systemPopupInfo._ment, "[#ffffff]");
            
            // Only one of the two ment labels is written, chosen by _isDynamicFont; the other
            // keeps its earlier text.
            if (!_systemPopupInfo._isDynamicFont)
                _txtMent.Text = entry._NewText;
            else
                _txtMent_dynamic.Text = entry._NewText;

            _txtOk.Text =_systemPopupInfo._okButonText;
            _txtCancel.Text = _systemPopupInfo._cancelButtonText;

            // No cancel caption means a one-button layout: OK moves to the center at x 0 and
            // cancel is hidden; otherwise OK sits at x 155 beside cancel.
            if (string.IsNullOrEmpty(_systemPopupInfo._cancelButtonText))
            {
                _btnOk.transform.localPosition = new Vector3(0.0f, -150.0f, -15.0f);
                _btnCancel.gameObject.SetActive(false);
            }
            else
            {
                _btnOk.transform.localPosition = new Vector3(155.0f, -150.0f, -15.0f);
                _btnCancel.gameObject.SetActive(true);
            }

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_warning);
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICtnMoveController.GetDefaultName()))
            {
                SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICtnMoveController.GetDefaultName()).IsVisible = false;
            }
        }
    }

    public virtual void SetFriendImgPicture()
    {
        // A positive sequence shows the picture frame and moves the ment label down to y -45; the
        // sprite itself changes only when both the friend class code and its thumbnail code are
        // positive, otherwise the previous sprite stays.
        if ( _systemPopupInfo._pictureSequence > 0 )
        {
            _imgPictureBg.gameObject.SetActive( true );
            int classCode = SingletonGameObjectBase<FriendManager>.Instance.FriendClassCode( _systemPopupInfo._pictureSequence );
            if ( classCode > 0 )
            {
                int thumbnailCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( classCode, "thumbnail" );

                if ( thumbnailCode > 0 )
                    ChangeSimpleSprite( _imgPicture, thumbnailCode, 76, 76, false, null, false );
            }

            if ( !_systemPopupInfo._isDynamicFont )
                _txtMent.transform.localPosition = new Vector3( _txtMent.transform.localPosition.x, -45.0f, _txtMent.transform.localPosition.z );
            else
                _txtMent_dynamic.transform.localPosition = new Vector3(_txtMent_dynamic.transform.localPosition.x, -45.0f, _txtMent_dynamic.transform.localPosition.z);
        }
        else
        {
            _imgPictureBg.gameObject.SetActive( false );
        }
    }

    public void Setup(string explain1, string explain2)
    {
        _txtTitle.Text = explain1;

        // With no second text only the title is moved, to (0, 30); otherwise the text goes to the
        // ment label, and to the dynamic one also when no popup info is set.
        if (string.IsNullOrEmpty(explain2))
        {
            _txtTitle.transform.localPosition = new Vector3(0.0f, 30.0f, -10.0f);
        }
        else
        {
            if (_systemPopupInfo != null && !_systemPopupInfo._isDynamicFont)
                _txtMent.Text = explain2;
            else
                _txtMent_dynamic.Text = explain2;
        }
    }

    protected void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Only taps act, and every other pointer is detargeted first.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickOk();
        }
    }

    private void OnClickOk()
    {
        UIContainerRoot.PlayClickAction(_btnOk.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        if (_systemPopupInfo != null)
        {
            // The callback is nulled after running, so it runs at most once for this entry.
            if (_systemPopupInfo._okEnvent != null)
            {
                _systemPopupInfo._okEnvent();
                _systemPopupInfo._okEnvent = null;
            }
        }

        Close();
    }

    protected void OnClickCancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickCancel();
        }
    }

    private void OnClickCancel()
    {
        UIContainerRoot.PlayClickAction(_btnCancel.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        if (_systemPopupInfo != null)
        {
            if (_systemPopupInfo._cancelEvent != null)
            {
                _systemPopupInfo._cancelEvent();
                _systemPopupInfo._cancelEvent = null;
            }
        }


        Close();
    }

    protected override void CloseProccess()
    {
        // Closing always hands over to Popup, which shows the next queued entry or destroys the
        // container when none is left.
        Popup();
    }

    #endregion Custom

    #endregion Method
}
