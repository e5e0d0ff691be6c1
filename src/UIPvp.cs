/*
 * PVP ranking screen built on the shared UICommonMode layout. Setup fills the player's score,
 * season and ticket counts from PVPSystem's static state, then relabels and rearranges the shared
 * tabs for PVP and opens the screen. Update recomputes the start button every frame, because
 * whether it works depends on the playable-time window and on curTicketCount, which SetPVPChance
 * sets. The static Call methods reach the open instance through UIControlManager by name, and do
 * nothing when none is open. Rank tabs are filled by list: tab 0 holds league rankers, tab 1
 * friends and tab 3 special rankers.
 */
using Holoville.HOTween.Core;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIPvp : UICommonMode
{
    #region Awake
    /// <summary>
    /// Remaining entries, copied from the entering state by SetPVPChance; both the start button and
    /// OnClickStart require it to be above zero.
    /// </summary>
    int curTicketCount = 0;
    #endregion Awake

    #region Init
    public static string GetDefaultName()
    {
        return "UIPvp";
    }

    public static UIPvp Create(System.Action loadedComplete = null)
    {
        UIPvp ui = Create<UIPvp>(GetDefaultName(), 351076);
        ui.Setup(loadedComplete);
        return ui;
    }

    public void Setup(System.Action loadedComplete)
    {
        //common property
        this._curMode = ModeInfoManager.ModeType.Pvp;
        this._loadedComplete = loadedComplete;
        DisplayUpEffect(false);
        DisplayDownEffect(false);

        // Runs before SetupFromModeTypeDefault, and that method then hides _imgPoint again even if
        // SetMyTotalScore turned it on.
        SetMyInfo(PVPSystem.Self, PVPSystem.EnteringState, PVPSystem.Season);
        SetupFromModeTypeDefault();

        // The callback reloads the league tab's state when the daily refresh applies to this UI.
        SingletonGameObjectBase<DailyInitManager>.Instance.CheckRefreshUI(UICommonMode.GetDefaultName(), delegate { CallSetFromState(RankState.League); });

        //child UI
        _imgPageBg.gameObject.SetActive(false);
        _btnRewardList.controlIsEnabled = true;
        //특별 PVP 탭은 비활성
        _uiTab[2]._btnTab.controlIsEnabled = false;
        _uiTab[2]._imgTab.SetState(2);
        UpdateStartBtnState();
        Open();

        SingletonGameObjectBase<AlertManager>.Instance.HideAlert(Constants.AlertType.OpenColosseum);

        // 일반 PVP 에서도 일일 상점으로 이동할 수 있도록 수정
        _btnMoveDailyShop.gameObject.SetActive(true);
    }

    void UpdateStartBtnState()
    {
        // 1. 이용 가능 시간일 경우에만 활성화
        // 2. 이용권이 있어야지만 활성화
        _btnStart.controlIsEnabled = (curTicketCount > 0) && PVPSystem.EnteringState.IsPlayableTime();
        if (PVPSystem.EnteringState.IsPlayableTime())
        {
            SetStartBtnOpenState();
        }
        else
        {
            SetStartBtnCloseState();
        }
    }

    void SetStartBtnOpenState()
    {
        if (_myReward == null)
        {
            _txtStart.SetCharacterSize(40f);
            _txtStart.Text = LocalizationUtil.GetMent(920236015);
        }
        else
        {
            PvpRewardInfo pvpReward = _myReward as PvpRewardInfo;
            // For a streak, the label shows the next win number: _Winning 2 gives "3" followed by
            // the localized text, at size 32. With no reward data or no streak, the default label
            // is used at size 40.
            if (pvpReward != null && pvpReward._Winning > 0)
            {
                _txtStart.SetCharacterSize(32f);
                _txtStart.Text = string.Format("{0} {1}", (pvpReward._Winning + 1), LocalizationUtil.GetMent(920236020));
            }
            else
            {
                _txtStart.SetCharacterSize(40f);
                _txtStart.Text = LocalizationUtil.GetMent(920236015);
            }
        }

        _txtStart.transform.localPosition = new Vector3(30f, 0f, -10f);
        _txtStart.SetMaxWidth(180f);
    }

    void SetStartBtnCloseState()
    {
        // Outside the playable window, the label shows the available time range, centered, and
        // SetMaxWidth is given 0.
        _txtStart.Text = string.Format("{0} ~ {1}", PVPSystem.EnteringState._availableStartTimeStr, PVPSystem.EnteringState._availableEndTimeStr);
        _txtStart.transform.localPosition = new Vector3(0f, 0f, -10f);
        _txtStart.SetCharacterSize(32f);
        _txtStart.SetMaxWidth(0);
    }

    public override void SetupFromModeTypeDefault()
    {
        _uiTab[2]._btnTab.gameObject.SetActive(false);
        // The positions of tabs 2 and 3 are swapped only on the first setup; repeating the swap
        // would move them back.
        if (_isFirstSetup)
        {
            Vector3 cachePosition = _uiTab[3]._btnTab.transform.position;
            _uiTab[3]._btnTab.transform.position = _uiTab[2]._btnTab.transform.position;
            _uiTab[2]._btnTab.transform.position = cachePosition;
        }
        _uiTab[3]._btnTab.gameObject.SetActive(true);
        _uiTab[3]._btnTab.SetInputDelegate(OnClickSpecial);

        _imgPoint.gameObject.SetActive(false);

        _prevBattleGrade = GameUtil.ELOIndex(GameUtil.GetELO(), 1);

        // The title bar is created once and reused on later setups.
        if (_uiTitle == null)
        {
            //common property
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIPvp
                , UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.SyncCoin
                , UIConstants.Property.None, Close);
        }

        _txtRewardList.Text = LocalizationUtil.GetMent(920236016);
        _txtRefresh.Text = LocalizationUtil.GetMent(920236026);
        _txtMoveDailyShop.Text = LocalizationUtil.GetMent(920254703);
        _txtStart.Text = LocalizationUtil.GetMent(920236015);
        _imgLeagueBg.gameObject.SetActive(false);
        _txtDefeat.Text = LocalizationUtil.GetMent(920236010);
        _txtMyRank.gameObject.SetActive(false);
        _txtMyRankPercent.gameObject.SetActive(false);
        _txtPvpRank.Text = LocalizationUtil.GetMent(920236008);
        _txtTotalScore.gameObject.SetActive(false);
        _txtTotalScoreValue.gameObject.SetActive(false);
        _txtWin.Text = LocalizationUtil.GetMent(920236009);
        _uiTab[0]._txtTab.Text = LocalizationUtil.GetMent(920236002);
        _uiTab[1]._txtTab.Text = LocalizationUtil.GetMent(920236003);
        _uiTab[2]._txtTab.Text = LocalizationUtil.GetMent(920236027);
        _uiTab[3]._txtTab.Text = LocalizationUtil.GetMent(920236025);
        _txtEnterCount.Text = LocalizationUtil.GetMent(920236017);

        base.SetupFromModeTypeDefault();
    }
    #endregion Init
    /// <summary>
    /// Called every frame, so the button and label follow the time window and ticket count without
    /// an explicit refresh.
    /// </summary>
    void Update()
    {
        UpdateStartBtnState();
    }

    public override void SetupFromModeType()
    {
        SetVipLevel();


        // The load callback fires once, then is cleared, so later calls such as
        // CallSetupFromModeType do not fire it again.
        if (this._loadedComplete != null)
        {
            this._loadedComplete();
            this._loadedComplete = null;
        }

        base.SetupFromModeType();
    }

    #region ETC Setup Func
    public static void CallSetSpecialRanker(Dictionary<SpecialRankType, SpecialRanker> specailDic)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            var uiPvp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIPvp;
            if (uiPvp != null)
            {
                uiPvp.SetSpecialRanker(specailDic);
            }
        }
    }

    public void SetSpecialRanker(Dictionary<SpecialRankType, SpecialRanker> specailDic)
    {
        this._specailRanker = specailDic;
    }

    public static void CallSetFromState(RankState state)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            var uiPvp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIPvp;
            if (uiPvp != null)
            {
                uiPvp.SetFromState(state);
            }
        }
    }

    public static void CallSetupFromModeType()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            var uiPvp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIPvp;
            if (uiPvp != null)
            {
                uiPvp.SetupFromModeType();
            }
        }
    }

    public static void CallCheckSelectedPage()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            var uiPvp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIPvp;
            if (uiPvp != null)
            {
                uiPvp.CheckSelectedPage();
            }
        }
    }
    #endregion Static Setup Func
    #region Callback Setup Func
    public override void GetRankList()
    {
        // States with no case here, such as Guild, only update the warning text.
        switch (this._curState)
        {
            case RankState.League:
                this.SetRankerList(PVPSystem.RankerList);
                break;
            case RankState.Friend:
                this.SetFriendList(PVPSystem.FriendList);
                break;
            case RankState.Special:
                this.SetSpecialRankerList(PVPSystem.SpecialRankerList);
                break;
        }
        SetWarningTxt();
    }
    public override void OnClickStart()
    {
        // Without a server address and port, the tap is ignored.
        if (string.IsNullOrEmpty(PVPSystem.Server._ip) || PVPSystem.Server._port == 0)
        {
            return;
        }

        // With no tickets left the tap does nothing. Otherwise a confirmation popup sends an
        // analytics event and opens a random-match waiting room.
        if (curTicketCount > 0)
        {
            UISystemPopUp.Show(new SystemPopupInfo(920101021,
                () =>
                {
                    SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_Retention("StartPvPZone");
                    UIModePvpWaitRoom.Create(PVPNetManager.PlayType.Random);
                }));
        }
    }

    protected override void SetMyTotalScore(int score, int rank, int allranker, int win, int defeat, int winnings = 0)
    {
        // Guild state leaves all score fields unchanged.
        if (this._curState == RankState.Guild)
        {
            return;
        }

        var sb = new StringBuilder();

        if (rank > 0 && allranker > 0)
        {
            sb.Append(score.ToString("N0"));
            sb.Append(" ");
            sb.Append(LocalizationUtil.GetMent(920236007));
            _txtPointValue.Text = sb.ToString();
            sb.Length = 0;

            _imgPoint.gameObject.SetActive(true);
            // Places the grade icon left of the score text, using the text's width plus 10.
            _imgPoint.transform.localPosition = new Vector3(-(this._txtPointValue.TotalWidth + 10f), 0f, -10f);

            sb.Append(rank);
            sb.Append(" ");
            sb.Append(LocalizationUtil.GetMent(920236006));
            _txtPvpRankValue.Text = sb.ToString();
            sb.Length = 0;

            sb.Append(win);
            sb.Append(" ");
            sb.Append(LocalizationUtil.GetMent(920236011));
            _txtWinValue.Text = sb.ToString();
            sb.Length = 0;

            sb.Append(defeat);
            sb.Append(" ");
            sb.Append(LocalizationUtil.GetMent(920236012));
            _txtDefeatValue.Text = sb.ToString();
            sb.Length = 0;


            var codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModePVPGrade));
            int grade = 0;
            // Only rows whose sort_type is 1 count. The grade is the last such code whose
            // need_score is strictly below the score, and the loop stops at the first row not
            // exceeded, so it relies on the rows being in ascending need_score order.
            for (int i = 0; i < codes.Count; i++)
            {
                if ((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codes[i], "sort_type") != 1)
                {
                    continue;
                }
                int needScore = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codes[i], "need_score");
                if (score > needScore)
                {
                    grade = codes[i];
                }
                else
                {
                    break;
                }
            }

            // The icon is the grade code's last digit, or 1 when that digit is 0, which includes
            // grade 0 when no row matched.
            int iconIdx = grade % 10 > 0 ? grade % 10 : 1;
            _imgPoint.PlayAnim(iconIdx.ToString());

            if (allranker > 0)
            {
                sb.Append("(");
                // For example, rank 50 of 300 gives 16.67, which rounds to 17 and shows as
                // "(17%)".
                sb.Append(Mathf.Round((System.Convert.ToSingle(rank) / System.Convert.ToSingle(allranker)) * 100));
                sb.Append("%)");
                _txtPvpRankPercent.Text = sb.ToString();
                sb.Length = 0;

                // Moves the rank text left by the percent text's width plus 10, so the two don't
                // overlap.
                _txtPvpRankValue.transform.localPosition = new Vector3(-(_txtPvpRankPercent.TotalWidth + 10f), 0f, -10f);
            }
            else
            {
                _txtPvpRankPercent.Text = "(100%)";
            }
        }
        else
        {
            // Unranked: the point icon is hidden, wins and defeats show 0, and the rank line ends
            // up as the localized message set last, replacing the rank text written above.
            _txtPointValue.Text = "";
            _imgPoint.gameObject.SetActive(false);

            sb.Append(rank);
            sb.Append(" ");
            sb.Append(LocalizationUtil.GetMent(920236006));
            _txtPvpRankValue.Text = sb.ToString();
            sb.Length = 0;

            sb.Append("0 ");
            sb.Append(LocalizationUtil.GetMent(920236011));
            _txtWinValue.Text = sb.ToString();
            sb.Length = 0;

            sb.Append("0 ");
            sb.Append(LocalizationUtil.GetMent(920236012));
            _txtDefeatValue.Text = sb.ToString();
            sb.Length = 0;

            _txtPvpRankPercent.Text = string.Empty;
            _txtPvpRankValue.transform.localPosition = new Vector3(0f, 0f, -10f);
            _txtPvpRankValue.Text = LocalizationUtil.GetMent(920233206);
        }
    }

    public void SetRankerList(List<PVPSystem.Info.Ranker> rankerList)
    {
        var obj = _uiTab[0]._scrListLeague;
        // Each list is cleared first, so repeated calls replace the rows rather than add to them.
        obj.ClearList(true);

        for (int i = 0; i < rankerList.Count; i++)
        {
            this.AddRankerSlot(obj, RankState.League, rankerList[i]);
        }
    }

    public void SetFriendList(List<PVPSystem.Info.Ranker> friendList)
    {

        var obj = _uiTab[1]._scrListLeague;
        obj.ClearList(true);

        for (int i = 0; i < friendList.Count; i++)
        {
            this.AddRankerSlot(obj, RankState.Friend, friendList[i]);
        }
    }

    /// <summary> 특별 PVP </summary>
    public void SetSpecialRankerList(List<PVPSystem.Info.SpecialRanker> specialRankerList)
    {
        var obj = _uiTab[3]._scrListLeague;
        obj.ClearList(true);

        for (int i = 0; i < specialRankerList.Count; i++)
        {
            // Special rankers go through the same slot method, which takes a Ranker, so a
            // SpecialRanker must be usable as one.
            this.AddRankerSlot(obj, RankState.Special, specialRankerList[i]);
        }
    }

    void AddRankerSlot(UIScrollList ScrollList, RankState rankState, PVPSystem.Info.Ranker Ranker)
    {
        UICommonModeSlotRoot obj = UICommonModeSlotRoot.Create(ScrollList);
        // When the slot can't be created, this ranker is skipped and the rest are still added.
        if (obj == null)
        {
            return;
        }

        obj._itemSlot.InsertPVPRankerItem(Ranker, rankState);
    }

    #endregion Callback Setup Func
    public void SetMyInfo(PVPSystem.Info.Self self, PVPSystem.Info.EnteringState enteringStateInfo, PVPSystem.Info.Season seasonInfo)
    {
        // The streak count is passed as 0 here.
        SetMyTotalScore(self._elo, self._rank, seasonInfo._totalUserCount, self._win, self._lose, 0);
        SetSeasonRemainDay(seasonInfo._remainDay);
        SetVipLevel();
        SetHeroScore();
        // Sets curTicketCount, which UpdateStartBtnState reads every frame.
        SetPVPChance(enteringStateInfo._remainEnterCount, enteringStateInfo._maxEnterCount);
    }

    #region UI Setting
    void SetSeasonRemainDay(int seasonRemainDay)
    {
        int ment = 920236004;
        string defMent = LocalizationUtil.GetMent(ment);
        var replaceText = new List<string>();

        if (seasonRemainDay > 0)
        {
            // A positive count is shown plus one: 3 remaining days display as "4". Zero or
            // negative values show "0".
            replaceText.Add((seasonRemainDay + 1).ToString());
        }
        else
        {
            replaceText.Add("0");
        }

        Constants.StringReplace sr = new Constants.StringReplace(defMent, replaceText.ToArray());
        _txtNotice.Text = sr._NewText;
    }

    void SetVipLevel()
    {
        _txtVip.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString();
    }

    void SetHeroScore()
    {
        // With no hero loaded, the previous score text is left unchanged.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
        {
            _txtGs.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value.ToString("N0");
        }
    }

    void SetPVPChance(int remainEnterCount, int maxEnterCount)
    {
        curTicketCount = remainEnterCount;
        _txtEnterCountTip.Text = LocalizationUtil.GetMent(920236019);
        StringBuilder sb = new StringBuilder();
        // A positive count gets one color tag; a count of zero or below shows 0 in another color
        // and switches back before " / ". For example, 2 of 5 gives "[#FECF3E]2 / 5" followed by
        // the localized suffix.
        if (remainEnterCount > 0)
        {
            sb.Append("[#FECF3E]");
            sb.Append(remainEnterCount);
        }
        else
        {
            sb.Append("[#ED1C24]");
            sb.Append(0);
            sb.Append("[#FECF3E]");
        }
        sb.Append(" / ");
        sb.Append(maxEnterCount);
        sb.Append(" ");
        sb.Append(LocalizationUtil.GetMent(920236018));
        _txtEnterCountValue.Text = sb.ToString();
    }
    #endregion UI Setting

    protected override void CloseProccess()
    {
        base.CloseProccess();
        // Reports the colosseum alert's content as closed after the base close step.
        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.OpenColosseum);
    }
}
