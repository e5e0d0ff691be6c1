/*
 * Keeps the game's UI containers in a name-keyed registry under this object and drives them every
 * frame. Update calls HandleUpdate on each registered container and UpdateSort on each sort
 * controller. Containers enter through AddUIContainer or are found lazily as children by
 * GetUIContainerBase, and leave through DestroyUIContainer, which also prunes the back-step stack
 * and the open-order list and unloads asset bundles whose counts have run out. A back-step stack
 * hides the previous full-screen container when a new one is pushed and shows it again when one is
 * removed, while the open-order list decides which container receives the back key. Sprite
 * textures load in coroutines whose path keys are reference-counted, and Cleans resets everything
 * except containers on a keep list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIControlManager : SingletonGameObjectBase<UIControlManager>
{
	/// <summary>
	/// Holds the last value passed to VisibleHud and starts as true in _Awake.
	/// </summary>
	public bool _IsVisibleHUD { get; protected set; }
	public Camera _uiCamera;
	public UIManager _uiManager;
	/// <summary>
	/// Holds the names of containers treated as HUD: VisibleHud toggles each one that exists and
	/// DestroyHud destroys it. It is built in Initialize and extended or trimmed with AddVisibleHud
	/// and RemoveVisibleHud.
	/// </summary>
	private List<string> _uiHudList;
	/// <summary>
	/// Main registry keyed by container name. Entries whose Unity object has been destroyed compare
	/// equal to null and are dropped lazily by IsExistUIContainer.
	/// </summary>
	private Dictionary<string, UIContainerBase> _uiContainerList;
	/// <summary>
	/// Subset of containers closed together by CloseAllAutoClosingContainer. An entry only counts
	/// while the same name is also live in _uiContainerList.
	/// </summary>
	private Dictionary<string, UIContainerBase> _autoClosingContainerList;
	private List<IUIProperty> _uiPropertyList;
	/// <summary>
	/// Reference count per asset path key. Each tracked sprite load adds one and each
	/// ArrangeUnloadPathKey subtracts one. Keys at zero or below are handed out once by
	/// GetUnloadPathKeyList and then unloaded.
	/// </summary>
	private Dictionary<int, int> _unloadPathKeyDic;
	/// <summary>
	/// Containers in the order they were added or re-pushed. OnInputBackKey scans it from the end,
	/// so the newest container gets the first chance at the back key.
	/// </summary>
	List<UIContainerBase> _orderByOpenContainerList;
	/// <summary>
	/// Back-step stack. Only its last entry is left active, because PushBackStepUI deactivates the
	/// previous top.
	/// </summary>
	List<UIContainerBase> _uiBackStepList;
	/// <summary>
	/// All collections, including the _uiSortControlList property declared further down, are
	/// created here before Initialize runs. Update and the lookup methods depend on them already
	/// existing.
	/// </summary>
	protected override void _Awake()			
	{
		_IsVisibleHUD = true;
		
		_uiContainerList = new Dictionary<string, UIContainerBase>();
		_autoClosingContainerList = new Dictionary<string, UIContainerBase>();
		_uiPropertyList = new List<IUIProperty>();
		_unloadPathKeyDic = new Dictionary<int, int>();
		_orderByOpenContainerList = new List<UIContainerBase>();
		_uiBackStepList = new List<UIContainerBase>();
		_uiSortControlList = new Dictionary<UISortType, UISortController>();
		
		Initialize();
	}

	
	private void Initialize()
	{
		// Looks for an enabled camera named "UICamera". If none is found, one is loaded through
		// ResourceManager and renamed so later name lookups match.
		if(_uiCamera == null)
		{
			for(int i=0; i<Camera.allCameras.Length; i++)
			{
				if(Camera.allCameras[i].name == "UICamera")
				{
					_uiCamera = Camera.allCameras[i];
					break;
				}
			}
			
			if(_uiCamera == null)
			{
				GameObject newCamera = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(350000, null, true) as GameObject;
				
				if(newCamera == null)
				{
					// Returning here skips all remaining setup, including the UIManager wiring and
					// the HUD and keep lists below.
					return;
				}
				
				newCamera.name = "UICamera";
				
				_uiCamera = newCamera.GetComponent<Camera>();
			}
			
			// The orthographic size is set to half the screen height so one world unit equals one
			// pixel vertically. For example, a 720-pixel-high screen gives a size of 360, and the
			// camera then spans 720 units.
			DontDestroyOnLoad(_uiCamera.gameObject);
			_uiCamera.orthographicSize = ClientInfo.Instance._ScreenHeight * 0.5f;
		}
		
		if(_uiManager == null)
		{
			// A freshly loaded UIManager object is only renamed, not stored. The wiring below
			// reads UIManager.instance instead.
			UIManager ui = GameObject.FindObjectOfType(typeof(UIManager)) as UIManager;
			
			if(ui == null)
			{
				GameObject newUIManager = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(350001, null, true) as GameObject;
				
				if(newUIManager == null)
				{
					return;
				}
				
				newUIManager.name = "UIManager";
			}
			
			if(UIManager.instance != null)
			{
				_uiManager = UIManager.instance;
				_uiManager.uiCameras[0].camera = _uiCamera;
				// The mask is built by OR-ing one bit per named layer. If the three layers were 8,
				// 9 and 10, the mask would be 256 | 512 | 1024 = 1792.
				_uiManager.uiCameras[0].mask = (1 << LayerMask.NameToLayer("UICONCOM")) ;
				_uiManager.uiCameras[0].mask |= (1 << LayerMask.NameToLayer("UISlot")) ;
				_uiManager.uiCameras[0].mask |= (1 << LayerMask.NameToLayer("UICONCOM2")) ;	
				_uiManager.rayCamera = _uiCamera;
				// A higher depth makes Unity render this camera after cameras with a lower depth,
				// so the UI draws over the scene.
				_uiManager.uiCameras[0].camera.depth = 3;
				
				//모든 씬에 포함되는 이펙트들 처리
				DontDestroyOnLoad(SpriteAnimationPump.Instance.gameObject);
				DontDestroyOnLoad(_uiManager.gameObject);	
			}
		}
		
		// The list is filled only while it is still null, so names already in it are not added a
		// second time here.
		if(_uiHudList == null)
		{
			_uiHudList = new List<string>();
			_uiHudList.Add(UIProperty.GetDefaultName());
			_uiHudList.Add(UIInterectionObject.GetDefaultName());
			_uiHudList.Add(UIPlayerStateBar.GetDefaultName());
			_uiHudList.Add(UISkillBar.GetDefaultName());
			_uiHudList.Add(UIVillageMenu.GetDefaultName());
			_uiHudList.Add(UIChatSmall.GetDefaultName());
			_uiHudList.Add(UIModeInfinityHUD.GetDefaultName());
			_uiHudList.Add(UICtnMoveController.GetDefaultName());		
			_uiHudList.Add(UIBtnFieldMission.GetDefaultName());
			_uiHudList.Add(UIBtnPause.GetDefaultName());
			_uiHudList.Add(UIBtnAutoBattle.GetDefaultName());
			_uiHudList.Add(UIClearTime.GetDefaultName());
			_uiHudList.Add(UIPotionSlot.GetDefaultName());
			_uiHudList.Add(UIStageAchieve.GetDefaultName());
			_uiHudList.Add(UIStageMissionPopUp.GetDefaultName());
			_uiHudList.Add(UIMainMissionTimer.GetDefaultName());
			_uiHudList.Add(UIModeBossRelayHUD.GetDefaultName());
			_uiHudList.Add(UIModePVPHUD.GetDefaultName());
			_uiHudList.Add(UIBossRaidHud.GetDefaultName());
			_uiHudList.Add(UIBossRaidHp.GetDefaultName());
		}
		
		_dontDestroyCleansUI.Add(UISystemPopUp.GetDefaultName());
	}
	
	/// <summary>
	/// Names of containers that Cleans keeps and re-registers instead of destroying. It is filled
	/// in Initialize.
	/// </summary>
	List<string> _dontDestroyCleansUI = new List<string>();
	
	protected void InitUICamera()
	{
	}	
	
	protected void InitUIManager()
	{
	}
	
	/// <summary>
	/// HandleUpdate runs while the registry is being enumerated. A container must not add or remove
	/// registry entries from inside HandleUpdate, or the enumerator becomes invalid.
	/// </summary>
	void Update ()
	{
		if(_uiContainerList != null)
		{
			Dictionary<string, UIContainerBase>.Enumerator enumerator = _uiContainerList.GetEnumerator();

			while(enumerator.MoveNext())
			{
				if(enumerator.Current.Value != null)
				{
					enumerator.Current.Value.HandleUpdate();
				}
			}
		}

		if(_uiSortControlList != null)
		{
			Dictionary<UISortType, UISortController>.Enumerator enumerator = _uiSortControlList.GetEnumerator();

			while(enumerator.MoveNext())
			{
				if(enumerator.Current.Value != null)
				{
					enumerator.Current.Value.UpdateSort();
				}
			}
		}
	}
	
	/// <summary>
	/// A null argument is ignored. The container is registered under its GameObject name and
	/// appended to the open order, so it becomes the first candidate for the back key.
	/// </summary>
	public void AddUIContainer(UIContainerBase uiContainer)
	{
		if(uiContainer == null)
		{
			return;
		}
		
		// If the name is already registered, the existing container is destroyed and the new one
		// takes its place.
		if(IsExistUIContainer(uiContainer.name))
		{
			DestroyUIContainer(uiContainer.name);
		}
			
		// Parenting under this object is what lets FindUIContainerBase and GetUIContainerRoot find
		// the container later by child name.
		uiContainer.transform.parent = transform;
		
		_uiContainerList.Add(uiContainer.name, uiContainer);
		_orderByOpenContainerList.Add(uiContainer);
	}
	
	/// <summary>
	/// This check has a side effect: a key whose container has been destroyed is removed, and the
	/// method returns false. Null or empty names always return false.
	/// </summary>
	public bool IsExistUIContainer(string containerName)
	{
		if(string.IsNullOrEmpty(containerName))
		{
			return false;
		}
		
		if(_uiContainerList.ContainsKey(containerName))
		{
			if(_uiContainerList[containerName] != null)
			{
				return true;
			}
			else
			{
				_uiContainerList.Remove(containerName);
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// If the name is not registered, the container is searched for among the children. The as T
	/// cast returns null rather than throwing when the found container is of another type.
	/// </summary>
	public T GetUIContainer<T>(string containerName) where T : UIContainerBase
	{
		UIContainerBase uiContainerBase = null;
		if(IsExistUIContainer(containerName) &&	_uiContainerList[containerName] != null)
		{
			uiContainerBase = _uiContainerList[containerName];
			return uiContainerBase != null ? uiContainerBase as T : null;
		}
		
		uiContainerBase = FindUIContainerBase(containerName);
		return uiContainerBase != null ? uiContainerBase as T : null;
	}
	
	public UIContainerBase GetUIContainerBase(string containerName)
	{
		if(IsExistUIContainer(containerName) &&
		  _uiContainerList[containerName] != null)
		{
			return _uiContainerList[containerName];
		}
		
		return FindUIContainerBase(containerName);
	}
	
	/// <summary>
	/// A child found this way is added to the registry under its name but not to
	/// _orderByOpenContainerList. It therefore takes no part in back-key handling until it is
	/// re-pushed.
	/// </summary>
	private UIContainerBase FindUIContainerBase(string containerName)
	{
		Transform findTransform = transform.FindChild(containerName);
		if(findTransform != null)
		{
			UIContainerBase findContainerBase = findTransform.GetComponent<UIContainerBase>();
			if(findContainerBase != null)
			{
				if(!_uiContainerList.ContainsKey(findContainerBase.name))
				{
					_uiContainerList.Add(findContainerBase.name, findContainerBase);
				}
				
				return findContainerBase;
			}
			return null;
		}
		return null;
	}
	
	/// <summary>
	/// This only forgets the entry. The object stays a child, so a later GetUIContainerBase with
	/// the same name finds and registers it again.
	/// </summary>
	public void RemoveUIContainer(string ctnName)
	{
		if(IsExistUIContainer(ctnName))
		{
			_uiContainerList.Remove(ctnName);
		}
	}
	
	/// <summary>
	/// The steps run in a fixed order: back-step removal and re-showing, then the container's own
	/// destroy, then removal from the open order and the registry, then the bundle unload, and
	/// finally the quest notification.
	/// </summary>
	public void DestroyUIContainer(string ctnName, string rename = null)
	{
		if(!IsExistUIContainer(ctnName))
		{
			return;
		}
		
		// RemoveBackStepUI returns true whenever the name was anywhere on the stack. Removing any
		// stacked entry, not only the top one, therefore re-activates the current top.
		if(RemoveBackStepUI(ctnName))
		{
			TryShowLastBackStepUI();
		}
		_uiContainerList[ctnName].DestroyContainer();
		// The container is read from the registry before the Remove on the next line, which would
		// otherwise make the lookup throw.
		_orderByOpenContainerList.Remove(_uiContainerList[ctnName]);
		_uiContainerList.Remove(ctnName);
		UnloadAssets();
		
		DestroyUIContainerEvent uiEvent = new DestroyUIContainerEvent(ctnName);
		SingletonGameObjectBase<QuestManager>.Instance.OnMessage(null, uiEvent);
	}
	
	/// <summary>
	/// A name whose existing entry is still live is ignored, so the first container registered
	/// under that name is kept.
	/// </summary>
	public void AddAutoCloseList(UIContainerBase ctnBase)
	{
		UIContainerBase container = GetAutoCloseContainer(ctnBase.name);
		if(container != null)
		{
			return;
		}
		
		_autoClosingContainerList.Add(ctnBase.name, ctnBase);
	}
	
	/// <summary>
	/// The name must be live in the main registry and present with a non-null value in the
	/// auto-close list. A stale null entry is removed on the way.
	/// </summary>
	public bool IsExistAutoCloseContainer(string ctnName)
	{
		if(!IsExistUIContainer(ctnName))
		{
			return false;
		}
		
		if(!_autoClosingContainerList.ContainsKey(ctnName))
		{
			return false;
		}
		
		if(_autoClosingContainerList[ctnName] != null)
		{
			return true;
		}
		
		_autoClosingContainerList.Remove(ctnName);
		
		return false;
	}
	
	public UIContainerBase GetAutoCloseContainer(string ctnName)
	{
		if(!IsExistAutoCloseContainer(ctnName))
		{
			return null;
		}
		
		return _autoClosingContainerList[ctnName];
	}
	
	private void RemoveAutoCloseContainer(string ctnName)
	{
		UIContainerBase container = GetAutoCloseContainer(ctnName);
		if(container == null)
		{
			return;
		}
		
		_autoClosingContainerList.Remove(ctnName);
	}
	
	/// <summary>
	/// The keys are copied first because CloseAutoClosingContainer removes entries while the loop
	/// runs. Clear then drops any entries that failed the liveness checks.
	/// </summary>
	public void CloseAllAutoClosingContainer()
	{
		var em = new List<string>(_autoClosingContainerList.Keys).GetEnumerator();
		while(em.MoveNext())
		{
			CloseAutoClosingContainer(em.Current);
		}
		
		_autoClosingContainerList.Clear();
	}
	
	/// <summary>
	/// Closes the container and forgets it. RemoveAutoClosingContainer only forgets it and does not
	/// close it.
	/// </summary>
	public void CloseAutoClosingContainer(string ctnName)
	{
		UIContainerBase container = GetAutoCloseContainer(ctnName);
		if(container == null)
		{
			return;
		}
		
		container.Close();
		_autoClosingContainerList.Remove(ctnName);
	}
	
	public void RemoveAutoClosingContainer(string ctnName)
	{
		UIContainerBase container = GetAutoCloseContainer(ctnName);
		if(container == null)
		{
			return;
		}
		
		_autoClosingContainerList.Remove(ctnName);
	}
	
	/// <summary>
	/// The back-step stack is cleared first, so the DestroyUIContainer calls below find nothing on
	/// it and no earlier container is shown again during teardown.
	/// </summary>
	public void Cleans()
	{
		SingletonGameObjectBase<InputController>.Instance.DestroyMoveController();

		_uiBackStepList.Clear();
		_autoClosingContainerList.Clear();
		_uiPropertyList.Clear();
		_orderByOpenContainerList.Clear();
		
		// The loop iterates over a copy because DestroyUIContainer removes entries from
		// _uiContainerList. Containers are matched by their _name field, not by the dictionary
		// key.
		Dictionary<string, UIContainerBase> prevUIContainerList = new Dictionary<string, UIContainerBase>(_uiContainerList);
		IEnumerator<UIContainerBase> em = prevUIContainerList.Values.GetEnumerator();
		List<UIContainerBase> saveArch = new List<UIContainerBase>();
		while(em.MoveNext())
		{
			if(em.Current != null)
			{
				if(_dontDestroyCleansUI.Contains(em.Current._name))
				{
					saveArch.Add(em.Current);
					continue;
				}
				DestroyUIContainer(em.Current._name);
			}	
		}
		
		// Clearing here also drops stale entries that DestroyUIContainer skipped. The unload
		// counts are reset only after every destroy has already called UnloadAssets.
		_uiContainerList.Clear();
		_unloadPathKeyDic.Clear();
		_uiSortControlList.Clear();
		
		for(int i= 0; i < saveArch.Count; i++)
		{
			// Kept containers go back through AddUIContainer, which re-parents them and appends
			// them to the now-empty open order.
			AddUIContainer(saveArch[i]);
		}
	}
	
	/// <summary>
	/// Uses GetUIContainerBase, so an unregistered child with this name is found and opened as
	/// well. Unknown names are ignored.
	/// </summary>
	public void OpenUIContainer(string ctnName)
	{
		UIContainerBase container = GetUIContainerBase(ctnName);
		if(container == null)
		{
			return;
		}
		
		container.Open();
	}
	
	public void CloseUIContainer(string ctnName)
	{
		UIContainerBase container = GetUIContainerBase(ctnName);
		if(container == null)
		{
			return;
		}
		
		container.Close();
	}
	
	public void VisibleUIContainer(string ctnName, bool isVisible)
	{
		UIContainerBase container = GetUIContainerBase(ctnName);
		if(container == null)
		{
			return;
		}
		
		container.IsVisible = isVisible;
	}
	
	/// <summary>
	/// Duplicate names are not added. The change takes effect on the next VisibleHud or DestroyHud
	/// call.
	/// </summary>
	public void AddVisibleHud(string containerName)
	{
		if(!_uiHudList.Contains(containerName))
		{
			_uiHudList.Add(containerName);
		}
	}
	
	public void RemoveVisibleHud(string containerName)
	{
		if(_uiHudList.Contains(containerName))
		{
			_uiHudList.Remove(containerName);
		}
	}
	
	/// <summary>
	/// HUD containers are shown or hidden, and they are refreshed when shown. HP bars are hidden
	/// directly but are only refreshed on show, and only when IsPossibleVisible returns true.
	/// Speech bubbles are hidden here but never shown again.
	/// </summary>
	public void VisibleHud(bool isVisible)
	{
		HideChatting();
		
		for(int i=0; i<_uiHudList.Count; i++)
		{
			if(IsExistUIContainer(_uiHudList[i]))
			{
				UIContainerBase container = GetUIContainerBase(_uiHudList[i]);
				container.IsVisible = isVisible;
				if(isVisible == true)
				{
					container.Refresh();
				}
			}
		}

		Dictionary<string, UIContainerBase>.Enumerator enumerator = _uiContainerList.GetEnumerator();
		while(enumerator.MoveNext())
		{
			if(enumerator.Current.Value is UICtnHpBarBase)
			{
				if(isVisible)
				{
					UICtnHpBarBase hpBarBase = enumerator.Current.Value as UICtnHpBarBase;
					if(hpBarBase.IsPossibleVisible() == true)
						hpBarBase.Refresh();
				}
				else
				{
					enumerator.Current.Value.IsVisible = false;
				}
			}	
			
			if(enumerator.Current.Value is UICtnHpBarDefenseObjectBase)
			{
				if(isVisible)
				{
					UICtnHpBarDefenseObjectBase hpBarDefenseBase =enumerator.Current.Value as UICtnHpBarDefenseObjectBase;
					if(hpBarDefenseBase.IsPossibleVisible() == true)
					{
						hpBarDefenseBase.Refresh();
					}
				}
				else
				{
					enumerator.Current.Value.IsVisible = false;
				}	
			}	
			
			if(enumerator.Current.Value is UISpeechBubble)
			{
				if(!isVisible)
				{
					enumerator.Current.Value.IsVisible = false;
				}
			}
		}
		
		// The hero's enemy tracker and, during auto play, the replay UI follow the same visibility
		// as the HUD.
		if(SingletonGameObjectBase<CharacterManager>.Instance._Hero != null &&
          SingletonGameObjectBase<CharacterManager>.Instance._Hero._enemyTracker != null)
		{
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._enemyTracker.SetVisible(isVisible);
		}
		
		if(SingletonGameObjectBase<StageReplayManager>.Instance.IsAutoPlay == true)
			SingletonGameObjectBase<StageReplayManager>.Instance.SetVisibleAutoPlayingUI(isVisible);
			
		
		_IsVisibleHUD = isVisible;
	}
	
	/// <summary>
	/// Closes or destroys the chat and other-player panels first, then destroys every HUD container
	/// that currently exists.
	/// </summary>
	public void DestroyHud()
	{
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIChatLarge.GetDefaultName()))
			SingletonGameObjectBase<ChatManager>.Instance.DestroyUI();
		
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIOtherPlayerCharactersInfo.GetDefaultName()))
			SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIOtherPlayerCharactersInfo.GetDefaultName()).Close();
			
		for(int i=0; i<_uiHudList.Count; i++)
		{
			if(IsExistUIContainer(_uiHudList[i]))
			{
				DestroyUIContainer(_uiHudList[i]);
			}
		}
	}
	
	/// <summary>
	/// Shrinks a large chat window back to its small size and closes the two character-info panels
	/// if they are open.
	/// </summary>
	public void HideChatting()
	{
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIChatLarge.GetDefaultName()))
			SingletonGameObjectBase<ChatManager>.Instance.ChangeSize(Chat.ChatSize.Small, true);
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIChatCharacterInfo.GetDefaultName()))
			SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIChatCharacterInfo.GetDefaultName()).Close();	
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIOtherPlayerCharactersInfo.GetDefaultName()))
			SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIOtherPlayerCharactersInfo.GetDefaultName()).Close();
	}
	
	/// <summary>
	/// Each property view is registered at most once. RefreshPropertyList and PropertyAnim
	/// broadcast to the views in the order they were registered.
	/// </summary>
	public void AddPropertyList(IUIProperty uiProperty)
	{
		if(!_uiPropertyList.Contains(uiProperty))
		{
			_uiPropertyList.Add(uiProperty);
		}
	}
	
	public void RemovePropertyList(IUIProperty uiProperty)
	{
		if(_uiPropertyList.Contains(uiProperty))
		{
			_uiPropertyList.Remove(uiProperty);
		}
	}
	
	public void RefreshPropertyList()
	{
		for(int i=0; i<_uiPropertyList.Count; i++)
		{
			_uiPropertyList[i].IRefreshProperty();
		}
	}
	
	/// <summary>
	/// The flags are passed unchanged to every registered view, and each view decides which
	/// counters to animate.
	/// </summary>
	public void PropertyAnim(bool playGem, bool playGold, bool playCoin, bool playStamina, bool playPowder, bool playPremiumPowder, bool playAsyncLeagueCoin = false,bool playSyncCoin = false)
	{
		for(int i=0; i<_uiPropertyList.Count; i++)
		{
			_uiPropertyList[i].PlayPropertyAnim(playGem, playGold, playCoin, playStamina, playPowder, playPremiumPowder, playAsyncLeagueCoin, playSyncCoin);
		}
	}
	
	/// <summary>
	/// Unlike OpenUIContainer, this first requires the name to be registered, so unregistered
	/// children are not refreshed.
	/// </summary>
	public void RefreshUIContainer(string ctnName)
	{
		if(!IsExistUIContainer(ctnName))
		{
			return;
		}
		
		UIContainerBase container = GetUIContainerBase(ctnName);
		if(container == null)
		{
			return;
		}
		
		container.Refresh();
	}
	
	/// <summary>
	/// Scans Camera.allCameras and returns the first enabled camera named "Main Camera".
	/// </summary>
	public static Camera FindCamera()
	{
		Camera c = new Camera();
		for(int i=0; i<Camera.allCameras.Length; i++)
		{
			if(Camera.allCameras[i].name == "Main Camera")
			{
				c = Camera.allCameras[i];
				break;	
			}
		}
		
		return c;
	}
	
	/// <summary>
	/// Projects a world position to screen pixels through Camera.main, then back into UI space
	/// through the UI camera. When the UI camera sits at a smaller z than the result, the z value
	/// is replaced by the depth of the given UI layer.
	/// </summary>
	public static Vector3 PositionToUICoordinate(Vector3 position, UIConstants.UILayer uiLayer)
	{
		Vector3 worldScreenPoint = Camera.main.WorldToScreenPoint(position);
		worldScreenPoint = SingletonGameObjectBase<UIControlManager>.Instance._uiCamera.ScreenToWorldPoint(worldScreenPoint);

		if(SingletonGameObjectBase<UIControlManager>.Instance._uiCamera.transform.position.z < worldScreenPoint.z)
			worldScreenPoint.z = UIContainerBase.GetUILayerPostion(uiLayer);
		
		return worldScreenPoint;
	}	
	
	public static Vector3 ScreenPointToUICoordinate(float x, float y, float z)
	{
		return ScreenPointToUICoordinate(new Vector3(x, y, z));
	}
	
	/// <summary>
	/// Moves the origin from the top-left corner to the screen centre and flips the y axis. On a
	/// 1280x720 screen, (0,0) becomes (-640,360) and (640,360) becomes (0,0).
	/// </summary>
	public static Vector3 ScreenPointToUICoordinate(Vector3 screenPoint)
	{
		return new Vector3(ClientInfo.Instance._ScreenWidth*-0.5f + screenPoint.x,
						   ClientInfo.Instance._ScreenHeight*0.5f - screenPoint.y,
						   screenPoint.z);
	}
	
	/// <summary>
	/// With two or more names, their bits are OR-ed into the existing mask and nothing is cleared.
	/// With exactly one name, the mask is replaced by that layer alone. An empty list leaves the
	/// mask unchanged.
	/// </summary>
	public void SetCullingMask(List<string> layerList)
	{
		if(1 < layerList.Count)
		{
			for(int i=0; i<layerList.Count; i++)
			{
				_uiCamera.cullingMask |= (1 << LayerMask.NameToLayer(layerList[i]));
			}
		}
		else if(layerList.Count == 1)
		{
			_uiCamera.cullingMask = 1 << LayerMask.NameToLayer(layerList[0]);
		}
	}
	
	public bool IsShowBackStepUI()
	{
		return 0 < _uiBackStepList.Count;	
	}
	
	/// <summary>
	/// Closes every stacked container and empties the stack. It does not call
	/// TryShowLastBackStepUI, so the village mode is not switched here.
	/// </summary>
	public void AllCloseBackstepUI()
	{
		for(int i =0; i < _uiBackStepList.Count; i++)
		{
			_uiBackStepList[i].Close();	
		}
		_uiBackStepList.Clear();
	}
	
	public bool IsExistBackStepUI(string uiContainerName)
	{
		UIContainerBase container = GetUIContainerBase(uiContainerName);
		if(container != null)
		{
			return _uiBackStepList.Contains(container);
		}
		return false;
	}
	
	public UIContainerBase RePushBackStepUI(string uiContainerName)
	{
		UIContainerBase container = GetUIContainerBase(uiContainerName);
		if(container != null)
		{
			return RePushBackStepUI(container);	
		}
		return null;
	}
	
	/// <summary>
	/// The container is taken off the stack first so that PushBackStepUI hides the previous top and
	/// not the container itself. It is also moved to the end of the open order and activated again.
	/// </summary>
	public UIContainerBase RePushBackStepUI(UIContainerBase uiContainerBase)
	{
		if(_uiBackStepList.Contains(uiContainerBase))
		{
			_uiBackStepList.Remove(uiContainerBase);	
		}
		
		_orderByOpenContainerList.Remove(uiContainerBase);
		_orderByOpenContainerList.Add(uiContainerBase);
		
		PushBackStepUI(uiContainerBase);
		uiContainerBase.gameObject.SetActive(true);
		
		return uiContainerBase;
	}
	
	/// <summary>
	/// The new entry is not activated here; callers handle that. On an empty stack, the
	/// building-entrance popup is closed instead. In the village scene, the full-screen mode is set
	/// and the village meshes are hidden.
	/// </summary>
	public void PushBackStepUI(UIContainerBase uiContainerBase)
	{
		if(0 < _uiBackStepList.Count)
		{
			UIContainerBase lastContainer = _uiBackStepList[_uiBackStepList.Count-1];
			lastContainer.gameObject.SetActive(false);
			lastContainer.ActiveLastBackStepUI(false);
		}
		else
		{
			if(IsExistUIContainer(UIBuildingEntrance.GetDefaultName()))
				GetUIContainerBase(UIBuildingEntrance.GetDefaultName()).Close();
		}

		switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
		case SceneType.MyVillage:
			SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.FullScreenUI);
			SingletonGameObjectBase<VillageManager>.Instance.SetVisibleVillageObjectMesh(false);
			break;
		}
		
		_uiBackStepList.Add(uiContainerBase);
	}
	
	/// <summary>
	/// This mirrors PushBackStepUI: the top entry is activated again, or, when the stack is empty,
	/// the village returns to its active mode with its meshes visible.
	/// </summary>
	public void TryShowLastBackStepUI()
	{
		if(_uiBackStepList.Count > 0)
		{
			UIContainerBase lastContainer = _uiBackStepList[_uiBackStepList.Count-1];
			lastContainer.gameObject.SetActive(true);
			lastContainer.ActiveLastBackStepUI(true);
		}
		else
		{
			switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
			{
			case SceneType.MyVillage:
				SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.Active);
				SingletonGameObjectBase<VillageManager>.Instance.SetVisibleVillageObjectMesh(true);
				break;
			}
		}
	}
	
	/// <summary>
	/// When several stacked entries share the name, the loop keeps the last match.
	/// </summary>
	public bool RemoveBackStepUI(string uiContainerName)
	{
		UIContainerBase container = null;
		for(int i=0; i<_uiBackStepList.Count; i++)
		{
			if(_uiBackStepList[i]._name == uiContainerName)
			{
				container = _uiBackStepList[i];
			}
		}
		
		if(container != null)
		{
			return RemoveBackStepUI(container);
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns true whenever the container was on the stack, whether or not it was the top entry.
	/// An empty stack returns false.
	/// </summary>
	public bool RemoveBackStepUI(UIContainerBase uiContainerBase)
	{
		bool result = false;
		if(_uiBackStepList.Count == 0)
		{
			return result;
		}
		
		if(_uiBackStepList.Contains(uiContainerBase))
		{
			if(_uiBackStepList[_uiBackStepList.Count-1] == uiContainerBase)
			{
				result = true;
			}
			else
			{
				result = true;	
			}
			_uiBackStepList.Remove(uiContainerBase);		
		}  
		
		return result;
	}
	
	/// <summary>
	/// For example, two loads of key 5 make its count 2. Two ArrangeUnloadPathKey calls bring it to
	/// 0, and the next GetUnloadPathKeyList returns [5] and deletes the key.
	/// </summary>
	public void AddOrUpdateUnloadPathKey(int pathKey)
	{
		if(_unloadPathKeyDic.ContainsKey(pathKey))
		{
			_unloadPathKeyDic[pathKey] += 1;
			return;
		}
		_unloadPathKeyDic.Add(pathKey, 1);
	}
	
	/// <summary>
	/// Unknown keys are not decremented. A load coroutine that is still running is stopped, so it
	/// never applies its texture.
	/// </summary>
	public void ArrangeUnloadPathKey(ChangeSpriteAction changeSpriteAction)
	{
		if(_unloadPathKeyDic.ContainsKey(changeSpriteAction._UnloadPathKey))
		{
			_unloadPathKeyDic[changeSpriteAction._UnloadPathKey] -= 1;
		}
		
		if(changeSpriteAction._Coroutine != null)
		{
			StopCoroutine(changeSpriteAction._Coroutine);
		}
	}
	
	public void ArrangeUnloadPathKey(Dictionary<SimpleSprite,ChangeSpriteAction> unloadPathKeyDic)
	{
		if(unloadPathKeyDic != null && 
		   unloadPathKeyDic.Count > 0)
		{		
			Dictionary<SimpleSprite,ChangeSpriteAction>.Enumerator enumerator = unloadPathKeyDic.GetEnumerator();
			while(enumerator.MoveNext())
			{
				ArrangeUnloadPathKey(enumerator.Current.Value);
			}
			
		}
	}
	
	/// <summary>
	/// Matching keys are removed in a second pass because the dictionary cannot be changed while it
	/// is enumerated. Each call therefore hands out a key only once.
	/// </summary>
	public List<int> GetUnloadPathKeyList()
	{
		List<int> unloadPathKeyList = new List<int>();
		
		Dictionary<int, int>.Enumerator enumerator = _unloadPathKeyDic.GetEnumerator();
		
		while(enumerator.MoveNext())
		{
			if(enumerator.Current.Value <= 0)
			{
				unloadPathKeyList.Add(enumerator.Current.Key);
			}
		}
		
		if(unloadPathKeyList.Count > 0)
		{
			for(int i=0; i<unloadPathKeyList.Count; i++)
			{
				_unloadPathKeyDic.Remove(unloadPathKeyList[i]);
			}
		}
		return unloadPathKeyList;	
	}
	
	/// <summary>
	/// Starts the load on this manager. ArrangeUnloadPathKey can stop a coroutine that is stored in
	/// ChangeSpriteAction._Coroutine.
	/// </summary>
	public Coroutine ChangeSimpleSprite(SimpleSprite simpleSprite, int pathKey, int width, int height, bool isSelfDestroy = false, System.Action<bool> afterEvent = null, bool isTweenAlpha = false)
	{
		return StartCoroutine(ChangeSpriteTextureProccess(simpleSprite, pathKey, width, height, isSelfDestroy ,afterEvent, isTweenAlpha));
	}
	
	/// <summary>
	/// A null sprite or a negative key ends the process at once. A sprite with no texture is first
	/// set up at zero size. The coroutine then polls every frame until the bundle has loaded and
	/// finally applies the texture.
	/// </summary>
	IEnumerator ChangeSpriteTextureProccess(SimpleSprite simpleSprite, int pathKey, int width, int height, bool isSelfDestroy, System.Action<bool> afterEvent = null, bool isTweenAlpha = false)
	{
		if(simpleSprite == null ||
		   pathKey < 0)
		{
			yield break;
		}
		
		if(simpleSprite.renderer.material.mainTexture == null)
		{
			simpleSprite.Setup(0,0,new Vector2(0f,0f),new Vector2(0f,0f));
		}
		
		// Only asset-bundle paths are counted, and only when isSelfDestroy is false.
		// Self-destroying sprites are never tracked for UnloadAssets.
		if(SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle(pathKey) &&
			!isSelfDestroy)
		{			
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddUIAsset(pathKey);
			SingletonGameObjectBase<UIControlManager>.Instance.AddOrUpdateUnloadPathKey(pathKey);
				
		}
			
		SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadUIAssetBundle(pathKey, null);
			
		if(isTweenAlpha)
		{
			// When fading is requested, a visible sprite is set to alpha 0 and one frame passes
			// before polling starts.
			if(simpleSprite.Color.a > 0f)
			{
				simpleSprite.SetColor(new Color(1f, 1f, 1f, 0f));
				yield return 0;
			}
		}
		
		while(!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.IsLoadedCompleteAssetBundle(pathKey))
		{		
			yield return 0;
		}

		UIContainerRoot.SetSpriteTexture(simpleSprite, pathKey, width, height, afterEvent);
	}
	
	public void ResourceLoadAndAction(int pathKey, System.Action efterAction)
	{
		
	}
	
	/// <summary>
	/// Follows the same path as the sprite coroutine: count the key, start the bundle load and wait
	/// each frame, then load the resource through ResourceManager.
	/// </summary>
	IEnumerator ResourceLoadProccess<T>(int pathKey) where T : class
	{
		if(SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle(pathKey))
		{
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddUIAsset(pathKey);
			SingletonGameObjectBase<UIControlManager>.Instance.AddOrUpdateUnloadPathKey(pathKey);
			
			SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadUIAssetBundle(pathKey, null);
			
			while(!SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.IsLoadedCompleteAssetBundle(pathKey))
			{		
				yield return 0;
			}
		}
		
		T resource = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, null, true) as T;
	}
	
	public Coroutine CreateChild(Transform parentTransform, int pathKey, string childName, Vector3 position)
	{
		return StartCoroutine(CreateChildProccess());
	}
	
	IEnumerator CreateChildProccess()
	{
		yield return 0;	
	}
	
	/*--------------------UIPermissionUpdate---------------*/
	public bool OnInputBackKey()
	{
		if(UILoadingIndicator._instance != null)
			return true;
		
		for(int i=_orderByOpenContainerList.Count-1; 0<=i; i--)
		{
			if(_orderByOpenContainerList[i]._IsActivatedInputBack == true)
			{
				_orderByOpenContainerList[i].OnInputBack();
				return true;
			}
		}
		
		switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
		case SceneType.ModeInfinity:
		case SceneType.ModeBossRelay:
		case SceneType.Field:
			if(SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == true &&
               SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBtnPause.GetDefaultName()))
			{
				UIBtnPause uiBtnPause = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBtnPause.GetDefaultName()) as UIBtnPause;
				if(uiBtnPause.gameObject.activeInHierarchy == true)
				{
					uiBtnPause.OnClickPause();
					return true;
				}
			}
			break;
			
		case SceneType.AsyncPvp:
			SingletonGameObjectBase<AsyncPvpManager>.Instance.OnAppPause(false);
			return true;
			
		default:
		{}break;
		}
		
		return false;
	}
	/*--------------------UIPermissionUpdate---------------*/
	
	public void OnAppPause(bool pauseStatus)
	{	
		// Pause events are ignored while a loading indicator exists. In the village, only a resume
		// (false) refreshes the VIP container.
		if(UILoadingIndicator._instance != null)
		{
			return;
		}
		
		switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
		case SceneType.Field:
		{
			SingletonGameObjectBase<FieldPlayManager>.Instance.OnAppPause(pauseStatus);
		}
		break;
		case SceneType.ModeInfinity:
		{
			SingletonGameObjectBase<ModeInfinityManager>.Instance.OnAppPause(pauseStatus);
		}
		break;
		case SceneType.ModeBossRelay:
		{
			SingletonGameObjectBase<ModeBossRelayManager>.Instance.OnAppPause(pauseStatus);
		}
		break;
		case SceneType.MyVillage:
			if(!pauseStatus)
			{
				SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIVip.GetDefaultName());
			}
		break;
		case SceneType.BossRaid:
		{
			SingletonGameObjectBase<BossRaidManager>.Instance.OnAppPause(pauseStatus);
		}
		break;
		case SceneType.AsyncPvp:
		{
			SingletonGameObjectBase<AsyncPvpManager>.Instance.OnAppPause(pauseStatus);
		}
		break;
		}
	}
	 
	/// <summary>
	/// Unloads each bundle whose count has dropped to zero or below. Because GetUnloadPathKeyList
	/// consumes those keys, each one is unloaded at most once.
	/// </summary>
	public void UnloadAssets()
	{
		List<int> unloadPathKeyList = GetUnloadPathKeyList();
		if(unloadPathKeyList.Count > 0)
		{
			for(int i=0; i<unloadPathKeyList.Count; i++)
			{
				SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.UnloadUIAssetBundle(unloadPathKeyList[i], true);
			}
		}
	}
	
	public override void Release ()
	{
		base.Release ();
	}
	
	/// <summary>
	/// Returns false as soon as any registered container is not zoomable. An empty registry returns
	/// true.
	/// </summary>
	public bool IsZoomableInContainerList()
	{
		foreach(UIContainerBase containerBase in _uiContainerList.Values)
		{
			if(containerBase.IsZoomable() == false)
				return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Holds one sort controller per sort type. The dictionary is created in _Awake and emptied by
	/// Cleans.
	/// </summary>
	public Dictionary<UISortType, UISortController> _uiSortControlList { get; set; }
	
	public bool IsExistUISortContainer(UISortType uiSortType)
	{
		if(_uiSortControlList.ContainsKey(uiSortType))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// A controller must already exist for the type, created by AddSortController. Otherwise an
	/// error is logged and the UI is not registered.
	/// </summary>
	public void AddSortUI(UISortType uiSortType, IUISort ui)
	{
		if(_uiSortControlList.ContainsKey(uiSortType))
			_uiSortControlList[uiSortType].RegisterSortUI(ui);
		else
			Debug.LogError("ui sortType == null");
	}
	
	/// <summary>
	/// A second controller for the same type is refused with an error, and the existing one is
	/// kept.
	/// </summary>
	public void AddSortController(UISortType uiSortType, IUISort ui, float addOffsetZ, System.Collections.Generic.IComparer<IUISort> comparer)
	{
		if(_uiSortControlList.ContainsKey(uiSortType))
			Debug.LogError("sortController != null");
		else
			_uiSortControlList.Add(uiSortType, new UISortController(addOffsetZ, comparer));
	}
	
	/// <summary>
	/// When the last UI of a type is unregistered, its controller is removed. A later AddSortUI for
	/// that type then fails until AddSortController runs again.
	/// </summary>
	public void RemoveSortUI(UISortType uiSortType, IUISort uiSort)
	{
		if(_uiSortControlList.ContainsKey(uiSortType))
		{
			_uiSortControlList[uiSortType].UnRegisterSortUI(uiSort);
			
			if(_uiSortControlList[uiSortType].GetUIListCount() < 1)
			{
				RemoveSortController(uiSortType);
			}
		}
		else
			Debug.LogError("_uiSortControlList != null");
	}
	
	public void RemoveSortController(UISortType uiSortType)
	{
		if(_uiSortControlList.ContainsKey(uiSortType))
		{
			_uiSortControlList.Remove(uiSortType);
		}
		else
			Debug.LogError("sortController == null");
	}
	
	/// <summary>
	/// Looks the child up directly under this object and never reads or changes the registry.
	/// </summary>
	public T GetUIContainerRoot<T>(string containerName) where T : UIContainerRoot
	{
		Transform containerTr = transform.FindChild(containerName);
		if(containerTr == null)
			return null;
		
		T ctnRoot = containerTr.GetComponent<T>();
		if(ctnRoot == null)
			return null;
		
		return ctnRoot;
	}
}
