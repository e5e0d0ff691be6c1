/*
 * Shows a statue ranking window for one hero class, with a row of class tabs, a paged list of
 * ranking slots, and a panel with the player's own thumbnail, rank, VIP level, Gs value and name.
 * Create builds the container and hands the class code to Setup, which rejects non-positive codes,
 * opens the window and fills both the list and the player panel. List data and the current and
 * total page come from StatueManager's shared _RankingPageController, so the page arrows move that
 * controller and then rebuild the slots from it. Tapping a different tab asks StatueManager for
 * that class's ranking and redraws only when the request reports success.
 */
using UnityEngine;

using Holoville.HOTween;

public class UIStatueRankingInfo : UIContainerBase
{
    /// <summary>
    /// Holds one tab's button, its two sprites and the class code it stands for; because this is a
    /// struct, SetChild writes each field through _tabInfos[i] so that the array element itself is
    /// changed.
    /// </summary>
    private struct TabInfo
    {
        public Constants.HeroClassCode _classCode;
        public UIButton _btnTab;
        public PackedSprite _imgTab;
        public PackedSprite _imgPlayer;
    }

    private TabInfo[] _tabInfos;

    protected BTButton _btRankerBg;
    protected BTButton _btRankerInBg;
    protected PackedSprite _imgLine;
    protected PackedSprite _imgPageBg;
    protected SpriteText _txtPage;
    protected UIButton _btnRight;
    protected UIButton _btnLeft;
    protected SpriteText _txtEmptyMent;
    protected UIScrollList _scrList;
    protected SpriteText _txtTip;

    protected BTButton _btInfoBg;
    protected BTButton _btInfoInBg;
    protected SimpleSprite _imgThumnail;
    protected SpriteText _txtCharacterName;
    protected PackedSprite _btInfoBox;
    protected SpriteText _txtMyRank;
    protected PackedSprite _imgMyVip;
    protected SpriteText _txtMyVip;
    protected BTButton _btMyHs;
    protected SpriteText _txtMyHs;

    protected SpriteText _txtMyName;

    /// <summary>
    /// Class whose tab is highlighted; OnClickTab compares a tapped tab against it to skip
    /// reloading the class already shown.
    /// </summary>
    private Constants.HeroClassCode _CurSelectedHero;
    /// <summary>
    /// Created only when still null, so running Setup again does not build a second title bar.
    /// </summary>
    private UICommonBase _uiTitle;

    public UIStatueRankingInfo()
    {
           
    }

    public static string GetDefaultName()
    {
        return "UIStatueRankingInfo";
    }
    
    public override void OnInputBack()
    {
        Close();
    }
    
    protected override void _Awake()
    {
        BackStepUI();
    }
    
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    /// <summary>
    /// Runs the base close steps first, then asks UIControlManager to destroy this container by its
    /// _name.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

    /// <summary>
    /// Setup runs straight after creation; when classCode is zero or negative, Setup closes the
    /// window at once, so the caller still gets an instance that is already closing.
    /// </summary>
    public static UIStatueRankingInfo Create(int classCode)
    {
        UIStatueRankingInfo ret = UIContainerBase.Create<UIStatueRankingInfo>(UIStatueRankingInfo.GetDefaultName(),
                                                                964202,
                                                                false, null);
        ret.Setup(classCode);
        return ret;
    }

