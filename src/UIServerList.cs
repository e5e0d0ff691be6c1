/*
 * Builds and drives a server selection screen that has two views inside one container. The first
 * is a current-server panel with a start button. The second is a full list, with group buttons on
 * the left and, on the right, either recent and recommended servers or one group's servers. Create
 * instantiates the container and calls Setup, which anchors it, opens the requested view and shows
 * the account-link button for guest logins. Server data comes from the shared ServerListManager
 * instance. The _isSet flags make each part's texts, delegates and widgets get built only once, so
 * later switches between views just toggle active states.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class UIServerList : UIContainerBase
{
    protected Transform _serverListContainer;
    protected BTButton _btnCurServer;
    protected UIButton _btnStartGame;
    protected SpriteText _txtStartGame;
    protected PackedSprite _imgServerSelectorBG;
    protected Transform _containerTxt;
    protected SpriteText _txtServerName;
    protected SpriteText _txtServerState;
    protected UIButton _btnShowList;
    protected SpriteText _txtShowList;

    protected BTButton _btnTotalServers;
    protected PackedSprite _btnStateBG;
    protected PackedSprite _imgStateGood;
    protected SpriteText _txtStateGood;
    protected PackedSprite _imgStateBusy;
    protected SpriteText _txtStateBusy;
    protected PackedSprite _imgStateDisable;
    protected SpriteText _txtStateDisable;
    protected SpriteText _txtTitle;
    protected UIButton _btnClose;
    protected BTButton _leftContainer;
    protected UIScrollList _upperLeftContainer;
    protected UIScrollList _lowerLeftContainer;
    protected Transform _rightContainer;
    protected Transform _btDefaultBg;
    protected SpriteText _txtLastServer;
    protected SpriteText _txtRecomandServer;
    protected Transform _upperRightContainer;
    protected Transform _lowerRightContainer;
    protected Transform _serverList;
    protected Transform _linkAccountContainer;
    protected UIButton _btnLinkAccount;
    protected SpriteText _txtLinkAccount;

    public enum OpenType
    {
        currentServer, totalServer
    }

    /// <summary>
    /// Runs after a successful game login, once this screen has been closed. It may be null.
    /// </summary>
    protected System.Action _startcallback;
    /// <summary>
    /// Each of the four _isSet flags guards a one-time setup step. Once a flag is true, the
    /// matching method skips building its labels, delegates or widgets, so clearing a flag would
    /// register delegates or create widgets a second time.
    /// </summary>
    public bool _isSetCurServerUI;
    public bool _isSetTotalServerUI;
    public bool _isSetRecommendServerUI;
    public bool _isSetBtnUI;
    public GameObject _serverInfoPrefab;
    /// <summary>
    /// Holds the left-column slot currently drawn as selected. SetCurrentSelectContianer clears it
    /// before selecting another slot, so at most one slot is selected.
    /// </summary>
    private UIServerListSlotBase _selectedSlotBase;

    /// <summary>
    /// Server widgets use a two-column grid. Even indexes go to x -125 and odd indexes to x 125,
    /// and the row moves down by 70 after each odd index.
    /// </summary>
    private int _leftPosX = -125, _rightPosX = 125, _height = 70;

    /// <summary>
    /// Pooled widgets for one group page. OpenServerContainer fills it once with _groupCount
    /// entries and reuses them for every range.
    /// </summary>
    List<UIServerInfo> serverInfoList = new List<UIServerInfo>();

    public static string GetDefaultName()
    {
        return "UIServerList";
    }

    /// <summary>
    /// The container is created under GetDefaultName() and Setup runs immediately, so the returned
    /// screen is already open in the requested view.
    /// </summary>
    public static UIServerList Create(OpenType openType, System.Action startcallback)
    {
        UIServerList _serverlist = UIServerList.Create<UIServerList>(GetDefaultName(), 980000, false);
        _serverlist.Setup(openType, startcallback);
        return _serverlist;
    }

    /// <summary>
    /// Sets the base class's back-input flag to false for this screen.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        this._IsActivatedInputBack = false;
    }

    /// <summary>
    /// After the base close steps, the container is destroyed by its name, so a closed screen is
    /// not reused and Create must be called again.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name);
    }

    protected override void SetChild()
    {
        base.SetChild();
        // Each lookup below searches under a transform found on an earlier line. The order
        // therefore follows the prefab hierarchy, and every lookup beneath a child depends on that
        // child being found.
        this._serverListContainer		= FindChildComponent<Transform>(this.transform, "_serverListContainer");

        this._btnCurServer		= FindChildComponent<BTButton>(this._serverListContainer,		"_btnCurServer");
        this._btnStartGame		= FindChildComponent<UIButton>(this._btnCurServer.transform,	"_btnStartGame");
        this._txtStartGame		= FindChildComponent<SpriteText>(this._btnStartGame.transform,	"_txtStartGame");
        this._imgServerSelectorBG		= FindChildComponent<PackedSprite>(this._btnCurServer.transform,	"_imgServerSelectorBG");
        this._containerTxt		= FindChildComponent<Transform>(this._imgServerSelectorBG.transform,		"_containerTxt");
        this._txtServerName		= FindChildComponent<SpriteText>(this._containerTxt,		"_txtServerName");
        this._txtServerState	= FindChildComponent<SpriteText>(this._containerTxt,		"_txtServerState");
        this._btnShowList		= FindChildComponent<UIButton>(this._imgServerSelectorBG.transform,		"_btnShowList");
        this._txtShowList		= FindChildComponent<SpriteText>(this._btnShowList.transform,		"_txtShowList");

        this._btnTotalServers	= FindChildComponent<BTButton>(this._serverListContainer,	"_btnTotalServers");
        this._btnStateBG		= FindChildComponent<PackedSprite>(this._btnTotalServers.transform,			"_btnStateBG");
        this._imgStateGood		= FindChildComponent<PackedSprite>(this._btnStateBG.transform,		"_imgStateGood");
        this._txtStateGood		= FindChildComponent<SpriteText>(this._imgStateGood.transform,		"_txtStateGood");
        this._imgStateBusy		= FindChildComponent<PackedSprite>(this._btnStateBG.transform,		"_imgStateBusy");
        this._txtStateBusy		= FindChildComponent<SpriteText>(this._imgStateBusy.transform,		"_txtStateBusy");
        this._imgStateDisable	= FindChildComponent<PackedSprite>(this._btnStateBG.transform,		"_imgStateDisable");
        this._txtStateDisable	= FindChildComponent<SpriteText>(this._imgStateDisable.transform,	"_txtStateDisable");
        this._txtTitle			= FindChildComponent<SpriteText>(this._btnTotalServers.transform,	"_txtTitle");
        this._btnClose			= FindChildComponent<UIButton>(this._btnTotalServers.transform,		"_btnClose");
        this._leftContainer		= FindChildComponent<BTButton>(this._btnTotalServers.transform,		"_leftContainer");

        this._upperLeftContainer = FindChildComponent<UIScrollList>(this._leftContainer.transform,		"_upperLeftContainer");
        this._lowerLeftContainer = FindChildComponent<UIScrollList>(this._leftContainer.transform,		"_lowerLeftContainer");
        this._rightContainer	= FindChildComponent<Transform>(this._btnTotalServers.transform,	"_rightContainer");
        this._btDefaultBg		= FindChildComponent<Transform>(this._rightContainer,	"_btDefaultBg");
        this._txtLastServer		= FindChildComponent<SpriteText>(this._btDefaultBg,		"_txtLastServer");
        this._txtRecomandServer	= FindChildComponent<SpriteText>(this._btDefaultBg,		"_txtRecomandServer");
        this._upperRightContainer = FindChildComponent<Transform>(this._btDefaultBg,	"_upperRightContainer");
        this._lowerRightContainer = FindChildComponent<Transform>(this._btDefaultBg,	"_lowerRightContainer");
        this._serverList		= FindChildComponent<Transform>(this._rightContainer.transform,	"_serverList");

        // The link-account button sits directly under the root rather than inside
        // _serverListContainer, so its visibility does not depend on which view is open.
        this._linkAccountContainer	= FindChildComponent<Transform>(this.transform,	"_linkAccountContainer");
            this._btnLinkAccount	= FindChildComponent<UIButton>(this._linkAccountContainer,	"_btnLinkAccount");
            this._txtLinkAccount	= FindChildComponent<SpriteText>(this._btnLinkAccount.transform,	"_txtLinkAccount");
    }

    void Setup(OpenType openType, System.Action action)
    {
        this._startcallback = action;

        SetAnchorPosition(_serverListContainer, UIConstants.Anchor.Lower_Center);

        switch (openType)
        {
            case OpenType.currentServer:
                OpenCurSelectedServer();
                break;
            case OpenType.totalServer:
                OpenTotalServerlist();
                break;
        }

        // Runs after the view is chosen and before Open, and takes effect only for guest logins.
        SetLinkAccount();

        Open();
    }

    public void OpenCurSelectedServer()
    {
        if (!this._isSetCurServerUI)
        {
            SetCurSelectedServerUI();
        }

        // If nothing has been chosen yet, the last logged-in server becomes the current selection,
        // and both the panel and the start button use it.
        if (SingletonBase<ServerListManager>.Instance._curSelectInfo == null)
        {
            SingletonBase<ServerListManager>.Instance._curSelectInfo = SingletonBase<ServerListManager>.Instance._lastLoginInfo;
        }

        SetCurrentServerInfo();
        // Only one of the two views is active at a time. OpenTotalServerlist toggles the same pair
        // the other way.
        this._btnCurServer.gameObject.SetActive(true);
        this._btnTotalServers.gameObject.SetActive(false);
    }

    void SetCurSelectedServerUI()
    {
        this._isSetCurServerUI = true;

        this._txtStartGame.Text	= LocalizationUtil.GetMent(920103402);
        this._btnStartGame.SetInputDelegate(OnClickStartGame);

        this._txtShowList.Text	= LocalizationUtil.GetMent(920103401);
        this._btnShowList.SetInputDelegate(OnClickShowList);
    }

    void SetCurrentServerInfo()
    {
        // The shared selection is read on every call, so reopening this view after browsing the
        // list shows whatever _curSelectInfo holds at that moment.
        ServerInfo _info = SingletonBase<ServerListManager>.Instance._curSelectInfo;

        this._txtServerName.Text 	= LocalizationUtil.GetMent(_info.GetServerNameCode());
        this._txtServerState.Text 	= LocalizationUtil.GetMent(_info.GetServerStateCode());
        // The ServerInfo supplies localization codes for the name and state texts, and a colour
        // for the state.
        this._txtServerState.Color 	= _info.GetServerStateColor();
    }

    void OnClickStartGame(ref POINTER_INFO ptr)
    {
        // Only taps act, and every other pointer event reaching this delegate is ignored. The
        // other click handlers in this class follow the same rule.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The chosen server's config index is stored on the user info before the login request
            // is sent.
            SingletonBase<GameInfo>.Instance._userInfo.SetServerID(SingletonBase<ServerListManager>.Instance._curSelectInfo._serverConfigIdx);
            SingletonGameObjectBase<LoginManager>.Instance.RequestGameLogin((bool isSuccess) =>
            {
                // On failure nothing happens here: the screen stays open and the callback is not
                // run.
                if (isSuccess == true)
                {
                    // The screen is closed before _startcallback runs.
                    this.Close();

                    if (_startcallback != null)
                    {
                        _startcallback();
                    }
                }
            });
        }
    }

    void OnClickShowList(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            OpenTotalServerlist();
        }
    }

    public void OpenTotalServerlist()
    {
        this._btnCurServer.gameObject.SetActive(false);
        this._btnTotalServers.gameObject.SetActive(true);

        // With no last login server the close button is hidden, so the user cannot return from
        // this list to the current-server view.
        if (SingletonBase<ServerListManager>.Instance._LastLoginServer == 0)
        {
            // 처음 실행
            this._btnClose.gameObject.SetActive(false);
        }
        else
        {
            this._btnClose.gameObject.SetActive(true);
        }

        // This check runs after the views are toggled. Later openings only show and hide, and keep
        // the previously selected left slot and right page.
        if (!this._isSetTotalServerUI)
        {
            SetTotalServerlistUI();
        }
    }

    void SetTotalServerlistUI()
    {
        this._isSetTotalServerUI = true;

        this._txtTitle.Text 		= LocalizationUtil.GetMent(920103301);
        this._txtLastServer.Text 	= LocalizationUtil.GetMent(920103304);
        this._txtRecomandServer.Text 	= LocalizationUtil.GetMent(920103305);
        // ServerStateTextCode is read by index: 0 for disabled, 1 for good and 2 for busy,
        // matching the legend labels.
        this._txtStateDisable.Text		= LocalizationUtil.GetMent(SingletonBase<ServerListManager>.Instance.ServerStateTextCode[0]);
        this._txtStateGood.Text			= LocalizationUtil.GetMent(SingletonBase<ServerListManager>.Instance.ServerStateTextCode[1]);
        this._txtStateBusy.Text			= LocalizationUtil.GetMent(SingletonBase<ServerListManager>.Instance.ServerStateTextCode[2]);

        this._btnClose.SetInputDelegate(OnClickClose);

        // The left column is built only here, so it is created once per screen.
        SetLeftContainer();
    }

    #region LeftContainer

    public void SetLeftContainer()
    {
        // The upper slot is the recommended-servers button. It starts selected and its page is
        // shown straight away.
        UIServerListSlotRoot _upperSlot = UIServerListSlotRoot.Create(this._upperLeftContainer);

        string _btnString = LocalizationUtil.GetMent(920103302);
        _upperSlot._itemSlot.SetBtn(_btnString);
        SetCurrentSelectContianer(_upperSlot._itemSlot);
        OpenRecommendServerList();

        // Creates one lower slot per group from GetContainerCount, each labelled with its server
        // range.
        int count = SingletonBase<ServerListManager>.Instance.GetContainerCount();
        for (int i = 0; i < count; i++)
        {
            UIServerListSlotRoot _lowerSlot = UIServerListSlotRoot.Create(this._lowerLeftContainer);

            // Groups count down from the total. For example, with 25 servers and _groupCount 10:
            // group 0 is 16..25 and group 1 is 6..15. Each range spans _groupCount servers, so
            // neighbouring ranges do not overlap.
            int maxServerName = SingletonBase<ServerListManager>.Instance._serverInfoList.Count - (i * SingletonBase<ServerListManager>.Instance._groupCount);
            // The lower bound is clamped to 1 because server numbers are 1-based. With 8 servers,
            // 8-10+1 gives -1, so the range becomes 1..8.
            int minServerName = Mathf.Max(maxServerName - SingletonBase<ServerListManager>.Instance._groupCount + 1, 1);

            _lowerSlot._itemSlot.SetServerRange(minServerName, maxServerName);

            // The localized template receives the lower and upper numbers as its two inserted
            // values, for example 16 and 25.
            string _btnStringRange = GameUtil.InsertName
                (
                    LocalizationUtil.GetMent(920103303), minServerName.ToString(), maxServerName.ToString()
                );

            _lowerSlot._itemSlot.SetBtn(_btnStringRange);
        }
    }

    public void OpenRecommendServerList()
    {
        // Shows the default page and hides the group page. Both pages sit under _rightContainer,
        // and only one is active at a time.
        this._btDefaultBg.gameObject.SetActive(true);
        this._serverList.gameObject.SetActive(false);

        if (!this._isSetRecommendServerUI)
        {
            this._isSetRecommendServerUI = true;
            // The recent-server widget is created only when a last login exists, and it goes in
            // the left column of the upper area.
            if (SingletonBase<ServerListManager>.Instance._lastLoginInfo != null)
            {
                ServerInfo info = SingletonBase<ServerListManager>.Instance._lastLoginInfo;
                Vector3 _widgetLocalPos = Vector3.zero;
                _widgetLocalPos.x = _leftPosX;

                UIServerInfo.Create(this._upperRightContainer, _widgetLocalPos, UIServerInfo.BtnType.RecentServer, info);
            }

            int _posY = 0;
            // At most four recommended servers are shown, in two rows of two. Indexes 0 and 1 sit
            // at y 0, indexes 2 and 3 sit at y -70, and even indexes go on the left.
            int length1 = SingletonBase<ServerListManager>.Instance._serverInfoRecommendList.Count < 4 ? SingletonBase<ServerListManager>.Instance._serverInfoRecommendList.Count : 4;
            for (int i = 0; i < length1; i++)
            {
                ServerInfo _info = SingletonBase<ServerListManager>.Instance._serverInfoRecommendList[i];
                Vector3 localVec = Vector3.zero;
                localVec.y = _posY;
                if (i % 2 == 1)
                {
                    localVec.x = _rightPosX;
                    _posY -= _height;
                }

                else
                {
                    localVec.x = _leftPosX;
                }

                UIServerInfo.Create(this._lowerRightContainer, localVec, UIServerInfo.BtnType.CommonServer, _info);
            }
        }
    }

    public void OpenServerContainer(int minServer, int maxServer)
    {
        // Reverses the toggle done in OpenRecommendServerList.
        this._btDefaultBg.gameObject.SetActive(false);
        this._serverList.gameObject.SetActive(true);

        if (!this._isSetBtnUI)
        {
            _isSetBtnUI = true;

            int _posY = 0;
            // The pool holds exactly _groupCount widgets in the same two-column grid. They are
            // created hidden and filled by the loop below.
            for (int i = 0; i < (SingletonBase<ServerListManager>.Instance._groupCount); i++)
            {
                Vector3 _widgetLocalPos = Vector3.zero;

                _widgetLocalPos.y = _posY;
                if (i % 2 == 1)
                {
                    _widgetLocalPos.x = _rightPosX;
                    _posY -= _height;
                }

                else
                {
                    _widgetLocalPos.x = _leftPosX;
                }

                UIServerInfo info = UIServerInfo.Create(this._serverList, _widgetLocalPos, UIServerInfo.BtnType.CommonServer);
                info.gameObject.SetActive(false);
                serverInfoList.Add(info);
            }
        }

        // For example, a range of 16..25 gives 10 entries. Slots past the range are hidden.
        int compareRange = maxServer - minServer + 1;

        // Pool index i shows server number minServer + i, which is stored at list index minServer
        // + i - 1 because server numbers start at 1. For the range 6..15, slot 0 shows list entry
        // 5.
        for (int i = 0; i < SingletonBase<ServerListManager>.Instance._groupCount; i++)
        {
            if (i < compareRange)
            {
                ServerInfo _info = SingletonBase<ServerListManager>.Instance._serverInfoList[minServer + i - 1];
                serverInfoList[i].gameObject.SetActive(true);
                serverInfoList[i].SetServerInfo(_info);
            }
            else
            {
                // A shorter group, such as 1..5, hides slots 5 onward, so widgets left over from a
                // longer range do not stay visible.
                serverInfoList[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetCurrentSelectContianer(UIServerListSlotBase selectedSlot)
    {
        // This is null only before the first selection, when there is nothing to clear.
        if (this._selectedSlotBase != null)
        {
            this._selectedSlotBase.SetSelectBtn(false);
        }

        this._selectedSlotBase = selectedSlot;
        this._selectedSlotBase.SetSelectBtn(true);
    }
    #endregion

    void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Closing the list returns to the current-server view, which rereads the shared
            // selection.
            OpenCurSelectedServer();
        }
    }

    void SetLinkAccount()
    {
        // For non-guest logins, the link container keeps whatever active state the prefab gives
        // it.
        if (SingletonGameObjectBase<LoginManager>.Instance._LoginType != LoginConstants.LoginType.Guest)
            return;

        this._linkAccountContainer.gameObject.SetActive(true);
        SetAnchorPosition(this._linkAccountContainer, UIConstants.Anchor.Upper_Right);

        this._txtLinkAccount.Text = LocalizationUtil.GetMent(920238010);
        this._btnLinkAccount.SetInputDelegate(OnClickLinkAccount);
    }

    void OnClickLinkAccount(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // A successful linkage sends the game back to the Intro scene through
            // AbsoluteChangeState. A failure leaves this screen as it is.
            UIAccountCheckList.Create(LoginConstants.SocialLoginPurpose.Linkage, (isSuccess) =>
            {
                if (isSuccess == true)
                    SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
            });
        }
    }

}
