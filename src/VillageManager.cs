/*
 * Holds the village scene's shared state as a singleton. InitVillage picks a controller for the
 * scene type, and the controller's Init rebuilds the mode state machine and sets the hero spawn
 * position. Update and LateUpdate advance the state machine each frame unless the asset system
 * reports it is locked, then forward to the controller, while ChangeVillageMode switches modes by
 * key and remembers the previous one. The nested controllers track on-screen nickname UI per
 * player, and the own-village controller also turns taps on other players into a user menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class VillageManager : SingletonGameObjectBase<VillageManager> 
{
	public enum VillageSceneType
	{
		None,
		MyVillage,
		Square,
	}

	private enum InitProcessType
	{
		None,
		Start,
		End,
	}

	public SceneMainBase	_SceneMain;

	public VillageControllerBase _VillageController { get; protected set; }
	public Constants.VillageModeState _currentVillageMode { get; protected set; }
	public Constants.VillageModeState _prevVillageMode { get; protected set; }
	public ObjectBase _InterectionObject { get; protected set; }
	public Vector3 _HeroSpawnPosition { get; protected set; }
	
	
	/// <summary>
	/// The controller's InitSceneState replaces this instance, so ChangeVillageMode only finds the
	/// six registered modes after InitVillage has run.
	/// </summary>
	protected StateMachine<Constants.VillageModeState, UnityEngine.Object> _stateMachine = new StateMachine<Constants.VillageModeState, UnityEngine.Object>();

	#region Class Implement
    protected override void _Awake()
    {
    }	

	public void InitVillage(VillageSceneType sceneType)
	{
		// VillageSceneType.None matches no case, so the current controller is left as it was (null
		// before any other call) and only that controller, if any, is initialized again.
		switch(sceneType)
		{
			case VillageSceneType.MyVillage:
				_VillageController = new MyVillageController();
				break;
			case VillageSceneType.Square:
				_VillageController = new SquareController();
				break;
		}

		if ( _VillageController != null )
			_VillageController.Init();
	}

	public void CreateHeroActor()
	{
		CharacterManager.Instance.CreateHeroActor( CharacterManager.Instance._heroPos );
	}

	bool _IsVisible = true;	
	public void SetVisibleVillageObjectMesh ( bool isVisible )
	{	
		// The object meshes are set on every call, while the scene children below are toggled only
		// when the value differs from the last one, starting from visible.
		ObjectManager.Instance.SetVisibleObjectMeshAll( isVisible );

		if ( _IsVisible == isVisible )
			return;
		
		_IsVisible = isVisible;

		// Only direct children of the scene root are switched, which hides or shows their whole
		// subtrees.
		for ( int i=0; i<_SceneMain.transform.childCount; ++i )
		{
			_SceneMain.transform.GetChild(i).gameObject.SetActive(isVisible);
		}		
	}

	public void SetVisibleTransparentObject( bool isVisible )
	{
		Transform transTransparent = _SceneMain.transform.FindChild("TransParentObejcts");
		if ( transTransparent != null )
			transTransparent.gameObject.SetActive( isVisible );
	}

	public Transform GetFindStatue( string name )
	{
		// Looks only at the direct children of the fixed path village/village_gd_07 and returns
		// null if either level or a matching name is missing; the first child with that name wins.
		Transform trans = _SceneMain.transform.FindChild( "village" );
		
		if ( trans == null )
			return null;

		Transform trans2 = trans.transform.FindChild( "village_gd_07" );
		
		if ( trans2 == null )
			return null;

		for ( int i=0; i<trans2.childCount; ++i )
		{
			Transform child = trans2.GetChild(i);
			if ( child.name == name )
				return child;
		}

		return null;
	}

	public void SetSceneMain( SceneMainBase sceneMain )
	{
		_SceneMain = sceneMain;
	}
	
	public void SetInterectionObject( ObjectBase obj )
	{
		_InterectionObject = obj;
	}

	#region Game Event
	void Update()
	{
		// While the asset system is locked the mode states are not updated, but the controller
		// still is.
		if ( !OBTARIX.Assets.Instance.IsLocked() )
			_stateMachine.Update();

		if ( _VillageController != null )
			_VillageController.Update();
	}

	void LateUpdate()
	{
		if ( !OBTARIX.Assets.Instance.IsLocked() )
			_stateMachine.LateUpdate();

		if ( _VillageController != null )
			_VillageController.LateUpdate();
	}
	
	#endregion

	#endregion	


	#region Public Method	
	public void ChangeVillageMode( Constants.VillageModeState newMode )
	{
		// Asking for the current mode again does nothing, so _prevVillageMode keeps the last
		// different mode.
		if ( newMode == _currentVillageMode )
			return;

		_prevVillageMode = _currentVillageMode;
		_currentVillageMode = newMode;
		_stateMachine.ChangeState(newMode);
	}	
	#endregion	

	public void LoadingComplete()
	{
		if ( _VillageController != null )
			_VillageController.LoadingComplete();
	}

	#region Private Method
	#endregion
	public void SetPotalPosition()
	{
		StartCoroutine( SetPortalPositionProcess() );
	}

	public IEnumerator SetPortalPositionProcess()
	{
		BuildingBase building = null;
		while ( true )
		{	
			// Waits one frame per pass until the building with that id exists and the hero has a
			// root object, then places the hero once and ends.
			yield return 0;
			
			
			building = ObjectManager.Instance.FindBuilding(200100001);
			if ( building != null && CharacterManager.Instance._Hero._ActorRoot != null && building != null )
			{
				Player player = CharacterManager.Instance._Hero._ActorRoot;			
				Vector3 direction = CameraManager.Instance._mainCamera.transform.position - player.transform.position;
				// The direction points from the player toward the camera, with y set to the
				// player's height before normalizing. The hero is then placed 0.03 units from the
				// building, against that direction, and shifted 0.03 along -x.
				direction.y = player.transform.position.y;
				direction.Normalize();
				Vector3 position = building.transform.position - direction*0.03f;
				position.x -= 0.03f;
				player.SetTransform( position, direction );				
				break;
			}
		}
	}
	#region Class
	public class VillageControllerBase
	{
		public void Init()
		{
			// Order matters: the subclass sets up its state machine before the spawn position.
			InitSceneState();
			SetHeroSpawnPosition();
		}

		protected virtual void InitSceneState(){}
		protected virtual void SetHeroSpawnPosition(){}

		public virtual void Update(){}		
		public virtual void LateUpdate()		{		}
		public virtual void SpawnBuildings()	{		}
		public virtual void LoadingComplete()	{		}
	}
	
	public class MyVillageController : VillageControllerBase
	{
		/// <summary>
		/// Maps a nickname to every name label and chat bubble shown for that player.
		/// </summary>
		Dictionary<string, List<UISquarePlayerNameBase>> _uiNickList;

		public MyVillageController()
		{
			_uiNickList = new Dictionary<string, List<UISquarePlayerNameBase>>();
		}

		protected override void InitSceneState()
		{			
			// A fresh state machine replaces any previous one, so states from an earlier village
			// are dropped before the six modes are registered.
			VillageManager.Instance._stateMachine = new StateMachine<Constants.VillageModeState, UnityEngine.Object>();
			
			NoneVillageMode	noneMode = new NoneVillageMode();
			VillageManager.Instance._stateMachine.AddState( Constants.VillageModeState.None, noneMode );

			ActiveVillageMode activeMode = new ActiveVillageMode();
			VillageManager.Instance._stateMachine.AddState( Constants.VillageModeState.Active, activeMode );	

			InterectionObjectVillageMode interectionMode = new InterectionObjectVillageMode();
			VillageManager.Instance._stateMachine.AddState( Constants.VillageModeState.BuildingEntrance, interectionMode );
			
			InterectionStatueVillageMode interectionStatueMode = new InterectionStatueVillageMode();
			VillageManager.Instance._stateMachine.AddState( Constants.VillageModeState.StatueInterection, interectionStatueMode );
			
			FullScreenUIMode fullUIMode = new FullScreenUIMode();
			VillageManager.Instance._stateMachine.AddState( Constants.VillageModeState.FullScreenUI, fullUIMode );
			
			QuickMoveMode quickMoveMode = new QuickMoveMode();
			VillageManager.Instance._stateMachine.AddState( Constants.VillageModeState.QuickMove, quickMoveMode );
		}

		public override void SpawnBuildings()
		{
			ObjectManager.Instance.SpawnBuildings(874);			
		}

		protected override void SetHeroSpawnPosition()
		{	
			// A non-zero position already set elsewhere is kept; only a zero vector falls through
			// to the default.
			if ( CharacterManager.Instance._heroPos.sqrMagnitude > 0.0f )
				return;

			// 내 집 전용 좌표 확인하여 설정
			Vector3 heroPos = new Vector3( 0.01207659f, -0.031663f, 0.2308766f );
			
			// The saved position is used only when all three axes are stored; a partial save keeps
			// the default.
			if ( PlayerPrefs.HasKey("MyPosX") && PlayerPrefs.HasKey("MyPosY") && PlayerPrefs.HasKey("MyPosZ") )
			{			
				heroPos.x = PlayerPrefs.GetFloat("MyPosX");
				heroPos.y = PlayerPrefs.GetFloat("MyPosY");
				heroPos.z = PlayerPrefs.GetFloat("MyPosZ");
			}

			CharacterManager.Instance._heroPos = heroPos;
		}

		public override void LoadingComplete()
		{			
			// 마을 채널에 참여하였다고 서버에 메세지 송신
			ChannelActManager.Instance.Enter();
			ChannelActManager.Instance.SetSimpleRender( GameInfo.Instance._userInfo._UserSimplify == 1 );	// 내 집 입장시 간소화 적용
			ChannelActManager.Instance.SetRenderQualityLevel( GameInfo.Instance._userInfo._OtherDetail );	// 내 집 입장시 간소화 적용			
		}

		public void VisibleNick( bool isVisible )
		{
			Dictionary<string, List<UISquarePlayerNameBase>>.Enumerator etr = _uiNickList.GetEnumerator();
			
			while( etr.MoveNext() )
			{
				if ( etr.Current.Value != null )
				{
					List<UISquarePlayerNameBase> list = etr.Current.Value;
					for (int i = 0; i < list.Count; i++)
					{
						list[i].gameObject.SetActive(isVisible);
					}

				}
			}
		}

		public void AddNick( string nick, UISquarePlayerNameBase obj )
		{
			List<UISquarePlayerNameBase> list = null;
			if ( _uiNickList.ContainsKey(nick) )
			{
				list = _uiNickList[nick];

				// A new chat bubble drops any bubbles already listed for that nick, so each nick
				// keeps at most one bubble while other labels accumulate.
				if ( obj is UIPlayerChatBubble ) 
				{
					list.RemoveAll ( x => (x is UIPlayerChatBubble) );
				}

				list.Add(obj);
				_uiNickList[nick] = list;
			}
			else
			{
				list = new List<UISquarePlayerNameBase>();
				list.Add(obj);
				_uiNickList.Add(nick, list);
			}
		}

		public void DestroyNick( string nick )
		{
			List<UISquarePlayerNameBase> list = null;
			string key = null;
			Dictionary<string, List<UISquarePlayerNameBase>>.Enumerator etr = _uiNickList.GetEnumerator();
			
			while( etr.MoveNext() )
			{
				// This is an ordinal key comparison, the same as a dictionary lookup. The key is
				// removed before the objects are destroyed, so the map no longer holds them.
				if ( etr.Current.Key.Equals(nick) )
				{
					key = etr.Current.Key;
					list = etr.Current.Value;
					break;
				}
			}			
			
			if ( !string.IsNullOrEmpty(key) )
			{
				_uiNickList.Remove(key);
			}

			if ( list != null && list.Count > 0 )
			{
				for (int i = 0; i < list.Count; i++)
				{
					list[i].SelfDestroy();
				}
			}
		}

		public override void Update()
		{
			// Taps are ignored while a back-step UI is shown, while entering a building, or while
			// the user menu is already open.
			if ( UIControlManager.Instance.IsShowBackStepUI() )
				return;

			if ( VillageManager.Instance._currentVillageMode == Constants.VillageModeState.BuildingEntrance )
				return;

			if ( UIControlManager.Instance.IsExistUIContainer( UISquareSelectUserMenu.GetDefaultName() ) )
				return;
			
			foreach( TouchInfo touch in TouchManager.Instance._touches )
			{
				// Tap
				switch( touch._touchState )
				{
					case TouchInfoPhase.Tap:
					{
						// 카메라에서 각 오브젝트로 Ray 
						Ray ray = CameraManager.Instance._mainCamera._camera.ScreenPointToRay( touch._currentPosition );
						RaycastHit hit;			
						
						// Casts 100 units against the Puppet layer only, so taps on anything else
						// do nothing.
						if ( Physics.Raycast( ray, out hit, 100f, 1 << LayerMask.NameToLayer("Puppet") ) )
						{
							// The touch point is converted with the UI camera so the menu is
							// placed at the tapped spot in UI space.
							Vector3 touchSreenPos = CameraManager.Instance._uiCamera._camera.ScreenToWorldPoint( touch._currentPosition );
							
							// 충돌된 클라이언트 액터 캐릭터를 찾음
							Player actorRoot = hit.collider.gameObject.GetComponent<Player>();
							
							if ( actorRoot != null )
							{
								Puppet enemy = ChannelActManager.Instance.GetPuppet(actorRoot);
								// Npc 는 사망처리가 되어있기 때문에 확인하여 이벤트를 일으키지 않는다.
								// 몬스터 확인도 동일하게 사망처리 확인
								
								if ( enemy != null && enemy._UserSeq != 0 )
								{
                                    // The menu opens only when both the user index and the
                                    // character sequence are non-zero; the other player and the
                                    // search info are stored before the menu is created.
                                    if (enemy._Info._Sequence != 0)
									{
                                        OtherPlayerManager.Instance.SetOtherPlayer(enemy._ActorRoot);
                                        OtherPlayerManager.Instance.SetSearchNickInfo(new OtherPlayerManager.SearchNickInfo(enemy._UserSeq, enemy._Info._Sequence, enemy._Info._CharacterClassCode, enemy._Info._Name));
                                        UISquareSelectUserMenu.Create(touchSreenPos, enemy._UserSeq, enemy._Info);
									}
								}
							}
						}
					}
					break;
				}
			}
		}
	}


	public class SquareController : VillageControllerBase
	{
		/// <summary>
		/// Unlike the own-village controller, this one holds a single UI object per nickname.
		/// </summary>
		Dictionary<string, UISquarePlayerNameBase> _uiNickList;

		public SquareController()
		{
			_uiNickList = new Dictionary<string, UISquarePlayerNameBase>();	
		}

		protected override void InitSceneState()
		{			
			VillageManager.Instance._stateMachine = new StateMachine<Constants.VillageModeState, UnityEngine.Object>();
			
			NoneVillageMode	noneMode = new NoneVillageMode();
			VillageManager.Instance._stateMachine.AddState( Constants.VillageModeState.None, noneMode );

			ActiveVillageMode activeMode = new ActiveVillageMode();
			VillageManager.Instance._stateMachine.AddState( Constants.VillageModeState.Active, activeMode );	

			InterectionObjectVillageMode interectionMode = new InterectionObjectVillageMode();
			VillageManager.Instance._stateMachine.AddState( Constants.VillageModeState.BuildingEntrance, interectionMode );
			
			InterectionStatueVillageMode interectionStatueMode = new InterectionStatueVillageMode();
			VillageManager.Instance._stateMachine.AddState( Constants.VillageModeState.StatueInterection, interectionStatueMode );
			
			FullScreenUIMode fullUIMode = new FullScreenUIMode();
			VillageManager.Instance._stateMachine.AddState( Constants.VillageModeState.FullScreenUI, fullUIMode );
			
			QuickMoveMode quickMoveMode = new QuickMoveMode();
			VillageManager.Instance._stateMachine.AddState( Constants.VillageModeState.QuickMove, quickMoveMode );			
		}

		public override void SpawnBuildings()
		{
			ObjectManager.Instance.SpawnBuildings(875);
		}

		protected override void SetHeroSpawnPosition()
		{
			// The square always spawns the hero at this fixed point, overwriting any existing hero
			// position.
			CharacterManager.Instance._heroPos = new Vector3(-0.003504263f, 0.02716699f, 0.1554672f);
		}

		public override void LoadingComplete()
		{			
			// 마을 채널에 참여하였다고 서버에 메세지 송신
			ChannelActManager.Instance.Enter();
			ChannelActManager.Instance.SetSimpleRender( GameInfo.Instance._userInfo._UserSimplify == 1 );
			ChannelActManager.Instance.SetRenderQualityLevel( GameInfo.Instance._userInfo._OtherDetail );
		}

		public void VisibleNick( bool isVisible )
		{
			Dictionary<string, UISquarePlayerNameBase>.Enumerator etr = _uiNickList.GetEnumerator();

			while( etr.MoveNext() )
			{
				if ( etr.Current.Value != null )
				{
					etr.Current.Value.gameObject.SetActive(isVisible);
				}
			}
		}

		public void AddNick( string nick, UISquarePlayerNameBase obj )
		{
			// Dictionary.Add throws when the nickname is already present, so DestroyNick has to
			// run before the same nick is added again.
			_uiNickList.Add( nick, obj );
		}

		public void DestroyNick( string nick )
		{
			UISquarePlayerNameBase obj = null;
			string key = null;
			Dictionary<string, UISquarePlayerNameBase>.Enumerator etr = _uiNickList.GetEnumerator();
			
			while( etr.MoveNext() )
			{
				// Null or empty keys are skipped, so an empty nick never matches.
				if ( !string.IsNullOrEmpty(etr.Current.Key) )
				{
					if ( etr.Current.Key.Equals(nick) )
					{
						key = etr.Current.Key;
						obj = etr.Current.Value;
						break;
					}
				}
			}			
			
			if ( !string.IsNullOrEmpty(key) )
			{
				_uiNickList.Remove(key);
			}

			if ( null != obj )
				obj.SelfDestroy();			
		}     



		/// <summary>
		/// The square does no per-frame tap handling.
		/// </summary>
		public override void Update()
		{
			
		}
	}

	#endregion
}
