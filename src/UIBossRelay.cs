/*
 * Builds the boss relay ranking screen on top of UICommonMode, filling it from
 * ModeBossRelayManager's controller and the hero's boss relay ticket. Setup fixes the mode and
 * League tab, then Initialize builds the paged rank list, the player's own rank, score and entry
 * count, and the ticket timer. Update counts that timer down each frame and re-enables the start
 * button when it reaches zero. SetupFromModeTypeDefault sets the labels and league name and may
 * open the promotion popup once. Closing notifies AlertManager for the BossRelay alert.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Data;

public class UIBossRelay : UICommonMode
{
	/// <summary>
	/// Seconds left on the boss relay ticket timer, loaded by SetRemainTime and lowered by
	/// RemainTimeCounting; while it is above zero the start button stays disabled and the countdown
	/// text is shown.
	/// </summary>
	protected float	_remainTime;

	public UIBossRelay()
	{

	}

	public static string	GetDefaultName()
	{
		// This name is also the resource name Create loads the prefab by.
		string name = "UIBossRelay";
		return name;
	}

	public static	UIBossRelay	Create( System.Action loadedComplete = null)
	{
		// Loads the prefab from the ui resource path under the default name, then Setup runs on
		// the new instance before it is returned.
		UIBossRelay instance = Create<UIBossRelay>( GetDefaultName(), BundleDesc.ResourcePath.ui, false );
		instance.Setup( loadedComplete );
		return	instance;
	}	

	/// <summary>
	/// Order matters here: the mode and callback are stored before Initialize, because Initialize
	/// fills slots with _curMode and SetEnterCount fires _loadedComplete; the start button begins
	/// disabled until SetMyInfo decides from the timer.
	/// </summary>
	public	void	Setup( System.Action loadedComplete )
	{
		_curMode = ModeInfoManager.ModeType.BossRelay;
		_loadedComplete = loadedComplete;
		
		DisplayUpEffect( false );
		DisplayDownEffect( false );

		// The screen always opens on the League tab, so SetRankingList reads the league list
		// first.
		SetFromState( RankState.League );
		SetStartButton( false );

		Initialize();

		Open();
	}

	/// <summary>
	/// Re-allows list refresh once _refreshTime seconds of real time have passed since
	/// _waitRefresh, and ticks the ticket timer only while it is positive.
	/// </summary>
	void	Update()
	{
#region List Refresh
		if( _enableRefreshList == false )
		{
			if( (Time.realtimeSinceStartup - _waitRefresh) > _refreshTime )
			{
				_enableRefreshList = true;
			}
		}
#endregion
		
		if( _remainTime > 0.0f )
		{
			// Uses Time.deltaTime, so the countdown follows scaled game time, unlike the refresh
			// wait above, which uses real time.
			RemainTimeCounting();
		}
	}

	/// <summary>
	/// A refresh rebuilds the list, the player's info and the remaining day; the load callback has
	/// already been cleared, so it does not fire again.
	/// </summary>
	public	override	void	Refresh()
	{
		Initialize();
	}

	/// <summary>
	/// Rebuilds only the list for the current tab and page, leaving the player's info untouched.
	/// </summary>
	public override void GetRankList()
	{
		SetRankingList();
	}

	/// <summary>
	/// Reports a StartBossRelay retention event, then hands entry to the boss relay controller.
	/// </summary>
	public	override	void	OnClickStart()
	{
		SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_Retention( "StartBossRelay" );

		// 입장 준비
		SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController.StartBossRelay();
	}

	/// <summary>
	/// Left empty so that no mode-specific setup runs here; the screen's setup is done in
	/// SetupFromModeTypeDefault.
	/// </summary>
	public override void SetupFromModeType()
	{
	}

    public override void SetupFromModeTypeDefault()
    {
        base.SetupFromModeTypeDefault();

        StringBuilder stb = new StringBuilder();

        // Only the League and Friend tabs stay visible; the Guild tab label is still set below,
        // though its button is hidden.
        _uiTab[(int)RankState.Rank]._btnTab.gameObject.SetActive( false );
        _uiTab[(int)RankState.Guild]._btnTab.gameObject.SetActive( false );

        // The title bar is made only once, showing gold, gem and hero coin, with Close as its back
        // action.
        if( _uiTitle == null )
        {
            _uiTitle = UICommonBase.Create( UIConstants.TitleUI.UIBossRelay,
                                            UIConstants.Property.Gold,
                                            UIConstants.Property.Gem,
                                            UIConstants.Property.HeroCoin,
                                            UIConstants.Property.None,
                                            Close );
        }

        // 하단 보상텍스트
        _txtRewardList.Text = LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_068 );
        // 새로 고침 텍스트
        _txtRefresh.Text = LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_069 );
        // 시작 버튼 텍스트
        _txtStart.Text = LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_072 );
        // 나의 순위
        _txtMyRank.Text = LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_061 );
        // 획득 점수
        _txtTotalScore.Text = LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_070 );

        int heroLevel = SingletonGameObjectBase< CharacterManager >.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel;
        int startIndex = CharacterInfo.GetLevelCode( heroLevel, LevelType.Normal );

        // The league comes from the hero's normal level; values from 1 up to the configured league
        // count pick one of five name pairs, and anything else logs an error and leaves the league
        // text empty.
        int leagueValue = ( int )CharacterInfo.GetLeagueType( heroLevel );

        int leagueCount = System.Convert.ToInt32( LocalizationUtil.GetValue( 800402104 ) );

		// 리그
        if( leagueValue > 0 && leagueValue <= leagueCount )
        {
			switch( leagueValue )
			{
				// 브론즈
				case 1:		stb.Append( LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_166 ) );
							stb.Append( LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_218 ) );	break;
				// 실버
				case 2:		stb.Append( LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_167 ) );
							stb.Append( LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_219 ) );	break;
				// 골드
				case 3:		stb.Append( LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_168 ) );
							stb.Append( LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_220 ) );	break;
				// 플레티넘
				case 4:		stb.Append( LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_169 ) );
							stb.Append( LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_221 ) );	break;
				// 다이아
				case 5:		stb.Append( LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_343 ) );
							stb.Append( LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_222 ) );	break;
			}
        }
        else
        {
            Debug.LogError( "not found league" );
        }

        _txtLeague.Text = stb.ToString();
        // Clears the builder after its text has been copied to the label.
        stb.Length = 0;

		// The previous league is read from the player's rank info before the promotion flag is
		// cleared.
		LeagueType preLeagueType = ( LeagueType )SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController._MyRankInfo._LeagueType;
		if( SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController._IsPromotionLeague == true )
		{
			// The flag is cleared first so a later setup pass does not open the promotion popup
			// again; the league is saved to ModeInfoManager before the popup is created.
			SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController.SetPromotionLeague( false );
			SingletonGameObjectBase< ModeInfoManager >.Instance.SetLastBossRelayLeague( preLeagueType );

			UIModeBossRelayPromotion.Create( preLeagueType );
		}

		// 사용안하는 컴포넌트들 강제로 날림.
		_txtDefeat			.gameObject.SetActive( false );
		_txtDefeatValue		.gameObject.SetActive( false );
		_txtPointValue		.gameObject.SetActive( false );
		_txtPvpRank			.gameObject.SetActive( false );
		_txtPvpRankPercent	.gameObject.SetActive( false );
		_txtWin				.gameObject.SetActive( false );
		_txtWinValue		.gameObject.SetActive( false );

		// 텍스트 길이 제한.
		_txtLeague.SetCharacterSize(27);
		_txtStart .SetCharacterSize(30);

		_uiTab[ ( int )RankState.League ]._txtTab.Text = LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_064 );
		_uiTab[ ( int )RankState.Friend ]._txtTab.Text = LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_065 );
		_uiTab[ ( int )RankState.Guild  ]._txtTab.Text = LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_071 );

		_txtEnterCount.Text = LocalizationUtil.GetMent( EMentID.Game_UI_Mode_BossRelay_Ment_001 );

		_txtRemainTime.Text = LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_098 );

		// The countdown labels start hidden; RemainTimeCounting shows them on its first tick with
		// time left.
		SetActiveRemainText( false );
    }

    /// <summary>
    /// Order: the list uses the current tab and page, SetMyInfo loads the timer and sets the start
    /// button, and SetRemainDay comes last.
    /// </summary>
    public	void	Initialize()
    {
		SetRankingList();
		SetMyInfo();
		SetRemainDay();
    }

    /// <summary>
    /// The loading indicator stays up while slots are added, removed and filled, and is hidden at
    /// the end.
    /// </summary>
    void	SetRankingList()
	{
		UILoadingIndicator.Show();

		int listCount = 0;

		switch( _curState )
		{
			case RankState.League	: listCount = SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController._LeagueRankInfoList.Count;break;
			case RankState.Friend	: listCount = SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController._FriendRankInfoList.Count;break;
			// The Rank tab has no list here, so its count stays 0 and it shows no slots.
			case RankState.Rank		: break;
			case RankState.Guild	: listCount = SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController._GuildRankInfoList.Count;break;
		}

        if( listCount > 0 )
        {
            // Slots for the current page: a full page if the page fits, else the remainder. With
            // 23 entries and 10 per page, page 2 gets 10 and page 3 gets 3.
            if( _uiTab[ ( int )_curState ]._curPage * _maxPageCount <= listCount )
            {
                _remainCount = _maxPageCount;
            }
            else
            {
                _remainCount = listCount % _maxPageCount;
            }
        }
        else
        {
            _remainCount = 0;
        }

        // Page count rounds up: 23 entries give 3 pages, 20 give 2, and an empty list gives 0.
        if( listCount % _maxPageCount != 0 )
        {
            _uiTab[ ( int )_curState ]._maxPage = ( listCount / _maxPageCount ) + 1;
        }
        else
        {
            _uiTab[ ( int )_curState ]._maxPage = ( listCount / _maxPageCount );
        }

        int curListCount = _uiTab[ ( int )_curState ]._scrListLeague.Count;

        // The scroll list is grown or shrunk to match _remainCount, so existing slot objects are
        // reused and refilled.
        if( _remainCount != curListCount )
        {
            if( _remainCount > curListCount )
            {
                for( int i = 0; i < ( _remainCount - curListCount ); i++ )
                {
                    UICommonModeSlotRoot itemRoot = UICommonModeSlotRoot.Create( _uiTab[ ( int )_curState ]._scrListLeague );
                    UICommonModeSlotBase itemSlot = itemRoot._itemSlot;

                    if( itemSlot == null )
                    {
                        // If the new root has no item slot, one more root is created in this pass.
                        itemRoot = UICommonModeSlotRoot.Create( _uiTab[ ( int )_curState ]._scrListLeague );
                        itemSlot = itemRoot._itemSlot;
                    }
                }
            }
            else if( _remainCount < curListCount )
            {
                while( _remainCount != _uiTab[ ( int )_curState ]._scrListLeague.Count )
                {
                    // Removes from the front until the count matches; all slots are refilled
                    // below, so which ones go does not matter.
                    _uiTab[ ( int )_curState ]._scrListLeague.RemoveItem( 0 );
                }
            }
        }

        List< ModeRankInfo > leagueRankInfoList = null;
        List< ModeRankInfo > friendRankInfoList = null;
        List< ModeGuildRankInfo > guildRankInfoList = null;

        // First list index of the current page: page 3 with 10 per page starts at 20, filling
        // slots 0 to 2 with entries 20 to 22.
        int s = ( _uiTab[ ( int )_curState ]._curPage - 1 ) * _maxPageCount;

        switch( _curState )
        {
            case RankState.League:
				leagueRankInfoList = SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController._LeagueRankInfoList;
				for( int i = 0; i < _remainCount; i++ )
				{
					UICommonModeSlotRoot	slotRoot = _uiTab[ ( int )_curState ]._scrListLeague.GetItem( i ).gameObject.GetComponent<UICommonModeSlotRoot>();
					if( slotRoot != null )
					{
						// A slot without UICommonModeSlotRoot is skipped and keeps its old
						// content.
						slotRoot._itemSlot.InsertItem(leagueRankInfoList[ i + s ], _curMode);
					}
				}
				break;
            case RankState.Friend:
				friendRankInfoList = SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController._FriendRankInfoList;
				for( int i = 0; i < _remainCount; i++ )
				{
					UICommonModeSlotRoot	slotRoot = _uiTab[ ( int )_curState ]._scrListLeague.GetItem( i ).gameObject.GetComponent<UICommonModeSlotRoot>();
					if( slotRoot != null )
					{
						slotRoot._itemSlot.InsertItem(friendRankInfoList[ i + s ], _curMode);
					}
				}
				break;
			case RankState.Rank:
				break;
            case RankState.Guild:
				guildRankInfoList = SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController._GuildRankInfoList;
				for( int i = 0; i < _remainCount; i++ )
				{
					UICommonModeSlotRoot	slotRoot = _uiTab[ ( int )_curState ]._scrListLeague.GetItem( i ).gameObject.GetComponent<UICommonModeSlotRoot>();
					if( slotRoot != null )
					{
						slotRoot._itemSlot.InsertItem(guildRankInfoList[ i + s ], _curMode);
					}
				}
                break;
        }

		SetWarningTxt();

		SetPageBtn();

		UILoadingIndicator.Hide();
	}

	void	SetMyInfo()
	{
		SetMyRank();
		SetMyScroe();
		SetEnterCount();
		SetRemainTime();

		_txtVip.Text = SingletonGameObjectBase< VipBenefitInfo >.Instance._VipLevel.ToString();

		// The start button is enabled only when no ticket time is left; SetRemainTime must run
		// before this line.
		bool startButtonControl = _remainTime > 0.0f ? false : true;
		SetStartButton( startButtonControl );
	}

	void	SetMyRank()
	{
		int myRank	= SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController._MyRankInfo._Rank;
		int myScore	= SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController._MyRankInfo._Score;
		int allUser = SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController._MyRankInfo._AllRanker;

		// Without both a positive rank and score, the percent is cleared and a fallback text is
		// shown at the base position.
		if( myRank > 0 && myScore > 0 )
		{
			StringBuilder stb = new StringBuilder();

			stb.Append( "(" );
			// The percent is rank over all rankers, rounded: rank 12 of 400 gives 3, shown as
			// "(3%)".
			stb.Append( Mathf.Round( ( System.Convert.ToSingle( myRank ) / System.Convert.ToSingle( allUser ) ) * 100.0f ) );
			stb.Append( "%)" );
			_txtMyRankPercent.Text = stb.ToString();

			stb.Length = 0;

			stb.Append( myRank );
			stb.Append( " " );
			stb.Append( LocalizationUtil.GetMent( EMentID.Common_Ment_004 ) );

			_txtMyRankValue.Text = stb.ToString();

			// Moves the rank value left of the percent text by its width plus 10, so the two never
			// overlap.
			_txtMyRankValue.transform.localPosition = new Vector3( -( _txtMyRankPercent.TotalWidth + 10.0f ), 0.0f, -10.0f );
		}
		else
		{
			_txtMyRankPercent.Text = string.Empty;
			_txtMyRankValue.transform.localPosition = new Vector3( 0.0f, 0.0f, -10.0f );
			_txtMyRankValue.Text = LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_172 );
		}
	}

	void	SetMyScroe()
	{
		int myRank	= SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController._MyRankInfo._Rank;
		int myScore	= SingletonGameObjectBase< ModeBossRelayManager >.Instance._UIBossRelayController._MyRankInfo._Score;

		StringBuilder stb = new StringBuilder();

		// A rank of 0 or less shows a literal zero score; otherwise the score uses "N0" grouping,
		// so 12345 becomes "12,345" in a comma culture.
		if( myRank > 0 )
		{
			stb.Append( myScore.ToString( "N0" ) );
			stb.Append( " " );
			stb.Append( LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_081 ) );
			_txtTotalScoreValue.Text = stb.ToString();
		}
		else
		{
			stb.Append( "0 " );
			stb.Append( LocalizationUtil.GetMent( EMentID.Game_UI_Mode_Ment_081 ) );
			_txtTotalScoreValue.Text = stb.ToString();

			stb.Length = 0;
		}
	}

	void	SetEnterCount()
	{
		StringBuilder stb = new StringBuilder();

		int ticketUsed		= SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._ModeTickets[ ModeTicketInfo.TicketType.BossRelay ]._TicketCount;
		int ticketCount		= SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._ModeTickets[ ModeTicketInfo.TicketType.BossRelay ]._TicketLimit;
		// Entries left are the limit minus those used: limit 5, used 2 gives "3 / 5". A negative
		// or zero result shows 0 in a different color tag, then the first color is restored for
		// the rest.
		int playableCount	= ticketCount - ticketUsed;

		if( playableCount > 0 )
		{
			stb.Append( "[#FECF3E]" );
			stb.Append( playableCount );
		}
		else
		{
			stb.Append( "[#ED1C24]" );
			stb.Append( 0 );
			stb.Append( "[#FECF3E]" );
		}

		stb.Append( " / " );
		stb.Append( ticketCount.ToString() );
		stb.Append( " " );
		stb.Append( LocalizationUtil.GetMent( EMentID.Game_UI_Mode_BossRelay_Ment_002 ) );
		_txtEnterCountValue.Text = stb.ToString();
		stb.Length = 0;

		_txtEnterCountTip.Text = LocalizationUtil.GetMent( EMentID.Game_UI_Mode_BossRelay_Ment_003 );

		// Runs the load callback once and clears it, so only the first Initialize after Setup
		// triggers it.
		if( _loadedComplete != null )
		{
			_loadedComplete();
			_loadedComplete = null;
		}
	}

	void	SetRemainTime()
	{
		// Copies the ticket's remaining time; Update starts counting it down only when it is above
		// zero.
		_remainTime = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._ModeTickets[ ModeTicketInfo.TicketType.BossRelay ]._TicketRemain;
	}

	void	SetStartButton( bool isControl )
	{
		_btnStart.controlIsEnabled = isControl;
	}

	void	RemainTimeCounting()
	{
		// 남은 시간 로직
		_remainTime -= Time.deltaTime;

		// At zero the timer is clamped, the countdown hidden and the start button enabled; the
		// return skips formatting.
		if( _remainTime <= 0.0f )
		{
			_remainTime = 0f;

			SetActiveRemainText( false );
			SetStartButton( true );

			return;
		}
		
		// Truncates to whole seconds: 125.7 gives 2 minutes and 5 seconds, shown as "02:05".
		int min = ( int )_remainTime / 60;
		int sec = ( int )_remainTime % 60;

		StringBuilder stb = new StringBuilder();

		stb.Append( min.ToString( "00" ) );
		stb.Append( ":" );
		stb.Append( sec.ToString( "00" ) );

		_txtRemainTimeValue.Text = stb.ToString();

		SetActiveRemainText( true );
	}

	void	SetActiveRemainText( bool isActive )
	{
		_txtRemainTime		.gameObject.SetActive( isActive );
		_txtRemainTimeValue	.gameObject.SetActive( isActive );
	}

	/// <summary>
	/// After the base close runs, AlertManager is told the BossRelay content was closed.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();

		SingletonGameObjectBase< AlertManager >.Instance.OnCloseContent( Constants.AlertType.BossRelay );
	}
}
