/*
 * Shows per-mode status entries on the building entrance screen. Create loads a resource, takes
 * its UIBtnModeState component and runs Setup. Setup attaches the object under the
 * UIBuildingEntrance container when one is open, then builds one UIBtnModeCount per ModeState_Info
 * in list order. Refresh later rewrites those entries from live data. For the AsyncPvp mode it
 * shows either a ticket count or a settlement window, and enables or disables the entrance's
 * button 1 to match. Ticket_Info and Settlement_Info are the two payloads an entry receives
 * through SetupFromInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBtnModeState : UIContainerRoot 
{
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//	 Variables
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

	protected BTButton _btnBg;

	/// <summary>
	/// Holds one entry per item of the list given to Setup, at the same index. It stays null until
	/// Setup runs, which Refresh checks for.
	/// </summary>
	protected UIBtnModeCount[] _modeCount;
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//	 Default Function
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

 	public UIBtnModeState()
	{
	}    
    
	protected void Awake()
	{
		SetChild();
	}
	
	protected void SetChild()
	{
		_btnBg = FindChildComponent<BTButton>(transform, "_btnBg");
	}
   
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	///	 Implemetation
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	public static UIBtnModeState Create(List<ModeState_Info> modeStateInfoList)
    {
		GameObject objectRegion = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource( 349997 ) as GameObject;
		UIBtnModeState script = objectRegion.GetComponent<UIBtnModeState>();
        script.Setup( modeStateInfoList );
        return script;
    }

	/// <summary>
	/// If no UIBuildingEntrance container is open, the object keeps its current parent and
	/// position, but the entries are still created.
	/// </summary>
	private void Setup(List<ModeState_Info> modeStateInfoList)
	{
		//  부모로.
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIBuildingEntrance.GetDefaultName() ) )
		{
			UIBuildingEntrance scriptBuildingEntrance = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIBuildingEntrance.GetDefaultName() ) as UIBuildingEntrance;
			transform.parent = scriptBuildingEntrance.transform;
			transform.localScale = Vector3.one;
			transform.localPosition = new Vector3( 310f, 120f, 00f);
		}

        // An empty list gives an empty array, which makes Refresh return at once.
        _modeCount = new UIBtnModeCount[modeStateInfoList.Count];

        for (int i = 0; i < modeStateInfoList.Count; ++i)
        {
			// Each entry gets its list index and this transform as its parent.
			_modeCount[i] = UIBtnModeCount.Create( modeStateInfoList[i], i, transform);
		}
	}

	public override void Refresh ()
	{
		// There is nothing to refresh before Setup or with no entries, and without the entrance
		// container there is no button to toggle.
		if( _modeCount == null || _modeCount.Length <= 0 )
			return;
		if( !SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIBuildingEntrance.GetDefaultName() ) )
			return;

		UIBuildingEntrance scriptBuildingEntrance = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIBuildingEntrance.GetDefaultName() ) as UIBuildingEntrance;

		for (int i = 0; i < _modeCount.Length; ++i)
        {
			// Only AsyncPvp is handled; entries of any other mode type are left as they were.
			ModeInfoManager.ModeType type = _modeCount[i]._CurModeStateInfo._CurModeType;

			switch (type)
            {
				//  PVP의 경우
				case ModeInfoManager.ModeType.AsyncPvp:
                {
					//  정산 시간이 아니면...
					if( SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo.IsSettlementTime() == false )
					{
						int tempMaxTicketCount = SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._TargetLimit;
						// Remaining tickets are _TargetLimit minus _Target, clamped at zero. For
						// example, a limit of 5 with _Target 2 gives 3, and with _Target 7 gives 0
						// rather than -2.
						int tempTicketCount = ( tempMaxTicketCount - SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._Target ) > 0 ? ( tempMaxTicketCount - SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._Target ) : 0;
						// The recharge and entering times are passed as 0 for this mode.
						_modeCount[i].SetupFromInfo( new Ticket_Info( ModeInfoManager.ModeType.AsyncPvp, 920233005, tempTicketCount, tempMaxTicketCount, 0f, 0f) );

						// Button 1 of the entrance is enabled outside settlement time and disabled
						// during it.
						scriptBuildingEntrance.SetButtonControllEnable(1, true);
					}
					//  정산 시간이면..
					else
					{
						// During settlement the entry shows the daily info's start and end time
						// strings instead of a ticket count.
						_modeCount[i].SetupFromInfo( new Settlement_Info( ModeInfoManager.ModeType.AsyncPvp, 920233604, SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._SettlementStartTimeStr, SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._SettlementEndTimeStr, 920233608) );

						scriptBuildingEntrance.SetButtonControllEnable(1, false);
					}
				}
				break;
			}
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	///	 Class
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	public abstract class ModeState_Info
	{
		/// <summary>
		/// Each subclass constructor sets this, and Refresh reads it to choose how to rebuild an
		/// entry.
		/// </summary>
		public ModeInfoManager.ModeType _CurModeType;
	}

	public class Ticket_Info : ModeState_Info
	{
		private int _modeMentCode;
		private int _remainTicketCount;
		private int _maxTicketCount;
		private float _remainTicketRechargeSecond;
		private float _remainEnteringSecond;

		/// <summary>
		/// Starts false in the constructor and changes only through SetRaidStatus.
		/// </summary>
		public bool _IsRaidWait;

		public Ticket_Info( ModeInfoManager.ModeType modeType, int modeMentCode, int remainTicketCount, int maxTicketCount, float remainTicketRechargeSecond = 0f, float remainEnteringSecond = 0f )
		{
			_CurModeType = modeType;

			_modeMentCode = modeMentCode;
			_remainTicketCount = remainTicketCount;
			_maxTicketCount = maxTicketCount;
			_remainTicketRechargeSecond = remainTicketRechargeSecond;  
			_remainEnteringSecond = remainEnteringSecond;
	
			_IsRaidWait = false;
		}

		/// <summary>
		/// These properties return the constructor values. Their private setters have empty bodies,
		/// so assigning them changes nothing.
		/// </summary>
		public int ModeMentCode
		{ 
			get{ return _modeMentCode; }
			private set {} 
		}
		public int RemainTicketCount
		{ 
			get{ return _remainTicketCount; }
			private set {} 
		}
		public int MaxTicketCount
		{ 
			get{ return _maxTicketCount; }
			private set {} 
		}
		public float RemainTicketRechargeSecond
		{ 
			get{ return _remainTicketRechargeSecond; }
			private set {} 
		}
		public float RemainEnteringSecond
		{ 
			get{ return _remainEnteringSecond; }
			private set {} 
		}
		
		public void SetRaidStatus( bool isWait )
		{
			_IsRaidWait = isWait;
		}
	}

	public class Settlement_Info : ModeState_Info
	{
		private int _modeMentCode;
		private string _startTime;
		private string _endTime;
		private int _settlementMentCode;

		/// <summary>
		/// All four values are fixed at construction and exposed through getters whose setters do
		/// nothing.
		/// </summary>
		public Settlement_Info( ModeInfoManager.ModeType modeType, int modeMentCode, string startTime, string endTime, int settlementMentCode )
		{
			_CurModeType  = modeType;

			_modeMentCode = modeMentCode;
			_startTime = startTime;
			_endTime = endTime;
			_settlementMentCode = settlementMentCode;
		}

		public int ModeMentCode
		{ 
			get{ return _modeMentCode; }
			private set {} 
		}
		public string StartTime
		{ 
			get{ return _startTime; }
			private set {} 
		}
		public string EndTime
		{ 
			get{ return _endTime; }
			private set {} 
		}
		public int SettlementMentCode
		{ 
			get{ return _settlementMentCode; }
			private set {} 
		}
	}
}
