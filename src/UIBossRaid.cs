/*
 * Drives the boss raid screen, which pairs three ranking tabs with a panel showing the current
 * raid's countdown, boss HP and entry button. Create builds the container and calls Setup, which
 * loads localized text, selects the first tab and reads the raid data held by BossRaidManager. Tab
 * and page taps go through SetFromState, GetList, SetList and SetPageBtn to fill the active tab's
 * scroll list with ranker slots one page at a time. Update compares Time.realtimeSinceStartup with
 * the offsets copied in SetRaidInfo and switches the panel between its waiting form (SetRaidClose,
 * SetRaidWaitTime) and its open form (SetRaidOpen, SetRaidRestTime). Refresh reloads everything,
 * or defers the reload to OnEnable while the object is inactive.
 */
using System.Collections.Generic;
using System.Text;
using Constants;
using UnityEngine;
using Global;
using OBTARIX;

public class UIBossRaid : UIContainerBase
{
	protected BTButton				_btnListOutBg;
	protected BTButton				_btnListInBg;
	protected PackedSprite			_imgPageBg;
	protected UIButton				_btnLeft;
	protected SpriteText			_txtPage;
	protected UIButton				_btnRight;
	protected SpriteText			_txtWarning;
	protected PackedSprite			_imgLine1;
	protected PackedSprite			_imgLine2;

	protected SpriteText			_txtNotice;
	protected SpriteText			_txtRecordTime;

	protected BTButton				_btnInfoOutBg;
	protected UIButton				_btnRewardList;
	protected SpriteText			_txtRewardList;
	protected UIButton				_btnStart;
	protected SpriteText			_txtStart;
	protected UIButton				_btnRefresh;
	protected SpriteText			_txtRefresh;

	protected BTButton				_btnInfoInBg;
	protected PackedSprite			_imgNameBg;
	protected SpriteText			_txtName;
	protected SimpleSprite			_imgRaidMonster;
	protected PackedSprite			_imgRaidHpBg;
	protected UIProgressBar			_barRaidHp;
	protected SpriteText			_txtRaidHp;
	protected SpriteText			_txtRaidRestTime;
	protected SpriteText			_txtRaidRestTimeValue;
	protected SpriteText			_txtRaidWaitTime;
	protected SpriteText			_txtRaidWaitTimeValue;

	protected int					_tabCount;
	protected RaidTab[]				_uiTab;
	protected UICommonBase			_uiTitle;

	protected bool					_isRefresh;

	protected RaidInfo				_raidInfo;
	protected System.DateTime		_OpenTime;
	protected System.DateTime		_CloseTime;

	public UIBossRaid()
	{
	}

	/// <summary>
	/// Starts at Count, which no tab uses, so the first SetFromState(League) call in Setup sees a
	/// change and builds the tab and list.
	/// </summary>
	protected RaidInfo.RankState	_curState = RaidInfo.RankState.Count;

	/// <summary>
	/// Minimum number of seconds between two accepted taps on the refresh button; Update reopens
	/// the button once this much real time has passed since _waitRefresh.
	/// </summary>
	protected float					_refreshTime = 10.0f;
	/// <summary>
	/// Realtime timestamp that the raid offsets below count from: the raid opens at _recordTime +
	/// _RemainOpen and closes at _recordTime + _RemainClose.
	/// </summary>
	protected float					_recordTime;
	protected float					_RemainOpen;
	protected float					_RemainClose;
	protected bool					_isSetRaid;
	public bool						_IsOpen;
	public bool						_IsClose;
	protected bool					_ingameState;

	/// <summary>
	/// Starts false with _waitRefresh at 0, so refresh taps are refused until realtimeSinceStartup
	/// first passes _refreshTime.
	/// </summary>
	protected bool					_enableRefreshList;
	protected float					_waitRefresh;

	protected string				_waitRaid;
	protected string				_openRaid;
	protected string				_waitTime;
	protected string				_remainTime;
	protected string				_enterRaid;
	protected string				_enterComplete;

	/// <summary>
	/// Seconds left until open or close as last drawn; SetRaidWaitTime and SetRaidRestTime rebuild
	/// the label only when the new value differs.
	/// </summary>
	protected float					_restOpenTime;
	protected float					_restCloseTime;
	protected string				_raidMonsterName;


	public static string GetDefaultName()
	{
		return "UIBossRaid";
	}

	// Create UIBossRaid
	public static UIBossRaid Create()
	{
		// Setup runs right after creation, so SetChild must already have found every child widget
		// and built _uiTab before this returns.
		UIBossRaid ui_boss_raid = UIContainerBase.Create<UIBossRaid>(GetDefaultName(), 4279, false);

		ui_boss_raid.Setup();
		return ui_boss_raid;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		Close();
	}

