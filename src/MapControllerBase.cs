/*
 * Runs a stage map through its lifecycle. On Awake it registers stage assets and preloads
 * data-table rows for each listed object code, following summon chains recursively. LoadComplete
 * calls Init, which sets up zones, map objects, spawn groups and the complete and fail
 * qualifications, then computes the highest nav-mesh off layer. A qualification callback queues a
 * stage command tagged with this controller's UID, and OnMessage routes a matching command to
 * StageComplete or StageFail. _StageState is the shared guard that keeps complete and fail from
 * both taking effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Constants;

[ExecuteInEditMode]
public class MapControllerBase : MonoBehaviour, IStageCommander
{
	/// <summary>
	/// Identifies this controller in stage commands; OnMessage only acts on events whose target UID
	/// equals this value.
	/// </summary>
	[HideInInspector]
	public int _UID = 0;
	public int _TestStageCode;
	public bool _isTestMode = false;
	public bool _isGUI = true;
	public bool _IsResizing = false;
	public bool _IsSetCustomLayers = false;
	public bool _IsShowObjectMesh;
	public bool _IsLoadingCompleteFistMapObject = false;
	/// <summary>
	/// Filled from a qualification controller during Init or through SetCompleteWaitTime.
	/// </summary>
	protected float _completeWaitTime;

	#region Variable

	private bool _isShowObjectMesh;
	/// <summary>
	/// Highest off layer found by SetLastLayer; it stays None until Init runs.
	/// </summary>
	protected NavMeshLayers _lastLayer = NavMeshLayers.None;
	public Dictionary<int, GameObject> _LoadedMapObjects = new Dictionary<int, GameObject>();
	public Dictionary<string, GameObject> _LoadedTestMapObjects = new Dictionary<string, GameObject>();

	public MapObjectController[] _MapObjectControllerList;
	public List<int> _useObjectCodeList;
	public List<string> _useMapObjectPathList;
	public List<ZoneController> _ZoneControllers = new List<ZoneController>();
	/// <summary>
	/// Summon codes outside _useObjectCodeList that have already been prepared; this also stops
	/// mutually summoning monsters from recursing forever.
	/// </summary>
	private HashSet<int> _preparedSummonCodes = new HashSet<int>();

	public ZoneController _curZoneController = null;

	public int _CurZoneIndex { get; protected set; }
	public StageState _StageState { get; protected set; }
	#endregion

	#region Property 
	/// <summary>
	/// Every read also snaps the spawn marker onto the nav mesh if a point lies within 0.01 units,
	/// which moves its transform.
	/// </summary>
	public HeroSpawnPosition _HeroSpawnPosition
	{
		get
		{
			HeroSpawnPosition pos = gameObject.GetComponentInChildren<HeroSpawnPosition>();

			if (pos == null)
				return null;

			NavMeshHit hit;
			if(NavMesh.SamplePosition(pos.transform.position, out hit, 0.01f, NavMesh.AllAreas)) 
			{
				pos.transform.position = hit.position;
			}

			return pos;
		}
	}
	#endregion

	void Awake()
	{
		AwakeAssetBundle();
	}

	protected virtual void _Awake()
	{	   
	}

    protected virtual void AwakeAssetBundle()
    {
  		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddStaticStageZoneAsset( 567502 );
  		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddStaticStageZoneAsset( 567501 );

		// Each code in the list is prepared here, which is why the summon walk skips codes that
		// are already in it.
		for ( int i = 0, count = _useObjectCodeList.Count; i < count; ++i )
  			PrepareStaticMonsterAssetInfo( _useObjectCodeList[ i ] );
	}

	/// <summary>
	/// Does the same data-row caching as the static variant, but loads dynamic monster assets and
	/// does not follow summon codes.
	/// </summary>
	protected virtual void PrepareDynamicMonsterAssetInfo( int objectCode )
	{
		StringBuilder sb = new StringBuilder();
		sb.Length = 0;

		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareDynamicMonsterAssets( objectCode );

		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( objectCode );

		CodeTableCategory category = Constans.GetCategory( objectCode );
		// The key joins the difficulty and the category. For example, a stage object in hard mode
		// reads "hard_object_data_code", and any other category in easy mode reads
		// "easy_data_code".
		sb.Append( SingletonGameObjectBase<StageManager>.Instance._IsHardMode ? "hard_" : "easy_" );
		if ( category == CodeTableCategory.StageObject )
			sb.Append( "object_data_code" ); // object_data_code
		else
			sb.Append( "data_code" ); // data_code

		if ( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( objectCode, sb.ToString() ) )
			SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( ( int )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( objectCode, sb.ToString() ) );

		string[] skillCodeKeys = new string[]{
			"monster_skill0_code",
			"monster_skill1_code",
			"monster_skill2_code",
			"monster_skill3_code",
			"monster_skill4_code",
			"monster_skill5_code",
			"monster_skill6_code",
			"monster_skill7_code",
		};

		for ( int i = 0; i < skillCodeKeys.Length; i++ )
		{
			if ( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( objectCode, skillCodeKeys[ i ] ) )
				SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( ( int )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( objectCode, skillCodeKeys[ i ] ) );
		}
	}

	/// <summary>
	/// Caches the data-table rows for an object, for its difficulty-specific monster row, for every
	/// summon listed on that monster (recursively) and for up to eight skill columns.
	/// </summary>
	protected virtual void PrepareStaticMonsterAssetInfo( int objectCode )
	{
		StringBuilder sb = new StringBuilder();
		sb.Length = 0;

		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareStaticMonsterAssets( objectCode );

		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( objectCode );

		CodeTableCategory category = Constans.GetCategory( objectCode );
		sb.Append( SingletonGameObjectBase<StageManager>.Instance._IsHardMode ? "hard_" : "easy_" );
		if ( category == CodeTableCategory.StageObject )
			sb.Append( "object_data_code" ); // object_data_code
		else
			sb.Append( "data_code" ); // data_code

		// This stays 0 when the object has no data code for the current difficulty.
		int monsterCode = 0;
		if ( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( objectCode, sb.ToString() ) )
			monsterCode = ( int )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( objectCode, sb.ToString() );
		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( monsterCode );

		// 몬스터 테이블에 소환할 수 있는 몬스터 정보가 있으면 데이터 테이블 작성
		if ( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( monsterCode, "summon_code1" ) )
		{
			int index = 1;
			int summonMonsterCode = 0;
			sb.Length = 0;
			sb.Append( "summon_code" );
			sb.Append( index );
			// Reads "summon_code1", "summon_code2" and so on, stopping at the first index that has
			// no data, so a gap ends the walk.
			while ( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( monsterCode, sb.ToString() ) )
			{
				summonMonsterCode = ( int )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( monsterCode, sb.ToString() );
				// Skips codes already in _useObjectCodeList, since those are prepared by the Awake
				// loop. Codes outside that list are tracked in _preparedSummonCodes and prepared
				// only once.
				if ( summonMonsterCode > 0 && !_useObjectCodeList.Contains( summonMonsterCode ) && _preparedSummonCodes.Add( summonMonsterCode ) )
				{
					PrepareStaticMonsterAssetInfo( summonMonsterCode );
				}

				++index;
				// Cuts the builder back to the "summon_code" prefix so that only the index is
				// replaced, for example "summon_code1" becomes "summon_code2".
				sb.Length = "summon_code".Length;
				sb.Append( index );
			}
		}

		string[] skillCodeKeys = new string[]{
			"monster_skill0_code",
			"monster_skill1_code",
			"monster_skill2_code",
			"monster_skill3_code",
			"monster_skill4_code",
			"monster_skill5_code",
			"monster_skill6_code",
			"monster_skill7_code",
		};

		for ( int i = 0; i < skillCodeKeys.Length; i++ )
		{
			if ( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( objectCode, skillCodeKeys[ i ] ) )
				SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( ( int )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( objectCode, skillCodeKeys[ i ] ) );
		}
	}

	protected virtual void Update()
	{
	}

	/// <summary>
	/// Uses the field play manager's current stage controller when it has one; otherwise it uses
	/// the daily dungeon mode's controller.
	/// </summary>
	public static MapControllerBase GetStageController() 
	{
		MapControllerBase instance = null;
		if ( FieldPlayManager.Instance._currentStageController != null )
			instance = FieldPlayManager.Instance._currentStageController;
		else
			instance = ModeDailyDungeonManager.Instance._curModeController;

		return instance;
	}

	public int GetUID()
	{
		return _UID;
	}

	public NavMeshLayers GetLastLayer()
	{
		return _lastLayer;
	}

	public void SetStageState( StageState state )
	{
		_StageState = state;
	}

    public void SetCompleteWaitTime( float time )
    {
        _completeWaitTime = time;
    }

	/// <summary>
	/// Only advances when a next zone exists. For example, with 3 zones, completing zone 1 wakes
	/// zone 2, while completing zone 2 changes nothing.
	/// </summary>
	public void SetNextZone( int completeZoneIndex )
	{
		if ( completeZoneIndex + 1 < _ZoneControllers.Count )
		{
			_CurZoneIndex = completeZoneIndex + 1;
			ZoneWakeUp( _CurZoneIndex );
		}
	}

	/// <summary>
	/// Takes the highest near or far off layer among all block triggers, counting only values from
	/// 3 to 17. For example, triggers with 5/6 and 12/13 give 13. If no value qualifies, -1 is
	/// stored.
	/// </summary>
	private void SetLastLayer()
	{
		int lastLayer = -1;
		ZoneBlockTrigger[] zbt = gameObject.GetComponentsInChildren<ZoneBlockTrigger>( true );
		for ( int i = 0; i < zbt.Length; i++ )
		{
			int offLayerNear = ( int )zbt[ i ]._OffLayerNear;
			if ( offLayerNear >= 3 && offLayerNear <= 17 && offLayerNear > lastLayer )
				lastLayer = offLayerNear;

			int offLayerFar = ( int )zbt[ i ]._OffLayerFar;
			if ( offLayerFar >= 3 && offLayerFar <= 17 && offLayerFar > lastLayer )
				lastLayer = offLayerFar;
		}

		_lastLayer = ( NavMeshLayers )lastLayer;
	}

	/// <summary>
	/// Wakes every map object in the zone prevIdx steps behind the current one, and does nothing if
	/// that would fall before zone 0.
	/// </summary>
	public void CheckPreviousZone( int prevIdx )
	{
		if ( _CurZoneIndex - prevIdx < 0 || _ZoneControllers[ _CurZoneIndex - prevIdx ] == null )
			return;

		MapObjectController[] objectCtrl = _ZoneControllers[ _CurZoneIndex - prevIdx ]._MapObjectControllers;
		for ( int i = 0; i < objectCtrl.Length; i++ )
		{
			if ( objectCtrl[ i ] != null )
				objectCtrl[ i ].WakeUp();
		}
	}

	/// <summary>
	/// Caches the data rows for each equipped pet and for its active skill, skipping null entries.
	/// </summary>
	public virtual void SetStageMonsterData( int stageCode )
	{
		List<PetInfo> petList = PetManager.Instance.GetEquipedPets();

		if ( petList != null )
		{
			for ( int i = 0; i < petList.Count; ++i )
			{
				PetInfo petInfo = petList[ i ];
				if ( petInfo == null )
					continue;

				SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( petInfo._petCode );

				if ( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( petInfo._petCode, "active_skill_code" ) )
					SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow( ( int )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( petInfo._petCode, "active_skill_code" ) );
			}
		}
	}

	#region MapObject Control
	public void LoadComplete()
	{
		// Init is skipped while the stage is already playing, so a repeated load notification does
		// not reinitialise zones and qualifications.
		if ( _StageState != StageState.Play )
			Init();
	}
	#endregion

	#region MapObject Force Load
	/// <summary>
	/// Triggers a load for enabled controllers that have not finished loading; it relies on
	/// InitMapObjectControllers having filled the list.
	/// </summary>
	public void ForceMapObjectLoad()
	{
		for ( int i = 0; i < _MapObjectControllerList.Length; i++ )
		{
			if ( _MapObjectControllerList[ i ] != null &&
				_MapObjectControllerList[ i ].enabled &&
				!_MapObjectControllerList[ i ]._isLoadComplete )
				_MapObjectControllerList[ i ].ForceLoad();
		}
	}
	#endregion

	#region Resizing
	/// <summary>
	/// Recursively scales child positions by 0.01. A child with a BoxCollider of size exactly one
	/// has its transform scaled instead, while other box colliders have their size scaled. An
	/// inactive object is switched on while its children are processed and switched back
	/// afterwards.
	/// </summary>
	private void Resizing( Transform trans )
	{
		if ( trans == null )
			return;

		bool isActive = trans.gameObject.activeInHierarchy;

		if ( !isActive )
			trans.gameObject.SetActive( true );

		for ( int i = 0; i < trans.childCount; i++ )
		{
			if ( trans.GetChild( i ) != null )
			{
				trans.GetChild( i ).localPosition = trans.GetChild( i ).localPosition * 0.01f;

				BoxCollider col = trans.GetChild( i ).GetComponent<BoxCollider>();
				if ( col != null )
				{
					if ( col.size == Vector3.one )
						trans.GetChild( i ).localScale = trans.GetChild( i ).localScale * 0.01f;
					else
						col.size = col.size * 0.01f;
				}

				Resizing( trans.GetChild( i ) );
			}
		}

		if ( isActive != trans.gameObject.activeInHierarchy )
			trans.gameObject.SetActive( isActive );
	}
	#endregion

	/// <summary>
	/// For each block trigger under a gate spawn group, picks the CustomNavMeshLayer whose first
	/// child is nearest, compared by squared distance. For layer L, the trigger's off layers become
	/// L and L+1, and the zone-complete qualification's on layers become L+1 and L+2. For example,
	/// L=5 gives 5/6 off and 6/7 on.
	/// </summary>
	private void BakeCustomLayers()
	{
		List<CustomNavMeshLayer> cnmlList = new List<CustomNavMeshLayer>();

		UnityEngine.Object[] data = Object.FindObjectsOfType( typeof( CustomNavMeshLayer ) );
		if ( data == null )
			return;

		for ( int i = 0; i < data.Length; i++ )
		{
			CustomNavMeshLayer cnml = data[ i ] as CustomNavMeshLayer;
			if ( cnml != null )
				cnmlList.Add( cnml );
		}

		UnityEngine.Object[] dataZone = Object.FindObjectsOfType( typeof( ZoneController ) );
		if ( dataZone == null )
			return;

		for ( int i = 0; i < dataZone.Length; i++ )
		{
			ZoneController zCtl = dataZone[ i ] as ZoneController;
			if ( zCtl != null )
			{
				ZoneBlockGateSpawnGroupController[] zbCtl = zCtl.GetComponentsInChildren<ZoneBlockGateSpawnGroupController>( true );
				if ( zbCtl == null )
					continue;

				for ( int j = 0; j < zbCtl.Length; j++ )
				{
					ZoneBlockTrigger zbt = zbCtl[ j ].GetComponentInChildren<ZoneBlockTrigger>();
					if ( zbt == null )
						continue;

					CustomNavMeshLayer cnmlNearest = null;
					for ( int k = 0, count = cnmlList.Count; k < count; k++ )
					{
						if ( cnmlNearest == null )
							cnmlNearest = cnmlList[ k ];
						else
						{
							float zonDis = ( zbt.gameObject.transform.position - cnmlNearest.transform.GetChild( 0 ).position ).sqrMagnitude;
							float newDis = ( zbt.gameObject.transform.position - cnmlList[ k ].transform.GetChild( 0 ).position ).sqrMagnitude;

							if ( newDis < zonDis )
								cnmlNearest = cnmlList[ k ];
						}
					}

					// With no custom layers in the scene, the rest of this spawn group's triggers
					// are skipped.
					if ( cnmlNearest == null )
						break;

					zbt._OffLayerNear = cnmlNearest._Layer;
					zbt._OffLayerFar = ( NavMeshLayers )( ( int )cnmlNearest._Layer + 1 );

					Qualification_ZoneComplete nextZbt = zbCtl[ j ].GetComponentInChildren<Qualification_ZoneComplete>();
					if ( nextZbt == null )
						continue;

					nextZbt._OnLayerNear = ( NavMeshLayers )( ( int )cnmlNearest._Layer + 1 );
					nextZbt._OnLayerNearFar = ( NavMeshLayers )( ( int )cnmlNearest._Layer + 2 );
				}
			}
		}
	}

	protected virtual void ClearAllActor()
	{
		List<Actor> actors = ObjectManager.Instance.GetActorsList();

		// Iterates backwards because RemoveObject may shrink the actor list while it is being
		// walked.
		for ( int i = actors.Count - 1; i >= 0; --i )
		{
			if ( GameUtil.IsMarked( ( int )actors[ i ]._ExistType, ( int )Constants.ActorExistType.Monster ) )
			{
				// Inactive monsters are removed and destroyed outright, while active ones are
				// given 0 HP and forced into the die state so that they play out their death.
				if ( !actors[ i ].gameObject.activeInHierarchy )
				{
					ObjectManager.Instance.RemoveObject( actors[ i ]._UniqueCode );
					ResourceManager.Instance.DestroyObject( actors[ i ].gameObject, 0f );
				}
				else
				{
					actors[ i ].SetHp( 0 );

					if ( actors[ i ]._CurrentStateKey != ObjectState.ActorDie )
						actors[ i ].ChangeState( ObjectState.ActorDie, true, new object[ 0 ] );
				}
			}
		}
	}

	/// <summary>
	/// The order matters here. Zones are initialised and zone 0 is woken before any map objects
	/// wake, and SetLastLayer reads the trigger layers last.
	/// </summary>
	protected virtual void Init()
	{
		InitZoneControllers();
		InitMapObjectControllers();
		InitSpawnGroup();
		InitCompleteQualification();
		InitFailQualification();
		SetLastLayer();
	}

	private void InitZoneControllers()
	{
		for ( int i = 0, count = _ZoneControllers.Count; i < count; i++ )
			_ZoneControllers[ i ].Init( this, i );

		ZoneWakeUp( 0 );
	}

	private void InitMapObjectControllers()
	{
		_MapObjectControllerList = this.transform.GetComponentsInChildren<MapObjectController>();

		for ( int i = 0; i < _MapObjectControllerList.Length; i++ )
		{
			_MapObjectControllerList[ i ].Init( this );

			// Only objects marked to load already are woken now; the rest wait for their zone or a
			// forced load.
			if ( _MapObjectControllerList[ i ]._LoadingTimeType == MapObject.LoadingTimeType.Already )
				_MapObjectControllerList[ i ].WakeUp();
		}
	}

	private void InitCompleteQualification()
	{
		Transform qualificationList = transform.FindChild( "StageCompleteQualification" );
		if ( qualificationList != null )
		{
			QualificationController qualC = qualificationList.GetComponent<QualificationController>();
			if ( qualC != null )
			{
				// The qualification controller calls SendStageCompleteEvent when its conditions
				// are met.
				qualC.Init( SendStageCompleteEvent );
                _completeWaitTime = qualC._completeWaitTime;
			}
			else
				SendStageCompleteEvent();
		}
		else
		{
			//StageCompleteQualification is not exists!
		}
	}

	private void InitFailQualification()
	{
		Transform qualificationList = transform.FindChild( "StageFailQualification" );
		if ( qualificationList != null )
		{
			QualificationController qualC = qualificationList.GetComponent<QualificationController>();
			if ( qualC != null )
			{
				qualC.Init( SendStageFailEvent );
				// Init runs this after the complete qualification, so when both have controllers
				// the fail side's wait time is the one kept.
				_completeWaitTime = qualC._completeWaitTime;
			}
		}
		else
		{
			//StageFailQualification is not exists!
		}
	}

	protected virtual void InitSpawnGroup()
	{
	}

	#region Examining Function

	/// <summary>
	/// Each of these editor helpers calls Update afterwards, which is empty here but can be
	/// overridden.
	/// </summary>
	public void ChangeMapObjectPathKeyList()
	{
		MapObjectController[] mObjectCtrl = this.gameObject.GetComponentsInChildren<MapObjectController>();

		for ( int i = 0; i < mObjectCtrl.Length; i++ )
		{
			if ( mObjectCtrl[ i ] == null )
				continue;

			mObjectCtrl[ i ].ChangeMapObjectPathListByResourceKey();
		}

		Update();
	}

	public void ChangeMapObjcectPathList()
	{
		MapObjectController[] mObjectCtrl = this.gameObject.GetComponentsInChildren<MapObjectController>();

		for ( int i = 0; i < mObjectCtrl.Length; i++ )
		{
			if ( mObjectCtrl[ i ] == null )
				continue;

			mObjectCtrl[ i ].ChangeMapObjectPathKeyListByResourcePath();
		}

		Update();
	}

	public void CheckMapObjectPathList()
	{
		MapObjectController[] mObjectCtrl = this.gameObject.GetComponentsInChildren<MapObjectController>();

		for ( int i = 0; i < mObjectCtrl.Length; i++ )
		{
			if ( mObjectCtrl[ i ] == null )
				continue;

			mObjectCtrl[ i ].CheckMapObjectPathList();
		}
	}

	#endregion

	/// <summary>
	/// Type 0 clears the complete qualification and type 1 clears the fail qualification; any other
	/// value does nothing.
	/// </summary>
	private void ClearQualification( int type )
	{
		string qualificationName = string.Empty;
		if ( type == 0 )
			qualificationName = "StageCompleteQualification";
		else if ( type == 1 )
			qualificationName = "StageFailQualification";
		else
			return;

		Transform qualificationbj = transform.FindChild( qualificationName );
		if ( qualificationbj != null )
		{
			QualificationController qualC = qualificationbj.GetComponent<QualificationController>();
			if ( qualC != null )
				qualC.QualificationDestroy();
		}
	}
	
	private void ZoneStageEventActionExecute()
	{
		for ( int i = 0; i < _ZoneControllers.Count; i++ )
		{
			_ZoneControllers[ i ].StageEventActionExecute();
		}
	}

	protected virtual void StageEventActionExecute( StageEventState type )
	{
		ZoneStageEventActionExecute();
	}

	/// <summary>
	/// Players are arranged and made immune to damage right away, while the Complete state is only
	/// set by the coroutine. The fail qualification is torn down so that a fail cannot be triggered
	/// afterwards.
	/// </summary>
	protected virtual void StageComplete()
	{
		if ( this == null )
			return;

		foreach ( KeyValuePair<int, Player> each in ObjectManager.Instance._PlayerList )
		{
			if ( each.Value != null )
			{
				each.Value.Arrange();
				each.Value.SetDamageImmunity( true );
			}
		}
		
		ClearQualification( 1 );

		StartCoroutine( StageCompleteProccess() );
	}

	protected virtual void StageFail()
	{
		if ( this == null )
			return;

		// Fail is set at once and guarded against repeats; the complete qualification is then
		// destroyed.
		if ( _StageState == StageState.Fail )
			return;

		_StageState = StageState.Fail;

		StageEventActionExecute( StageEventState.StageFail );
		ClearQualification( 0 );
	}

	/// <summary>
	/// Does not act directly; it queues a command that comes back through OnMessage to
	/// StageComplete.
	/// </summary>
	protected virtual void SendStageCompleteEvent()
	{
		if ( _StageState == StageState.Complete )
			return;

		StageCommandController.Instance.AddStageCommandWaitLine( this._UID, StageCommandType.StageComplete );
	}

	protected virtual void SendStageFailEvent()
	{
		if ( _StageState == StageState.Fail )
			return;

		StageCommandController.Instance.AddStageCommandWaitLine( this._UID, StageCommandType.StageFail );
	}

	/// <summary>
	/// Sends the close event to every completed zone except exceptZone.
	/// </summary>
	public void DestroyCompleteZoneObjects( ZoneController exceptZone = null )
	{
		for ( int i = 0, count = _ZoneControllers.Count; i < count; i++ )
		{
			if ( exceptZone != null && _ZoneControllers[ i ] == exceptZone )
				continue;

			if ( _ZoneControllers[ i ].IsComplete() )
				_ZoneControllers[ i ].ZoneCloseEvent();
		}
	}

	private void ZoneWakeUp( int wakeUpZoneIndex )
	{
		if ( wakeUpZoneIndex < _ZoneControllers.Count )
			_ZoneControllers[ wakeUpZoneIndex ].WakeUpEvent();
	}

	/// <summary>
	/// Re-fires each block trigger of the current, woken and incomplete zone for every player that
	/// trigger has not yet recorded as passed.
	/// </summary>
	public void CheckPreviosZoneTrigger()
	{
		if ( _curZoneController == null )
			return;

		if ( !_curZoneController.IsComplete() && _curZoneController._IsWakeUp )
		{
			ZoneBlockTrigger[] zbs = _curZoneController.GetComponentsInChildren<ZoneBlockTrigger>( true );
			
			for ( int i = 0; i < zbs.Length; i++ )
			{
				Dictionary<int, Player>.Enumerator playerEnumerator = ObjectManager.Instance._PlayerList.GetEnumerator();
				while ( playerEnumerator.MoveNext() )
				{
					if ( !zbs[ i ].IsPassedPlayer( playerEnumerator.Current.Key ) )
						zbs[ i ].EnterTrigger( playerEnumerator.Current.Value );
				}
			}
		}
	}

	/// <summary>
	/// Always returns false, including for commands it handled.
	/// </summary>
	public bool OnMessage( object sender, BaseEvent evt )
	{
		switch ( evt._commonEventType )
		{
			case CommonEventType.StageCommand:
				StageCommandEvent scEvent = evt as StageCommandEvent;
				if ( scEvent != null && scEvent._ToUID == _UID )
				{
					switch ( scEvent._StageCommandType )
					{
						case StageCommandType.StageComplete:
							StageComplete();
							break;

						case StageCommandType.StageFail:
							StageFail();
							break;
					}
				}
				break;
		}

		return false;
	}

	protected virtual IEnumerator StageCompleteProccess()
	{
		// The state is set a frame late. A fail arriving in that gap takes precedence.
		yield return new WaitForEndOfFrame();

		if ( _StageState == StageState.Complete || _StageState == StageState.Fail )
			yield break;

		_StageState = StageState.Complete;

		StageEventActionExecute( StageEventState.StageClear );
	}
}
