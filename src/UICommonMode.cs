/*
 * Drives a ranking screen shared by several game modes: a four-tab ranking list with paging on one
 * side, and a panel on the other showing the player's or guild's standing with reward, shop,
 * refresh and start buttons. SetChild looks up every widget once and wires the tab, page and
 * button handlers. Tapping a tab goes through SetFromState, which shows that tab's scroll list and
 * asks the virtual GetRankList for data. CheckSelectedPage then runs the SelectedPage coroutine,
 * which resizes the list to the fetched count, fills each slot, and updates the warning text and
 * page label. When the object is inactive, refreshes are deferred through _isRefreshRank and run
 * from OnEnable.
 */
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Base screen for mode rankings; subclasses fill in SetupFromModeType, GetRankList, OnClickStart
/// and SetMyTotalScore, and the other methods here build on those hooks.
/// </summary>
public class UICommonMode : UIContainerBase
{
    protected BTButton _btnListOutBg;
    protected BTButton _btnListInBg;
    protected PackedSprite _imgPageBg;
    protected UIButton _btnLeft;
    protected SpriteText _txtPage;
    protected UIButton _btnRight;
    protected SpriteText _txtNotice;
    protected BTButton _btnInfoOutBg;
    protected BTButton _imgInfoInBg;
    private BTButton _btCountBg;
    private BTButton _btRankBg;
    protected SimpleSprite _imgThumbnail;
    protected SpriteText _txtName;
    protected UIButton _btnVip;
    protected SpriteText _txtVip;
    protected SpriteText _txtMyRank;
    protected PackedSprite _imgLeagueBg;
    protected SpriteText _txtLeague;
    protected SpriteText _txtWin;
    protected SpriteText _txtWinValue;
    protected SpriteText _txtDefeat;
    protected SpriteText _txtDefeatValue;
    protected PackedSprite _imgGs;
    protected SpriteText _txtGs;
    protected SpriteText _txtPvpRankPercent;
    protected SpriteText _txtPvpRankValue;
    protected SpriteText _txtPvpRank;
    protected SpriteText _txtTotalScore;
    protected SpriteText _txtTotalScoreValue;
    protected SpriteText _txtMyRankPercent;
    protected SpriteText _txtMyRankValue;
    protected SpriteText _txtEnterCount;
    protected SpriteText _txtEnterCountTip;
    protected SpriteText _txtEnterCountValue;
    protected SpriteText _txtInfoNotice;
    protected SpriteText _txtPointValue;
    protected PackedSprite _imgPoint;
    protected UIParticleController _particleDown;
    protected UIParticleController _particleUp;
    protected UIButton _btnRewardList;
    protected SpriteText _txtRewardList;
    protected UIButton _btnMoveDailyShop;
    protected SpriteText _txtMoveDailyShop;
    protected UIButton _btnStart;
    protected SpriteText _txtStart;
    protected SpriteText _txtWarning;
    protected UIButton _btnRefresh;
    protected SpriteText _txtRefresh;
    protected SpriteText _txtRemainTime;
    protected SpriteText _txtRemainTimeValue;
    /// <summary>
    /// Number of ranking tabs; SetChild sets it to 4, matching the first four RankState values so a
    /// state can index _uiTab directly.
    /// </summary>
    protected int _tabCount;
    protected ModeTab[] _uiTab;
    protected UICommonBase _uiTitle;
    /// <summary>
    /// Per-tab paging and widgets, indexed by (int)RankState.
    /// </summary>
    protected TicketInfo _curModeTicket;
    protected int _remainCount;
    public ModeRewardInfo _myReward;
    protected Action _loadedComplete;
    /// <summary>
    /// Set when a refresh is requested while the object is inactive; OnEnable clears it and calls
    /// Refresh.
    /// </summary>
    protected bool _isRefreshRank;
    protected float _RemainOpen;
    protected float _RemainClose;
    protected DateTime _NextOpen;
    protected DateTime _NextClose;
    protected float _StartTime;
    /// <summary>
    /// Gates the refresh button; cleared whenever a page load starts and when the button is used.
    /// </summary>
    protected bool _enableRefreshList;
    /// <summary>
    /// Realtime timestamp taken when a list load starts or the refresh button is accepted.
    /// </summary>
    protected float _waitRefresh;
    public Dictionary<SpecialRankType, SpecialRanker> _specailRanker;

    /// <summary>
    /// Starts at Count, a value no tab uses, so the first SetFromState call with any real tab
    /// always counts as a change and builds that tab. Until then _curState indexes past the end of
    /// _uiTab, so the paging and list methods need a tab to be chosen first.
    /// </summary>
    protected RankState _curState = RankState.Count;
    /// <summary>
    /// Length in seconds of each fade step and of the pause between them in GradeChangeEffect.
    /// </summary>
    public float _hotweenDelay = 0.1f;
    /// <summary>
    /// Grade shown before the pending change; GradeChangeEffect does nothing while it equals
    /// _curBattleGrade, and AfterGrade brings them back in line.
    /// </summary>
    public int _prevBattleGrade = 1;
    public int _curBattleGrade = 1;
    /// <summary>
    /// Whether the mode can be entered now; set by SetIngameState, and when false OnClickStart
    /// shows a popup instead of starting.
    /// </summary>
    protected bool _ingameState = true;
    protected float _refreshTime = 10f;
    protected Color _selectColor = new Color(1f, 1f, 1f);
    protected Color _normalColor = new Color(0.9804f, 0.8941f, 0.6f);
    protected bool _isFirstSetup = true;
    protected readonly int _maxPageCount = 20;
    public ModeInfoManager.ModeType _curMode { get; protected set; }

