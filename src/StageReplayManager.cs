/*
 * Runs repeated automatic replays of one stage and gathers what they earn for a results popup.
 * PlayInfo holds the replay options, loaded from and saved to PlayerPrefs; AutoPlayStart adopts
 * them, saves them, zeroes the totals and the play counter, and turns auto play on. While auto
 * play is on, Update forwards each frame to the registered auto-play listeners, and callers report
 * progress through AddStagePlayCount, AddResultValue and AddResultItem. AddResultItem splits loot
 * into equipment queued for decomposition, later sent by SendItemExtract, and items tallied in
 * ResultInfo. AutoPlayStop records a stop reason that ShowResultPopup turns into an optional
 * message before the results popup.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// 재도전 결과 진행에 대한 정보 저장 목적 
/// </summary>
public class StageReplayManager : SingletonGameObjectBase<StageReplayManager>
{
	/// <summary>
	/// 스테이지에 대한 재도전 현황에 대한 결과창에 전달할 구조체 
	/// </summary>
	public class ResultInfo
	{
		/// <summary>
		/// Four totals indexed by the integer value of eResultValueType.
		/// </summary>
		public int[] _totalInfo;
		/// <summary>
		/// Summed amount per item code across all replays of a run.
		/// </summary>
		public Dictionary<int, int> _TotalRootingItem;
		public ResultInfo()
		{
			if( null == _totalInfo )
			{
				_totalInfo = new int[ 4 ];
			}
			for( int i = 0; i < _totalInfo.Length; ++i )
			{
				_totalInfo[ i ] = 0;
			}

			if( null == _TotalRootingItem ) 
			{
				_TotalRootingItem = new Dictionary<int, int>();
			}
		}

		/// <summary>
		/// Zeroes the totals and empties the tally in place, so the same instance can be reused
		/// when the next run starts.
		/// </summary>
		public void ResetInfo()
		{
			if( null != _totalInfo )
			{
				for( int i = 0; i < _totalInfo.Length; ++i )
				{
					_totalInfo[ i ] = 0;
				}
			} 


			if( null != _TotalRootingItem )
			{
				_TotalRootingItem.Clear();
			}

		}

		public void AddResultItems( List<ItemBase> items )
		{
			if( null == items )
			{
				UnityEngine.Debug.LogError( "Add result Item : Rooting Item is Null" );
				return;
			}
			
			if( null == _TotalRootingItem ) 
			{
				return;
			}
			
			
			// Amounts with the same code merge; for example, amounts 3 and 2 for code 7 arriving
			// in two calls leave 5 stored under 7.
			for( int i = 0; i < items.Count; ++i )
			{
				if( _TotalRootingItem.ContainsKey( items[i]._ItemCode) )
				{
					_TotalRootingItem[ items[i]._ItemCode ] += items[i]._Amount; 
				}
				else
				{
					_TotalRootingItem.Add( items[i]._ItemCode, items[i]._Amount ); 
				}
			}
		}


		/// <summary>
		/// 결과값 추가 
		/// </summary>
		/// <param name="type"></param>
		/// <param name="val"></param>
		public void AddResultInfo( eResultValueType type, int val )
		{
			if( null == _totalInfo )
			{
				return;
			}

			// A type value of 4 or more would index past the array, so it is logged and dropped.
			if( (int)type >= _totalInfo.Length ) 
			{
				UnityEngine.Debug.LogError( "result Info : ResultValue Type Range over : " + type.ToString() );
				return;
			}

			_totalInfo[ (int)type ] += val;
		}

	}

	public class PlayInfo
	{
		//! 획득한 아이템이 정해진 조건과 일치할 경우 자동으로 분해처리 . flag 
		public int 			_extractType = 0;   

		/// <summary>
		/// 몇회 반복여부 . 
		/// </summary>
		public int 			_replayCount = 0;

		/// <summary>
		/// 무한반복 여부 
		/// </summary>
		public bool 		_infinitePlay = false;
		/// <summary>
		/// The constructor replaces this initializer with the stored PlayerPrefs value.
		/// </summary>
		public bool 		_autoPurchaseStamina = true;

		public PlayInfo()
		{

			// Each option is read under the same key SaveInfo writes, so a new PlayInfo reflects
			// the last saved choice; the replay count falls back to 10 when nothing is stored.
			_infinitePlay = GameUtil.GetBoolPlayerPrefs( "InfiniteAutoPlay" );
			_autoPurchaseStamina = GameUtil.GetBoolPlayerPrefs( "AutoPurchaseStamina");

			_replayCount = UnityEngine.PlayerPrefs.GetInt( "ContinuallyPlayCount", 10 );

			int DefaultValue = 0;
			// This mask, with 1 and 2 marked through GameUtil.SetMarked, is used only when no
			// extraction type has been saved.
			DefaultValue = GameUtil.SetMarked( DefaultValue, 1, true );
			DefaultValue = GameUtil.SetMarked( DefaultValue, 2, true );


			_extractType = UnityEngine.PlayerPrefs.GetInt( "ContinuallyPlayExtractType" , DefaultValue );
		}

		public void SetPlayCount( int Count )
		{
			// Clamps to 1..100, so 0 becomes 1 and 150 becomes 100.
			if( Count < 1 ) 
			{
				Count = 1;
			}else if( Count > 100 )// 최대 100회 
			{
				Count = 100;
			}

			_replayCount = Count; 
		}

		/// <summary>
		/// 정보값 로컬에 저장하기 
		/// </summary>
		public void SaveInfo()
		{		
			GameUtil.SetBoolPlayerPrefs( "InfiniteAutoPlay", _infinitePlay );
			GameUtil.SetBoolPlayerPrefs( "AutoPurchaseStamina", _autoPurchaseStamina );
			UnityEngine.PlayerPrefs.SetInt( "ContinuallyPlayCount", _replayCount );
			UnityEngine.PlayerPrefs.SetInt( "ContinuallyPlayExtractType", _extractType );
		}
	}


	/// <summary>
	/// Stage handed to the results popup; set by SetReplay.
	/// </summary>
	private int _replayStageCode = 0;

	private PlayInfo _playInfo = new PlayInfo();
	private ResultInfo _resultInfo = new ResultInfo();
	/// <summary>
	/// Listeners updated every frame during auto play and cleaned when it stops.
	/// </summary>
	private AutoPlayListenerController _OpenUIContainer = new AutoPlayListenerController();


	//! 스테이지 클리어 후 아이템을 분해처리하기 위해 서버에 전송할 아이템 리스트
	private List< ItemBase > _ExtractItemList = new List<ItemBase>();

	

	public bool IsAutoPlay
	{
		get; protected set;
	} 

	/// <summary>
	/// Reset to None by AutoPlayStart and again after ShowResultPopup.
	/// </summary>
	private eContinuallyPlayStopType _stopReason = eContinuallyPlayStopType.StageLeave;

	//! 반복을 다 끝마친 경우 
	public bool IsCompleteAutoPlay
	{
		// With a replay count of 10 the run is complete once CurrPlayCount reaches 10; in infinite
		// mode this never reports completion.
		get
		{
			//! 횟수 체크 하지 않는 경우 . 실패하기 전 까지는 무한반복 
			if( NoCountingPlay )
			{
				return false; 
			}

			return ( CurrPlayCount >= MaxPlayCount );
		}
	}

	/// <summary>
	/// 결과창 보여줄 수 있는지 여부 체크. 재화 때문에 종료된 경우에만 해당 
	/// </summary>
	public bool IsShowResultPopup
	{
		get
		{
			// Depends on the declared order of eContinuallyPlayStopType: only reasons ordered
			// after Pause allow the popup.
			return ( _stopReason > eContinuallyPlayStopType.Pause );
		}
	}

	//! 현재 진행되고 있는 횟수 
	public int CurrPlayCount
	{
		get; protected set;
	}

	//! 무한 반복체크
	public bool NoCountingPlay
	{
		get
		{ 
			if( null == _playInfo ) 
			{
				return false; 
			}
			return _playInfo._infinitePlay; 
		}
	}

	public int MaxPlayCount
	{
		get
		{
			if( null == _playInfo) 
			{
				return 0; 
			}
			return _playInfo._replayCount;
		}
	}

	public PlayInfo GetAutoPlayInfo
	{
		get { return _playInfo;}
	}

	/// <summary>
	/// Adopts and saves the chosen options, then restarts totals and counter so an earlier run's
	/// results do not carry over.
	/// </summary>
	void ReplayOptionInfo( PlayInfo info )
	{
		_playInfo = info;
		_playInfo.SaveInfo();
		_resultInfo.ResetInfo();

		CurrPlayCount = 0; 
	}

	// 되돌아 온 경우 . 다시 자동 플레이 처리가 되어야 하는 경우. 처리 함수 
	public void AddStagePlayCount()
	{
		CurrPlayCount++;
	}

	/// <summary>
	/// The stage is stored before the options popup opens; that popup receives the caller's
	/// callback.
	/// </summary>
	public void SetReplay( int stageCode, Action< bool > isStart ) 
	{
		_replayStageCode = stageCode;

		UIContinuallyPlayingPopup.Create( stageCode, isStart );
	}

	public void AutoPlayStart( PlayInfo info  )
	{
		ReplayOptionInfo( info );

		IsAutoPlay = true;

		// A new run must not inherit the previous stop cause.
		_stopReason = eContinuallyPlayStopType.None;
	}

	/// <summary>
	/// Unity calls this every frame; listener updates happen only while auto play is on.
	/// </summary>
	void Update()
	{
		if( false == IsAutoPlay )
		{
			return; 
		}

		if( null == _OpenUIContainer )
		{
			return; 
		}

		_OpenUIContainer.Update();
	}


	/// <summary>
	/// 자동 플레이 정지 처리 
	/// </summary>
	/// <param name="stopType"></param>
	public void AutoPlayStop( eContinuallyPlayStopType stopType = eContinuallyPlayStopType.None )
	{

		// Only an active run can be stopped, so a second stop keeps the first reason.
		if( false == IsAutoPlay )
		{
			return; 
		}

		ClearAutoPlay();

		_stopReason = stopType;
	}

	/// <summary>
	/// 자동 플레이 clear 
	/// </summary>
	void ClearAutoPlay()
	{
		IsAutoPlay = false;

		_OpenUIContainer.Clean();

		// 자동으로 닫는다.
		SingletonGameObjectBase< UIControlManager >.Instance.DestroyUIContainer( UICtnContinuallyPlaying.GetDefaultName() );
	}
	
	/// <summary>
	/// 자동 플레이 동작 중 자동 클릭 리스트 목록에 추가 
	/// </summary>
	/// <param name="ui"></param>
	public void AddOpenUI( IAutoPlayListener ui )
	{
		_OpenUIContainer.Add( ui );
	}
	
	public void RemoveOpenUI( IAutoPlayListener ui )
	{
		_OpenUIContainer.Remove( ui ); 
	}

	/// <summary>
	/// Maps stop reasons that need an explanation to a message code; any other reason yields 0,
	/// which makes ShowResultPopup skip the message.
	/// </summary>
	public int GetErrorMessageCode( eContinuallyPlayStopType reasonType )
	{
		int errorCode = 0;

		switch( reasonType )
		{
		case eContinuallyPlayStopType.Levelup:
			errorCode = 920897102;
			break;
		case eContinuallyPlayStopType.NotEnoughStamina:
			errorCode = 920897103;
			break;
		case eContinuallyPlayStopType.NotEnoughGem:
			errorCode = 920897104;
			break;
		case eContinuallyPlayStopType.NotEnoughEquipInvenSlot:
			errorCode = 920897105;
			break;
		case eContinuallyPlayStopType.NotEnoughMaterialInvenSlot:
			errorCode = 920897106;
			break;
		case eContinuallyPlayStopType.NotEnoughConsumeInvenSlot:
			errorCode = 920897107;
			break;
		}

		return errorCode;
	}

	public void ShowResultPopup( Action<bool> AfterAction = null )
	{
		// Nothing is shown while a run is still going.
		if( IsAutoPlay )
		{
			return; 
		}

		int errorCode = GetErrorMessageCode( _stopReason );

		if( 0 < errorCode ) 
		{
			// The results popup opens from the message's OK callback, so the reason appears first.
			UISystemPopUp.Show( new SystemPopupInfo( errorCode, 
			                   ()=>{ UIContinuallyPlayingResultPopup.Create( _replayStageCode, _resultInfo, AfterAction ); }, UISystemPopUp.ButtonTextCode.OK ) , false ); 
		}
		else
		{
			UIContinuallyPlayingResultPopup.Create( _replayStageCode, _resultInfo, AfterAction );
		}

		// Reset right away rather than when a popup closes, so one stop reason is consumed by one
		// call.
		_stopReason = eContinuallyPlayStopType.None;
	}

	public void SetVisibleAutoPlayingUI( bool visble )
	{
		// No-op when the auto-play UI container is not open or is not a UICtnContinuallyPlaying.
		if( false == SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UICtnContinuallyPlaying.GetDefaultName() ) )
		{
			return;
		}

		var AutoPlayingUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UICtnContinuallyPlaying.GetDefaultName() ) as UICtnContinuallyPlaying;
		
		if( null != AutoPlayingUI) 
		{
			AutoPlayingUI.IsVisible = visble; 
		}
	}

	/// <summary>
	/// Sends one decompose request listing serial_code and item_count per queued item; null entries
	/// and items no longer in the hero's inventory are left out.
	/// </summary>
	public void SendItemExtract()
	{
		if( null == _ExtractItemList)
		{
			return; 
		}

		if( _ExtractItemList.Count <= 0 ) 
		{
			return; 
		}
		
		System.Collections.ArrayList sendList = new System.Collections.ArrayList();

		for( int i = 0; i < _ExtractItemList.Count; ++i ) 
		{
			if( null == _ExtractItemList[ i ] ) 
			{
				continue; 
			}

			if( false == SingletonBase<ItemManager>.Instance.IsExistItem( SingletonGameObjectBase< CharacterManager >.Instance._HeroSeq, _ExtractItemList[i]._ItemSerialCode ) )
			{ 
				continue;
			}

			Dictionary< string, object > dic = new Dictionary<string, object>();
			
			dic.Add( "serial_code", _ExtractItemList[i]._ItemSerialCode );
			dic.Add( "item_count", _ExtractItemList[i]._Amount );
			
			sendList.Add( dic );			
		}
		
		
		ProtocolManager.Instance.itemProtocol.RequestItemDecompose( sendList, ( bool isSuccess ) =>
		                                                           {
		                                                                // The queue is cleared whether the request succeeded
		                                                                // or not.
		                                                                if( null != _ExtractItemList )
		                                                                {
		                                                                	_ExtractItemList.Clear();
																	}
	                                                           } );
	}


	/// <summary>
	/// 결과창에 보여줄 값 추가
	/// </summary>
	/// <param name="type"></param>
	/// <param name="value"></param>
	public void AddResultValue( eResultValueType type, int value )
	{
		if( null == _resultInfo ) 
		{
			return;  
		}

		_resultInfo.AddResultInfo( type, value ); 
	}

	/// <summary>
	/// 결과창에 보여줄 획득한 아이템 리스트 추가 
	/// </summary>
	/// <param name="Items"></param>
	public void AddResultItem( List< ItemBase > Items ) 
	{
		if( null == Items ) 
		{
			return; 
		}

		List< ItemBase > extractItems = null; 
		// The returned list is the equipment chosen for decomposition and goes to
		// _ExtractItemList; the out list holds everything else, which is what the results popup
		// tallies.
		List< ItemBase > resultItems = calcExtractItem( Items, _playInfo._extractType, out extractItems ); 


		if( resultItems.Count > 0 && null != _ExtractItemList ) 
		{
			_ExtractItemList.AddRange( resultItems); 
		}

		if( null != extractItems  && extractItems.Count > 0 ) 
		{
			_resultInfo.AddResultItems( extractItems ); 
		}
	}


	/// <summary>
	/// An item is kept when it is not equipment, its grade is outside 1..4, or its grade's flag is
	/// not marked in ExtractType; otherwise it is returned for decomposition.
	/// </summary>
	List< ItemBase > calcExtractItem( List< ItemBase > baseList, int ExtractType, out List< ItemBase > resultList )
	{
		List< ItemBase > extractItem = new List< ItemBase >(); 

		// 타입 설정 흰색,파랑,보라,핑크? -> 분해 검색 설정은 .. 0,1,2,4,8,0 이므로 서로 매칭됨. 
		int[] checkFlag = { 0, 1,2,4,8, 0}; 
		
		resultList = new List< ItemBase >();
		

		bool result = false;
		// Grades 1, 2, 3 and 4 look up flags 1, 2, 4 and 8 in checkFlag; a grade 3 equipment item,
		// for example, is decomposed only if flag 4 is marked in ExtractType.
		for( int i = 0; i < baseList.Count; ++i )
		{
			result = false;
			
			if( InventoryInfo.GetTypeByIndex( baseList[i]._ItemCode ) != InventoryCategory.Equip )
			{
				result = true; 
			}
			else if( baseList[i]._ItemTableInfo.GradeInt < 1 || baseList[i]._ItemTableInfo.GradeInt > 4 )
			{
				result = true; 
			}
			else if( false == GameUtil.IsMarked( ExtractType, checkFlag[ baseList[i]._ItemTableInfo.GradeInt ]) )
			{
				result = true; 
			}
			
			ItemBase item = baseList[i]; 
			
			if( result) 
			{
				resultList.Add( item ); 
			}
			else
			{
				extractItem.Add( item );
			}
		}

		return extractItem; 
	}
}
