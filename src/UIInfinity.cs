/*
 * Runs the infinity-mode ranking screen on top of UICommonMode. Create builds the container, and
 * Setup fills the labels, reads the ticket cooldown and opens the screen. The static Call helpers
 * find the open instance through UIControlManager and forward to it, so other code can refresh the
 * screen without holding a reference. GetRankList runs SetupFromModeType for entry counts, notice
 * and own score, then CheckSelectedPage, whose InitPage coroutine resizes the slot list to the
 * current page, fills it from ModeInfinityManager's lists and then sets the page buttons. Update
 * counts the ticket cooldown down each frame and enables the start button again when it reaches
 * zero.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class UIInfinity : UICommonMode
{
	/// <summary>
	/// Seconds left on the infinity ticket cooldown, read from _TicketRemain in Setup. While it is
	/// above zero the start button stays disabled and Update lowers it by frame time.
	/// </summary>
	protected float _remainTime;

	public UIInfinity()
	{

	}

	public static string GetDefaultName()
	{
		string defabName = "UIInfinity";
		return defabName;
	}
	
	public static UIInfinity Create(Action loadedComplete = null)
	{
		UIInfinity ui = Create<UIInfinity> (GetDefaultName(), 351076, false);
		
		ui.Setup(loadedComplete);
		
		return ui;
	}
	
	public void Setup(Action loadedComplete)
	{
		// Stored here, called once at the end of SetupFromModeType and then cleared.
		_loadedComplete = loadedComplete;
		_curMode = ModeInfoManager.ModeType.Infinity;
		
		DisplayUpEffect(false);
		DisplayDownEffect(false);

		SetupFromModeTypeDefault();

		// The callback sets the ranking tab back to League. It goes through CallSetFromState, so
		// it does nothing if no UIInfinity container is registered when it fires.
		SingletonGameObjectBase<DailyInitManager>.Instance.CheckRefreshUI(UICommonMode.GetDefaultName(), (obj) => {
			CallSetFromState(RankState.League);
		});

		_txtRemainTime.Text = LocalizationUtil.GetMent(920233510);
		// Stays hidden until RemainTimeCounting shows it on the first frame that still has time
		// left.
		SetActiveRemainText(false);

		_remainTime = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._ModeTickets[ModeTicketInfo.TicketType.Infinity]._TicketRemain;

		// Start is blocked while a cooldown runs. For example, 90 seconds left disables the button
		// and 0 enables it.
		_btnStart.controlIsEnabled = _remainTime > 0 ? false : true;

		Open ();
	}
	
	public override void SetupFromModeTypeDefault()
	{
		base.SetupFromModeTypeDefault();
		
		//퀘스트, 스토어 탭 비활성화
		_uiTab[3]._btnTab.gameObject.SetActive(false);
		_uiTab[2]._btnTab.gameObject.SetActive(false);

		// The title bar is created only once, so a repeated setup does not stack a second title.
		// Its close callback is this screen's Close.
		if(_uiTitle == null)
		{
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIInfinity, 
			                               UIConstants.Property.Gold, 
			                               UIConstants.Property.Gem, 
			                               UIConstants.Property.HeroCoin,
			                               UIConstants.Property.None,
			                               Close);
		}
	
		_txtRewardList.Text      = LocalizationUtil.GetMent(920234013);
		_txtRefresh.Text         = LocalizationUtil.GetMent(920234019);
		_txtStart.Text           = LocalizationUtil.GetMent(920234012);
		
		_imgLeagueBg.gameObject.SetActive(true);
		_txtLeague.Text          = LocalizationUtil.GetMent(920234014);
		_txtMyRank.Text          = LocalizationUtil.GetMent(920234008);
		_txtTotalScore.Text      = LocalizationUtil.GetMent(920234009);
		
		// Hides the win, defeat, point and PvP rank fields of the shared layout. This mode shows
		// only score and rank.
		_txtDefeat.gameObject.SetActive(false);
		_txtDefeatValue.gameObject.SetActive(false);
		_txtPointValue.gameObject.SetActive(false);
		_txtPvpRank.gameObject.SetActive(false);
		_txtPvpRankPercent.gameObject.SetActive(false);
		_txtWin.gameObject.SetActive(false);
		_txtWinValue.gameObject.SetActive(false);
		
		_uiTab[0]._txtTab.Text   = LocalizationUtil.GetMent(920234002);
		_uiTab[1]._txtTab.Text   = LocalizationUtil.GetMent(920234003);
		_uiTab[2]._txtTab.Text   = LocalizationUtil.GetMent(920234020);

		_txtEnterCount.Text      = LocalizationUtil.GetMent(920234015);
	}

	private void Update()
	{
		// Rank list refresh throttle. Once _refreshTime seconds of real time have passed since
		// CheckSelectedPage stamped _waitRefresh, refreshing is allowed again.
		// realtimeSinceStartup ignores Time.timeScale.
		if (_enableRefreshList == false && Time.realtimeSinceStartup - _waitRefresh > _refreshTime)
		{
			_enableRefreshList = true;
		}

		if (_remainTime > 0)
		{
			RemainTimeCounting();
		}
	}

	private void RemainTimeCounting()
	{
		// deltaTime is scaled by Time.timeScale, unlike the refresh timer above.
		_remainTime -= Time.deltaTime;

		if (_remainTime <= 0)
		{
			// Clamping to zero stops Update from calling this again.
			_remainTime = 0;
			SetActiveRemainText(false);
			_btnStart.controlIsEnabled = true;
		}
		else
		{
			// The int cast applies before the division. For example, 125.7 becomes 125, giving 2
			// minutes and 5 seconds, shown as "02:05". Counts of 100 minutes or more print three
			// digits.
			int min = (int)_remainTime / 60;
			int sec = (int)_remainTime % 60;

			StringBuilder sb = new StringBuilder();
			sb.Append(min.ToString("00"));
			sb.Append(":");
			sb.Append(sec.ToString("00"));
			_txtRemainTimeValue.Text = sb.ToString();

			SetActiveRemainText(true);
		}
	}

	private void SetActiveRemainText(bool isActive)
	{
		_txtRemainTime.gameObject.SetActive(isActive);
		_txtRemainTimeValue.gameObject.SetActive(isActive);
	}

	public override void SetupFromModeType()
	{
		base.SetupFromModeType();


		StringBuilder sb = new StringBuilder();
		
		_txtVip.Text									= SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString();
		SetRemainDay();
		
		// Remaining entries are the limit minus entries used. With a limit of 5 and 2 used, the
		// label is a yellow "3 / 5". With 5 or more used, it shows a red "0", then switches back
		// to yellow for the " / 5" part.
		int enterCount                                  = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._ModeTickets[ModeTicketInfo.TicketType.Infinity]._TicketCount;
		int maxEnterCount 								= SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._ModeTickets[ModeTicketInfo.TicketType.Infinity]._TicketLimit;
		
		int remainCount                                 = maxEnterCount - enterCount;

		if(remainCount > 0)
		{
			sb.Append("[#FECF3E]");

			sb.Append(remainCount);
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
		sb.Append(LocalizationUtil.GetMent(920234016));
		_txtEnterCountValue.Text = sb.ToString();
		sb.Length = 0;

		_txtEnterCountTip.Text 							 = LocalizationUtil.GetMent(920234017);

		_txtStart.transform.localPosition = new Vector3(30.0f, 0.0f, -10.0f);
			
		SetRankingRewardList();
		
		// Called once only, so later rank refreshes do not run the load callback again.
		if(_loadedComplete != null)
		{
			_loadedComplete();
			_loadedComplete = null;
		}
	}

	public void SetRemainDay()
	{
		if(_txtNotice == null)
		{
			return;
		}

		// A localized template whose single argument StringReplace fills with the day count.
		string textKey = LocalizationUtil.GetMent(920234004);
		
		List<string> strings = new List<string> { };
		
		// 남은 일수
		if(SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._RemainDay > 0)
		{
			// The shown value is _RemainDay + 1, so 2 displays as "3". Zero or a negative value
			// displays "0".
			strings.Add( (SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._RemainDay + 1).ToString() );
		}
		else
		{
			strings.Add( "0" );
		}
		
		Constants.StringReplace stringReplace = new Constants.StringReplace(textKey, strings.ToArray());
		_txtNotice.Text = stringReplace._NewText;
	}

	/// <summary>
	/// Does nothing when no container is registered under this name or when the registered one is
	/// not a UIInfinity. The two helpers below follow the same pattern.
	/// </summary>
	public static void CallSetFromState(RankState state)
	{
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{
			UIInfinity uiInfinity =  (SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName())) as UIInfinity;
			if(uiInfinity != null)
			{
				uiInfinity.SetFromState(state);
			}
		}
	}

	public static void CallSetupFromModeType()
	{
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{
			UIInfinity uiInfinity =  (SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName())) as UIInfinity;
			if(uiInfinity != null)
			{
				uiInfinity.SetupFromModeType();
			}
		}
	}

	public static void CallCheckSelectedPage()
	{
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{
			UIInfinity uiInfinity =  (SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName())) as UIInfinity;
			if(uiInfinity != null)
			{
				uiInfinity.CheckSelectedPage();
			}
		}
	}
	
	public void CheckSelectedPage()
	{
		// Stamping the time turns list refreshes off until Update turns them back on after
		// _refreshTime.
		_waitRefresh = Time.realtimeSinceStartup;
		_enableRefreshList = false;

		// Unity cannot start a coroutine on an inactive GameObject, so an inactive screen only
		// sets _isRefreshRank.
		if (gameObject.activeInHierarchy == true)
		{
			StartCoroutine (InitPage());
		}
		else
		{
			_isRefreshRank = true;
		}
	}
	
	IEnumerator InitPage()
	{
		// Shown for the whole coroutine and hidden only after the second frame wait.
		UILoadingIndicator.Show (0);
		
		int curListCount = 0;
		
		switch(_curState)
		{
		case RankState.League:
			curListCount = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._LeagueRankInfoList.Count;
			break;
		case RankState.Friend:
			curListCount = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._FriendRankInfoList.Count;
			break;
		case RankState.Guild:
			curListCount = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._GuildRankInfoList.Count;
			break;
		}
		
		if (curListCount > 0) 
		{
			// Number of slots needed on this page. With 10 per page and 23 entries, pages 1 and 2
			// need 10 slots, while page 3 (30 > 23) needs 23 % 10 = 3.
			if (_uiTab[(int)_curState]._curPage * _maxPageCount <= curListCount)
			{
				_remainCount = _maxPageCount;
			}
			else
			{
				_remainCount = curListCount % _maxPageCount;
			}
		}
		else
		{
			_remainCount = 0;
		}
		
		// Page count is rounded up: 23 entries give 3 pages, 20 give 2, and 0 give 0.
		if (curListCount % _maxPageCount != 0) {
			_uiTab[(int)_curState]._maxPage = (curListCount / _maxPageCount) + 1;
		} else {
			_uiTab[(int)_curState]._maxPage = (curListCount / _maxPageCount);
		}
		
		var scrollCount = _uiTab[(int)_curState]._scrListLeague.Count;
		
		// Grows or shrinks the scroll list to _remainCount so that slot i can take entry pageDepth
		// + i.
		if (_remainCount != scrollCount)
		{
			if (_remainCount > scrollCount)
			{
				for (int i = 0; i < _remainCount - scrollCount; i++)
				{
					UICommonModeSlotRoot slotRoot = UICommonModeSlotRoot.Create(_uiTab[(int)_curState]._scrListLeague);
					UICommonModeSlotBase slotBase = slotRoot._itemSlot;
					
					if (slotBase == null)
					{
						slotRoot = UICommonModeSlotRoot.Create(_uiTab[(int)_curState]._scrListLeague);
						slotBase = slotRoot._itemSlot;
					}
				}
			}
			else if (_remainCount < scrollCount)
			{
				while (_remainCount != _uiTab[(int)_curState]._scrListLeague.Count)
				{
					// Removes from the front until the count matches.
					_uiTab[(int)_curState]._scrListLeague.RemoveItem(0, true);
				}
			}
		}
		
		yield return new WaitForEndOfFrame();
		
		// Index of the first entry on this page. On page 3 with 10 per page it is 20, so slot 0
		// shows entry 20.
		int pageDepth = (_uiTab[(int)_curState]._curPage -1) * _maxPageCount;
		
		switch(_curState)
		{
		case RankState.League:
			List<ModeRankInfo> rankInfoList = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._LeagueRankInfoList;
			
			{
				for (int i = 0; i < _remainCount; i++)
				{
					UICommonModeSlotRoot slotRoot = _uiTab[(int)_curState]._scrListLeague.GetItem(i).gameObject.GetComponent<UICommonModeSlotRoot>();
					if (slotRoot != null) 
					{
						slotRoot._itemSlot.InsertItem(rankInfoList[i + pageDepth], _curMode);
					}
				}
			}
			break;
		case RankState.Friend:
			List<ModeRankInfo> friendRankInfoList = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._FriendRankInfoList;
			
			{
				for (int i = 0; i < _remainCount; i++)
				{
					UICommonModeSlotRoot slotRoot = _uiTab[(int)_curState]._scrListLeague.GetItem(i).gameObject.GetComponent<UICommonModeSlotRoot>();
					if (slotRoot != null) 
					{
						slotRoot._itemSlot.InsertItem(friendRankInfoList[i + pageDepth], _curMode);
					}
				}
			}
			break;
		case RankState.Guild:
			// The guild tab uses a separate list of ModeGuildRankInfo but fills the slots the same
			// way.
			List<ModeGuildRankInfo> guildRankInfoList = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._GuildRankInfoList;
			
			{
				for (int i = 0; i < _remainCount; i++)
				{
					UICommonModeSlotRoot slotRoot = _uiTab[(int)_curState]._scrListLeague.GetItem(i).gameObject.GetComponent<UICommonModeSlotRoot>();
					if (slotRoot != null) 
					{
						slotRoot._itemSlot.InsertItem(guildRankInfoList[i + pageDepth], _curMode);
					}
				}
			}
			break;
		}
		
		yield return new WaitForEndOfFrame();
		
		SetWarningTxt();

		SetPageBtn();
		
		UILoadingIndicator.Hide ();
	}

	private void SetPageBtn()
	{
		// Clamps the current page to the range 1..maxPage. With zero entries maxPage is 0, so the
		// page stays 1 and the label reads "1 / 0".
		if (_uiTab[(int)_curState]._curPage <= 1)
		{
			_uiTab[(int)_curState]._curPage = 1;
			_btnLeft.controlIsEnabled = false;
		}
		else
		{
			_btnLeft.controlIsEnabled = true;
		}
		
		if (_uiTab[(int)_curState]._curPage >= _uiTab[(int)_curState]._maxPage)
		{
			_uiTab[(int)_curState]._curPage = Mathf.Max(1, _uiTab[(int)_curState]._maxPage);
			_btnRight.controlIsEnabled = false;
		}
		else
		{
			_btnRight.controlIsEnabled = true;
		}
		
		// Label such as "2 / 3", built after clamping so it shows the corrected page.
		StringBuilder sb = new StringBuilder();
		sb.Append(_uiTab[(int)_curState]._curPage);
		sb.Append(" / ");
		sb.Append(_uiTab[(int)_curState]._maxPage);
		_txtPage.Text = sb.ToString();
	}

	public override void GetRankList()
	{
		// Mode data and own score are set first, then the current page of the rank list is
		// reloaded.
		CallSetupFromModeType ();
		CallCheckSelectedPage();
	}

	public override void OnClickStart()
	{
		// Sends an AdBrix retention event tagged "StartInfinity" before the run starts.
		SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_Retention("StartInfinity");
		SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.StartInfinity();
	}

	// 랭킹 보상 리스트 세팅
	public override void SetRankingRewardList()
	{
		// Only an InfinityRewardInfo provides a score and rank. A null value or any other type
		// shows the empty zero state.
		_myReward = SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController._MyRankInfo;
		
		if(_myReward != null)
		{
			InfinityRewardInfo infinityReward = _myReward as InfinityRewardInfo;
			
			if(infinityReward != null)
			{
				SetMyTotalScore(infinityReward._Score, infinityReward._Rank, infinityReward._AllRanker, 0, 0, 0);
			}
			else
			{
				SetMyTotalScore(0, 0, 0, 0, 0, 0);
			}
		}
		else
		{
			SetMyTotalScore(0, 0, 0, 0, 0, 0);
		}
	}

	protected override void SetMyTotalScore(int score, int rank, int allranker, int win, int defeat, int winnings = 0)
	{
		// On the guild tab the own-score labels are left as they are.
		if(_curState == RankState.Guild)
		{
			return;
		}
		
		StringBuilder sb = new StringBuilder();
		
		// Score, rank and ranker count must all be positive. Otherwise the else branch shows the
		// no-rank text and a score of "0".
		if(rank > 0 && allranker > 0 && score > 0)
		{
			sb.Append(score.ToString("N0"));
			sb.Append(" ");
			sb.Append(LocalizationUtil.GetMent(920234007));
			_txtTotalScoreValue.Text					 = sb.ToString();
			sb.Length = 0;
			
			if(allranker > 0)
			{
				sb.Append("(");
				// Rank as a rounded percentage of all rankers. For example, rank 25 of 300 gives
				// 8.33, which rounds to "(8%)".
				sb.Append(Mathf.Round(Convert.ToSingle(rank) / Convert.ToSingle(allranker) * 100.0f));
				sb.Append("%)");
				_txtMyRankPercent.Text                   = sb.ToString();
				sb.Length = 0;
				
				sb.Append(rank);
				sb.Append(" ");
				sb.Append(LocalizationUtil.GetMent(920234006));
				_txtMyRankValue.Text                     = sb.ToString();
				sb.Length = 0;
				
				// Shifts the rank value left by the percent label's width plus 10, so the two
				// labels sit side by side. The zero branch moves it back to 0.
				_txtMyRankValue.transform.localPosition  = new Vector3( -(_txtMyRankPercent.TotalWidth + 10.0f), 0.0f, -10.0f);
			}
			else
			{
				_txtMyRankPercent.Text					 = "(100%)";
			}
		}
		else
		{
			_txtMyRankPercent.Text						= string.Empty;
			_txtMyRankValue.transform.localPosition 	= new Vector3(0.0f, 0.0f, -10.0f);
			_txtMyRankValue.Text						= LocalizationUtil.GetMent(920233206);
			
			sb.Append("0 ");
			sb.Append(LocalizationUtil.GetMent(920234007));
			_txtTotalScoreValue.Text                     = sb.ToString();
			sb.Length = 0;
		}
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		// After the base close, tells AlertManager to close the RemainModeInfinityCount alert
		// content.
		SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.RemainModeInfinityCount);
	}
}