    public static string GetDefaultName()
    {
        return "UICommonMode";
    }

    protected override void SetActivatedInputBack()
    {
        this._IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        this.Close();
    }

    protected override void _Awake()
    {
        this.BackStepUI();
    }

    protected override void CloseProccess()
    {
        // Leaving while in the PvP field scene also releases the PvP network singleton before the
        // title UI is closed and this container is destroyed by name.
        SceneType currentSceneType = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;
        if (currentSceneType == SceneType.PvpField)
        {
            SingletonGameObjectBase<PVPNetManager>.ReleaseInstance();
        }
        if (this._uiTitle != null)
        {
            this._uiTitle.Close();
        }
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name, null);
    }

    /// <summary>
    /// Finds every child widget by name under its parent's transform, so each parent must be found
    /// before its children. Buttons that react to input are attached through AddInputDelegate with
    /// their handler.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();
        this._btnListOutBg = UIContainerRoot.FindChildComponent<BTButton>(base.transform, "_btnListOutBg");
        this._btnListInBg = UIContainerRoot.FindChildComponent<BTButton>(this._btnListOutBg.transform, "_btnListInBg");
        this._imgPageBg = UIContainerRoot.FindChildComponent<PackedSprite>(this._btnListInBg.transform, "_imgPageBg");
        this._btnLeft = UIContainerRoot.AddInputDelegate<UIButton>(this._imgPageBg.transform, "_btnLeft", new EZInputDelegate(this.OnClickPageBtn));
        this._txtPage = UIContainerRoot.FindChildComponent<SpriteText>(this._imgPageBg.transform, "_txtPage");
        this._btnRight = UIContainerRoot.AddInputDelegate<UIButton>(this._imgPageBg.transform, "_btnRight", new EZInputDelegate(this.OnClickPageBtn));
        this._txtNotice = UIContainerRoot.FindChildComponent<SpriteText>(this._btnListOutBg.transform, "_txtNotice");
        this._btnInfoOutBg = UIContainerRoot.FindChildComponent<BTButton>(base.transform, "_btnInfoOutBg");
        this._imgInfoInBg = UIContainerRoot.FindChildComponent<BTButton>(this._btnInfoOutBg.transform, "_imgInfoInBg");
        this._btCountBg = UIContainerRoot.FindChildComponent<BTButton>(this._imgInfoInBg.transform, "_btCountBg");
        this._txtEnterCount = UIContainerRoot.FindChildComponent<SpriteText>(this._btCountBg.transform, "_txtEnterCount");
        this._txtEnterCountValue = UIContainerRoot.FindChildComponent<SpriteText>(this._btCountBg.transform, "_txtEnterCountValue");
        this._btRankBg = UIContainerRoot.FindChildComponent<BTButton>(this._imgInfoInBg.transform, "_btRankBg");
        this._imgLeagueBg = UIContainerRoot.FindChildComponent<PackedSprite>(this._btRankBg.transform, "_imgLeagueBg");
        this._txtLeague = UIContainerRoot.FindChildComponent<SpriteText>(this._imgLeagueBg.transform, "_txtLeague");
        this._txtDefeat = UIContainerRoot.FindChildComponent<SpriteText>(this._btRankBg.transform, "_txtDefeat");
        this._txtDefeatValue = UIContainerRoot.FindChildComponent<SpriteText>(this._btRankBg.transform, "_txtDefeatValue");
        this._txtInfoNotice = UIContainerRoot.FindChildComponent<SpriteText>(this._btRankBg.transform, "_txtInfoNotice");
        this._txtMyRank = UIContainerRoot.FindChildComponent<SpriteText>(this._btRankBg.transform, "_txtMyRank");
        this._txtMyRankPercent = UIContainerRoot.FindChildComponent<SpriteText>(this._btRankBg.transform, "_txtMyRankPercent");
        this._txtMyRankValue = UIContainerRoot.FindChildComponent<SpriteText>(this._txtMyRankPercent.transform, "_txtMyRankValue");
        this._txtPointValue = UIContainerRoot.FindChildComponent<SpriteText>(this._btRankBg.transform, "_txtPointValue");
        this._imgPoint = UIContainerRoot.FindChildComponent<PackedSprite>(this._txtPointValue.transform, "_imgPoint");
        this._txtPvpRank = UIContainerRoot.FindChildComponent<SpriteText>(this._btRankBg.transform, "_txtPvpRank");
        this._txtPvpRankPercent = UIContainerRoot.FindChildComponent<SpriteText>(this._btRankBg.transform, "_txtPvpRankPercent");
        this._txtPvpRankValue = UIContainerRoot.FindChildComponent<SpriteText>(this._txtPvpRankPercent.transform, "_txtPvpRankValue");
        this._txtTotalScore = UIContainerRoot.FindChildComponent<SpriteText>(this._btRankBg.transform, "_txtTotalScore");
        this._txtTotalScoreValue = UIContainerRoot.FindChildComponent<SpriteText>(this._btRankBg.transform, "_txtTotalScoreValue");
        this._txtWin = UIContainerRoot.FindChildComponent<SpriteText>(this._btRankBg.transform, "_txtWin");
        this._txtWinValue = UIContainerRoot.FindChildComponent<SpriteText>(this._btRankBg.transform, "_txtWinValue");
        this._imgThumbnail = UIContainerRoot.FindChildComponent<SimpleSprite>(this._imgInfoInBg.transform, "_imgThumbnail");
        this._txtName = UIContainerRoot.FindChildComponent<SpriteText>(this._imgInfoInBg.transform, "_txtName");
        this._btnVip = UIContainerRoot.AddInputDelegate<UIButton>(this._imgInfoInBg.transform, "_btnVip", new EZInputDelegate(this.OnClickVip));
        this._txtVip = UIContainerRoot.FindChildComponent<SpriteText>(this._btnVip.transform, "_txtVip");
        this._imgGs = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgInfoInBg.transform, "_imgGs");
        this._txtGs = UIContainerRoot.FindChildComponent<SpriteText>(this._imgGs.transform, "_txtGs");
        this._txtEnterCountTip = UIContainerRoot.FindChildComponent<SpriteText>(this._imgInfoInBg.transform, "_txtEnterCountTip");
        this._txtRemainTime = UIContainerRoot.FindChildComponent<SpriteText>(this._imgInfoInBg.transform, "_txtRemainTime");
        this._txtRemainTimeValue = UIContainerRoot.FindChildComponent<SpriteText>(this._imgInfoInBg.transform, "_txtRemainTimeValue");
        this._btnRewardList = UIContainerRoot.AddInputDelegate<UIButton>(this._btnInfoOutBg.transform, "_btnRewardList", new EZInputDelegate(this.OnClickRewardList));
        this._txtRewardList = UIContainerRoot.FindChildComponent<SpriteText>(this._btnRewardList.transform, "_txtRewardList");
        this._btnMoveDailyShop = UIContainerRoot.AddInputDelegate<UIButton>(this._btnInfoOutBg.transform, "_btnMoveDailyShop", new EZInputDelegate(this.OnClickMoveDailyShop));
        // The daily shop button's caption is looked up under the child name "_txtDesc", not
        // "_txtMoveDailyShop".
        this._txtMoveDailyShop = UIContainerRoot.FindChildComponent<SpriteText>(this._btnMoveDailyShop.transform, "_txtDesc");
        this._btnMoveDailyShop.gameObject.SetActive(false);
        this._btnRefresh = UIContainerRoot.AddInputDelegate<UIButton>(this._btnInfoOutBg.transform, "_btnRefresh", new EZInputDelegate(this.OnClickRefresh));
        this._txtRefresh = UIContainerRoot.FindChildComponent<SpriteText>(this._btnRefresh.transform, "_txtRefresh");
        this._btnStart = UIContainerRoot.AddInputDelegate<UIButton>(this._btnInfoOutBg.transform, "_btnStart", new EZInputDelegate(this.OnClickStart));
        this._txtStart = UIContainerRoot.FindChildComponent<SpriteText>(this._btnStart.transform, "_txtStart");
        StringBuilder stringBuilder = new StringBuilder();
        this._tabCount = 4;
        this._uiTab = new ModeTab[this._tabCount];
        // Handler order must follow RankState order: tab i ends up calling SetFromState with state
        // i.
        EZInputDelegate[] tabHandlers = new EZInputDelegate[]
        {
            new EZInputDelegate(this.OnClickLeague),
            new EZInputDelegate(this.OnClickFriend),
            new EZInputDelegate(this.OnClickGuild),
            new EZInputDelegate(this.OnClickSpecial)

        };
        // Builds names "_btnTab1" to "_btnTab4" and "_scrListLeague1" to "_scrListLeague4";
        // setting Length to 0 clears the builder between names so the suffixes do not pile up.
        for (int i = 0; i < this._tabCount; i++)
        {
            this._uiTab[i] = new ModeTab();
            stringBuilder.Append("_btnTab");
            stringBuilder.Append((i + 1).ToString());
            this._uiTab[i]._btnTab = UIContainerRoot.FindChildComponent<UIButton>(this._btnListOutBg.transform, stringBuilder.ToString());
            stringBuilder.Length = 0;
            this._uiTab[i]._imgTab = UIContainerRoot.FindChildComponent<PackedSprite>(this._uiTab[i]._btnTab.transform, "_imgTab");
            this._uiTab[i]._txtTab = UIContainerRoot.FindChildComponent<SpriteText>(this._uiTab[i]._imgTab.transform, "_txtTab");
            stringBuilder.Append("_scrListLeague");
            stringBuilder.Append((i + 1).ToString());
            this._uiTab[i]._scrListLeague = UIContainerRoot.FindChildComponent<UIScrollList>(this._btnListInBg.transform, stringBuilder.ToString());
            stringBuilder.Length = 0;
            this._uiTab[i]._btnTab.SetInputDelegate(tabHandlers[i]);
        }
        this._txtWarning = UIContainerRoot.FindChildComponent<SpriteText>(this._btnListInBg.transform, "_txtWarning");
        this._btnStart.controlIsEnabled = true;
        this._btnRefresh.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the personal stats widgets and clears the info notice. The guild group is
    /// always switched on, whatever isActive is, so a caller that wants it hidden must call
    /// ActiveGuildInfoUI afterwards, as SetGuildInfoUI does.
    /// </summary>
    protected void ActiveInfoUI(bool isActive)
    {
        this._btnVip.gameObject.SetActive(isActive);
        this._imgGs.gameObject.SetActive(isActive);
        this._imgLeagueBg.gameObject.SetActive(isActive);
        this._txtPointValue.gameObject.SetActive(isActive);
        this._txtWin.gameObject.SetActive(isActive);
        this._txtWinValue.gameObject.SetActive(isActive);
        this._txtDefeat.gameObject.SetActive(isActive);
        this._txtDefeatValue.gameObject.SetActive(isActive);
        this._txtInfoNotice.Text = string.Empty;
        this.ActiveGuildInfoUI(true);
    }

    protected void ActiveGuildInfoUI(bool isActive)
    {
        this._imgThumbnail.gameObject.SetActive(isActive);
        this._txtName.gameObject.SetActive(isActive);
        this._txtPvpRank.gameObject.SetActive(isActive);
        this._txtPvpRankPercent.gameObject.SetActive(isActive);
        this._txtPvpRankValue.gameObject.SetActive(isActive);
        this._txtMyRank.gameObject.SetActive(isActive);
        this._txtMyRankPercent.gameObject.SetActive(isActive);
        this._txtMyRankValue.gameObject.SetActive(isActive);
        this._txtTotalScore.gameObject.SetActive(isActive);
        this._txtTotalScoreValue.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Fills the header with the hero's gear score, class thumbnail and name. "N0" formats the
    /// score as a whole number with group separators, for example 12345 becomes "12,345" under an
    /// English culture.
    /// </summary>
    public virtual void SetupFromModeTypeDefault()
    {
        this._txtGs.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value.ToString("N0");
        ChangeSimpleSprite(_imgThumbnail, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, "thumbnail_key"), 128, 128, false, null, false);
        this._txtName.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name;
        this._isFirstSetup = false;
    }
    /// <summary>
    /// Fills the info panel for the guild tab: personal stats are hidden first, and with no guild
    /// reward data the guild widgets are hidden as well and only a notice text is shown.
    /// </summary>
    private void SetGuildInfoUI()
    {
        this.ActiveInfoUI(false);
        ModeGuildRewardInfo guildReward = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeRewardInfo(this._curMode)._GuildRewardInfo;
        if (guildReward == null)
        {
            this.ActiveGuildInfoUI(false);
            this._txtInfoNotice.Text = LocalizationUtil.GetMent(920233507);
            return;
        }
        this.ActiveGuildInfoUI(true);
        // The emblem thumbnail is only replaced when the emblem code exists in the data table and
        // maps to a positive icon key; otherwise the previous image stays.
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(guildReward._EmblemCode))
        {
            int table_key = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(guildReward._EmblemCode, "icon_img_key");
            if (table_key > 0)
            {
                ChangeSimpleSprite(_imgThumbnail, table_key, 128, 128, false, null, false);
            }
        }
        this._txtName.Text = guildReward._Name;
        string rankSuffix = LocalizationUtil.GetMent(920233503);
        string scoreSuffix = LocalizationUtil.GetMent(920233505);
        this._txtPvpRank.Text = LocalizationUtil.GetMent(920233502);
        this._txtPvpRankPercent.Text = string.Empty;
        // A guild rank of 0 shows a fixed localized text instead of a number; any other rank is
        // shown as the number followed by the rank suffix, for example 5 becomes "5" plus that
        // suffix.
        if (guildReward._Rank == 0)
        {
            this._txtPvpRankValue.Text = LocalizationUtil.GetMent(920233508);
        }
        else
        {
            this._txtPvpRankValue.Text = guildReward._Rank + rankSuffix;
        }
        this._txtMyRank.Text = LocalizationUtil.GetMent(920233504);
        this._txtMyRankPercent.Text = string.Empty;
        // _Score goes into the my-rank value row and _MyScore into the total-score row, both with
        // the score suffix.
        this._txtMyRankValue.Text = guildReward._Score + scoreSuffix;
        this._txtTotalScore.Text = LocalizationUtil.GetMent(920233506);
        this._txtTotalScoreValue.Text = guildReward._MyScore + scoreSuffix;
    }
    public virtual void SetupFromModeType()
    {
    }
    /// <summary>
    /// Every tab handler works the same way: non-tap events are ignored, other targets are
    /// detargeted, click feedback and sound play, then SetFromState switches to that tab.
    /// </summary>
    protected void OnClickLeague(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
        this.SetFromState(RankState.League);
    }
    protected void OnClickFriend(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
        this.SetFromState(RankState.Friend);
    }
    protected void OnClickGuild(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
        this.SetFromState(RankState.Guild);
    }
    protected void OnClickSpecial(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
        this.SetFromState(RankState.Special);
    }
    /// <summary>
    /// Moves the current tab's page by one according to which arrow was tapped, then SetPageBtn
    /// clamps it into 1 to _maxPage before GetRankList requests the data. For example, page 3 of 3
    /// plus one becomes 4 and is clamped back to 3.
    /// </summary>
    protected void OnClickPageBtn(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow, 1f, false);
        int page = this._uiTab[(int)this._curState]._curPage;
        string name = ptr.targetObj.name;
        if (name != null)
        {
            if (!(name == "_btnLeft"))
            {
                if (name == "_btnRight")
                {
                    page++;
                }
            }
            else
            {
                page--;
            }
        }
        this._uiTab[(int)this._curState]._curPage = page;
        this.SetPageBtn();
        this.GetRankList();
    }
    /// <summary>
    /// Opens the VIP content and passes -1 as its argument.
    /// </summary>
    protected void OnClickVip(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, new object[]
        {
            -1
        });
    }
    protected void OnClickRewardList(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
        UICommonModeRewardPopup.Create(this._curMode);
    }
    /// <summary>
    /// Opens the daily shop on its SyncPvp shop type; the button is hidden in SetChild, so it stays
    /// unreachable unless other code shows it.
    /// </summary>
    private void OnClickMoveDailyShop(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.DailyShop, null, null, new object[]
        {
            DailyShopManager.eSHOP_TYPE.SyncPvp
        });
    }
    /// <summary>
    /// If a refresh is allowed, this only clears the flag and stamps the time; otherwise a fade-out
    /// warning is shown.
    /// </summary>
    protected void OnClickRefresh(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
        if (this._enableRefreshList)
        {
            this._enableRefreshList = false;
            this._waitRefresh = Time.realtimeSinceStartup;
        }
        else
        {
            UISystemFadeOutPopUp.Warning(920833004, null, new string[0]);
        }
    }
    /// <summary>
    /// Input wrapper for the start button: when _ingameState is false an OK popup is shown and the
    /// virtual OnClickStart is skipped.
    /// </summary>
    protected void OnClickStart(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_dungeonenter, 1f, false);
        if (!this._ingameState)
        {
            UISystemPopUp.Show(new SystemPopupInfo(920833002, null, UISystemPopUp.ButtonTextCode.OK), false);
            return;
        }
        this.OnClickStart();
    }
    /// <summary>
    /// Hook that subclasses override to start the mode; empty here.
    /// </summary>
    public virtual void OnClickStart()
    {
    }
    /// <summary>
    /// On a real tab change, every tab is switched on or off through TapSetup, so only the selected
    /// tab's list is visible and GetRankList runs once for it. The info panel is then rebuilt for a
    /// guild or a personal view.
    /// </summary>
    public void SetFromState(RankState state)
    {
        if (this._curState != state)
        {
            this._curState = state;
            for (int i = 0; i < this._tabCount; i++)
            {
                if (i == (int)this._curState)
                {
                    this.TapSetup(true, i);
                }
                else
                {
                    this.TapSetup(false, i);
                }
            }
            this.ActiveInfoUI(true);
            if (this._curState == RankState.Guild)
            {
                this.SetGuildInfoUI();
            }
            else
            {
                this.SetupFromModeTypeDefault();
            }
        }
        // Runs on every call, even when the state did not change: tab index 2, the Guild tab, is
        // disabled for input and its image plays animation "2".
        this._uiTab[2]._btnTab.controlIsEnabled = false;
        this._uiTab[2]._imgTab.PlayAnim("2");

    }
    /// <summary>
    /// Frame "1" marks the selected tab and "0" an unselected one; only turning a tab on triggers a
    /// data request.
    /// </summary>
    public void TapSetup(bool isOn, int tapIndex)
    {
        if (isOn)
        {
            this._uiTab[tapIndex]._imgTab.PlayAnim("1");
            this._uiTab[tapIndex]._scrListLeague.gameObject.SetActive(true);
            this.GetRankList();
        }
        else
        {
            this._uiTab[tapIndex]._imgTab.PlayAnim("0");
            this._uiTab[tapIndex]._scrListLeague.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Hook that subclasses override to request rank data; empty here.
    /// </summary>
    public virtual void GetRankList()
    {
    }
    /// <summary>
    /// Starts loading the current tab into its scroll list; it stamps the time and blocks refresh
    /// first. Coroutines cannot start on an inactive GameObject, so when the object is hidden only
    /// _isRefreshRank is set, and OnEnable later goes through Refresh and GetRankList rather than
    /// here.
    /// </summary>
    public void CheckSelectedPage()
    {
        this._waitRefresh = Time.realtimeSinceStartup;
        this._enableRefreshList = false;
        if (base.gameObject.activeInHierarchy)
        {
            base.StartCoroutine(this.SelectedPage());
        }
        else
        {
            this._isRefreshRank = true;
        }
    }
    /// <summary>
    /// Shows a loading indicator, makes the scroll list item count equal to the data count, fills
    /// each slot, then updates the warning text and page label and hides the indicator.
    /// </summary>
    private IEnumerator SelectedPage()
    {
        UILoadingIndicator.Show(0f);
        // The PvP special tab lists reward table codes instead of server rank data; items are
        // removed from the front or created until the list count equals the number of codes.
        if (this._curMode == ModeInfoManager.ModeType.Pvp && this._curState == RankState.Special)
        {
            List<int> specialCodeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeRankingReward), 120);
            int remainCount = specialCodeList.Count;
            while (this._uiTab[(int)this._curState]._scrListLeague.Count != remainCount)
            {
                if (this._uiTab[(int)this._curState]._scrListLeague.Count > remainCount)
                {
                    this._uiTab[(int)this._curState]._scrListLeague.RemoveItem(0, true);
                }
                else
                {
                    UICommonModeSlotRoot.Create(this._uiTab[(int)this._curState]._scrListLeague);
                }
            }
            for (int i = 0; i < specialCodeList.Count; i++)
            {
                UICommonModeSlotRoot slotRoot = this._uiTab[(int)this._curState]._scrListLeague.GetItem(i).gameObject.GetComponent<UICommonModeSlotRoot>();
                if (slotRoot != null)
                {
                    slotRoot._itemSlot.InsertItem(this, this._curState, specialCodeList[i]);
                }
            }
        }
        else
        {
            // The rank page query uses the state plus one, so League asks for 1, Friend for 2 and
            // Guild for 3.
            this._uiTab[(int)this._curState]._maxPage = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeRankInfoMaxPage(this._curMode, (int)(this._curState + 1));
            if (this._curState == RankState.Guild)
            {
                // The guild tab counts guild rank entries; other tabs count personal rank entries.
                this._remainCount = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeGuildRankInfoListCount(this._curMode);
            }
            else
            {
                this._remainCount = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeRankInfoListCount(this._curMode);
            }
            int scrollCount = this._uiTab[(int)this._curState]._scrListLeague.Count;
            if (this._remainCount != scrollCount)
            {
                if (this._remainCount > scrollCount)
                {
                    // Creates the missing number of slots, for example 7 entries and 4 items
                    // create 3. If a new root has no item slot, one more root is created in its
                    // place.
                    for (int i = 0; i < this._remainCount - scrollCount; i++)
                    {
                        UICommonModeSlotRoot slotRoot = UICommonModeSlotRoot.Create(this._uiTab[(int)this._curState]._scrListLeague);
                        UICommonModeSlotBase slotBase = slotRoot._itemSlot;
                        if (slotBase == null)
                        {
                            slotRoot = UICommonModeSlotRoot.Create(this._uiTab[(int)this._curState]._scrListLeague);
                            slotBase = slotRoot._itemSlot;
                        }
                    }
                }
                else if (this._remainCount < scrollCount)
                {
                    // Extra items are removed from the front until the count matches the data.
                    while (this._remainCount != this._uiTab[(int)this._curState]._scrListLeague.Count)
                    {
                        this._uiTab[(int)this._curState]._scrListLeague.RemoveItem(0, true);
                    }
                }
            }
            // Waits a frame so the created or removed items are in place before GetItem is used to
            // fill them.
            yield return new WaitForEndOfFrame();
            if (this._curState == RankState.Guild)
            {
                List<ModeGuildRankInfo> rankInfoList = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeGuildRankInfoList(this._curMode);
                // Fills slot i with entry i; slots whose root component is missing are left as
                // they are.
                for (int i = 0; i < this._remainCount; i++)
                {
                    UICommonModeSlotRoot slotRoot = this._uiTab[(int)this._curState]._scrListLeague.GetItem(i).gameObject.GetComponent<UICommonModeSlotRoot>();
                    if (slotRoot != null)
                    {
                        slotRoot._itemSlot.InsertItem(rankInfoList[i], this._curMode);
                    }
                }
            }
            else
            {
                List<ModeRankInfo> rankInfoList = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeRankInfoList(this._curMode);
                for (int i = 0; i < this._remainCount; i++)
                {
                    UICommonModeSlotRoot slotRoot = this._uiTab[(int)this._curState]._scrListLeague.GetItem(i).gameObject.GetComponent<UICommonModeSlotRoot>();
                    if (slotRoot != null)
                    {
                        slotRoot._itemSlot.InsertItem(rankInfoList[i], this._curMode);
                    }
                }
            }
        }
        yield return new WaitForEndOfFrame();
        this.SetWarningTxt();
        this.SetPageBtn();
        UILoadingIndicator.Hide();
        yield break;
    }
    /// <summary>
    /// The warning text is cleared when the list has any item or the tab is Special; an empty Guild
    /// list shows a guild message, and any other empty list shows a general one.
    /// </summary>
    public void SetWarningTxt()
    {
        if (this._uiTab[(int)this._curState]._scrListLeague.Count > 0)
        {
            this._txtWarning.Text = string.Empty;
        }
        else if (this._curState == RankState.Special)
        {
            this._txtWarning.Text = string.Empty;
        }
        else if (this._curState == RankState.Guild)
        {
            this._txtWarning.Text = LocalizationUtil.GetMent(920233501);
        }
        else
        {
            this._txtWarning.Text = LocalizationUtil.GetMent(920233205);
        }
    }
    /// <summary>
    /// Clamps the current tab's page to 1 at the low end first and to _maxPage at the high end
    /// second, enabling an arrow only when there is room to move. With _maxPage 0 the page ends at
    /// 0 and the label reads "0 / 0".
    /// </summary>
    protected void SetPageBtn()
    {
        if (this._uiTab[(int)this._curState]._curPage <= 1)
        {
            this._uiTab[(int)this._curState]._curPage = 1;
            this._btnLeft.controlIsEnabled = false;
        }
        else
        {
            this._btnLeft.controlIsEnabled = true;
        }
        if (this._uiTab[(int)this._curState]._curPage >= this._uiTab[(int)this._curState]._maxPage)
        {
            this._uiTab[(int)this._curState]._curPage = this._uiTab[(int)this._curState]._maxPage;
            this._btnRight.controlIsEnabled = false;
        }
        else
        {
            this._btnRight.controlIsEnabled = true;
        }
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(this._uiTab[(int)this._curState]._curPage);
        stringBuilder.Append(" / ");
        stringBuilder.Append(this._uiTab[(int)this._curState]._maxPage);
        this._txtPage.Text = stringBuilder.ToString();
    }
    /// <summary>
    /// Stores the mode's reward info only for PvP, boss relay and infinity modes that are present
    /// in the mode dictionary; otherwise _myReward keeps its old value.
    /// </summary>
    public virtual void SetRankingRewardList()
    {
        if (SingletonGameObjectBase<ModeInfoManager>.Instance._ModeInfoDic.ContainsKey(this._curMode))
        {
            switch (this._curMode)
            {
                case ModeInfoManager.ModeType.Pvp:
                case ModeInfoManager.ModeType.BossRelay:
                case ModeInfoManager.ModeType.Infinity:
                    this._myReward = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeRewardInfo(this._curMode);
                    break;
            }
        }
    }
    protected virtual void SetMyTotalScore(int score, int rank, int allranker, int win, int defeat, int winnings = 0)
    {
    }
    /// <summary>
    /// Writes the remaining-days notice. The localized text is picked by mode (other modes ask for
    /// code 0), and its placeholder is filled with the day count.
    /// </summary>
    public void SetRemainDay()
    {
        if (this._txtNotice == null)
        {
            return;
        }
        int code = 0;
        switch (this._curMode)
        {
            case ModeInfoManager.ModeType.Infinity:
                code = 920234004;
                break;
            case ModeInfoManager.ModeType.BossRelay:
                code = 920235004;
                break;
            case ModeInfoManager.ModeType.Pvp:
                code = 920236004;
                break;
        }
        string ment = LocalizationUtil.GetMent(code);
        List<string> list = new List<string>();
        if (SingletonGameObjectBase<ModeInfoManager>.Instance._ModeInfoDic.ContainsKey(this._curMode))
        {
            // Mode data shows its remaining days plus one, for example 3 becomes "4"; zero or less
            // shows "0".
            if (SingletonGameObjectBase<ModeInfoManager>.Instance._ModeInfoDic[this._curMode]._RemainDay > 0)
            {
                list.Add((SingletonGameObjectBase<ModeInfoManager>.Instance._ModeInfoDic[this._curMode]._RemainDay + 1).ToString());
            }
            else
            {
                list.Add("0");
            }
        }
        else if (this._curMode == ModeInfoManager.ModeType.BossRelay)
        {
            // Without mode data, boss relay reads the relay controller's count with no plus one,
            // and any other mode shows "14".
            int remainDay = SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController._RemainDay;
            if (remainDay > 0)
            {
                list.Add(remainDay.ToString());
            }
            else
            {
                list.Add("0");
            }
        }
        else
        {
            list.Add("14");
        }
        Constants.StringReplace stringReplace = new Constants.StringReplace(ment, list.ToArray());
        this._txtNotice.Text = stringReplace._NewText;
    }
    /// <summary>
    /// Plays the grade-change sequence on the point icon when the grade changed. With the default
    /// 0.1 s delay: fade to transparent for 0.1 s and call BeforeGrade, pause 0.1 s, fade back to
    /// white for 0.1 s and call AfterGrade, 0.3 s in all. Each tweener is also added to
    /// _hotweenList.
    /// </summary>
    public void GradeChangeEffect()
    {
        if (this._curBattleGrade == this._prevBattleGrade)
        {
            return;
        }
        Sequence sequence = new Sequence();
        Tweener tweener = HOTween.To(this._imgPoint, this._hotweenDelay, new TweenParms().Prop("Color", new Color(0f, 0f, 0f, 0f)).OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.BeforeGrade)));
        this._hotweenList.Add(tweener);
        sequence.Append(tweener);
        sequence.AppendInterval(this._hotweenDelay);
        tweener = HOTween.To(this._imgPoint, this._hotweenDelay, new TweenParms().Prop("Color", new Color(1f, 1f, 1f, 1f)).OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.AfterGrade)));
        this._hotweenList.Add(tweener);
        sequence.Append(tweener);
        sequence.Play();
    }
    /// <summary>
    /// Runs at the end of the fade-out and plays the up or down particle depending on which way the
    /// grade moved.
    /// </summary>
    public void BeforeGrade()
    {
        if (this._curBattleGrade > this._prevBattleGrade)
        {
            this.DisplayUpEffect(true);
        }
        else if (this._curBattleGrade < this._prevBattleGrade)
        {
            this.DisplayDownEffect(true);
        }
    }
    /// <summary>
    /// Runs at the end of the fade-in: the icon plays the animation named after the new grade
    /// number, for example "3", and the previous grade is updated so a repeat call does nothing.
    /// </summary>
    public void AfterGrade()
    {
        this._imgPoint.PlayAnim(this._curBattleGrade.ToString());
        this._prevBattleGrade = this._curBattleGrade;
    }
    /// <summary>
    /// Performs the refresh that was deferred while the object was inactive.
    /// </summary>
    private void OnEnable()
    {
        if (this._isRefreshRank)
        {
            this._isRefreshRank = false;
            this.Refresh();
        }
    }
    protected override void DestroyContainerProccess()
    {
    }
    /// <summary>
    /// Creates the up particle on first use, then reactivates and replays it; false only hides it
    /// if it already exists.
    /// </summary>
    public void DisplayUpEffect(bool isShow)
    {
        if (isShow)
        {
            if (this._particleUp == null)
            {
                this.CreateUpEffect();
            }
            this._particleUp.gameObject.SetActive(true);
            this._particleUp.Play();
            return;
        }
        if (this._particleUp != null)
        {
            this._particleUp.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Creates the particle as a child of the point icon and records it with its resource key in
    /// _UnloadPathKeyParticle.
    /// </summary>
    public void CreateUpEffect()
    {
        if (this._particleUp == null)
        {
            this._particleUp = UIContainerRoot.CreateChild<UIParticleController>(this._imgPoint.transform, 567718, "UICommonModeEffectUp", new Vector3(-25f, 0f, 5f));
        }
        if (this._particleUp != null)
        {
            this._UnloadPathKeyParticle.Add(this._particleUp, 567718);
        }
    }
    /// <summary>
    /// Same pattern as DisplayUpEffect, for the down particle.
    /// </summary>
    public void DisplayDownEffect(bool isShow)
    {
        if (isShow)
        {
            if (this._particleDown == null)
            {
                this.CreateDownEffect();
            }
            this._particleDown.gameObject.SetActive(true);
            this._particleDown.Play();
            return;
        }
        if (this._particleDown != null)
        {
            this._particleDown.gameObject.SetActive(false);
        }
    }
    public void CreateDownEffect()
    {
        if (this._particleDown == null)
        {
            this._particleDown = UIContainerRoot.CreateChild<UIParticleController>(this._imgPoint.transform, 567719, "UICommonModeEffectDown", new Vector3(-25f, 0f, 5f));
        }
        if (this._particleDown != null)
        {
            this._UnloadPathKeyParticle.Add(this._particleDown, 567719);
        }
    }
    /// <summary>
    /// A mode counts as in-game only when it is in the mode dictionary with _InGameState above 0; a
    /// missing mode counts as not in-game.
    /// </summary>
    public void SetIngameState()
    {
        if (SingletonGameObjectBase<ModeInfoManager>.Instance._ModeInfoDic.ContainsKey(this._curMode))
        {
            this._ingameState = ((SingletonGameObjectBase<ModeInfoManager>.Instance._ModeInfoDic[this._curMode]._InGameState > 0) ? true : false);
            return;
        }
        this._ingameState = false;
    }
    /// <summary>
    /// Requests rank data now if the object is active in the hierarchy; otherwise the request waits
    /// for OnEnable.
    /// </summary>
    public override void Refresh()
    {
        if (base.transform.gameObject.activeInHierarchy)
        {
            this.GetRankList();
        }
        else
        {
            this._isRefreshRank = true;
        }
    }

    /// <summary>
    /// The first four values index _uiTab and the tab handlers. Rank shares Special's value 3, so
    /// Count is 4.
    /// </summary>
    public enum RankState
    {
        League,
        Friend,
        Guild,
        Special,
        /// <summary>The boss relay names its special tab Rank.</summary>
        Rank = Special,
        Count
    }

    /// <summary>
    /// Per-tab widgets and paging state; each tab keeps its own page, and the page starts at 1 of
    /// 1.
    /// </summary>
    public class ModeTab
    {
        public UIButton _btnTab;
        public PackedSprite _imgTab;
        public SpriteText _txtTab;
        public int _curPage = 1;
        public int _maxPage = 1;
        public UIScrollList _scrListLeague;
    }
}