    /// <summary>
    /// Each lookup searches under a parent found by an earlier line, so the order matters; for
    /// example, _btRankerInBg must be resolved before _imgLine, _imgPageBg, _scrList and the
    /// empty-list text that sit under it.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();
        _btRankerBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btRankerBg");
        _btRankerInBg = UIContainerRoot.FindChildComponent<BTButton>(_btRankerBg.transform, "_btRankerInBg");
        _imgLine = UIContainerRoot.FindChildComponent<PackedSprite>(_btRankerInBg.transform, "_imgLine");
        _imgPageBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btRankerInBg.transform, "_imgPageBg");
        _txtPage = UIContainerRoot.FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");
        _btnRight = UIContainerRoot.AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnRight", OnClickPageRight);
        _btnLeft = UIContainerRoot.AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnLeft", OnClickPageLeft);
        _txtEmptyMent = UIContainerRoot.FindChildComponent<SpriteText>(_btRankerInBg.transform, "_txtEmptyMent");
        _scrList = UIContainerRoot.FindChildComponent<UIScrollList>(_btRankerInBg.transform, "_scrList");

        // Builds the names _btnTab1, _btnTab2 and so on for StatueUtil.StatueConst.TabCount tabs
        // and gives them consecutive class codes, so tab index 0 gets 300000001 and index 2 gets
        // 300000003.
        System.Text.StringBuilder tabName = new System.Text.StringBuilder();
        _tabInfos = new TabInfo[StatueUtil.StatueConst.TabCount];
        for(int i = 0; i < _tabInfos.Length; i++) {
            tabName.Append("_btnTab");
            tabName.Append(i + 1);
            _tabInfos[i]._btnTab = UIContainerRoot.AddInputDelegate<UIButton>(_btRankerBg.transform, tabName.ToString(), OnClickTab);
            // Clearing the builder keeps the next name from being appended onto the previous one.
            tabName.Length = 0;
            _tabInfos[i]._imgTab = UIContainerRoot.FindChildComponent<PackedSprite>(_tabInfos[i]._btnTab.transform, "_imgTab");
            _tabInfos[i]._classCode = (Constants.HeroClassCode)(300000001 + i);
            _tabInfos[i]._imgPlayer = UIContainerRoot.FindChildComponent<PackedSprite>(_tabInfos[i]._btnTab.transform, "_imgPlayer");
        }

        _btInfoBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btInfoBg");
        _btInfoInBg = UIContainerRoot.FindChildComponent<BTButton>(_btInfoBg.transform, "_btInfoInBg");
        _imgThumnail = UIContainerRoot.FindChildComponent<SimpleSprite>(_btInfoInBg.transform, "_imgThumnail");
        _txtCharacterName = UIContainerRoot.FindChildComponent<SpriteText>(_btInfoInBg.transform, "_txtCharacterName");
        _btInfoBox = UIContainerRoot.FindChildComponent<PackedSprite>(_btInfoInBg.transform, "_btInfoBox");
        _txtMyRank = UIContainerRoot.FindChildComponent<SpriteText>(_btInfoInBg.transform, "_txtMyRank");
        _imgMyVip = UIContainerRoot.FindChildComponent<PackedSprite>(_btInfoInBg.transform, "_imgMyVip");
        _txtMyVip = UIContainerRoot.FindChildComponent<SpriteText>(_imgMyVip.transform, "_txtMyVip");
        _btMyHs = UIContainerRoot.FindChildComponent<BTButton>(_btInfoInBg.transform, "_btMyHs");
        _txtMyHs = UIContainerRoot.FindChildComponent<SpriteText>(_btMyHs.transform, "_txtMyHs");
        _txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_btRankerBg.transform, "_txtTip");
        
        _txtMyName = UIContainerRoot.FindChildComponent<SpriteText>(_btInfoInBg.transform, "_txtMyName");

    }

    /// <summary>
    /// The code is cast to the enum without checking it against the tabs; if it matches none of
    /// them, SetTab and SetPlayer draw every tab as unselected.
    /// </summary>
    private void Setup(int classCode)
    {
        if (classCode <= 0) {
            Close();
            return;
        }

        if (_uiTitle == null) {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIStatueRankingInfo,
                                                  UIConstants.Property.Gold, 
                                                  UIConstants.Property.Gem,
                                                  UIConstants.Property.None, 
                                                  UIConstants.Property.None,
                                                  null);
        }

        _CurSelectedHero = (Constants.HeroClassCode)classCode;

        // The window is opened before any content is filled, then the ranking data, tab highlight
        // and player sprites are drawn in that order.
        Open();
        SetRankingInfo();
        SetTab(_CurSelectedHero);
        SetPlayer(_CurSelectedHero);
    }

    /// <summary>
    /// Redraws the player panel and the list together; OnClickTab calls this again once a new
    /// class's ranking has loaded.
    /// </summary>
    private void SetRankingInfo()
    {
        SetMyInfo();
        InsertSlots();
    }

    /// <summary>
    /// Updates the page label and arrows, clears any existing rows, then creates one slot root per
    /// entry returned by GetList(true) and fills that root's first slot; an empty result leaves the
    /// list with no rows.
    /// </summary>
    public void InsertSlots()
    {
        SetPage();
        if (_scrList != null && _scrList.Count > 0) {
            _scrList.ClearList(true);
        }
        var rankingInfos = SingletonBase<StatueManager>.Instance._RankingPageController.GetList(true);
        for (int i = 0; i < rankingInfos.Count; i++) {
            UIStatueRankingSlotRoot rankingSlotRoot = UIStatueRankingSlotRoot.Create(_scrList);
            UIStatueRankingSlotBase rankingSlot = rankingSlotRoot.GetSlot(0);
            rankingSlot.InsertSlot(rankingInfos[i]);
        }
    }

    private void SetMyInfo()
    {
        SetMyThumnail();
        SetMyRanking();
        SetMyVip();
        SetMyGs();
        SetMyName();
    }

    private void SetMyThumnail()
    {
        // The thumbnail key comes from the data table row of the hero's class; a key of zero or
        // less leaves the current image unchanged, otherwise it is loaded at 128 by 128.
        int thumKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, "thumbnail_key");
        if (thumKey > 0) {
            ChangeSimpleSprite(_imgThumnail, thumKey, 128, 128, false, null, false);
        }
    }

    private void SetMyVip()
    {
        // If the table has no vip_value for this VIP code, the method returns and the VIP text
        // keeps whatever it showed before.
        int codeVip = (int)SingletonBase<GameInfo>.Instance._userInfo._VipCode._Value;
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(codeVip, "vip_value") == false) {
            return;
        }

        int vipLv = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codeVip, "vip_value");
        _txtMyVip.Text = vipLv.ToString();
    }

    private void SetMyGs()
    {
        _txtMyHs.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value.ToString();
    }

    /// <summary>
    /// Builds colour-tagged text in three parts: a label, the localized rank string with the rank
    /// number inserted, and the rate in brackets; with rate 3.5 the last part reads
    /// "[#259B50](3.5%)".
    /// </summary>
    private void SetMyRanking()
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        text.Append("[#FEE598]");
        text.Append(LocalizationUtil.GetMent(920257407));
        text.Append(" ");
        text.Append("[#FEBF00]");
        StatueUtil.MyRankingInfo myRankingInfo = SingletonBase<StatueManager>.Instance.GetMyRankingInfo();
        text.Append(GameUtil.InsertName(LocalizationUtil.GetMent(920257408), myRankingInfo._rank.ToString()));
        text.Append(" ");
        text.Append("[#259B50]");
        text.Append("(");
        text.Append(myRankingInfo._rate);
        text.Append("%)");
        _txtMyRank.Text = text.ToString();
    }

    private void SetMyName()
    {
        _txtMyName.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name;
    }

    /// <summary>
    /// Both arrows are disabled first and only re-enabled where moving is possible: page 1 of 3
    /// shows "1/3" with only the right arrow on, page 3 of 3 has only the left arrow on, and a
    /// total of 0 shows an empty label with both arrows off.
    /// </summary>
    private void SetPage()
    {
        int curPage = SingletonBase<StatueManager>.Instance._RankingPageController._curPage;
        int totPage = SingletonBase<StatueManager>.Instance._RankingPageController._totalPage;
        _btnLeft.controlIsEnabled = false;
        _btnRight.controlIsEnabled = false;
        if (totPage == 0) {
            _txtPage.Text = string.Empty;
        } else {
            System.Text.StringBuilder pageText = new System.Text.StringBuilder();
            pageText.Append(curPage.ToString());
            pageText.Append("/");
            pageText.Append(totPage.ToString());
            _txtPage.Text = pageText.ToString();
            if (curPage > 1) {
                _btnLeft.controlIsEnabled = true;
            }
            if (curPage < totPage) {
                _btnRight.controlIsEnabled = true;
            }
        }
    }

    /// <summary>
    /// The selected tab plays animation "1" and every other tab plays "0".
    /// </summary>
    private void SetTab(Constants.HeroClassCode classCode)
    {
        for (int i = 0; i < _tabInfos.Length; i++) {
            bool isSelect = _tabInfos[i]._classCode == classCode;
            _tabInfos[i]._imgTab.PlayAnim(isSelect == true ? "1" : "0");
        }
    }

    /// <summary>
    /// Each player sprite picks the frame set named after its own class code, using index 1 when
    /// its tab is selected and 0 otherwise.
    /// </summary>
    private void SetPlayer(Constants.HeroClassCode classCode)
    {
        for (int i = 0; i < _tabInfos.Length; i++) {
            int classCodeNum = (int)_tabInfos[i]._classCode;
            bool isSelect = _tabInfos[i]._classCode == classCode;
            _tabInfos[i]._imgPlayer.SetFrame(classCodeNum.ToString(), isSelect == true ? 1 : 0);
        }
    }

    /// <summary>
    /// Only taps are handled; if the tapped object matches no tab button, curSelectClassCode stays
    /// None and that value is used from then on.
    /// </summary>
    private void OnClickTab(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic, 1f);
            PlayClickAction(ptr.targetObj.transform);

            int selectTab = 0;
            Constants.HeroClassCode curSelectClassCode = Constants.HeroClassCode.None;
            for (int i = 0; i < _tabInfos.Length; i++) {
                if (ptr.targetObj.transform == _tabInfos[i]._btnTab.transform) {
                    selectTab = i;
                    curSelectClassCode = _tabInfos[i]._classCode;
                    break;
                }
            }
            if (curSelectClassCode == _CurSelectedHero) {
                return;
            }
            // The tab and player sprites switch at once, before the request returns; the list and
            // player panel are redrawn only in the callback and only when isSuccess is true.
            _CurSelectedHero = curSelectClassCode;
            SetTab(_CurSelectedHero);
            SetPlayer(_CurSelectedHero);
            // The tab's class code is passed through StatueManager.GetClassCode before it is used
            // for the ranking request.
            SingletonBase<StatueManager>.Instance.RequestRanking(SingletonBase<StatueManager>.Instance.GetClassCode((int)curSelectClassCode),
                                                                isSuccess => {
                                                                    if (isSuccess) {
                                                                        SetRankingInfo();
                                                                    }
                                                                });
        }
    }

    private void OnClickPageLeft(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic, 1f);
            PlayClickAction(ptr.targetObj.transform);

            // Slots are rebuilt only when PrevPage returns true, so tapping on the first page
            // changes nothing.
            if (SingletonBase<StatueManager>.Instance._RankingPageController.PrevPage()) {
                InsertSlots();
            }
        }
    }

    private void OnClickPageRight(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.button_basic, 1f);
            // Unlike the left arrow, which uses the default click action, this passes scale
            // vectors with a negative x component.
            PlayClickAction(ptr.targetObj.transform, new Vector3(-0.9f, 0.9f, 1f), new Vector3(-1f, 1f, 1f));

            if (SingletonBase<StatueManager>.Instance._RankingPageController.NextPage()) {
                InsertSlots();
            }
        }
    }
}
