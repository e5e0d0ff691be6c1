/*
 * Runs the guild window, which has three tabs (GuildRank, GuildSearch, GuildInfo), one scroll list
 * per tab, one shared pager and one shared guild info panel. Create builds the container, and
 * Setup opens it before it calls ChangeTap. ChangeTap resets the shared widgets and then calls
 * ExecuteCurrentTabProccess. That method asks GuildManager for the tab's data and fills the lists
 * and the panel in callbacks. The public Refresh methods redraw one tab from GuildManager's cached
 * lists and return early unless that tab is current. Taps on buttons in the panel send join,
 * cancel, leave, destroy and management requests, and several of these end by switching back to
 * the GuildRank tab.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
// 길드 메인 UI
// 가지고 있는 탭들을 제어, 이 UI를 호출할때 초기화할 인덱스를 받고 외부 컨트롤 할 수 있도록 개방한다.
public class UIGuild : UIContainerBase
{
    #region Variable
    // 브젝 셋업
    private BTButton _btRankerBg;
    private BTButton _btRankerInBg;
    private PackedSprite _imgLine;
    // 페이지
    private PackedSprite _imgPageBg;
    private UIButton _btnLeft;
    private SpriteText _txtPage;
    private UIButton _btnRight;

    /// <summary>
    /// Holds the three widgets of one tab header. SetChild fills one UITab for each of the three
    /// tab buttons.
    /// </summary>
    public class UITab
    {
        public UIButton _btnTab;
        public PackedSprite _imgTab;
        public SpriteText _txtTab;
    }

    /// <summary>
    /// Index i holds the header of the button named "_btnTab" + (i + 1). Code throughout indexes
    /// this array with (int)eGuildTab, so the three tab enum values must be 0, 1 and 2 in button
    /// order.
    /// </summary>
    private UITab[] _uiTab = new UITab[3];
    /// <summary>
    /// There is one scroll list per tab, indexed the same way as _uiTab. ToggleScrollList keeps
    /// only the current tab's list active.
    /// </summary>
    private UIScrollList[] _scrList = new UIScrollList[3];
    private SpriteText _txtTip;
    private SpriteText _txtEmptyMent;

    // 검색폼
    private BTButton _btSearchTxtBg;
    private PackedSprite _imgSearch;
    private UITextField _tefSearch;
    private SpriteText _txtSearchInput;

    // 추천길드
    private UIButton _btnRecommend;
    private SpriteText _txtSearchResult;

    // 길드 정보 폼.
    private BTButton _btInfoBg;
    private BTButton _btInfoInBg;
    private Transform _infoContainer;
    private SimpleSprite _imgEmblem;
    private SpriteText _txtGuildName;
    private SpriteText _txtGuildUserCount;
    private PackedSprite _imgGuildState;
    private UIText _txtGuildState;

    // 길드 정보.
    private BTButton _btGuildInfoBg;
    private SpriteText _txtGuildHs;
    private SpriteText _txtGuildHsValue;
    private SpriteText _txtGuildMaster;
    private SpriteText _txtGuildMasterValue;
    private SpriteText _txtGuildRank;
    private SpriteText _txtGuildRankValue;
    // 길드 정보 타이틀(길드 정보)
    private PackedSprite _imgGuildInfoBg;
    private SpriteText _txtGuildInfo;

    // 길드 소개.
    private BTButton _btGuildIntroductionBg;
    private SpriteText _txtGuildIntroduction;
    private SpriteText _txtGuildIntroductionValue;

    // 가입 정보
    private SpriteText _txtGuildWaitConfirm;

    // 길드 정보 컨테이너
    private Transform _txtInfoContainer;
    private UIButton _btnGuildNews;
    private SpriteText _txtGuildNews;
    private UIButton _btnGuildDropOut;
    private SpriteText _txtGuildDropOut;
    // 가입 신청.
    private UIButton _btnGuildRequestJoin;
    private SpriteText _txtGuildRequestJoin;
    // 가입 신청 철회.
    private UIButton _btnGuildRequestCancel;
    private SpriteText _txtGuildRequestCancel;
    // 운영.
    private UIButton _btnManageGuild;
    private UIButton _btnManageGuildMember;
    private PackedSprite _imgBadge;
    private SpriteText _txtEmptyGuild;


    // 타이틀
    private UICommonBase _uiTitle;

    /// <summary>
    /// Starts as None, so the first ChangeTap call always passes its same-tab check and runs a full
    /// tab setup.
    /// </summary>
    private GuildUtil.eGuildTab _currentTab = GuildUtil.eGuildTab.None;
    /// <summary>
    /// While this is None, ToggleTabImage and ToggleScrollList have no earlier tab to reset.
    /// </summary>
    private GuildUtil.eGuildTab _prevTab = GuildUtil.eGuildTab.None;
    /// <summary>
    /// The selected slot of each tab, indexed by (int)eGuildTab. Each list rebuild sets it back to
    /// null, and ChangeSelectSlot is the only place that sets a slot. OnClickRequestJoinGuild reads
    /// the guild seq and join state from the current tab's entry.
    /// </summary>
    private UIGuildSlotBase[] _selectSlot = new UIGuildSlotBase[3];
    // True while the search tab lists search results, false while it lists recommendations.
    private bool _isSearchResult = false;
    #endregion
    #region Common UI API
    public static string GetDefaultName()
    {
        return "UIGuild";
    }

    /// <summary>
    /// The back input closes the whole window. SetActivatedInputBack turns this routing on.
    /// </summary>
    public override void OnInputBack()
    {
        Close();
    }

    protected override void _Awake()
    {
        // Registers the window with the back-step handling of the base class. Because of this
        // registration, OnActiveBackStepUI runs when the window becomes active again.
        BackStepUI();
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    protected override void OnActiveBackStepUI(bool isActive)
    {
        if (isActive == true)
        {
            // When the window becomes active again, the current tab's data is requested again so
            // that it reflects changes made in windows opened on top of it, such as the management
            // windows.
            RefreshCurrentTap();
        }
    }

    protected override void CloseProccess()
    {
        // The title bar is a separate UI made in Setup, so it has to be closed on its own before
        // this container is destroyed.
        if (_uiTitle != null)
            _uiTitle.Close();

        // 종료 
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

    /// <summary>
    /// With no argument, the window opens on the GuildRank tab. Both overloads build the container
    /// under the name from GetDefaultName.
    /// </summary>
    public static UIGuild Create()
    {
        UIGuild retUI = (UIGuild)UIContainerBase.Create<UIGuild>(GetDefaultName(), 4035, false, null);
        retUI.Setup(GuildUtil.eGuildTab.GuildRank);
        return retUI;
    }

    public static UIGuild Create(GuildUtil.eGuildTab tabType)
    {
        UIGuild retUI = (UIGuild)UIContainerBase.Create<UIGuild>(GetDefaultName(), 4035, false, null);
        retUI.Setup(tabType);
        return retUI;
    }

    /// <summary>
    /// Open must come first, because ChangeTap returns at once while _isOpened is false. The title
    /// bar is created only once, so a second Setup on the same instance reuses it and only switches
    /// tabs.
    /// </summary>
    public void Setup(GuildUtil.eGuildTab tabType)
    {
        Open();

        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(
                UIConstants.TitleUI.UIGuild,
                UIConstants.Property.Gold,
                UIConstants.Property.Gem,
                UIConstants.Property.HeroCoin,
                UIConstants.Property.None);
        }
        ChangeTap(tabType);
    }

    /// <summary>
    /// Looks up every widget by child name. The order matters, because most lookups search under a
    /// parent found a few lines earlier. Buttons that need click handling get their handler through
    /// AddInputDelegate. The exceptions are _btnGuildRequestJoin, whose handler is attached later
    /// in SetActiveGuildRequest, and the tab buttons, which all share OnClickTab.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        // 번들
        _btRankerBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btRankerBg");
        _btRankerInBg = UIContainerRoot.FindChildComponent<BTButton>(_btRankerBg.transform, "_btRankerInBg");
        _imgLine = UIContainerRoot.FindChildComponent<PackedSprite>(_btRankerInBg.transform, "_imgLine");
        _imgPageBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btRankerInBg.transform, "_imgPageBg");
        _btnLeft = UIContainerRoot.AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnLeft", OnClickPrevPage);
        _txtPage = UIContainerRoot.FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");
        _btnRight = UIContainerRoot.AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnRight", OnClickNextPage);

        // 탭 메뉴들.
        int tabCnt = 3;
        // For i = 0, this binds "_btnTab1" and "_scrList1". OnClickTab maps "_btnTab1" to
        // GuildRank, which is why GuildRank must be 0 when it is used as an index.
        for (int i = 0; i < tabCnt; i++)
        {
            _uiTab[i] = new UITab();
            _uiTab[i]._btnTab = UIContainerRoot.AddInputDelegate<UIButton>(_btRankerBg.transform, "_btnTab" + (i + 1), OnClickTab);
            _uiTab[i]._imgTab = UIContainerRoot.FindChildComponent<PackedSprite>(_uiTab[i]._btnTab.transform, "_imgTab");
            _uiTab[i]._txtTab = UIContainerRoot.FindChildComponent<SpriteText>(_uiTab[i]._imgTab.transform, "_txtTab");
            _scrList[i] = UIContainerRoot.FindChildComponent<UIScrollList>(_btRankerInBg.transform, "_scrList" + (i + 1));
        }
        // 길드 정보 폼.
        _btInfoBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btInfoBg");
        _txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_btRankerBg.transform, "_txtTip");

        _btInfoInBg = UIContainerRoot.FindChildComponent<BTButton>(_btInfoBg.transform, "_btInfoInBg");
        // _infoContainer parents all per-guild widgets. ClearGuildInfo hides it, and each of the
        // three info setters shows it again.
        _infoContainer = _btInfoInBg.transform.FindChild("_info");
        _txtEmptyGuild = UIContainerRoot.FindChildComponent<SpriteText>(_btInfoInBg.transform, "_txtEmptyGuild");

        _imgEmblem = UIContainerRoot.FindChildComponent<SimpleSprite>(_infoContainer, "_imgEmblem");
        _txtGuildName = UIContainerRoot.FindChildComponent<SpriteText>(_infoContainer, "_txtGuildName");
        _txtGuildUserCount = UIContainerRoot.FindChildComponent<SpriteText>(_infoContainer, "_txtGuildUserCount");
        _imgGuildState = UIContainerRoot.FindChildComponent<PackedSprite>(_txtGuildUserCount.transform, "_imgGuildState");
        _txtGuildState = UIContainerRoot.FindChildComponent<UIText>(_imgGuildState.transform, "_txtGuildState");

        // 길드 정보
        _btGuildInfoBg = UIContainerRoot.FindChildComponent<BTButton>(_infoContainer, "_btGuildInfoBg");
        _txtEmptyMent = UIContainerRoot.FindChildComponent<SpriteText>(_btRankerInBg.transform, "_txtEmptyMent");
        _txtGuildHs = UIContainerRoot.FindChildComponent<SpriteText>(_btGuildInfoBg.transform, "_txtGuildHs");
        _txtGuildHsValue = UIContainerRoot.FindChildComponent<SpriteText>(_btGuildInfoBg.transform, "_txtGuildHsValue");
        _txtGuildMaster = UIContainerRoot.FindChildComponent<SpriteText>(_btGuildInfoBg.transform, "_txtGuildMaster");
        _txtGuildMasterValue = UIContainerRoot.FindChildComponent<SpriteText>(_btGuildInfoBg.transform, "_txtGuildMasterValue");
        _txtGuildRank = UIContainerRoot.FindChildComponent<SpriteText>(_btGuildInfoBg.transform, "_txtGuildRank");
        _txtGuildRankValue = UIContainerRoot.FindChildComponent<SpriteText>(_btGuildInfoBg.transform, "_txtGuildRankValue");
        _imgGuildInfoBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btGuildInfoBg.transform, "_imgGuildInfoBg");
        _txtGuildInfo = UIContainerRoot.FindChildComponent<SpriteText>(_imgGuildInfoBg.transform, "_txtGuildInfo");

        // 길드 소개.
        _btGuildIntroductionBg = UIContainerRoot.FindChildComponent<BTButton>(_infoContainer, "_btGuildIntroductionBg");
        _txtGuildIntroduction = UIContainerRoot.FindChildComponent<SpriteText>(_btGuildIntroductionBg.transform, "_txtGuildIntroduction");
        _txtGuildIntroductionValue = UIContainerRoot.FindChildComponent<SpriteText>(_btGuildIntroductionBg.transform, "_txtGuildIntroductionValue");

        // 가입 정보
        _txtGuildWaitConfirm = UIContainerRoot.FindChildComponent<SpriteText>(_btGuildIntroductionBg.transform, "_txtGuildWaitConfirm");

        // 길드 정보 컨테이너 : 멤버 타이틀 컨테이너.
        _txtInfoContainer = _btInfoInBg.transform.FindChild("_txtInfo");
        _btnGuildNews = UIContainerRoot.AddInputDelegate<UIButton>(_btInfoInBg.transform, "_btnGuildNews", OnClickGuildNews);
        _txtGuildNews = UIContainerRoot.FindChildComponent<SpriteText>(_btnGuildNews.transform, "_txtGuildNews");
        _btnGuildDropOut = UIContainerRoot.AddInputDelegate<UIButton>(_btInfoInBg.transform, "_btnGuildDropOut", OnClickGuildDropOut);
        _txtGuildDropOut = UIContainerRoot.FindChildComponent<SpriteText>(_btnGuildDropOut.transform, "_txtGuildDropOut");
        // 가입 신청.
        _btnGuildRequestJoin = UIContainerRoot.FindChildComponent<UIButton>(_btInfoInBg.transform, "_btnGuildRequestJoin");
        _txtGuildRequestJoin = UIContainerRoot.FindChildComponent<SpriteText>(_btnGuildRequestJoin.transform, "_txtGuildRequestJoin");
        // 가입 신청 철회.
        _btnGuildRequestCancel = UIContainerRoot.AddInputDelegate<UIButton>(_btInfoInBg.transform, "_btnGuildRequestCancel", OnClickGuildRequestCancel);
        _txtGuildRequestCancel = UIContainerRoot.FindChildComponent<SpriteText>(_btnGuildRequestCancel.transform, "_txtGuildRequestCancel");

        // 운영 관련.
        _btnManageGuild = UIContainerRoot.AddInputDelegate<UIButton>(_btInfoInBg.transform, "_btnManageGuild", OnClickManageGuild);
        _btnManageGuildMember = UIContainerRoot.AddInputDelegate<UIButton>(_btInfoInBg.transform, "_btnManageGuildMember", OnClickManageGuildMember);
        _imgBadge = UIContainerRoot.FindChildComponent<PackedSprite>(_btnManageGuildMember.transform, "_imgBadge");

        // 길드 검색 폼
        _btSearchTxtBg = UIContainerRoot.FindChildComponent<BTButton>(_btRankerInBg.transform, "_btSearchTxtBg");
        _imgSearch = UIContainerRoot.FindChildComponent<PackedSprite>(_btSearchTxtBg.transform, "_imgSearch");
        _tefSearch = UIContainerRoot.FindChildComponent<UITextField>(_btSearchTxtBg.transform, "_tefSearch");
        _txtSearchInput = UIContainerRoot.FindChildComponent<SpriteText>(_tefSearch.transform, "_txtSearchInput");
        // The value-changed delegate runs on every edit, and the commit delegate runs when the
        // input is submitted. Only the commit delegate starts a search.
        _tefSearch.SetValueChangedDelegate(OnValueSearchGuildName);
        _tefSearch.SetCommitDelegate(OnCommitSearchGuild);

        // 추천 길드
        _btnRecommend = UIContainerRoot.AddInputDelegate<UIButton>(_btRankerInBg.transform, "_btnRecommend", OnClickRecommend);
        _txtSearchResult = UIContainerRoot.FindChildComponent<SpriteText>(_btRankerInBg.transform, "_txtSearchResult");
        // This call needs the tab texts and button texts found above, so it has to run at the end
        // of SetChild.
        SetDefaultText();
    }
    #endregion
    #region Common Proccess
    private void SetDefaultText()
    {
        _uiTab[0]._txtTab.Text = LocalizationUtil.GetMent(920275302);
        _uiTab[1]._txtTab.Text = LocalizationUtil.GetMent(920275303);
        _uiTab[2]._txtTab.Text = LocalizationUtil.GetMent(920275304);
        _txtGuildNews.Text = LocalizationUtil.GetMent(920275716);
        _txtGuildDropOut.Text = LocalizationUtil.GetMent(920275717);
        _txtGuildRequestJoin.Text = LocalizationUtil.GetMent(920275313);
        _txtGuildRequestCancel.Text = LocalizationUtil.GetMent(920275502);
        _btnManageGuildMember.Text = LocalizationUtil.GetMent(920275708);
        _btnManageGuild.Text = LocalizationUtil.GetMent(920275709);
        // 추천 길드
        _btnRecommend.Text = LocalizationUtil.GetMent(920275406);
    }

    /// <summary>
    /// Ignores the call if the window is closed or if the tab is already current, so tapping the
    /// active tab does not reload it. Otherwise it records the previous tab, resets the shared
    /// widgets in a fixed order and starts the new tab's data request.
    /// </summary>
    public void ChangeTap(GuildUtil.eGuildTab newTab)
    {
        if (_isOpened == false)
            return;

        if (_currentTab == newTab)
            return;

        _prevTab = _currentTab;
        _currentTab = newTab;

        SetDefaultState();
        ToggleTabImage();
        ToggleScrollList();
        TogglePageButton();
        ClearGuildInfo();

        ExecuteCurrentTabProccess();
    }

    /// <summary>
    /// Moves the selection highlight to slot for the given tab. It returns false, and changes
    /// nothing, when slot is already selected, so a repeated tap on the same slot can be detected
    /// by the caller. The old slot is deselected before the new one is marked.
    /// </summary>
    public bool ChangeSelectSlot(GuildUtil.eGuildTab tabType, UIGuildSlotBase slot)
    {
        if (_selectSlot[(int)tabType] == slot)
            return false;

        if (_selectSlot[(int)tabType] != null)
        {
            _selectSlot[(int)tabType].SetSelected(false);
        }
        _selectSlot[(int)tabType] = slot;
        _selectSlot[(int)tabType].SetSelected(true);
        return true;
    }

    /// <summary>
    /// Starts the asynchronous load for _currentTab. All widget updates happen in GuildManager
    /// callbacks, so the UI stays in the cleared state set by ChangeTap or RefreshCurrentTap until
    /// the response arrives.
    /// </summary>
    private void ExecuteCurrentTabProccess()
    {
        switch (_currentTab)
        {
            // 순위 상단 길드.
            case GuildUtil.eGuildTab.GuildRank:
                // This callback only sets the tip text and hides the join button when the player
                // is already in a guild. It does not build the list; in this class the GuildRank
                // list is drawn by RefreshRankerGuild.
                SingletonBase<GuildManager>.Instance.RequestGuildRanks((bool isSuccess) =>
                {
                    SetCurrentTabState();
                    SingletonBase<GuildManager>.Instance._guildManagement.IssueAction();

                    if (SingletonBase<GuildManager>.Instance._guildManagement.IsJoinGuild() == true)
                    {
                        SetActiveGuildRequest(false);
                    }
                });
                break;
            // 가입, 신청, 검색 길드 얻어옴.
            case GuildUtil.eGuildTab.GuildInfo:
                // 내 길드 유무 체크.
                SingletonBase<GuildManager>.Instance.RequestGuildInform((isSuccess) =>
                {
                    // If the response leaves no member info, the callback returns before
                    // IssueAction runs, and the panel keeps the empty-guild text that
                    // ClearGuildInfo set.
                    GuildUtil.MemberInfo member = SingletonBase<GuildManager>.Instance._guildManagement.GetMemberInfo();
                    if(member == null)
                    {
                        return;
                    }
                    SingletonBase<GuildManager>.Instance._guildManagement.IssueAction();

                    switch (member.GetState())
                    {
                        // 가입되어 있다면,
                        case GuildUtil.MemberStateType.Join:
                            // 멤버 리스트 세팅.
                            SingletonBase<GuildManager>.Instance.RequestGuildMembers((isSuccess2) =>
                            {
                                // My guild info.
                                SetMyGuildInfo();
                                // The member list is built after the guild info, and only once the
                                // member request has returned.
                                SetGuildMemberScroll();
                                // 대기 길드가 없을시에 항상 설정을 맞춰 페이지 초기화.
                                SetPageButton(1, 1);
                            });
                            break;
                        // 대기 길드가 있을 경우 대기 길드를 얻어옴
                        case GuildUtil.MemberStateType.Applications:
                            SetOfferGuildInfo();
                            break;
                        default:
                            SetCurrentTabState();
                            break;
                    }
                });
                break;

            // GuildSearch lands here. It loads nothing at first and only shows the search form,
            // the recommend button and its texts, until a search or recommendation request is
            // made.
            default:
                SetCurrentTabState();
                break;
        }
    }

    /// <summary>
    /// Both arrows are disabled first and then enabled only where a neighbouring page exists. For
    /// example, current 2 and total 3 give "2/3" with both arrows enabled. Current 1 and total 1
    /// give "1/1" with both disabled. A total of 0 leaves the text blank with both arrows disabled.
    /// </summary>
    private void SetPageButton(int currnet, int total)
    {
        _btnLeft.controlIsEnabled = false;
        _btnRight.controlIsEnabled = false;
        if (total == 0)
        {
            _txtPage.Text = string.Empty;
        }
        else
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(currnet.ToString());
            sb.Append("/");
            sb.Append(total.ToString());

            _txtPage.Text = sb.ToString();

            if (currnet > 1)
                _btnLeft.controlIsEnabled = true;

            if (currnet < total)
                _btnRight.controlIsEnabled = true;

        }
    }

    /// <summary>
    /// Fills the info panel with the player's own guild and returns false if the player has not
    /// joined one or if the guild or member data is missing. ClearGuildInfo runs first, so a false
    /// return leaves the empty-guild text in place. The member's grade decides whether the
    /// management buttons appear.
    /// </summary>
    public bool SetMyGuildInfo()
    {
        ClearGuildInfo();
        if (SingletonBase<GuildManager>.Instance._guildManagement.IsJoinGuild() == false)
            return false;

        _infoContainer.gameObject.SetActive(true);

        GuildUtil.GuildInfo myGuildInfo = SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo();
        if(myGuildInfo == null)
        {
            return false;
        }

        GuildUtil.MemberInfo memberInfo = SingletonBase<GuildManager>.Instance._guildManagement.GetMemberInfo();
        if (memberInfo == null)
        {
            return false;
        }

        SetEmblem(myGuildInfo._emblemCode);
        SetGuildName(myGuildInfo._name);
        // Shows the current and maximum member counts, for example "12/30" followed by the
        // localized suffix.
        SetMemberCount(myGuildInfo._memberCount, SingletonBase<GuildManager>.Instance.GetMaxMemberCount(), 920275305);
        // Open state here comes from _guildManagement.IsOpen, while SetGuildInfo derives it from
        // the guild entry's own _state.
        SetJoinAble(SingletonBase<GuildManager>.Instance._guildManagement.IsOpen());
        SetGuildInfoText(920275710);
        SetRank(myGuildInfo._guildRank, 920275711, 920275714);
        SetHS(myGuildInfo._gs, 920275712);
        SetGuildMaster(myGuildInfo._MasterName, 920275713);
        SetIntroduction(myGuildInfo._notice, 920275715);

        _txtEmptyGuild.gameObject.SetActive(false);

        // 길드 소식, 길드 탈퇴 버튼은 나의 길드 조회시 항상 출력되어야함. 
        _btnGuildNews.gameObject.SetActive(true);
        _btnGuildDropOut.gameObject.SetActive(true);

        switch (memberInfo.GetGrade())
        {
            //우두머리 혹은 부우두머리
            case GuildUtil.GradeType.Master:
            case GuildUtil.GradeType.ViceMaster:
                _btnManageGuildMember.gameObject.SetActive(true);
                _btnManageGuild.gameObject.SetActive(true);
                // For Master or ViceMaster, a "guild" display-data request is sent and the badge
                // on the member-management button is refreshed from IsNewOffer when the request
                // succeeds. On failure the badge keeps its earlier state. The badge sits under
                // that button, so hiding the button hides it too.
                ArrayList paramOtherData = new ArrayList();
                paramOtherData.Add("guild");
                ProtocolManager.Instance.characterProtocol.RequestDisplayData(paramOtherData, (isSuccess) =>
                {
                    if(isSuccess == false)
                    {
                        return;
                    }
                    _imgBadge.gameObject.SetActive(SingletonBase<GuildManager>.Instance._guildManagement.IsNewOffer());
                });
                break;
            default:
                _btnManageGuildMember.gameObject.SetActive(false);
                _btnManageGuild.gameObject.SetActive(false);
                break;
        }
        

        return true;
    }

    /// <summary>
    /// 대기 중인 길드가 있을 경우 가입 신청중인 길드 정보를 표시합니다.
    /// </summary>
    public bool SetOfferGuildInfo()
    {
        ClearGuildInfo();
        GuildUtil.eGuildTab currentTab = GuildUtil.eGuildTab.GuildInfo;
        
        if (_scrList[(int)currentTab].gameObject.activeInHierarchy == false)
            return false;

        _selectSlot[(int)currentTab] = null;
        _scrList[(int)currentTab].ClearList(true);

        if (SingletonBase<GuildManager>.Instance._guildManagement.IsWatingGuild() == false)
            return false;

        GuildUtil.GuildInfo offerGuildInfo = SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo();
        if(offerGuildInfo == null)
        {
            return false;
        }

        _infoContainer.gameObject.SetActive(true);

        SetEmblem(offerGuildInfo._emblemCode);
        SetGuildName(offerGuildInfo._name);
        SetMemberCount(offerGuildInfo._memberCount, SingletonBase<GuildManager>.Instance.GetMaxMemberCount(), 920275305);
        SetJoinAble(SingletonBase<GuildManager>.Instance._guildManagement.IsOpen());
        SetGuildInfoText(920275710);
        SetRank(offerGuildInfo._guildRank, 920275711, 920275714);
        SetHS(offerGuildInfo._gs, 920275712);
        SetGuildMaster(offerGuildInfo._MasterName, 920275713);

        _txtGuildWaitConfirm.gameObject.SetActive(true);
        _txtGuildWaitConfirm.Text = LocalizationUtil.GetMent(920275501);

        _txtEmptyMent.gameObject.SetActive(false);
        _txtEmptyGuild.gameObject.SetActive(false);
        _btnGuildRequestCancel.gameObject.SetActive(true);
        // The cancel button's handler is set again here every time the applied guild is shown.
        _btnGuildRequestCancel.SetInputDelegate(OnClickGuildRequestCancel);
        UIGuildSlotRoot slot = UIGuildSlotRoot.Create(_scrList[(int)currentTab]);
        // The slot is keyed by the guild's _idx. The slot reads the rest of its data through that
        // key.
        slot._itemSlot.InsertItem(this, GuildUtil.eGuildSlotType.OfferGuildInfo, offerGuildInfo._idx);

        // 아직 선택된 길드가 없을 시에 길드 정보를 새로 설정. 
        if (_selectSlot[(int)currentTab] == null)
        {
            ChangeSelectSlot(currentTab, slot._itemSlot);
        }

        return true;
    }

    // 길드 멤버 목록
    private void SetGuildMemberScroll()
    {
        // Rebuilds the GuildInfo list from the cached member list, with one slot per member keyed
        // by _userSeq, and selects the first slot. It returns without change if that list is not
        // active.
        GuildUtil.eGuildTab currentTab = GuildUtil.eGuildTab.GuildInfo;
        
        if (_scrList[(int)currentTab].gameObject.activeInHierarchy == false)
            return;

        _selectSlot[(int)currentTab] = null;
        _scrList[(int)currentTab].ClearList(true);

        List<GuildUtil.MemberInfo> memberList = SingletonBase<GuildManager>.Instance._guildMember.GetList();
        int count = memberList.Count;
        if (count > 0)
        {
            // Text is cleared here but the widget is not hidden. SetGuildScroll hides the widget
            // instead.
            _txtEmptyMent.Text = string.Empty;
            for (int i = 0; i < count; i++)
            {
                UIGuildSlotRoot slot = UIGuildSlotRoot.Create(_scrList[(int)currentTab]);
                slot._itemSlot.InsertItem(this, GuildUtil.eGuildSlotType.GuildMember, memberList[i]._userSeq);
                // 아직 선택된 길드가 없을 시에 길드 정보를 새로 설정. 
                if (_selectSlot[(int)currentTab] == null)
                {
                    ChangeSelectSlot(GuildUtil.eGuildTab.GuildInfo, slot._itemSlot);
                }
            }
        }
        // 없을경우 아랫 멘트 표기.
        else
        {
            // With no members, the empty tip is shown and the info panel is cleared.
            SetEmptyTipText(920275718);
            ClearGuildInfo();
        }
        
    }

    /// <summary>
    /// Rebuilds one tab's list from the cached GuildManager list that matches slotType, keyed by
    /// guild _idx, and selects the first slot. Any other slotType leaves list null, which takes the
    /// empty path. The empty path shows the SetEmptyTip text and clears the info panel. The method
    /// returns at once when that tab's list is inactive, so a response for a tab the user has left
    /// does not draw into a hidden list.
    /// </summary>
    private void SetGuildScroll(GuildUtil.eGuildTab Tab, GuildUtil.eGuildSlotType slotType, int SetEmptyTip)
    {
        if (_scrList[(int)Tab].gameObject.activeInHierarchy == false)
            return;

        _selectSlot[(int)Tab] = null;
        _scrList[(int)Tab].ClearList(true);

        List<GuildUtil.GuildInfo> list = null;
        switch (slotType)
        {
            case GuildUtil.eGuildSlotType.RankerGuild:
                list = SingletonBase<GuildManager>.Instance._guildRank.GetList();
                break;
            case GuildUtil.eGuildSlotType.RecommendGuild:
                list = SingletonBase<GuildManager>.Instance._guildRecommend.GetList();
                break;
            case GuildUtil.eGuildSlotType.SearchGuild:

                list = SingletonBase<GuildManager>.Instance._guildSearch.GetList();
                break;
            default:
                break;
        }

        if (list == null || list.Count <= 0)
        {
            SetEmptyTipText(SetEmptyTip);
            ClearGuildInfo();
        }
        else
        {
            for (int i = 0; i < list.Count; i++)
            {
                UIGuildSlotRoot slot = UIGuildSlotRoot.Create(_scrList[(int)Tab]);
                slot._itemSlot.InsertItem(this, slotType, list[i]._idx);

                // 아직 선택된 길드가 없을 시에 길드 정보를 새로 설정. 
                if (_selectSlot[(int)Tab] == null)
                {
                    ChangeSelectSlot(Tab, slot._itemSlot);
                }
            }
            _txtEmptyMent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows one guild entry in the info panel with a different set of title codes than
    /// SetMyGuildInfo uses. A null Info leaves only the empty-guild text. The join button appears
    /// only when the guild is open and the player is in no guild.
    /// </summary>
    public void SetGuildInfo(GuildUtil.GuildInfo Info)
    {
        ClearGuildInfo();
        if (Info == null)
            return;

        _infoContainer.gameObject.SetActive(true);

        SetEmblem(Info._emblemCode);
        SetGuildName(Info._name);
        SetMemberCount(Info._memberCount, SingletonBase<GuildManager>.Instance.GetMaxMemberCount(), 920275305);
        // Any _state that converts to an integer above 0 counts as open. A state of 0 shows the
        // closed animation frame and text.
        SetJoinAble(System.Convert.ToInt32(Info._state) > 0 ? true : false);
        SetGuildInfoText(920275307);
        SetRank(Info._guildRank, 920275309, 920275308);
        SetHS(Info._gs, 920275310);
        SetGuildMaster(Info._MasterName, 920275311);
        SetIntroduction(Info._description, 920275312);        

        // 상위 길드가 가입중이면 false.
        if (Info.IsOpen() == false || SingletonBase<GuildManager>.Instance._guildManagement.IsJoinGuild() == true)
        {
            SetActiveGuildRequest(false);
        }
        else
        {
            SetActiveGuildRequest(true);
        }

        _txtEmptyGuild.gameObject.SetActive(false);
    }

    /// <summary>
    /// _btnGuildRequestJoin gets no handler in SetChild, so this is where its tap handler is set,
    /// each time it is shown.
    /// </summary>
    private void SetActiveGuildRequest(bool isActive)
    {
        _btnGuildRequestJoin.gameObject.SetActive(isActive);
        if(isActive == true)
        {
            _btnGuildRequestJoin.SetInputDelegate(OnClickRequestJoinGuild);
        }
    }
    /// <summary>
    /// Redraws the GuildRank list and pager from _guildRank's cache. It does nothing unless
    /// GuildRank is current. The page buttons call it after the page changes.
    /// </summary>
    public void RefreshRankerGuild()
    {
        if (_currentTab != GuildUtil.eGuildTab.GuildRank)
            return;

        SetGuildScroll(GuildUtil.eGuildTab.GuildRank, GuildUtil.eGuildSlotType.RankerGuild, 920875019);
        SetPageButton(SingletonBase<GuildManager>.Instance._guildRank._curPage, SingletonBase<GuildManager>.Instance._guildRank._totalPage);
    }

    /// <summary>
    /// Draws search results and marks the search tab as showing them, so the pager moves through
    /// _guildSearch. The result count is put into the result text through StringReplace.
    /// </summary>
    public void RefreshSearchGuild()
    {
        if (_currentTab != GuildUtil.eGuildTab.GuildSearch)
            return;

        _isSearchResult = true;
        SetGuildScroll(GuildUtil.eGuildTab.GuildSearch, GuildUtil.eGuildSlotType.SearchGuild, 920875042);
        SetPageButton(SingletonBase<GuildManager>.Instance._guildSearch._curPage, SingletonBase<GuildManager>.Instance._guildSearch._totalPage);

        int searchCount = SingletonBase<GuildManager>.Instance._guildSearch.GetSearchCount();
        SetSearchResult(920275404, searchCount.ToString());
        SetTipText(920275405);
    }

    /// <summary>
    /// Draws recommended guilds on the search tab and clears _isSearchResult, so the pager moves
    /// through _guildRecommend. Passing null for the replacement makes SetSearchResult use the
    /// plain ment text.
    /// </summary>
    public void RefreshRecommendGuild()
    {
        if (_currentTab != GuildUtil.eGuildTab.GuildSearch)
            return;

        _isSearchResult = false;
        SetGuildScroll(GuildUtil.eGuildTab.GuildSearch, GuildUtil.eGuildSlotType.RecommendGuild, 920875042);
        SetPageButton(SingletonBase<GuildManager>.Instance._guildRecommend._curPage, SingletonBase<GuildManager>.Instance._guildRecommend._totalPage);
        SetSearchResult(920275401, null);
        SetTipText(920275403);
    }

    /// <summary>
    /// Only acts on the GuildInfo tab. A player with no guild gets a cleared panel and the empty
    /// member tip. The member list is not rebuilt here.
    /// </summary>
    public void RefreshMyGuildInfo()
    {
        if (_currentTab != GuildUtil.eGuildTab.GuildInfo)
            return;

        if (SingletonBase<GuildManager>.Instance._guildManagement.IsJoinGuild() == true)
        {
            SetMyGuildInfo();
        }
        else
        {
            ClearGuildInfo();
            SetEmptyTipText(920275718);
        }
    }

    /// <summary>
    /// Rebuilds the member list and pager from _guildMember's current page and updates the member
    /// count line. It returns without change when there is no guild info, so a stale call after
    /// leaving the guild does nothing.
    /// </summary>
    public void RefreshGuildMemberList()
    {
        if (_currentTab != GuildUtil.eGuildTab.GuildInfo)
            return;

        GuildUtil.GuildInfo guildInfo = SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo();
        if (guildInfo == null)
            return;

        SetGuildMemberScroll();

        int currentPage = SingletonBase<GuildManager>.Instance._guildMember._curPage;
        int totalPage = SingletonBase<GuildManager>.Instance._guildMember._totalPage;
        SetPageButton(currentPage, totalPage);
        SetMemberCount(guildInfo._memberCount, SingletonBase<GuildManager>.Instance.GetMaxMemberCount(), 920275305);
    }

    private void SetTipText(int mentCode)
    {
        _txtTip.gameObject.SetActive(true);
        _txtTip.Text = LocalizationUtil.GetMent(mentCode);
    }

    private void SetEmptyTipText(int mentCode)
    {
        // A code of 0 or below is ignored. This way SetCurrentTabState can pass 0 for GuildRank,
        // and the empty text stays hidden after SetDefaultState.
        if (mentCode <= 0)
            return;

        _txtEmptyMent.gameObject.SetActive(true);
        _txtEmptyMent.Text = LocalizationUtil.GetMent(mentCode);
    }

    private void SetGuildInfoText(int titleCode)
    {
        _txtGuildInfo.gameObject.SetActive(true);
        _txtGuildInfo.Text = LocalizationUtil.GetMent(titleCode);
    }

    private void SetGuildName(string guildName)
    {
        _txtGuildName.gameObject.SetActive(true);
        _txtGuildName.Text = guildName;
    }

    private void SetMemberCount(int current, int max, int mentCode)
    {
        _txtGuildUserCount.gameObject.SetActive(true);
        StringBuilder sb = new StringBuilder();
        sb.Append(current.ToString());
        sb.Append("/");
        sb.Append(max.ToString());
        sb.Append(LocalizationUtil.GetMent(mentCode));
        _txtGuildUserCount.Text = sb.ToString();
    }

    // 서버에서 내려 받은 값으로 텍스트 설정할 때.
    private void SetSearchResult(int mentCode, string replace)
    {
        _txtSearchResult.gameObject.SetActive(true);
        if (string.IsNullOrEmpty(replace) == false)
        {
            string[] changeText = { replace };
            var newMent = new Constants.StringReplace(LocalizationUtil.GetMent(mentCode), changeText);
            _txtSearchResult.Text = newMent._NewText;
        }
        else
        {
            _txtSearchResult.Text = LocalizationUtil.GetMent(mentCode);
        }
    }

    /// <summary>
    /// The rank is formatted with "N0", so 1234 shows with a group separator, such as "1,234",
    /// depending on the current culture. The localized suffix from mentCode is then appended.
    /// </summary>
    private void SetRank(int rank, int titleCode, int mentCode)
    {
        _txtGuildRank.gameObject.SetActive(true);
        _txtGuildRank.Text = LocalizationUtil.GetMent(titleCode);
        _txtGuildRankValue.gameObject.SetActive(true);
        StringBuilder sb = new StringBuilder();
        sb.Append(rank.ToString("N0"));
        sb.Append(LocalizationUtil.GetMent(mentCode));
        _txtGuildRankValue.Text = sb.ToString();
    }

    private void SetHS(int hs, int titleCode)
    {
        _txtGuildHs.gameObject.SetActive(true);
        _txtGuildHs.Text = LocalizationUtil.GetMent(titleCode);
        _txtGuildHsValue.gameObject.SetActive(true);
        _txtGuildHsValue.Text = hs.ToString("N0");
    }

    private void SetGuildMaster(string masterName, int titleCode)
    {
        _txtGuildMaster.gameObject.SetActive(true);
        _txtGuildMaster.Text = LocalizationUtil.GetMent(titleCode);
        _txtGuildMasterValue.gameObject.SetActive(true);
        _txtGuildMasterValue.Text = masterName;
    }

    private void SetIntroduction(string introduction, int titleCode)
    {
        _txtGuildIntroduction.gameObject.SetActive(true);
        _txtGuildIntroduction.Text = LocalizationUtil.GetMent(titleCode);
        _txtGuildIntroductionValue.gameObject.SetActive(true);
        _txtGuildIntroductionValue.Text = introduction;
    }

    private void SetWaitConfirm(int mentCode)
    {
        _txtGuildWaitConfirm.gameObject.SetActive(true);
        _txtGuildWaitConfirm.Text = LocalizationUtil.GetMent(mentCode);
    }

    /// <summary>
    /// Unknown emblem codes leave the emblem hidden, because every caller has just run
    /// ClearGuildInfo. Known codes have their icon key read from the data table's "icon_img_key"
    /// column and drawn at 80 by 80.
    /// </summary>
    private void SetEmblem(int emblemCode)
    {
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(emblemCode) == false)
            return;

        _imgEmblem.gameObject.SetActive(true);
        int iconKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(emblemCode, "icon_img_key");
        ChangeSimpleSprite(_imgEmblem, iconKey, 80, 80);
    }

    private void SetJoinAble(bool isOpen)
    {
        _imgGuildState.gameObject.SetActive(true);
        // Animation frame 1 marks an open guild and frame 0 a closed one, and the matching state
        // text is chosen the same way.
        _imgGuildState.PlayAnim(isOpen ? 1 : 0);
        int mentCode =isOpen ? 920275019 : 920275018;
        _txtGuildState.Text = LocalizationUtil.GetMent(mentCode);
    }

    /// <summary>
    /// Reloads the current tab without switching: it resets the shared widgets, empties the current
    /// list and pager, clears the panel and requests the data again. Unlike ChangeTap, it does not
    /// skip a tab that is already current and does not touch the tab images.
    /// </summary>
    public void RefreshCurrentTap()
    {
        if (_isOpened == false)
            return;

        SetDefaultState();
        _scrList[(int)_currentTab].ClearList(true);
        TogglePageButton();
        ClearGuildInfo();

        ExecuteCurrentTabProccess();
    }

    /// <summary>
    /// Hides every per-guild widget and button and shows only the empty-guild text. Each setter
    /// that fills the panel calls this first and then turns its own widgets back on, so nothing
    /// from the previous guild stays visible.
    /// </summary>
    private void ClearGuildInfo()
    {
        _imgEmblem.gameObject.SetActive(false);
        _txtGuildName.gameObject.SetActive(false);
        _txtGuildUserCount.gameObject.SetActive(false);
        _imgGuildState.gameObject.SetActive(false);

        _txtGuildInfo.gameObject.SetActive(false);

        _txtGuildRank.gameObject.SetActive(false);
        _txtGuildRankValue.gameObject.SetActive(false);
        _txtGuildHs.gameObject.SetActive(false);
        _txtGuildHsValue.gameObject.SetActive(false);
        _txtGuildMaster.gameObject.SetActive(false);
        _txtGuildMasterValue.gameObject.SetActive(false);

        _txtGuildIntroduction.gameObject.SetActive(false);
        _txtGuildIntroductionValue.gameObject.SetActive(false);

        _txtGuildWaitConfirm.gameObject.SetActive(false);

        _btnGuildDropOut.gameObject.SetActive(false);
        _btnGuildNews.gameObject.SetActive(false);
        _btnGuildRequestCancel.gameObject.SetActive(false);
        _btnGuildRequestJoin.gameObject.SetActive(false);

        _infoContainer.gameObject.SetActive(false);
        _btnManageGuild.gameObject.SetActive(false);
        _btnManageGuildMember.gameObject.SetActive(false);

        _txtEmptyGuild.gameObject.SetActive(true);
        _txtEmptyGuild.Text = LocalizationUtil.GetMent(920275315);
    }

    /// <summary>
    /// Sets the tip and empty texts for _currentTab. Only the GuildSearch case shows the search
    /// form and recommend button again after SetDefaultState has hidden them. GuildRank leaves
    /// emptyMentCode at 0, so its empty text stays hidden.
    /// </summary>
    private void SetCurrentTabState()
    {
        int tipMentCode = 0;
        int emptyMentCode = 0;
        switch (_currentTab)
        {
            case GuildUtil.eGuildTab.GuildRank:
                tipMentCode = 920275306;
                break;
            case GuildUtil.eGuildTab.GuildSearch:
                _btSearchTxtBg.gameObject.SetActive(true);
                _btnRecommend.gameObject.SetActive(true);
                emptyMentCode = 920275407;
                tipMentCode = 920275407;
                break;
            case GuildUtil.eGuildTab.GuildInfo:
                emptyMentCode = 920275718;
                tipMentCode = 920275707;
                break;
        }
        SetEmptyTipText(emptyMentCode);
        SetTipText(tipMentCode);
    }

    private void SetDefaultState()
    {
        // Clears the search input and resets its label, so text typed on the search tab does not
        // remain after a tab change or refresh.
        _tefSearch.Text = string.Empty;
        _txtSearchInput.Text = LocalizationUtil.GetMent(920275402);

        // recommend, search
        _btSearchTxtBg.gameObject.SetActive( false);
        _btnRecommend.gameObject.SetActive(false);

        // tip
        _txtEmptyMent.gameObject.SetActive(false);
        _txtSearchResult.gameObject.SetActive(false);
    }

    /// <summary>
    /// Frame 0 marks the old tab header as unselected and frame 1 marks the current one.
    /// </summary>
    private void ToggleTabImage()
    {
        if (_prevTab != GuildUtil.eGuildTab.None)
        {
            _uiTab[(int)_prevTab]._imgTab.PlayAnim(0);
        }

        _uiTab[(int)_currentTab]._imgTab.PlayAnim(1);
    }

    private void ToggleScrollList()
    {
        // The previous tab's list is emptied and hidden, and its selection is forgotten. Callbacks
        // arriving late for that tab then fail the activeInHierarchy check in the list builders.
        if (_prevTab != GuildUtil.eGuildTab.None)
        {
            _scrList[(int)_prevTab].ClearList(true);
            _scrList[(int)_prevTab].gameObject.SetActive(false);
            _selectSlot[(int)_prevTab] = null;
        }
        
        _scrList[(int)_currentTab].gameObject.SetActive(true);
    }

    /// <summary>
    /// Blanks the pager until the new tab's data arrives and a Refresh method or SetPageButton
    /// fills it in.
    /// </summary>
    private void TogglePageButton()
    {
        _txtPage.Text = string.Empty;
        _btnLeft.controlIsEnabled = false;
        _btnRight.controlIsEnabled = false;
    }

    #endregion

    #region OnClick Callback
    // Click Delegate 부분.
    private void OnClickPrevPage(ref POINTER_INFO ptr)
    {
        // All click handlers here react only to TAP events and ignore the other pointer events.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);

            UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow, 1f);

            switch (_currentTab)
            {
                case GuildUtil.eGuildTab.GuildRank:
                    // The list is redrawn only when PrevPage returns true. When it returns false,
                    // the list and pager stay as they are.
                    if(SingletonBase<GuildManager>.Instance._guildRank.PrevPage() == true)
                    {
                        RefreshRankerGuild();
                    }
                    break;

                case GuildUtil.eGuildTab.GuildSearch:
                    // On the search tab, paging moves through whichever list is shown.
                    if (_isSearchResult == true)
                    {
                        if (SingletonBase<GuildManager>.Instance._guildSearch.PrevPage() == true)
                        {
                            RefreshSearchGuild();
                        }
                    }
                    else if (SingletonBase<GuildManager>.Instance._guildRecommend.PrevPage() == true)
                    {
                        RefreshRecommendGuild();
                    }
                    break;

                case GuildUtil.eGuildTab.GuildInfo:
                    if (SingletonBase<GuildManager>.Instance._guildMember.PrevPage() == true)
                    {
                        RefreshGuildMemberList();
                    }
                    break;
            }
        }
    }

    private void OnClickNextPage(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Unlike the left arrow, this passes its own pair of scale vectors with a negative x
            // to the click animation.
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, new Vector3(-0.9f, 0.9f, 1f), new Vector3(-1f, 1f, 1f));

            UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow, 1f);

            switch (_currentTab)
            {
                case GuildUtil.eGuildTab.GuildRank:
                    if (SingletonBase<GuildManager>.Instance._guildRank.NextPage() == true)
                    {
                        RefreshRankerGuild();
                    }
                    break;

                case GuildUtil.eGuildTab.GuildSearch:
                    if (_isSearchResult == true)
                    {
                        if (SingletonBase<GuildManager>.Instance._guildSearch.NextPage() == true)
                        {
                            RefreshSearchGuild();
                        }
                    }
                    else if (SingletonBase<GuildManager>.Instance._guildRecommend.NextPage() == true)
                    {
                        RefreshRecommendGuild();
                    }
                    break;

                case GuildUtil.eGuildTab.GuildInfo:
                    if (SingletonBase<GuildManager>.Instance._guildMember.NextPage() == true)
                    {
                        RefreshGuildMemberList();
                    }
                    break;
            }
        }
    }

    private void OnClickTab(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            GuildUtil.eGuildTab tabType = GuildUtil.eGuildTab.None;
            // Maps the tapped button's object name to a tab, using the names given in SetChild.
            switch (ptr.targetObj.name)
            {
                case "_btnTab1":
                    tabType = GuildUtil.eGuildTab.GuildRank;
                    break;

                case "_btnTab2":
                    tabType = GuildUtil.eGuildTab.GuildSearch;
                    break;

                case "_btnTab3":
                    tabType = GuildUtil.eGuildTab.GuildInfo;
                    break;
            }

            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);

            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f);

            // ChangeTap ignores a tap on the tab that is already current.
            ChangeTap(tabType);
        }
    }
    #endregion
    #region OnClick Guild Tab
    private void OnClickGuildNews(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f);

            // The news window is created only after the news request succeeds, and only if it is
            // not already open, so repeated taps do not stack copies of it.
            SingletonBase<GuildManager>.Instance.RequestGuildNews((isSuccesss) =>
            {
                if (isSuccesss == false)
                    return;

                if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIGuildNews.GetDefaultName()) == false)
                {
                    UIGuildNews.Create();
                    UIGuildNews.CallSetNews();
                }
            });

        }
    }

    /// <summary>
    /// Ends the player's membership. A Master first passes CheckGuildDestroy and confirms, and then
    /// the whole guild is destroyed. Any other member confirms and then leaves. Both paths show a
    /// result popup whose OK button switches to GuildRank.
    /// </summary>
    private void OnClickGuildDropOut(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f);

            if (SingletonBase<GuildManager>.Instance._guildManagement.IsJoinGuild() == false)
                return;

            // 길드 마스터인지 체크
            if (SingletonBase<GuildManager>.Instance._guildManagement.IsMaster() == true)
            {
                SingletonBase<GuildManager>.Instance.CheckGuildDestroy((isSuccess) =>
                {
                    if(isSuccess == true)
                    {
                        UISystemPopUp.Show(new SystemPopupInfo(920875025, () =>
                        {
                            // destoryGuild
                            SingletonBase<GuildManager>.Instance.RequestGuildDestroy((isDestroySuccess) =>
                            {
                                if (isDestroySuccess == true)
                                {
                                    UISystemPopUp.Show(new SystemPopupInfo(920875026, () =>
                                    {
                                        ChangeTap(GuildUtil.eGuildTab.GuildRank);
                                    }, UISystemPopUp.ButtonTextCode.OK), false);
                                    // Shutdown runs right after the result popup is shown, without
                                    // waiting for its OK.
                                    SingletonGameObjectBase<GuildNetClient>.Instance.Shutdown();
                                }
                            });
                        }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
                    }
                });
            }
            else
            {
                UISystemPopUp.Show(new SystemPopupInfo(920875023, () =>
                {
                    SingletonBase<GuildManager>.Instance.RequestGuildLeave((isSuccess) =>
                    {
                        if (isSuccess == true)
                        {
                            UISystemPopUp.Show(new SystemPopupInfo(920875024, () =>
                            {
                                ChangeTap(GuildUtil.eGuildTab.GuildRank);
                            }, UISystemPopUp.ButtonTextCode.OK), false);
                        }
                    });
                }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
            }
        }
    }

    /// <summary>
    /// Applies to the guild selected in the current tab's list. It does nothing when no slot is
    /// selected. CheckGuildJoin must succeed before RequestGuildJoin is sent, and only a successful
    /// join request shows the confirmation popup.
    /// </summary>
    private void OnClickRequestJoinGuild(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f);

            if (_selectSlot[(int)_currentTab] == null)
                return;

            int guildSeq = _selectSlot[(int)_currentTab]._seq;
            int joinState = _selectSlot[(int)_currentTab]._joinState;
            // 가입 가능 여부에 대한 체크
            SingletonBase<GuildManager>.Instance.CheckGuildJoin(guildSeq, joinState, (isSuccess1) =>
            {
                // 가입 가능할 시.
                if (isSuccess1 == true)
                {
                    // 가입신청 요청.
                    SingletonBase<GuildManager>.Instance.RequestGuildJoin(guildSeq, (isSuccess2) =>
                    {
                        if (isSuccess2 == true)
                        {
                            UISystemPopUp.Show(new SystemPopupInfo(920875016, null, UISystemPopUp.ButtonTextCode.OK), false);
                        }
                    });
                }
            });
        }
    }

    /// <summary>
    /// Asks for confirmation before withdrawing the pending application. After a successful cancel
    /// it shows a popup and returns to the GuildRank tab.
    /// </summary>
    private void OnClickGuildRequestCancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f);
            UISystemPopUp.Show(new SystemPopupInfo(920875020, () =>
            {
                // If the player has joined a guild by the time the confirmation is accepted, a
                // popup is shown and no cancel request is sent.
                if(SingletonBase<GuildManager>.Instance._guildManagement.IsJoinGuild() == true)
                {
                    UISystemPopUp.Show(new SystemPopupInfo(920875044, null, UISystemPopUp.ButtonTextCode.OK), false);
                    return;
                }
                // 대기길드가 있는 상태에서 서버에 데이터를 보내고 대기 길드 요청을 취소했기 때문에 예외처리.
                SingletonBase<GuildManager>.Instance.RequestGuildCancel((isSuccess) =>
                {
                    if (isSuccess == true)
                    {
                        UISystemPopUp.Show(new SystemPopupInfo(920875021, null, UISystemPopUp.ButtonTextCode.OK), false);
                        ChangeTap(GuildUtil.eGuildTab.GuildRank);
                    }
                });
            }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
        }
    }

    /// <summary>
    /// The buttons are hidden for other grades, but the grade is checked again on tap before the
    /// member management window opens.
    /// </summary>
    private void OnClickManageGuildMember(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f);

            GuildUtil.GradeType gradeType = SingletonBase<GuildManager>.Instance._guildManagement.GetMemberInfo().GetGrade();
            if (gradeType != GuildUtil.GradeType.Master && gradeType != GuildUtil.GradeType.ViceMaster)
                return;

            UIGuildManagement.Create();
        }
    }

    /// <summary>
    /// After the same grade check, GuildChange must report success before the info management
    /// window opens in Change mode.
    /// </summary>
    private void OnClickManageGuild(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f);

            GuildUtil.GradeType gradeType = SingletonBase<GuildManager>.Instance._guildManagement.GetMemberInfo().GetGrade();
            if (gradeType != GuildUtil.GradeType.Master && gradeType != GuildUtil.GradeType.ViceMaster)
                return;

            SingletonBase<GuildManager>.Instance._guildManagement.GuildChange((isSuccess) =>
            {
                if (isSuccess == true)
                {
                    UIGuildInfoManagement.Create(GuildUtil.GuildInfoManagementType.Change);
                }
            });
        }
    }
    #endregion
    #region OnClick Sub Page Guild Tab
    private void OnClickRecommend(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f);

            // No callback is passed. In this class, RefreshRecommendGuild is the method that draws
            // the recommended list.
            SingletonBase<GuildManager>.Instance.RequestGuildRecommend();
        }
    }
    #endregion
    #region On Select Sub Guild Tab
    /// <summary>
    /// Runs on every edit and passes the field to CheckInputText with the Name form type, so input
    /// checks apply while the user types.
    /// </summary>
    protected void OnValueSearchGuildName(IUIObject obj)
    {
        SingletonBase<GuildManager>.Instance.CheckInputText(_tefSearch, GuildUtil.InputFormType.Name);
    }

    private void OnCommitSearchGuild(IKeyFocusable control)
    {
        // The search is sent only when IsValidate accepts the text as a Name input. Otherwise the
        // commit does nothing.
        if (SingletonBase<GuildManager>.Instance.IsValidate(_tefSearch.Text, GuildUtil.InputFormType.Name) == false)
        {
            return;
        }

        SingletonBase<GuildManager>.Instance.RequestGuildSearch(_tefSearch.Text);
    }
    #endregion
}