	protected override void _Awake()
	{
		BackStepUI();	
	}

	protected override void CloseProccess()
	{
		// Leaving this screen while the boss raid scene is current sends the player back to
		// MyVillage before the title bar and the container itself are torn down.
		SceneType ntype = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;

		switch( ntype )
		{
		case SceneType.BossRaid:
			SingletonGameObjectBase<SceneManager>.Instance.ChangeState( SceneType.MyVillage );
			break;
		}

		if (_uiTitle != null)
		{
			_uiTitle.Close();
		}
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnListOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnListOutBg");
		// Each lookup is made under a parent found on an earlier line, so this order must hold; a
		// missing parent object breaks every lookup after it.
		_btnListInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnListOutBg.transform, "_btnListInBg");
		_imgPageBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnListInBg.transform, "_imgPageBg");
		_btnLeft = UIContainerRoot.AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnLeft", OnClickPageBtn);
		_txtPage = UIContainerRoot.FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");
		_btnRight = UIContainerRoot.AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnRight", OnClickPageBtn);
		_txtWarning = UIContainerRoot.FindChildComponent<SpriteText>(_btnListInBg.transform, "_txtWarning");
		_imgLine1 = UIContainerRoot.FindChildComponent<PackedSprite>(_btnListInBg.transform, "_imgLine1");

		_txtNotice = UIContainerRoot.FindChildComponent<SpriteText>(_btnListOutBg.transform, "_txtNotice");
		_txtRecordTime = UIContainerRoot.FindChildComponent<SpriteText>(_btnListOutBg.transform, "_txtRecordTime");

		_btnInfoOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnInfoOutBg");
		_btnRewardList = UIContainerRoot.AddInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnRewardList", OnClickRewardList);
		_txtRewardList = UIContainerRoot.FindChildComponent<SpriteText>(_btnRewardList.transform, "_txtRewardList");
		_btnStart = UIContainerRoot.AddInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnStart", OnClickStart);
		_txtStart = UIContainerRoot.FindChildComponent<SpriteText>(_btnStart.transform, "_txtStart");
		_btnRefresh = UIContainerRoot.AddInputDelegate<UIButton>(_btnInfoOutBg.transform, "_btnRefresh", OnClickRefresh);
		_txtRefresh = UIContainerRoot.FindChildComponent<SpriteText>(_btnRefresh.transform, "_txtRefresh");

		_btnInfoInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnInfoOutBg.transform, "_btnInfoInBg");
		_imgNameBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnInfoInBg.transform, "_imgNameBg");
		_txtName = UIContainerRoot.FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtName");
		_imgRaidMonster = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnInfoInBg.transform, "_imgRaidMonster");
		_imgRaidHpBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnInfoInBg.transform, "_imgRaidHpBg");
		_barRaidHp = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgRaidHpBg.transform, "_barRaidHp");
		_txtRaidHp = UIContainerRoot.FindChildComponent<SpriteText>(_barRaidHp.transform, "_txtRaidHp");
		_txtRaidRestTime = UIContainerRoot.FindChildComponent<SpriteText>(_btnInfoInBg.transform, "_txtRaidRestTime");
		_txtRaidRestTimeValue = UIContainerRoot.FindChildComponent<SpriteText>(_txtRaidRestTime.transform, "_txtRaidRestTimeValue");
		_txtRaidWaitTime = UIContainerRoot.FindChildComponent<SpriteText>(_btnInfoInBg.transform, "_txtRaidWaitTime");
		_txtRaidWaitTimeValue = UIContainerRoot.FindChildComponent<SpriteText>(_txtRaidWaitTime.transform, "_txtRaidWaitTimeValue");

		StringBuilder sb = new StringBuilder();
		
		// Tab i is treated as the tab for RankState value i elsewhere (SetFromState, GetList,
		// SetList), so the three handlers bound below must stay in League, Friend, Season order.
		_tabCount = 3;
		_uiTab = new RaidTab[_tabCount];

		for (int i = 0; i < _tabCount; ++i)
		{
			_uiTab[i] = new RaidTab();

			// Builds child names "_btnTab1" to "_btnTab3" and, below, "_scrListLeague1" to
			// "_scrListLeague3"; resetting Length to 0 reuses one builder for every name.
			sb.Append("_btnTab");	sb.Append(i + 1);
			_uiTab[i]._btnTab = UIContainerRoot.FindChildComponent<UIButton>(_btnListOutBg.transform, sb.ToString());
			sb.Length = 0;

			_uiTab[i]._imgTab = UIContainerRoot.FindChildComponent<PackedSprite>(_uiTab[i]._btnTab.transform, "_imgTab");
			_uiTab[i]._txtTab = UIContainerRoot.FindChildComponent<SpriteText>(_uiTab[i]._imgTab.transform, "_txtTab");

			sb.Append("_scrListLeague"); sb.Append(i + 1);
			_uiTab[i]._scrListLeague = UIContainerRoot.FindChildComponent<UIScrollList>(_btnListInBg.transform, sb.ToString());
			sb.Length = 0;
		}

		_uiTab[0]._btnTab.SetInputDelegate(OnClickLeague);
		_uiTab[1]._btnTab.SetInputDelegate(OnClickFriend);
		_uiTab[2]._btnTab.SetInputDelegate(OnClickSeason);

		// The start button stays off until SetRaidOpen finds an entry left and the raid within its
		// playable time.
		_btnStart.controlIsEnabled = false;
	}

	public void Setup()
	{
		// Setup UITitle
		if (_uiTitle == null)
		{
			_uiTitle = UICommonBase.Create
				(
				UIConstants.TitleUI.UIBossRaid,
				UIConstants.Property.Gem,
				UIConstants.Property.None,
				UIConstants.Property.None,
				UIConstants.Property.None,
				null
				);
		}

		// Tab labels use consecutive text codes, 920278002 for tab 0 through 920278004 for tab 2.
		for (int i = 0; i < _tabCount; ++i)
		{
			_uiTab[i]._txtTab.Text = LocalizationUtil.GetMent(920278002 + i);
			GameUtil.AutoChangeSpriteText(_uiTab[i]._txtTab, 145.0f, 30.0f, 1.0f);
		}
		_txtRefresh.Text = LocalizationUtil.GetMent(920278012);
		_txtRewardList.Text = LocalizationUtil.GetMent(920278013);
		// These templates are kept in fields because the raid timer code rebuilds the name, wait
		// and start labels whenever the raid changes state.
		_waitRaid = LocalizationUtil.GetMent(920278016);
		_openRaid = LocalizationUtil.GetMent(920278020);
		_waitTime = LocalizationUtil.GetMent(920278017);
		_remainTime = LocalizationUtil.GetMent(920278021);
		_enterRaid = LocalizationUtil.GetMent(920278022);
		_enterComplete = LocalizationUtil.GetMent(920278030);

		// The tab must be chosen before SetRaidInfo, since SetRaidInfo can start the timers that
		// Update drives every frame.
		Open();
		SetFromState(RaidInfo.RankState.League);
		SetRaidInfo();
	}

	/// <summary>
	/// Does nothing when the requested tab is already active, so repeated taps on one tab do not
	/// reload its list or the player's own rank entry.
	/// </summary>
	public void SetFromState(RaidInfo.RankState state)
	{
		if (_curState != state)
		{
			_curState = state;

			for (int i = 0; i < _tabCount; ++i)
			{
				// Exactly one tab is turned on: its image plays animation "1" and its scroll list
				// is shown, while the other two play "0" and are hidden.
				if (i == (int)_curState)
				{
					TapSetup(true, i);
				}
				else
				{
					TapSetup(false, i);
				}
			}

			GetList();
		    SetPageBtn();
			SetMyInfo();
		}
	}

	public void TapSetup(bool isOn, int tapIndex)
	{
		if(isOn)
		{
			_uiTab[tapIndex]._imgTab.PlayAnim("1");
			_uiTab[tapIndex]._scrListLeague.gameObject.SetActive(true);
		}
		else
		{
			_uiTab[tapIndex]._imgTab.PlayAnim("0");
			_uiTab[tapIndex]._scrListLeague.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// League and Season each get a player entry button made once under their scroll list; Friend
	/// has none and also hides _imgLine1.
	/// </summary>
	public void GetList()
	{
		switch (_curState)
		{
			case RaidInfo.RankState.League:
			if(_uiTab[(int)_curState]._btnMyInfo == null)
			{
				_uiTab[(int)_curState]._btnMyInfo = UIBtnBossRaid.Create(_uiTab[(int)_curState]._scrListLeague.transform);
			}
			_imgLine1.gameObject.SetActive(true);
			SetList();
			break;
			
			case RaidInfo.RankState.Friend:
			_imgLine1.gameObject.SetActive(false);
			SetList();
			break;
			
			case RaidInfo.RankState.Season:
			if(_uiTab[(int)_curState]._btnMyInfo == null)
			{
				_uiTab[(int)_curState]._btnMyInfo = UIBtnBossRaid.Create(_uiTab[(int)_curState]._scrListLeague.transform);
			}
			_imgLine1.gameObject.SetActive(true);
			SetList();
			break;
		}
	}

    /// <summary>
    /// Clamps the active tab's page to the range 1.._MaxPage and disables the arrow at either end;
    /// for example page 3 of 3 leaves left on, turns right off and shows "3 / 3".
    /// </summary>
    private void SetPageBtn()
    {
        if (_uiTab[(int)_curState]._CurPage <= 1)
        {
            _uiTab[(int)_curState]._CurPage = 1;
            _btnLeft.controlIsEnabled = false;
        }

        else
        {
            _btnLeft.controlIsEnabled = true;
        }

        if (_uiTab[(int)_curState]._CurPage >= _uiTab[(int)_curState]._MaxPage)
        {
            _uiTab[(int)_curState]._CurPage = _uiTab[(int)_curState]._MaxPage;
            _btnRight.controlIsEnabled = false;
        }

        else
        {
            _btnRight.controlIsEnabled = true;
        }

		var sb = new StringBuilder();

		sb.Append(_uiTab[(int)_curState]._CurPage);
		sb.Append(" / ");
		sb.Append(_uiTab[(int)_curState]._MaxPage);

        _txtPage.Text = sb.ToString();
    }

	public void SetList()
	{
        // Clamping first means a page pushed past its bounds by OnClickPageBtn is pulled back
        // before the rank list is requested for it.
        SetPageBtn();

        List<RaidRankerInfo>	infos = SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo.GetRankInfoList(_curState, _uiTab[(int)_curState]._CurPage);

        if (infos != null && infos.Count > 0)
		{
			int				infoCount = infos.Count;
			var				scrollList = _uiTab[(int)_curState]._scrListLeague;

			// The list is grown or shrunk to exactly infoCount slots before they are filled, so
			// item i lines up with infos[i].
			BalanceScrlist(scrollList, infoCount);

			for (int i = 0; i < infoCount; ++i)
			{
				var	slot = scrollList.GetItem(i).gameObject.GetComponent<UIBossRaidSlotRoot>();

				if (slot != null)
				{
					slot._itemSlot.InsertItem(infos[i]);
				}
			}
		}

        else
		{
			var	scrollList = _uiTab[(int)_curState]._scrListLeague;

			// With no rankers for this page, any slots left from an earlier page are removed so
			// the empty-list warning below is shown.
			if (scrollList != null && scrollList.Count > 0)
			{
				scrollList.ClearList(true);
			}
        }

        if (_uiTab[(int)_curState]._scrListLeague.Count > 0)
        {
            _txtWarning.Text = string.Empty;
        }

        else
        {
            _txtWarning.Text = LocalizationUtil.GetMent(920278015);
        }
	}

    /// <summary>
    /// Returns the hero's score on the active tab's current page by matching _CharSeq with the hero
    /// sequence, or -1 when the hero is not on that page or the list is null.
    /// </summary>
    private int findCorrectScore()
    {

            List<RaidRankerInfo> infos = SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo.GetRankInfoList(_curState, _uiTab[(int)_curState]._CurPage);
            int charSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
            for (int i = 0; infos != null && i < infos.Count; ++i)
            {
                if (infos[i]._CharSeq == charSeq)
                {
                    return infos[i]._Score;
                }
            }
        return -1;
    }

	public void SetMyInfo()
	{
		switch (_curState)
		{
			case RaidInfo.RankState.League:
			{
				if (_uiTab[(int)_curState]._btnMyInfo == null)
				{
					_uiTab[(int)_curState]._btnMyInfo = UIBtnBossRaid.Create(_uiTab[(int)_curState]._scrListLeague.transform);
				}
                // When the hero appears on the current page, that score replaces _Point in the
                // shared rank info before it is shown, so the entry agrees with the visible list.
                RaidRankInfo tmpInfo = SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RankInfo;
                int findedCorrectScore = findCorrectScore();
                if (findedCorrectScore != -1 && tmpInfo != null)
                    tmpInfo._Point = findedCorrectScore;
                // A null rank info resets the player's entry instead of showing stale values.
                if (tmpInfo != null)
                    _uiTab[(int)_curState]._btnMyInfo.Setup(tmpInfo);
                else
                    _uiTab[(int)_curState]._btnMyInfo.Reset();
				break;
			}
			case RaidInfo.RankState.Season:
			{
				if (_uiTab[(int)_curState]._btnMyInfo == null)
				{
					_uiTab[(int)_curState]._btnMyInfo = UIBtnBossRaid.Create(_uiTab[(int)_curState]._scrListLeague.transform);
				}
                RaidRankInfo tmpInfo = SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._SeasonRankInfo;
                int findedCorrectScore = findCorrectScore();
                if (findedCorrectScore != -1 && tmpInfo != null)
                    tmpInfo._Point = findedCorrectScore;
                if (tmpInfo != null)
                    _uiTab[(int)_curState]._btnMyInfo.Setup(tmpInfo);
                else
                    _uiTab[(int)_curState]._btnMyInfo.Reset();
				break;
			}
		}

		// A positive remaining day count is shown one higher, so 3 becomes 4; zero or negative
		// shows 0.
		int remainDay = SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RemainDay;

		if (remainDay > 0)
		{
			remainDay++;
		}
		else
		{
			remainDay = 0;
		}
		
		var	replace = new StringReplace(LocalizationUtil.GetMent(920278010),
			new string[]{remainDay.ToString()});

		_txtNotice.Text = replace._NewText;

		// Runs after every tab change, since SetFromState always ends here.
		SingletonGameObjectBase<BossRaidManager>.Instance.CheckRaidReward();
	}

	/// <summary>
	/// While open, the record line shows the current raid's open time; while waiting, it shows the
	/// previous raid's open time if BossRaidManager reports one; otherwise it is blank.
	/// </summary>
	public void SetBeforeRaidTime()
	{
		if(_IsOpen)
		{
			if(SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo != null)
			{
				SetRecordTime(SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._OpenTime.ToLocalTime());
			}
			else
			{
				_txtRecordTime.Text = string.Empty;
			}
		}
		else if (_IsClose)
		{
			if(SingletonGameObjectBase<BossRaidManager>.Instance._BeforeRaid)
			{
				SetRecordTime(SingletonGameObjectBase<BossRaidManager>.Instance._BeforeRaidOpenTime.ToLocalTime());
			}
			else
			{
				_txtRecordTime.Text = string.Empty;
			}
		}
		else
		{
			_txtRecordTime.Text = string.Empty;
		}
	}

	/// <summary>
	/// Fills the localized record template with "MM/dd" and "HH:mm" pieces; a time of March 7, 9:05
	/// gives "03/07" and "09:05".
	/// </summary>
	public void SetRecordTime(System.DateTime targetTime)
	{
		var	sb = new StringBuilder();

		sb.Append(targetTime.Month.ToString("00"));		sb.Append("/");
		sb.Append(targetTime.Day.ToString("00"));
		string tmpDate = sb.ToString();
		sb.Length = 0;
		
		sb.Append(targetTime.Hour.ToString("00"));			sb.Append(":");
		sb.Append(targetTime.Minute.ToString("00"));
		string tmpTime = sb.ToString();
		sb.Length = 0;
		
		StringReplace	replace = new StringReplace(LocalizationUtil.GetMent(920278011), new string[]{tmpDate, tmpTime});
		_txtRecordTime.Text = replace._NewText;
	}

	/// <summary>
	/// Both state flags are cleared first, so with a raid present and _RemainOpen of zero or less
	/// neither branch runs here and the next Update opens the raid at once.
	/// </summary>
	public void SetRaidInfo()
	{
		_isSetRaid = false;
		
		_IsOpen = false;
		_IsClose = false;
		
		RaidInfo	raidInfo = SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo;

		if(raidInfo != null)
		{
			_raidInfo = raidInfo;
			// Offsets are copied with the timestamp they count from, so later checks need only the
			// elapsed realtime since _recordTime.
			_recordTime = _raidInfo._RecordTime;
			_RemainOpen = _raidInfo._StartTime;
			_RemainClose = _raidInfo._EndTime;
			_OpenTime = _raidInfo._OpenTime.ToLocalTime();
			_CloseTime = _raidInfo._CloseTime.ToLocalTime();
			
			if(_RemainOpen > 0)
			{
				// A positive time until open means the raid has not started, so the panel starts
				// in its waiting form.
				SetRaidClose();
			}
			
			_isSetRaid = true;
		}
		else
		{
			// 에러처리
			UISystemPopUp.Show(new SystemPopupInfo(920878015, () =>
			                                       {
				SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(GetDefaultName());
			}, UISystemPopUp.ButtonTextCode.OK), false);
			
			_raidInfo = null;
			_isSetRaid = false;
			_imgRaidHpBg.gameObject.SetActive(false);
			_imgRaidMonster.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Time checks run only while _isSetRaid is set; with _recordTime 100, _RemainOpen 30 and
	/// _RemainClose 3630, the raid opens once realtime passes 130 and closes once it passes 3730.
	/// </summary>
	void Update()
	{
		if (_isSetRaid)
		{
			if(_IsOpen == false)
			{
				// The open check comes before the close check, so in one frame the raid can open
				// and then close if both offsets have already passed.
				if(Time.realtimeSinceStartup - _recordTime > _RemainOpen)
				{
					SetRaidOpen();
				}
			}

			if(_IsOpen == true && _IsClose == false)
			{
				SetRaidRestTime();
			}

			if(_IsClose == false)
			{
				if(Time.realtimeSinceStartup - _recordTime > _RemainClose)
				{
					SetRaidClose();
				}
			}

			if(_IsClose == true && _IsOpen == false)
			{
				SetRaidWaitTime();
			}
		}

		// Re-enables the refresh button once _refreshTime seconds have passed since the last
		// accepted refresh.
		if (_enableRefreshList == false)
		{
			if (Time.realtimeSinceStartup - _waitRefresh > _refreshTime)
			{
			    _enableRefreshList = true;
			}
		}
    }

	public void SetRaidOpen()
	{
		int raidCode = _raidInfo._RaidCode;
		
		SetRaidImg(raidCode);
		
		_imgRaidHpBg.gameObject.SetActive(true);
		
		int raidStatus = _raidInfo._Status;
		// Scales the raid's HP percent down to a fraction; a status of 1 goes to the waiting form
		// instead of drawing HP.
		double raidHpPercent = _raidInfo._HpPercent * 0.01f;
		
		if(raidStatus == 1) // 종료
		{
			SetRaidClose();
		}
		else // 진행중
		{
			var	sb = new StringBuilder();

			// Values below 1 are rounded to four places then turned back into a percent, so 47.256
			// becomes 0.47256, then 0.4726 and "47.26%" with the bar at 0.4726; anything at or
			// above 1 shows 100%.
			if (raidHpPercent < 1.0f)
			{
				raidHpPercent = System.Math.Round(raidHpPercent, 4);
				raidHpPercent *= 100.0f;
			}
			else
			{
				raidHpPercent = 100.0f;
			}

			sb.Append(raidHpPercent);
			sb.Append("%");
			_txtRaidHp.Text = sb.ToString();
			sb.Length = 0;

			_barRaidHp.Value = System.Convert.ToSingle(raidHpPercent * 0.01f);
			_txtRaidRestTime.gameObject.SetActive(true);
			_txtRaidWaitTime.gameObject.SetActive(false);
			
			_txtRaidRestTime.Text = _remainTime;
			_txtRaidRestTimeValue.Text = string.Empty;
			
			// Places the countdown value 30 units right of the label's rendered width, so it
			// follows label text of any length.
			_txtRaidRestTimeValue.transform.localPosition = new Vector3(_txtRaidRestTime.TotalWidth + 30.0f, 0.0f, -10.0f);
			SetRaidRestTime();
		}

		// The displayed boss name comes from two table steps: raid code to monster code, then
		// monster code to the code passed to FindName.
		int		monsterCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(raidCode, "monster_code");
		int		easyCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(monsterCode, "easy_data_code");
		string	name = LocalizationUtil.FindName(easyCode);
		
		var		replace = new StringReplace(_openRaid, new string[]{name});

		_txtName.Text = replace._NewText;
		
		// Entry is offered only when BossRaidManager reports at least one entry left and the raid
		// is in its playable time; otherwise the button shows the completed text.
		if(SingletonGameObjectBase<BossRaidManager>.Instance._Enter > 0 &&
		   SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo.IsPlayableTime())
		{
			_btnStart.controlIsEnabled = true;
			_txtStart.Text = _enterRaid;
			_txtStart.transform.localPosition = new Vector3(35.0f, 0.0f, -10.0f);
		}
		else
		{
			_btnStart.controlIsEnabled = false;
			_txtStart.Text = _enterComplete;
			_txtStart.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
		}
		_txtStart.SetCharacterSize(26.0f);

		// These flags are set on both branches above, after the name and start button have been
		// drawn.
		_IsOpen = true;
		_IsClose = false;
		
		SetBeforeRaidTime();
	}
	/// <summary>
	/// Redraws the time until close as hh:mm:ss; 3725 seconds gives "01:02:05" and Convert.ToInt32
	/// rounds the float to the nearest whole second.
	/// </summary>
	public void SetRaidRestTime()
	{
		if(_restCloseTime != _RemainClose + _recordTime - Time.realtimeSinceStartup)
		{
			_restCloseTime = _RemainClose + _recordTime - Time.realtimeSinceStartup;
			int showTime = System.Convert.ToInt32(_restCloseTime);
			
			if(showTime >= 0)
			{
				var	sb = new StringBuilder();

				sb.Append((showTime / 3600).ToString("00"));
				sb.Append(":");
				sb.Append((showTime % 3600 / 60).ToString("00"));
				sb.Append(":");
				sb.Append((showTime % 60).ToString("00"));
				_txtRaidRestTimeValue.Text = sb.ToString();
				sb.Length = 0;
			}
			else
			{
				// Once the close time has passed, the countdown is blanked and _isSetRaid is
				// cleared, which stops every timer check in Update.
				_txtRaidRestTimeValue.Text = string.Empty;
				
				_IsOpen = false;
				_isSetRaid = false;
			}
		}
	}
	
	public void SetRaidClose()
	{
		// Returns early when SetRaidInfo found no raid data, because every step below reads
		// _raidInfo.
		if (_raidInfo == null)
		{
			return;
		}
		
		int raidCode = _raidInfo._RaidCode;
		
		SetRaidImg(raidCode);
		
		_imgRaidHpBg.gameObject.SetActive(false);
		_txtRaidRestTime.gameObject.SetActive(false);
		_txtRaidWaitTime.gameObject.SetActive(true);

		int monsterCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(raidCode, "monster_code");
		int easyCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(monsterCode, "easy_data_code");
		
		var	sb = new StringBuilder();

		// The color tag in front of the boss name is part of the text given to the wait template.
		sb.Append("[#FF353D]");
		sb.Append(LocalizationUtil.FindName(easyCode));
		StringReplace	replace = new StringReplace(_waitTime, new string[]{sb.ToString()});
		sb.Length = 0;
		
		_txtName.Text = _waitRaid;
		_txtRaidWaitTime.Text = replace._NewText;
		_txtRaidWaitTimeValue.Text = string.Empty;
		
		_btnStart.controlIsEnabled = false;
		_txtStart.SetCharacterSize(26.0f);
		_txtStart.transform.localPosition = new Vector3(35.0f, 0.0f, -10.0f);
		// While waiting, the disabled start button shows the raid's open and close hours built
		// from the local times in SetRaidInfo.
		_txtStart.Text = GameUtil.OpenClose24Hour(_OpenTime, _CloseTime);
		
		_IsOpen = false;
		_IsClose = true;
		
		SetBeforeRaidTime();
	}
	
	/// <summary>
	/// Redraws the time until open in the same hh:mm:ss form; when it drops below zero, clearing
	/// _IsClose lets Update stop calling this.
	/// </summary>
	public void SetRaidWaitTime()
	{
		if(_restOpenTime != _RemainOpen + _recordTime - Time.realtimeSinceStartup)
		{
			_restOpenTime = _RemainOpen + _recordTime - Time.realtimeSinceStartup;
			int showTime = System.Convert.ToInt32(_restOpenTime);
			
			if(showTime >= 0)
			{
				var	sb = new StringBuilder();

				sb.Append((showTime / 3600).ToString("00"));
				sb.Append(":");
				sb.Append((showTime % 3600 / 60).ToString("00"));
				sb.Append(":");
				sb.Append((showTime % 60).ToString("00"));
				_txtRaidWaitTimeValue.Text = sb.ToString();
				sb.Length = 0;
			}
			else
			{
				_txtRaidWaitTimeValue.Text = string.Empty;
				_IsClose = false;
			}
		}
	}
	
	/// <summary>
	/// Uses the code it is given to look up "icon_img_key"; a code of zero or less, a missing key
	/// or an index of zero or less clears the boss image.
	/// </summary>
	public void SetRaidImg(int raidMonsterCode)
	{
		if (raidMonsterCode > 0 && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(raidMonsterCode, "icon_img_key"))
		{
			int	imgIndex = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(raidMonsterCode, "icon_img_key");
			
			if(imgIndex > 0)
			{
				ChangeSimpleSprite(_imgRaidMonster, imgIndex, 406, 250, false, null);
			}
			else
			{
				ClearSimpleSprite(_imgRaidMonster);
			}
		}
		else
		{
			ClearSimpleSprite(_imgRaidMonster);
		}
	}

	/// <summary>
	/// Resizes a scroll list to targetCount slots: growing relies on UIBossRaidSlotRoot.Create
	/// adding each new slot to target, and shrinking removes items from the front until the counts
	/// match or the list is empty.
	/// </summary>
	public void BalanceScrlist(UIScrollList target, int targetCount)
	{
		int	sourceCount = target.Count;
		
		if (sourceCount != targetCount)
		{
			if (targetCount > sourceCount)
			{
				for (int i = 0; i < targetCount - sourceCount; ++i)
				{
					var	who = UIBossRaidSlotRoot.Create(target);

					var	tmpSlot = who._itemSlot;
					// A slot made without an item component gets one more Create call; the earlier
					// slot is not removed here.
					if (tmpSlot == null)
					{
						who = UIBossRaidSlotRoot.Create(target);
						tmpSlot = who._itemSlot;
					}
				}
			}
			else if (targetCount < sourceCount)
			{
				while (targetCount != target.Count && target.Count > 0)
				{
					target.RemoveItem(0, true);
				}
			}
		}
	}

	/// <summary>
	/// Each tab handler acts only on TAP events, clears other input targets, plays feedback, then
	/// switches tabs through SetFromState.
	/// </summary>
	protected void OnClickLeague(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

			SetFromState(RaidInfo.RankState.League);
		}
	}

	protected void OnClickFriend(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

			SetFromState(RaidInfo.RankState.Friend);
		}
	}

	protected void OnClickSeason(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);
			SetFromState(RaidInfo.RankState.Season);
		}
	}

	protected void OnClickPageBtn(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);

			// The pressed arrow is told apart by its GameObject name, so renaming either button in
			// the scene stops it from paging.
			switch (ptr.targetObj.name)
			{
				case "_btnLeft":
				{
					var	nowPage = _uiTab[(int)_curState]._CurPage;

					// Going left from page 1 sets page 0 for a moment, but SetList calls
					// SetPageBtn first, which clamps it back to 1.
					if (nowPage < 1)
					{
						return;
					}

					_uiTab[(int)_curState]._CurPage = nowPage - 1;
					SetList();
				}
				break;

				case "_btnRight":
				{
					var	nowPage = _uiTab[(int)_curState]._CurPage;
					var	maxPage = _uiTab[(int)_curState]._MaxPage;

					// Going right stops at _MaxPage, the same bound SetPageBtn uses to disable
					// this arrow.
					if (nowPage >= maxPage)
					{
						return;
					}

					_uiTab[(int)_curState]._CurPage = nowPage + 1;
					SetList();
				}
				break;
			}
		}
	}

	protected void OnClickRewardList(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			UIRaidRewardPopup.Create();
		}
	}

	/// <summary>
	/// The start button is enabled only by SetRaidOpen, so this runs only after the open checks
	/// there have passed.
	/// </summary>
	protected void OnClickStart(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_dungeonenter);

			SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_Retention("StartBossRaid");
			SingletonGameObjectBase<BossRaidManager>.Instance.StartRaid();
		}
	}
	
	protected void OnClickRefresh(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			// Accepted refreshes record the tap time so Update can re-enable the button after
			// _refreshTime seconds; taps during the cooldown show a warning instead.
			if (_enableRefreshList)
			{
				_enableRefreshList = false;

				_waitRefresh = Time.realtimeSinceStartup;

				GetList();
			    SetPageBtn();
			}
			else
			{
				UISystemFadeOutPopUp.Warning(920833004);
			}
		}
	}

	void OnEnable()
	{
		// Runs the reload that Refresh put off while the screen was inactive.
		if (_isRefresh)
		{
			Refresh();
		}
	}
	
	/// <summary>
	/// Reloading needs an active object; when inactive, _isRefresh defers the work until the next
	/// OnEnable.
	/// </summary>
	public override void Refresh()
	{
		if (this.gameObject.activeInHierarchy)
		{
			SetRaidInfo();
			GetList();
		    SetPageBtn();
			
			_isRefresh = false;
		}
		else
		{
			_isRefresh = true;
		}
    }

	/// <summary>
	/// Reaches the open boss raid screen by its container name and does nothing when none exists or
	/// the container is not a UIBossRaid.
	/// </summary>
	public static void CallSetIngameState()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBossRaid.GetDefaultName()))
		{
			var	uiBossRaid = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBossRaid.GetDefaultName()) as UIBossRaid;

			if (uiBossRaid != null)
			{
				uiBossRaid.SetIngameState();
			}
		}
	}

	public void SetIngameState()
	{
		if (SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo != null)
		{
			// Any positive in-game state from the raid data counts as true; without raid data the
			// flag is false.
			_ingameState = SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._InGameState > 0 ? true : false;
		}
		else
		{
			_ingameState = false;
		}
	}

	/// <summary>
	/// Holds the widgets and paging state of one ranking tab; each tab keeps its own page, so
	/// switching tabs returns to the page last viewed there.
	/// </summary>
	public class RaidTab
	{
		public UIButton              _btnTab;
		public PackedSprite          _imgTab;
		public SpriteText            _txtTab;
		public UIScrollList          _scrListLeague;
		public UIBtnBossRaid         _btnMyInfo;

		public int                  _CurPage = 1;
		public int                  _MaxPage = 1;
	}
}
