/*
 * Keeps the hero's stage progress on the client and drives stage entry, retry, revive and the
 * chapter popups. Clear, area and stage-event records sit in dictionaries keyed by code. Each
 * clear that reaches UpdateUnlockStage adds the stage's table successors to an unlock set, which
 * the worldmap, the max-code queries and the entry checks all read. Entry goes through
 * IsEnterStage (stamina, then prerequisite and level), then DungeonEnter, which charges stamina,
 * sets the mode and switches to the field scene. After a run, the retry, revive and give-up paths
 * branch on auto-play state and either send the player back to the village or start another run.
 * Chapter reward and intro popups are queued through PopupManager and shown only when the scene
 * and the open worldmap allow it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBTARIX;
using MsgPack;
using UnityEngine;

/// <summary>
/// Apart from the unlock set, which the constructor seeds with one stage code, every collection
/// starts empty and is filled only by the Add and Update methods below.
/// </summary>
public class StageManager : SingletonGameObjectBase<StageManager>
{
    // 스테이지 클리어 정보.
	private Dictionary<int, StageInfo>	_stageClearInfoList			= new Dictionary<int, StageInfo>();
	/// <summary>
	/// Keyed by StageEvent.StageCode, and a later record for the same stage replaces the earlier
	/// one. ClearStageEventInfo empties it without touching the clear or area records.
	/// </summary>
	private Dictionary<int, StageEvent>		_stageEventInfoList			= new Dictionary<int, StageEvent>();
	/// <summary>
	/// Keyed by AreaInfo._ClearAreaCode, with the last write winning. Adding area records never
	/// changes the unlock set.
	/// </summary>
	private Dictionary<int, AreaInfo>	_areaInfoList = new Dictionary<int, AreaInfo>();

    public EventListener                _Listener                   = new EventListener();

    /// <summary>
    /// A set, so unlocking the same code again adds nothing. It keeps no order, which is why every
    /// max-code query copies and sorts it first.
    /// </summary>
    private HashSet<int>                _unlockStageList            = new HashSet<int>();

    /// <summary>
    /// Area codes whose chapter intro popup has already been queued. SetChapterStartCode checks
    /// this list so each area's intro is queued at most once for the life of this object.
    /// </summary>
    private List<int>               	_AreaOpenList             = new List<int>();                

    /// <summary>
    /// 이전 스테이지 코드.
    /// </summary>
    public int                                  _PrevStageCode                      { get; protected set; }
    /// <summary>
    /// 현재 스테이지 코드.
    /// </summary>
	public int									_CurrentStageCode					{ get; protected set; }
    /// <summary>
    /// 선택한 스테이지 난이도.
    /// </summary>
    public int                                  _StageDifficulty                    { get; protected set; }
    /// <summary>
    /// 스테이지 난이도 보정치.
    /// </summary>
    public float                                _StageDifficultyCorrection          { get; protected set; }
    /// <summary>
    /// 스테이지 쉬움난이도 파라미터.
    /// </summary>
    public float                                _StageDifficultyEasy                { get; protected set; }
    /// <summary>
    /// 스테이지 어려움난이도 파라미터.
    /// </summary>
    public float                                _StageDifficultyHard                { get; protected set; }
    /// <summary>
    /// 파티플레이 여부.
    /// </summary>
	public bool									_IsPartyPlay						{ get; protected set; }

    /// <summary>
    /// 어려움모드 여부.
    /// </summary>
    public bool                                 _IsHardMode                         { get; protected set; }
    
    /// <summary>
    /// 자동파티플레이어 시퀀스.
    /// </summary>
    public int                                  _AutoPlayerSequence                 { get; protected set; }
    /// <summary>
    /// 게스트플레이어 시퀀스.
    /// </summary>
    public int                                  _GuestPlayerSequence                { get; protected set; }
    /// <summary>
    /// 통신메세지로 받은 자동플레이어정보. 데이터는 통신 입력 보장 불가능.
    /// </summary>
    public PartyMatchedPlayerInfo               _AutoPlayer                         { get; protected set; }
    
    /// <summary>
    /// Zero means "not loaded yet". The getter reloads from the table while it stays zero.
    /// </summary>
    int _hardModeLevelLimit = 0;
    /// <summary>
    /// 핸드모드 입장제한 레벨
    /// </summary>
    public int                                  _HardModeLevelLimit
    {
        get
        {
            // When the table row was missing at construction, or its value truncated to 0, the
            // table is queried again on every read until a non-zero value appears.
            if( _hardModeLevelLimit == 0 )
            {
                SetHardModeLevelLimit();
            }
            
            return _hardModeLevelLimit;
        }
    }
    
    /// <summary>
    /// Area code of a chapter reward that has not been shown yet. While it is above zero, chapter
    /// intro popups are held back and both retry paths stop instead of replaying. The reward
    /// popup's close callback resets it to 0.
    /// </summary>
    public int                                  _ChapterRewardCode                  { get; private set; }
    
    
    /// <summary>
	/// 생성자.
	/// </summary>
	private StageManager()
	{
        // The unlock set starts with this one stage code, so IsExistUnlockStage reports it
        // unlocked before any clear record arrives. GetNeedStage also treats this code as having
        // no prerequisite.
        _unlockStageList.Add( 611010001 );

        // Both loaders read DataTable.Instance, so the data table is consulted as soon as this
        // singleton is built.
        SetHardModeLevelLimit();
        SetDifficultyParameter();

        // 변수 초기화.
		SetPartyPlayState( false );
        // The constructor zeroes the party sequences and the chapter reward code, so no guest,
        // auto player or pending reward exists until the setters run.
        _AutoPlayerSequence         = 0;
        _GuestPlayerSequence        = 0;
        _ChapterRewardCode          = 0;
	}

    /// <summary>
    /// Reads the table value as a float and truncates it toward zero, so 25.9 becomes 25. When the
    /// row is missing the field keeps its current value, which is 0 on first load.
    /// </summary>
    public void SetHardModeLevelLimit() 
    {
        // 데이터가 존재하는지 여부.
        if( DataTable.Instance.HasData( 800204011, "value" ) == true ) 
        {
            _hardModeLevelLimit = (int)( (float)DataTable.Instance.GetData( 800204011, "value" ) );           
        }    
    }
    
    /// <summary>
    /// Each of the three parameters falls back to 0 when its row is missing. Calling this again
    /// therefore overwrites all three, including resetting any that have disappeared from the
    /// table.
    /// </summary>
    public void SetDifficultyParameter() 
    {
        // 난이도 보정치.
        if( DataTable.Instance.HasData( 800508017, "value" ) == true )
        {
            _StageDifficultyCorrection      = (float)DataTable.Instance.GetData( 800508017, "value" );   
        }
        else
        {
            _StageDifficultyCorrection      = 0;
        }
        
        // 스테이지 어려움 파라미터.
        if( DataTable.Instance.HasData( 800508019, "value" ) == true )
        {
            _StageDifficultyHard            = (float)DataTable.Instance.GetData( 800508019, "value" ); 
        }
        else
        {
            _StageDifficultyHard            = 0;
        }
        
        // 스테이지 쉬움 파라미터.
        if( DataTable.Instance.HasData( 800508018, "value" ) == true )
        {
            _StageDifficultyEasy            = (float)DataTable.Instance.GetData( 800508018, "value" );
        }
        else
        {
            _StageDifficultyEasy            = 0;
        }
    }
    
    /// <summary>
    /// 스테이지 클리어 정보가 존재하는지 여부.
    /// </summary>
    /// <param name="seq"></param>
    /// <returns></returns>
    public bool IsExistStageClearInfo( int seq ) 
    { 
        // Codes of 0 or below always give false without touching the dictionary.
        return seq > 0 && _stageClearInfoList.ContainsKey( seq );
    }
    
    public void AddAreaInfo( AreaInfo areaInfo ) 
	{
		// Works as an upsert: a second record for the same area replaces the first.
		if( _areaInfoList.ContainsKey( areaInfo._ClearAreaCode ) == false )
		{

            _areaInfoList.Add( areaInfo._ClearAreaCode, areaInfo );
		}
		else
		{
            _areaInfoList[ areaInfo._ClearAreaCode ] = areaInfo;
		}
	}
	
    /// <summary>
    /// Returns null for an unknown area, so callers must check before use.
    /// </summary>
    public AreaInfo GetAreaInfo( int areaCode )
    {
        if( _areaInfoList.ContainsKey( areaCode ) == true )
		{
			return _areaInfoList[areaCode];
		}
        
        return null;
    }
    
    public AreaInfo[] GetAreaClearInfoList()
    {
        // Returns a snapshot of the area records, in dictionary enumeration order rather than code
        // order.
        return GenericHelper.DicToArray<AreaInfo>(_areaInfoList.Values);
    }

	/// <summary>
	/// 스테이지 클리어 정보.
	/// </summary>
	/// <param name="stageClearInfo">Stage clear info.</param>
	public void AddStageClearInfo( StageInfo stageClearInfo )
	{
		// Works as an upsert keyed by stage code: a later record replaces the earlier one. Unlocks
		// are never removed, so a replacement with Clear 0 does not relock anything.
		if( _stageClearInfoList.ContainsKey( stageClearInfo.Code ) == false )
		{
			_stageClearInfoList.Add( stageClearInfo.Code, stageClearInfo );
		}
		else
		{
			_stageClearInfoList[stageClearInfo.Code] = stageClearInfo;
		}


        // Only a record with a positive Clear value unlocks stages. A record with Clear 0 is
        // stored but leaves the unlock set unchanged.
        if( stageClearInfo.Clear > 0 )
        {
            UpdateUnlockStage( stageClearInfo.Code );
        }
	}

    /// <summary>
    /// Works as an upsert keyed by StageCode, with the last write winning.
    /// </summary>
    public void AddStageEventInfo(StageEvent stageEventInfo)
    {
        if (_stageEventInfoList.ContainsKey(stageEventInfo.StageCode) == false)
        {
            _stageEventInfoList.Add(stageEventInfo.StageCode, stageEventInfo);
        }
        else
        {
            _stageEventInfoList[stageEventInfo.StageCode] = stageEventInfo;
        }
    }

    /// <summary>
    /// Returns null when no event is stored for the stage.
    /// </summary>
    public StageEvent GetStageEventInfo(int StageCode)
    {
        if (_stageEventInfoList.ContainsKey(StageCode) == true)
        {
            return _stageEventInfoList[StageCode];
        }

        return null;
    }
	/// <summary>
	/// 스테이지 클리어.
	/// </summary>
	/// <param name="ClearStageCode">Clear stage code.</param>
	public void UpdateStageClear( int ClearStageCode )
	{
		StageInfo stageClearInfo;
		
		// When no record exists, a placeholder StageInfo(code, 0, 0) is stored first, so the
		// lookup below always finds a key for the cleared stage.
		if( _stageClearInfoList.ContainsKey( ClearStageCode ) == false )
		{
			StageInfo newStageClear = new StageInfo( ClearStageCode, 0, 0 );
			_stageClearInfoList.Add( newStageClear.Code, newStageClear );
		}
		
		stageClearInfo = _stageClearInfoList[ClearStageCode];
		// A stored null value skips both the clear mark and the unlock.
		if( stageClearInfo != null )
		{
			// Marks the record with a clear value of 1 and then runs the same unlock step that
			// AddStageClearInfo uses for positive clears.
			stageClearInfo.SetStageClear( 1 );
			
            UpdateUnlockStage( ClearStageCode );
		}
	}
    
    /// <summary>
    /// The cleared stage itself is unlocked only when it has a first successor. For example, a
    /// clear of A with next1 = B and next2 = 0 adds A and B. With next1 = 0 and next2 = C, only C
    /// is added and A stays out.
    /// </summary>
    void UpdateUnlockStage( int clearStageCode ) 
    {
        int unlockStageCode;
        unlockStageCode = Constants.StageTable.GetNextStageCode1( clearStageCode );
        if( unlockStageCode != 0 )
        {
            AddUnlockStage( clearStageCode );
            AddUnlockStage( unlockStageCode );
        }
        
        unlockStageCode = Constants.StageTable.GetNextStageCode2( clearStageCode );
        if( unlockStageCode != 0 )
        {
            AddUnlockStage( unlockStageCode );
        }
    }
    
    /// <summary>
    /// Codes of 0 or below are ignored. Every positive code is passed on to StageMissionManager,
    /// even when the code is already in the set.
    /// </summary>
    void AddUnlockStage( int stageCode )
    {
        if( stageCode > 0 )
        {
            _unlockStageList.Add( stageCode );
            
            // 조건미션업데이트
            SingletonGameObjectBase<StageMissionManager>.Instance.AddUnLockStage( stageCode );
        }
    }
    
    /// <summary>
    /// Scans the records by their Code field instead of using a key lookup. Returns true only when
    /// a matching record has Clear &gt; 0; codes of 0 or below are false.
    /// </summary>
    public bool IsExistClearCount( int stageCode )
    {
        // 스테이지 코드에 대한 클리어 횟수 확인. 
        if( stageCode > 0 ) 
        {
            foreach( var stageClear in _stageClearInfoList ) 
            {
                if( stageClear.Value.Code == stageCode )
                {
                    if( stageClear.Value.Clear > 0 )
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// First checks that all three potion codes in the table have use_type 1; if any differs, it
    /// logs an error and shows no popup. Otherwise, owning any of the potions opens the potion-use
    /// popup, and owning none opens the charge popup.
    /// </summary>
    public void ShowStaminaLackPopup()
    {
        // 활력 회복 포션 코드.
        int[] itemCodes = { 100210005, 100210006, 100210007 };
        
        // 칼럼 체크.
        for( int i = 0; i < 3; i++ )
        {
            if( (int)DataTable.Instance.GetData( itemCodes[ i ], "use_type" ) != 1 )
            {
                Debug.LogError( "Can't matching stamina potion items" );
                return;
            }
        }
        
        // 인벤토리에 활력 회복 포션이 존재하는 지 체크.
        bool exist_stamina_items = false;
        
        for( int i = 0; i < 3; i++ )
        {
            ItemBase itemBase = ItemManager.Instance.FindItem( CharacterManager.Instance._HeroSeq, itemCodes[ i ] );
            // A missing item and a stack of zero both count as not owned.
            if( itemBase == null || itemBase._Amount == 0 )
            {
                continue;
            }
            
            exist_stamina_items = true;
            break;
        }
        
        // 에러 팝업.
        if( exist_stamina_items == true )
        {
            UIStaminaPotionUsePopup.Create();
        }
        else
        {
            UIStaminaCharge.Create();
        }
    }

    /// <summary>
    /// Compares the hero's tickets with the event-weighted cost. With enough tickets the result is
    /// true. When short during auto-play with auto-purchase on, too few gems gives false (with an
    /// optional popup); otherwise a charge request is sent and the result is true at once, before
    /// the server answers. When short in any other case, the result is false, with the lack popup
    /// if showSysPopup is set.
    /// </summary>
    public bool IsUsableStamina( int stageCode, bool showSysPopup = true )
    {
        int weightedStamina = 0;
        weightedStamina = EventManager.Instance.GetcalculatedStamina( stageCode ); 

        StaminaInfo staminaInfo = CharacterManager.Instance._Hero._Info._Stamina;

        // For example, 4 tickets against a weighted cost of 6 takes this branch, while 6 against 6
        // skips straight to true.
        if( staminaInfo._TicketCount < weightedStamina ) 
        {
            // 자동플레이 중 활력 자동구매가 설정되어 있다면 보석으로 충전.
            if( SingletonGameObjectBase<StageReplayManager>.Instance.IsAutoPlay == true &&
                SingletonGameObjectBase<StageReplayManager>.Instance.GetAutoPlayInfo._autoPurchaseStamina == true )
            {
                int gemCode;
                int gemCost;   

                gemCode = 800800001;
                // When the row is missing the gem cost is 0, so any gem balance passes the check
                // below.
                if( DataTable.Instance.HasData( gemCode, "value" ) == true )
                {
                    gemCost = (int)( (float)DataTable.Instance.GetData( gemCode, "value" ) );
                }
                else
                {
                    gemCost = 0;
                }
            
                if( SingletonBase<GameInfo>.Instance._userInfo._Gem._Value < gemCost )
                {
                    if( showSysPopup == true )
                    {
                        int errorMessageIndex = SingletonGameObjectBase<StageReplayManager>.Instance.GetErrorMessageCode( eContinuallyPlayStopType.NotEnoughGem );
                        
                        SystemPopupInfo info = new SystemPopupInfo( errorMessageIndex, null, UISystemPopUp.ButtonTextCode.OK );
                        UISystemPopUp.Show( info );   
                    }

                    return false;
                }
                
                // The request is asynchronous, and true is returned before the callback runs. On a
                // failed charge the callback does nothing further.
                ProtocolManager.Instance.characterProtocol.RequestStaminaCharge(
                    delegate( bool isSuccess ) 
                    {
                        if( isSuccess == true ) 
                        {
                            // 인벤토리 갱신.
                            SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
                            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer( UICommonBase.GetDefaultName() );
                            
                            UISystemFadeOutPopUp.Warning( 920854301, null );
                        }
                    }
                    );

                return true;
            }
            else
            {
                if( showSysPopup == true )
                {
                    ShowStaminaLackPopup();
                }

                return false;
            }
        }

        return true;
    }
    
    /// <summary>
    /// Rejects codes of 0 or below, then tests membership in the unlock set.
    /// </summary>
    public bool IsExistUnlockStage( int stageCode ) 
    {
        if( stageCode <= 0 )
        {
            return false;
        }
        
        if( !_unlockStageList.Contains( stageCode ) )
        {
            return false;
        }
        
        return true;
    }
    
    /// <summary>
    /// 월드맵에 표시할 스테이지 목록을 가져온다.
    /// </summary>
    /// <returns></returns>
    public int[] GetUnlockStageCodes()
    {
        // The array follows the set's enumeration order, so it is unsorted.
        int[] arrays = new int[ _unlockStageList.Count ];
        _unlockStageList.CopyTo( arrays );

        return arrays;
    }
    
	/// <summary>
	/// 스테이지 클리어 정보 리턴.
	/// </summary>
	/// <param name="seq">Seq.</param>
	public StageInfo GetStageClearInfo( int seq )
	{
        // The dictionary is keyed by stage code, so seq is looked up as a stage code. The result
        // is null for codes of 0 or below, or for codes with no record.
        if( IsExistStageClearInfo( seq ) == false )
        {
            return null;
        }
        
		return _stageClearInfoList [seq];
	}
	
    /// <summary>
    /// A linear match on each record's Code. Unlike GetStageClearInfo, it does not reject codes of
    /// 0 or below.
    /// </summary>
    public StageInfo FindStageClearInfo( int stageCode ) 
    {   
        foreach( var item in _stageClearInfoList )
        {
            if( stageCode == item.Value.Code )
            {
                return item.Value;
            }
        }
        
        return null;
    }

    /// <summary>
    /// Empties only the stage-event records; clear and area records stay.
    /// </summary>
    public void ClearStageEventInfo()
    {
        if (_stageEventInfoList != null)
        {
            _stageEventInfoList.Clear();
        }
    }
    /// <summary>
	/// 스테이지 클리어 정보.
	/// </summary>
	public StageInfo[] GetStageClearInfoList() 
    {
        // Returns a snapshot of the clear records in dictionary enumeration order.
        return GenericHelper.DicToArray<StageInfo>(_stageClearInfoList.Values);
	}

	/// <summary>
	/// 스테이지 플레이 결과.
	/// </summary>
	/// <param name="stagePlayingInfo">Stage playing info.</param>
    public void StageClear( Constants.StagePlayingInfo stagePlayingInfo, System.Action<bool> afterEvent = null ) 
    {
        // stagePlayingInfo is only tested for null and is not passed on. When it is null, no
        // request is sent and afterEvent is never called.
        if( stagePlayingInfo != null )
        {
            ProtocolManager.Instance.stageProtocol.RequestStageClear( afterEvent ); 
        }
	}

    /// <summary>
    /// 클리어한 스테이지 중 가장 큰 스테이지 코드를 가져온다.
    /// </summary>
    /// <returns></returns>
    public int GetMaxClearStageCode( bool isHardMode = true )
    {
        // Sort type 2 selects hard stages and 1 selects normal stages, matching the table's
        // sort_type column.
        int sort_type = isHardMode == true ? 2 : 1;

        // Keeps the cleared records whose table sort_type matches, then sorts their codes
        // ascending. For example, cleared codes {5, 3, 9} give [3, 5, 9], and Last returns 9.
        List<int> codes = _stageClearInfoList
            .Where(x => (int)DataTable.Instance.GetData(x.Value.Code, "sort_type") == sort_type && x.Value.Clear > 0 )
            .Select(x => x.Value.Code)
            .OrderBy( x => x )
            .ToList();
        
        // With no matching cleared stage the result is 0.
        if( codes.Count == 0 )
        {
            return 0;
        }
        
        // 가장 큰 값을 기준으로 판단.
        return codes.Last();
    }

    /// <summary>
    /// A key lookup that returns true only for a stored record with Clear &gt; 0.
    /// </summary>
    public bool IsStageCleared( int stageCode ) 
    {
        if( _stageClearInfoList.ContainsKey( stageCode ) == false )
        {
            return false;
        }
        
        return _stageClearInfoList[stageCode].Clear > 0;
    }
    
    /// <summary>
    /// Only items whose code maps to the Equip inventory category are announced in chat; all other
    /// categories are passed over.
    /// </summary>
    void AppriseGainedItem( TempItemInfo[] items ) 
    {
        for( int i = 0; i < items.Length; i++ )
        {
            InventoryCategory type;
            type = InventoryInfo.GetTypeByIndex( items[i]._ItemCode );
            
            switch( type )
            {
            case InventoryCategory.Equip:
                
                EquipmentItem equip = new EquipmentItem( (EquipmentItem)items[i] );
                if( equip != null )
                {
                    // The chat message carries the current stage code as text.
                    ChatManager.Instance.SendGetItem( StageManager.Instance._CurrentStageCode.ToString(), equip );       
                }
                
                break;
                
            // 디폴트.
            default:
                break;
            }
        }
    }
    
    /// <summary>
    /// Walks the sorted unlock codes from the largest down and returns the first whose sort_type
    /// matches. For example, unlocked {3, 7, 9} where 9 is hard and 7 is normal returns 7 for
    /// normal mode. With no match the result is 0.
    /// </summary>
    public int GetMaxStageCode( bool isHardMode = true )
    {
        List<int> codes = new List<int>();
        codes.AddRange( GetUnlockStageCodes() );
        codes.Sort();

        int sort_type = isHardMode == true ? 2 : 1;

        while( codes.Count > 0 )
        {
            int code = codes[codes.Count - 1];
            codes.RemoveAt( codes.Count - 1 );

            if( (int)DataTable.Instance.GetData( code, "sort_type" ) == sort_type )
            {
                return code;
            }
        }

        return 0;
    }
    
    /// <summary>
    /// Keeps the unlock codes of the requested sort type, then maps them to area codes from the
    /// largest stage code down. It returns the first area code that exists in the data table, or 0
    /// when none does.
    /// </summary>
    public int GetMaxAreaCode( bool isHardMode )
    {
        List<int> codes = new List<int>();
        codes.AddRange( GetUnlockStageCodes() );

        int sortType = isHardMode == true ? 2 : 1;
        
        codes = codes
            .Where( x => (int)DataTable.Instance.GetData( x, "sort_type" ) == sortType)
            .ToList();
        
        codes.Sort();
        
        while( codes.Count > 0 )
        {
            int areaCode = Constants.StageTable.GetAreaCode( codes[codes.Count - 1] );

            codes.RemoveAt( codes.Count - 1 );

            if (DataTable.Instance.HasCode(areaCode) == true)
            {
                return areaCode;
            }
        }
        
        return 0;
    }

    /// <summary>
    /// When the stage-prepare UI is open, it is closed before the stage starts. The stage code and
    /// party flag are set before the scene change, so both are in place when the field scene begins
    /// loading.
    /// </summary>
    public void StartFieldStage( int stageCode, bool partyPlay = false ) 
    {
        // 스테이지 시작 화면 닫기.
        if( UIControlManager.Instance.IsExistUIContainer( UIStagePrepare.GetDefaultName() ) == true )
        {
            UIStagePrepare stagePrepare = UIControlManager.Instance.GetUIContainerBase( UIStagePrepare.GetDefaultName() ) as UIStagePrepare;
            stagePrepare.SetRemoveManagerData( false );
            stagePrepare.Close();
        }

        SetStageCode( stageCode );
        SetPartyPlayState( partyPlay );
        SceneManager.Instance.ChangeState( SceneType.Field );
    }
    
    /// <summary>
    /// Given a value, it stores the auto player, copies its character sequence and also makes that
    /// sequence the guest. Given null, it clears only the auto-player data and leaves
    /// _GuestPlayerSequence unchanged.
    /// </summary>
    public void SetAutoPlayer( PartyMatchedPlayerInfo? autoPlayer = null )
    {
        if( autoPlayer != null )
        {
            _AutoPlayer = ( PartyMatchedPlayerInfo )autoPlayer;
            _AutoPlayerSequence = autoPlayer.Value._CharacterSeq;
            SetGuestPlayer( _AutoPlayerSequence );
        }
        else
        {
            // The struct is copied to a local, reset, and then stored back. Calling Reset directly
            // on the property's value would only change a temporary copy.
            PartyMatchedPlayerInfo clearedPlayer = _AutoPlayer;
            clearedPlayer.Reset();
            _AutoPlayer = clearedPlayer;
            _AutoPlayerSequence = 0;
        }
    }
    
    public void SetGuestPlayer( int charSeq ) 
    {
        _GuestPlayerSequence = charSeq;
    }
    
    /// <summary>
    /// 스테이지 코드 설정.
    /// </summary>
    public void SetStageCode( int stageCode = 0 ) 
    {
        // Shifts the current code into the previous code before storing the new one. Calling with
        // the default 0 leaves no current stage while keeping the previous stage code.
        _PrevStageCode       = _CurrentStageCode;
        _CurrentStageCode    = stageCode;
    }
    
    public void SetStageDifficulty( int difficulty ) 
    {
        _StageDifficulty = difficulty;
    }
    
    public void SetHardMode( bool isHardMode ) 
    {
        _IsHardMode = isHardMode;
    }
    
    /// <summary>
    /// The category is derived from the current stage code, so it reflects whatever SetStageCode
    /// last stored.
    /// </summary>
    public Constants.CodeTableCategory GetStageCategory()
    {
        return (Constants.CodeTableCategory)GameUtil.GetCategory( _CurrentStageCode );
    }

    /// <summary>
    /// 현재 스테이지가 Final인지 검증.
    /// </summary>
    public bool IsFinalStage()
    {
        // Takes the last two decimal digits of the code as the stage's position within its area.
        // For example, a code ending in 07 gives 7, which is final when the area reports a stage
        // count of 7. With no area, or no current stage, the result is false.
        if( _CurrentStageCode > 0 ) 
        {
            int stageCode = _CurrentStageCode % 100;
            int areaCode = Constants.StageTable.GetArea( _CurrentStageCode );
            
            // 지역 코드가 존재하지 않다면,
            if( areaCode == 0 ) 
            {
                return false;    
            }
            
            // 지역의 스테이지 개수 가져오기.
            int endStageCode = Constants.AreaTable.GetStageCount( areaCode );
            return stageCode == endStageCode;
        }
        
        return false;
    }
    
    /// <summary>
    /// With no current stage, this fixed area code is returned instead of 0.
    /// </summary>
    public int GetCurrentAreaCode() 
    {
        if( _CurrentStageCode > 0 )
        {
            return Constants.StageTable.GetArea( _CurrentStageCode );
        }
        
        return 600110001;
    }
    
    /// <summary>
    /// Codes of 0 or below give 0 without a table lookup.
    /// </summary>
    public int GetAreaCode( int stageCode ) 
    {
        if( stageCode >  0 )
        {
            return Constants.StageTable.GetArea( stageCode );
        }
        
        return 0;
    }
    
    /// <summary>
    /// 스테이지 클리어여부.
    /// </summary>
    /// <param name="stageCode">Stage code.</param>
    /// <param name="rank">Rank.</param>
    public bool IsAllClear( int stageCode, int rank = 1 )
    {
        // Every stage in the area needs a record whose Clear value is at least rank. For example,
        // an area of 10 stages with 10 such records is all clear, but 9 records are not. An
        // unknown area, or a stage count at or below NotFoundData, gives false.
        int areaCode = Constants.StageTable.GetArea( stageCode );
        if( areaCode <= 0 )
        {
            return false;
        }

        int stageCount = Constants.AreaTable.GetStageCount( areaCode );
        if( stageCount <= Constants.AreaTable.NotFoundData )
        {
            return false;
        }

        int clearCount = GetStageClearCount( areaCode, rank );
        if( clearCount != stageCount )
        {
            return false;
        }

        return true;
    }

    public int GetStageClearCount( int areaCode, int rank = 1 )
    {
        int clearCount = 0;
        // Counts records in the area whose Clear value reaches the given rank.
        foreach( var item in _stageClearInfoList )
        {
            StageInfo stageInfo = item.Value;

            // Records whose stage maps to no area (0) are always skipped, so a request for area 0
            // always counts 0.
            int currAreaCode = Constants.StageTable.GetArea( stageInfo.Code );
            if( currAreaCode == 0 || currAreaCode != areaCode || stageInfo.Clear < rank )
            {
                continue;
            }

            ++clearCount;
        }

        return clearCount;
    }

    /// <summary>
    /// 현재 스테이지의 클리어 정보가 존재하는지 여부.
    /// </summary>
    /// <returns></returns>
    public bool IsExistStageClearInfo() { 
        
        // Counts the records whose Code equals the current stage, including records with Clear 0.
        // The loop does not stop at the first match.
        int count = 0;
        
        foreach( var item in _stageClearInfoList )
        {
            StageInfo stageInfo = item.Value;
            if( stageInfo.Code == _CurrentStageCode )
            {
                ++count;
            }
        }
        
        return count > 0 ? true : false;    
    }

    /// <summary>
    /// True for any stored record with this code, whatever its Clear value. IsStageCleared and
    /// IsExistClearCount, by contrast, also require Clear &gt; 0.
    /// </summary>
    public bool IsClearStage( int stageCode ) 
    {
        foreach( var item in _stageClearInfoList )
        {
            StageInfo stageInfo = item.Value;
            if( stageInfo.Code == stageCode )
            {
                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// 파티플레이 상태변경.
	/// </summary>
	public void SetPartyPlayState( bool bPartyPlay )
	{
		// Only the flag is set here; party loading and networking are started in DungeonEnter.
		_IsPartyPlay = bPartyPlay;
	}

    public int GetAreaLastStageCode( int areaIndex, bool isHardMode )
    {
        // The table stage type is 201 + areaIndex for hard mode and 101 + areaIndex otherwise. For
        // example, areaIndex 2 in hard mode looks up type 203.
        int stage_type = isHardMode == true ? 201 + areaIndex : 101 + areaIndex;

        List<int> codes = DataTable.Instance.GetCodes( GameUtil.GetCategoryCode( Constants.CodeTableCategory.Stage ), stage_type );

        bool bFind = false;
        int find_code = 0;
        // Scans from the end of the list that GetCodes returns and takes the first unlocked code.
        // With none unlocked it falls back to the first code in the list, or to 0 when the list is
        // empty.
        for( int i = codes.Count - 1; i >= 0; --i )
        {
            if( IsExistUnlockStage( codes[i] ) == true )
            {
                bFind = true;
                find_code = codes[i];

                break;
            }
        }

        if( bFind == true )
        {
            return find_code;
        }

        return codes.Count > 0 ? codes[0] : 0;
    }

    /// <summary>
    /// A stage that has already been cleared passes at once, before the prerequisite and level
    /// checks.
    /// </summary>
    public bool CheckStagePlay( int selectedStageCode, bool showSysPopup = true )
    {
        if( StageManager.Instance.IsExistClearCount( selectedStageCode ) == true )
        {
            return true;
        }

        int needStageCode = StageManager.Instance.GetNeedStage( selectedStageCode );

        // The stage is rejected only when it has a real predecessor (above zero) and is itself
        // still locked. The popup names that predecessor, and the two start stages skip this check
        // because their predecessor is 0.
        if( needStageCode > 0 && StageManager.Instance.IsExistUnlockStage( selectedStageCode ) == false )
        {
            if( showSysPopup == true )
            {
                int discription_id = Constants.StageTable.GetDiscriptionCode( needStageCode );
                string description   = LocalizationUtil.GetMent( discription_id );
                string needStageName = LocalizationUtil.FindName( needStageCode );

                SystemPopupInfo info = new SystemPopupInfo( 920802013, null, UISystemPopUp.ButtonTextCode.OK, null, new string[] { description, needStageName } );
                UISystemPopUp.Show( info );
            }

            return false;
        }

        int charLevel = Constants.StageTable.GetNeedCharacterLevel( selectedStageCode );
        // This check uses level slot 0 only, while the retry checks pick slot 1 for paragon runs.
        int myCharLevel = CharacterManager.Instance._Hero._Info._Levels[0]._Value;
        if( charLevel > myCharLevel )
        {
            if( showSysPopup == true )
            {
                SystemPopupInfo info = new SystemPopupInfo( 920802008, null, UISystemPopUp.ButtonTextCode.OK, null, new string[] { charLevel.ToString() } );
                UISystemPopUp.Show( info );
            }

            return false;
        }

        // A stage with no predecessor in the table (GetNeedStage returns -1) fails here with no
        // popup, even when it is unlocked and the level is high enough.
        return needStageCode >= 0;
    }

    public int GetNeedStage( int stageCode )
    {
        // These two codes have no prerequisite and return 0 without scanning the table.
        if( stageCode == 610010001 || stageCode == 611010001 )
        {
            return 0;
        }

        // Scans every stage code in table order and returns the first whose first or second
        // successor is the requested stage, or -1 when none is. Each call costs one pass over the
        // whole stage table.
        List<int> codes = DataTable.Instance.GetCodes( GameUtil.GetCategoryCode( Constants.CodeTableCategory.Stage ) );
        for( int i = 0, count = codes.Count; i < count; ++i )
        {
            int nextCode  = Constants.StageTable.GetNextStageCode1( codes[i] );
            int nextCode2 = Constants.StageTable.GetNextStageCode2( codes[i] );

            if( stageCode == nextCode || stageCode == nextCode2 )
            {
                return codes[i];
            }
        }

        return -1;
    }
    
    /// <summary>
    /// Returns the next play-count threshold not yet reached among the reward's replay1_count to
    /// replay3_count columns; missing columns are skipped. For example, thresholds 5, 10 and 20
    /// with 7 plays return 10, and 25 plays return 0. The result is also 0 when the stage has no
    /// reward code or the code is 0 or below.
    /// </summary>
    public int GetCurrReplayRewardCount( int stageCode )
    {
        if( DataTable.Instance.HasData( stageCode, "stage_replay_reward_code" ) == false )
        {
            return 0;
        }

        int rewardCode = (int)DataTable.Instance.GetData( stageCode, "stage_replay_reward_code" );
        if( rewardCode <= 0 )
        {
            return 0;
        }

        int currPlayCount = 0;
        if( _stageClearInfoList.ContainsKey( stageCode ) == true )
        {
            // A stage with no clear record counts as 0 plays.
            currPlayCount = _stageClearInfoList[stageCode].PlayCount;
        }

        int rewardCount = 3;
        for( int i = 0; i < rewardCount; ++i )
        {
            string countKey = "replay" + ( i + 1 ) + "_count";
            if( DataTable.Instance.HasData( rewardCode, countKey ) == false )
            {
                continue;
            }

            int reqPlayCount = (int)DataTable.Instance.GetData( rewardCode, countKey );
            
            bool bAchive = currPlayCount >= reqPlayCount;
            if( bAchive == true )
            {
                continue;
            }

            return reqPlayCount;
        }

        return 0;
    }
    
    public void ShowStageFailPopup() 
    {
        UIStageFailPopup.Create(
            delegate( bool reTry ) 
            {
                // Declining the retry returns to the village, and accepting it retries the current
                // stage through the same auto or manual check as any other retry.
                if( reTry == false ) 
                {
                    ReturnVillage();
                }
                else
                {
                    ReTryStage( _CurrentStageCode );
                }
            }
            );
    }

    public void ReturnVillage() 
    {
        // 캐릭터 스탑사운드.
        // 이 함수는 퇴장시에만 호출하면 되지만, 스테이지 재입장 / 자동플레이시 체크를 해준다.
        // 기존 코드에 적용하는 건 리스크에 요인이 있으니 지금은 함수호출 형식으로 구현한다.
        CharacterManager.Instance._Hero._ActorRoot.StopSoundByEndField();

        // The stage is left before the village return is requested, and auto-play is stopped last
        // with the StageLeave reason.
        SingletonGameObjectBase<FieldPlayManager>.Instance.LeaveStage();
        SingletonGameObjectBase<FieldPlayManager>.Instance.ReturnToVillage();

        SingletonGameObjectBase<StageReplayManager>.Instance.AutoPlayStop( eContinuallyPlayStopType.StageLeave );
    }
    
    void SceneLoadCompleteAction( SceneType sceneType ) 
    {
        // Only a load into MyVillage that does not come straight from TutorialField refreshes the
        // village portal positions.
        if( sceneType != SceneType.MyVillage || SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType == SceneType.TutorialField ) 
        {
            return;
        }
        
        // 지역 아이콘 갱신.
        SingletonGameObjectBase<VillageManager>.Instance.SetPotalPosition();
    }

    /// <summary>
    /// Auto-play retries can end the run with a result popup, while manual retries show an error
    /// popup and return to the village.
    /// </summary>
    public void ReTryStage(int StageCode, System.Action<bool> AfterAction = null)
    {
        if (SingletonGameObjectBase<StageReplayManager>.Instance.IsAutoPlay == true)
        {
            ReTryStageAuto(StageCode, AfterAction);
        }
        else
        {
            ReTryStageManual(StageCode);
        }
    }

    /// <summary>
    /// Picks at most one stop reason, in priority order: auto-play complete or a pending chapter
    /// reward, then a level change since the run started, then a stamina shortage, then a full
    /// inventory. The stamina check runs with popups off, but during auto-purchase it can still
    /// send a gem charge request and pass.
    /// </summary>
    void ReTryStageAuto(int StageCode, System.Action<bool> AfterAction = null)
    {
        eContinuallyPlayStopType autoPlayEnd = eContinuallyPlayStopType.None;

        if (SingletonGameObjectBase<StageReplayManager>.Instance.IsCompleteAutoPlay ||
            _ChapterRewardCode > 0)
        {
            autoPlayEnd = eContinuallyPlayStopType.AutoPlayComplete;
        }
        else if (FieldPlayManager.Instance._StagePlayingInfo._StartLevel != CharacterManager.Instance._Hero._Info._Levels[(FieldPlayManager.Instance._StagePlayingInfo._IsParagon == true) ? 1 : 0]._Value)
        {
            autoPlayEnd = eContinuallyPlayStopType.Levelup;
        }
        // 활력이 없다면.
        else if (IsUsableStamina(StageCode, false) == false)
        {
            if (SingletonGameObjectBase<StageReplayManager>.Instance.GetAutoPlayInfo._autoPurchaseStamina == true)
            {
                autoPlayEnd = eContinuallyPlayStopType.NotEnoughGem;
            }
            else
            {
                autoPlayEnd = eContinuallyPlayStopType.NotEnoughStamina;
            }
        }
        else
        {
            // Each full category overwrites the reason, so when several are full the last one
            // checked decides.
            eContinuallyPlayStopType[] messages = new eContinuallyPlayStopType[] { eContinuallyPlayStopType.NotEnoughEquipInvenSlot, eContinuallyPlayStopType.NotEnoughEquipInvenSlot, eContinuallyPlayStopType.NotEnoughMaterialInvenSlot, eContinuallyPlayStopType.NotEnoughConsumeInvenSlot };
            for (InventoryCategory i = InventoryCategory.None; i < InventoryCategory.MAX_COUNT; ++i)
            {

                if (ItemManager.Instance.IsRemainSlot(i + 1) == false )
                {
                    autoPlayEnd = messages[(int)i];
                }
            }
        }

        // The comparison depends on the enum's declaration order. Reasons declared at or after
        // DateEnd stop the run, while None, left by a clean pass, continues only if it is declared
        // before DateEnd.
        if (autoPlayEnd >= eContinuallyPlayStopType.DateEnd)
        {
            SingletonGameObjectBase<StageReplayManager>.Instance.AutoPlayStop(autoPlayEnd);
            // Auto-play is stopped before the result popup opens, and AfterAction is handed to the
            // popup.
            SingletonGameObjectBase<StageReplayManager>.Instance.ShowResultPopup(AfterAction);
        }
        else
        {
            // With no stop reason, the replay dungeon content is started again.
            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ReplayDungeon);
        }
    }


    /// <summary>
    /// Checks in order: a non-zero start matching type, a level change, a pending chapter reward,
    /// then full inventory slots. The first three are exclusive, and the inventory loop runs only
    /// when none of them applies.
    /// </summary>
    void ReTryStageManual(int StageCode)
    {
        int failStringCode = 0;

        if (FieldPlayManager.Instance._StagePlayingInfo._StartMatchingType != 0)
        {
            failStringCode = 920807004;
        }
        // 레벨검증.
        else if( FieldPlayManager.Instance._StagePlayingInfo._StartLevel != CharacterManager.Instance._Hero._Info._Levels[ ( FieldPlayManager.Instance._StagePlayingInfo._IsParagon == true ) ? 1 : 0 ]._Value )
        {
            failStringCode = 920807001;
        }
        // 챕터 보상이 존재한다면. 
        else if( _ChapterRewardCode > 0 )
        {
            failStringCode = 920807007;
        }
        else
        {
            int[] messages = new int[] { 920807003, 920807005, 920807006, 920807006 };
            for( InventoryCategory i = InventoryCategory.None; i < InventoryCategory.MAX_COUNT; ++i )
            {
                if( ItemManager.Instance.IsRemainSlot( i + 1 ) == false )
                {
                    failStringCode = messages[(int)i]; 
                }
            }            
        }   
        
        // The stamina check runs regardless of the earlier checks, so its message replaces any
        // reason already chosen.
        if( IsUsableStamina( StageCode, false ) == false ) 
        {          
            failStringCode = 920807002; 
        }

        // 오류발생시 팝업.
        if( failStringCode > 0 )
        {
            // Pressing OK on the error popup returns the player to the village.
            SystemPopupInfo info = new SystemPopupInfo( failStringCode, ReturnVillage, UISystemPopUp.ButtonTextCode.OK );
            UISystemPopUp.Show( info );
        }
        else
        {
            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ReplayDungeon );
        }
    }

    
    public void EnterStaminaAply( int StageCode )
    {
        // 이벤트 가중치 처리.
        int weightedStamina = 0;
        // Uses the event-weighted entry cost, which is separate from the weighted cost that
        // IsUsableStamina compares. For example, a weighted entry cost of 6 appends -6 to the
        // local stamina count.
        weightedStamina = EventManager.Instance.GetcalculatedEnterStamina( StageCode ); 

        // 클라이언트에서 가볍게 계산, 서버에서 다시 계산(거의 무결성검증).
        CharacterManager.Instance._Hero._Info.AppendStaminaCount( -weightedStamina );
    }
    
    /// <summary>
    /// 클리어하지 않은 스테이지에 입장을 시도
    /// </summary>
    public void DungeonEnter(int stageCode, bool bHardMode, bool bParty, bool isHostMode)
    {
        // 필드에진입하기 바로 직전에 활력감소처리를 합니다.
        // 활력감소 처리.
        if( isHostMode == true )
        {
            // Only the host pays stamina on entry.
            EnterStaminaAply( stageCode );    
        }

		// Hard mode is set before StartFieldStage requests the scene change, so it is already in
		// place when the field loads.
		SetHardMode (bHardMode);
		StartFieldStage (stageCode, bParty);
        
        if( bParty == true )
        {
            // Party loading starts after the scene change has been requested.
            PartyNetManager.Instance.StartLoading();            
        }

        // 조건미션Updater등록.
        StageMissionManager.Instance.StartUpdater( GetAreaCode( stageCode ), stageCode );
    }

    /// <summary>
    /// 스테이지 입장가능여부
    /// </summary>
    public bool IsEnterStage( int StageCode, bool showSysPopup = true )
    {
        // Stamina is checked first, so with popups on, a stamina shortage shows its popup and the
        // prerequisite and level checks never run.
        if( IsUsableStamina( StageCode, showSysPopup ) == false )
        {
            return false;
        }

        if( CheckStagePlay( StageCode, showSysPopup ) == false ) 
        {
            return false;
        }

        return true;
    }
    
    public void SendStartStage( int buff1, int buff2, int StageCode, int buyTicket, bool isPartyPlay, bool isHost, int rewardTargetSeq, bool isFriendMatching, System.Action<bool> afterEvent = null ) 
    {
        // Forwards the arguments to the stage protocol with the stage code moved to the front.
        ProtocolManager.Instance.stageProtocol.RequestStartStage( StageCode, buff1, buff2, buyTicket, isPartyPlay, isHost, rewardTargetSeq, isFriendMatching, afterEvent );
    }

    public void SendStartFieldTutorial( int buff1, int buff2, int StageCode, int buyTicket, bool isPartyPlay, bool isHost, int rewardTargetSeq, bool isFriendMatching, System.Action<bool> afterEvent = null ) 
    {
        // Same argument order as SendStartStage, but sends the field-tutorial start request
        // instead.
        ProtocolManager.Instance.stageProtocol.RequestStartFieldTutorial( StageCode, buff1, buff2, buyTicket, isPartyPlay, isHost, rewardTargetSeq, isFriendMatching, afterEvent );
    }

    public void SendRevive( System.Action<bool> afterEvent = null ) 
    {
        // The revive request always names the current stage code.
        ProtocolManager.Instance.stageProtocol.RequestRevive( _CurrentStageCode, afterEvent );
    }
    
    public void ReviveProcess( System.Action<bool,int> afterEvent = null ) 
    {
        bool bDisableShowRevive = true;
        // The flag starts true. For stages whose main_mission_ment_code is 0 or below it stays
        // true, so they always get the revive popup.
        if( (int)DataTable.Instance.GetData( _CurrentStageCode, "main_mission_ment_code" ) > 0 )
        {
            if( _IsPartyPlay == true )
            {
                List<int> participants = PartyNetManager.Instance._CharacterSequences;
                // The flag is true when any participant in _CharacterSequences has a living
                // actor; missing actors do not count as alive.
                bDisableShowRevive = false;
                for( int i = 0 ; i < participants.Count ; ++i )
                {
                    Actor actor = ObjectManager.Instance.GetActor( participants[i] );

                    // 살아있는 사람이 있다면 되살리기를 보여주자.
                    if( actor == null )
                    {
                        continue;
                    }
                    else if( actor._IsDie == false )
                    {
                        bDisableShowRevive = true;
                        break;
                    }
                }
            }
            else
            {
                // In solo play on such a stage the flag turns false, so the fail popup is shown
                // instead of revive.
                bDisableShowRevive = false;
            }
        }

        // 파티플레이가 아닐때만 필드전체가 아닌 스테이지 안에서만 광고 표시
        if( StageManager.Instance._IsPartyPlay == false && SceneManager.Instance._CurrentSceneType == SceneType.Field )
        {
            // The ad popup appears whichever of the two popups follows.
            IgaworksManager.Instance.ShowPopup( IgaworksManager.eNOTICE_POPUP_TYPE.DEAD );
        }

        // True opens the revive popup with afterEvent. False opens the fail popup, and afterEvent
        // is not used.
        if( bDisableShowRevive == true )
        {
            UIRevivePopup.Create( UIRevivePopup.PopupState.Revive, afterEvent );
        }
        else
        {
            ShowStageFailPopup();
        }
    }
    
    /// <summary>
    /// 포기 팝업.
    /// </summary>
    /// <param name="afterEvent"></param>
    public void AskGiveUpPopup( System.Action<bool,int> afterEvent = null )
    {
        SystemMentTextCode mentCode = SystemMentTextCode.FieldPlayAskGiveUpMent;

        if( GameInfo.Instance._FieldPlayType == FieldPlayType.Party )
        {
            mentCode = SystemMentTextCode.FieldPartyPlayAskGiveUpMent;
        }
       
        // Confirming give-up closes the revive popup before returning to the village.
        System.Action AfterGiveup = ()=>
        {
            UIControlManager.Instance.DestroyUIContainer( UIRevivePopup.GetDefaultName() );

            ReturnVillage();
        };

        // Cancel runs ReviveProcess again with the same afterEvent, so the revive-or-fail choice
        // is made afresh.
        SystemPopupInfo info = new SystemPopupInfo( (int)mentCode, AfterGiveup, ()=> ReviveProcess( afterEvent ), UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null );
        UISystemPopUp.Show( info );        
    }

    public void StagePause()
    {
        // Pausing applies only to local play that is not a fake party.
        if( GameInfo.Instance._FieldPlayType == FieldPlayType.Local && 
            FieldPlayManager.Instance._IsFakeParty == false )
        {
            // The time scale is saved only when it is above zero, so pausing twice keeps the
            // earlier value rather than 0. For example, pause at 1.0 and pause again, and 1.0
            // stays stored.
            if( Time.timeScale > 0.0f ) 
            {
                _prevTimeSacle = Time.timeScale;
            }
            
            Time.timeScale = 0.0f;
        }
    }

    /// <summary>
    /// Holds 1.0 until the first pause saves a value.
    /// </summary>
    float _prevTimeSacle = 1.0f;
    
    public void StagePlay()
    {
        // Restores the saved scale with no mode check, so it also resets the time scale in party
        // play.
        Time.timeScale = _prevTimeSacle;
    }
    
    public void OpenWorldMap( int SelectStageCode, System.Action AfterAction = null ) 
    {
        UIWorldmap.Create( SelectStageCode );

        // AfterAction runs right after the worldmap is created, not when it closes.
        if( AfterAction != null )
        {
            AfterAction();
        }
    }
    
    public void SetChapterRewardCode( int AreaCode ) 
    {
        // Area codes of 0 or below are ignored. Otherwise the code is stored, the stage data is
        // sent unless the scene is Intro, and the reward popup is queued.
        if( AreaCode > 0 ) 
        {
            _ChapterRewardCode = AreaCode;
            
            SendUpdateStageInfo();

            PopupInfo info = new PopupInfo( PopupType.ChapterReward, ShowChapterReward );
            SingletonGameObjectBase<PopupManager>.Instance.AddPopupInfo( info );
        }    
    }

    public void SetChapterStartCode(int AreaCode)
    {
        // The area is recorded right after its intro is queued, so later calls for the same area
        // queue nothing.
        if( AreaCode > 0 && _AreaOpenList.Contains( AreaCode ) == false ) 
        {            
            cmdShowChapterStart cmd = new cmdShowChapterStart( AreaCode );

            // The command object holds the area code until the popup manager runs execute, which
            // calls ShowChapterOpen.
            PopupInfo info = new PopupInfo( PopupType.ChapterIntro, cmd.execute );

            SingletonGameObjectBase<PopupManager>.Instance.AddPopupInfo( info );
            _AreaOpenList.Add(AreaCode);
        }    
    }

    private void ShowChapterReward() 
    {        
        UIQuestChapterEnd.Create(
            _ChapterRewardCode, 
            delegate() 
            {
                // Closing the reward popup ends the popup slot and clears the reward code, which
                // lets chapter intros show and auto retries continue.
                SingletonGameObjectBase<PopupManager>.Instance.PopupShowEnd();
                _ChapterRewardCode = 0;
            }
            );
    }

    public void ShowChapterOpen( int ChapterCode ) 
    {
        // The server is told the intro was watched first, and the intro popup opens only on a
        // successful reply. On failure, PopupShowEnd is not called from here.
        SendShowChapterStart(
            ChapterCode, delegate(bool bOk) 
            {
                if( bOk == true )
                {
                    UIQuestChapterStart.Create( 
                        ChapterCode, 
                        delegate() 
                        {
                            SingletonGameObjectBase<PopupManager>.Instance.PopupShowEnd();
                        } 
                        );
                }
            }
            );
    }
    
    public bool IsShowChapterPopup()
    {       
        // Returns false in the field, PvP, infinity, async PvP and boss-relay scenes, or while the
        // current scene is still loading.
        if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field ||
            !SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeInfinity ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeBossRelay )
        {
            return false;
        }
        
        // The worldmap UI must be open as well.
        if( UIControlManager.Instance.IsExistUIContainer( UIWorldmap.GetDefaultName() ) == false ) 
        {
            return false;
        }
        
        return true;
    }
    
    public bool IsShowChapterRewardPopup() 
    {
        // Reward popups use the same scene and worldmap gate with no further condition.
        return IsShowChapterPopup();
    }

    public bool IsShowChapterStartPopup() 
    {
        if( IsShowChapterPopup() == false ) 
        {
            return false;
        }
        
        // A pending chapter reward holds back the intro, so the reward is shown before it.
        if( _ChapterRewardCode > 0 ) 
        {
            return false;
        }
        
        // An intro popup that is already open blocks a second one.
        if( UIControlManager.Instance.IsExistUIContainer( UIQuestChapterStart.GetDefaultName() ) == true ) 
        {
            return false;
        }
        
        return true;
    }

    public void SendUpdateStageInfo( System.Action<bool> AfterAction = null ) 
    {
        // In the Intro scene no request is sent, and AfterAction is never invoked.
        if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.Intro ) 
        {
            ProtocolManager.Instance.characterProtocol.RequestInformStagesData( AfterAction );
        }        
    }

    public void SendShowChapterStart( int ChapterCode, System.Action<bool> AfterAction = null ) 
    {
        ProtocolManager.Instance.stageProtocol.RequestChapterIntroWatched( ChapterCode, AfterAction );
    }

    public void achCollectAchieveClearCount()
    {
        // Adds up _AchiveClearCount across all area records and reports the total under the
        // stage-mission-count achievement type. For example, areas with 3 and 4 report 7.
        AreaInfo[] Areas = GetAreaClearInfoList();
        int ClearCount = 0;
        if (Areas != null)
        {
            for (int lNum = 0; lNum < Areas.Length; lNum++)
            {
                ClearCount += Areas[lNum]._AchiveClearCount;
            }
            AchievementManager.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_StageMissionCount, ClearCount);
        }
    }

    public void SendTargetValidEnterStage( int TargetSeq, int StageCode, System.Action<bool> afterAction = null )
    {
        // Forwards the target-valid request unchanged to the stage protocol.
        ProtocolManager.Instance.stageProtocol.RequestTargetValid( TargetSeq, StageCode, afterAction );
    }

    /// <summary>
    /// Holds a chapter code so that a parameterless callback can later open that chapter's intro
    /// through the singleton.
    /// </summary>
    public class cmdShowChapterStart
    {
        private int _ChapterCode;

        public cmdShowChapterStart (int code){
            _ChapterCode = code;
        }

        public void execute(){
            StageManager.Instance.ShowChapterOpen(_ChapterCode);
        }
    }
}
