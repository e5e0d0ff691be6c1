/*
 * Runs the game's startup flow as a chain of states. Each state holds the IntroMain owner and
 * moves on by calling its ChangeState with the next IntroStep. The path goes from a network
 * reachability check through the intro UI, a server version request, data table download and load,
 * login, a maintenance check, asset version and bundle download, server selection and user info,
 * and ends by handing off to another scene through SceneManager. Most states advance from an async
 * callback, and a few poll in Update instead. IntroScene builds the steps that, when arriving from
 * another scene, tear down singletons and reload the Intro level, and then create the IntroMain
 * object that runs these states.
 */
using System;
using System.Text;
using UnityEngine;

public class IntroStateBase : State<object>
{
	/// <summary>
	/// Set once by the constructor; each subclass moves the flow forward by calling ChangeState on
	/// it.
	/// </summary>
	protected IntroMain _owner;
	public IntroStateBase(IntroMain owner)
	{
		_owner = owner;
	}
}

public class CheckNetworkConnection : IntroStateBase
{
	public CheckNetworkConnection(IntroMain owner) : base(owner)
	{
		// Both DataTransmuter keys are set when this state object is built, ahead of any Enter
		// call on it.
		DataTransmuter.SetAKey(
			"A_KEY_PLACEHOLDER");
		DataTransmuter.SetBKey(
			"B_KEY_PLACEHOLDER");
	}

	public override void Enter()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			// The native airplane-mode query only picks the popup message. When the network is
			// reachable, the check passes straight to ShowIntro.
			SingletonGameObjectBase<NativeManager>.Instance.CheckAirPlaneMode(isAirPlaneMode =>
			{
					if(isAirPlaneMode) // 에어 플레인 모드임.
					{
						// The confirm action removes an existing intro main UI container and
						// re-enters CheckNetWorkConnection, so reachability is tested again on
						// each retry until it passes.
						SystemPopupInfo info = new SystemPopupInfo (StringConstants.StringConst.NetworkError,
							StringConstants.StringConst.DetectAirPlaneMode,
							() => { // yes	
								if(UIControlManager.Instance.IsExistUIContainer(UIIntroMain.GetDefaultName()))
								{
									// intro main 보임 -> visible true 이면 재 연결
									UIControlManager.Instance.DestroyUIContainer(UIIntroMain.GetDefaultName());
								}
								
								_owner.ChangeState(IntroMain.IntroStep.CheckNetWorkConnection);

							},
							null, StringConstants.StringConst.Ok);	
						UISystemPopUp.Show (info, false);	
					}
					else
					{
						// Same retry popup as the airplane branch, differing only in its message
						// text.
						SystemPopupInfo info = new SystemPopupInfo (
							StringConstants.StringConst.NetworkError,
							StringConstants.StringConst.NetworkNotConnect,
							() => // yes	
							{
								if(UIControlManager.Instance.IsExistUIContainer(UIIntroMain.GetDefaultName()))
								{
									// intro main 보임 -> visible true 이면 재 연결
									UIControlManager.Instance.DestroyUIContainer(UIIntroMain.GetDefaultName());
								}
								
								_owner.ChangeState(IntroMain.IntroStep.CheckNetWorkConnection);

							},
							null, StringConstants.StringConst.Ok);
						
						UISystemPopUp.Show (info, false);
					}
				
			});	
		}
		else
		{
			_owner.ChangeState(IntroMain.IntroStep.ShowIntro);
		}
	}
	
	public override void Update()
	{
	}
	
	public override void Leave()
	{
	}		
}

public class ShowLogoState : IntroStateBase
{
	protected UICILogo _firstCILogo = null;			// 첫번째 로고 CI
	protected UICILogo _secondCILogo = null;		// 두번째 로고 CI
	
	public ShowLogoState(IntroMain owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		// Only the first logo slot is filled here, and Update polls it each frame.
		_firstCILogo = UICILogo.Create("second", 150010, 1f, Color.white);
	}
	
	public override void Update()
	{
		// The logo is closed and its field cleared before ChangeState, so a further Update in this
		// state finds null and cannot close it a second time.
		if(_firstCILogo != null && _firstCILogo._IsComplete)
		{
			_firstCILogo.Close();
			_firstCILogo = null;
			_owner.ChangeState(IntroMain.IntroStep.ShowIntro);
		}
	}
	
	public override void Leave()
	{
		_firstCILogo = null;
		_secondCILogo = null;
	}
}

public class ShowIntroState : IntroStateBase
{
	protected UIIntroMain _uiIntroMain = null;
	
	public ShowIntroState(IntroMain owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454110, 4f, true);
		
		// The background colour is set only when the main camera has a Camera attached.
		if(SingletonBase<CameraManager>.Instance._mainCamera._camera != null)
			SingletonBase<CameraManager>.Instance._mainCamera._camera.backgroundColor = Color.white;

		_uiIntroMain = UIIntroMain.Create();

		// The ClientInfo version string goes through a StringBuilder into SetVersion on the new
		// intro UI.
		StringBuilder sb = new StringBuilder();
		sb.Append(SingletonGameObjectBase<ClientInfo>.Instance._Version);

		_uiIntroMain.SetVersion(sb.ToString());
	}
	
	public override void Update()
	{
		// _uiIntroMain is assigned in Enter, so the first Update after Enter moves on to
		// RequestVersion. Leave drops only this reference, and ShowStartGameState later finds the
		// same container by name.
		if(_uiIntroMain != null)
		{
			_owner.ChangeState(IntroMain.IntroStep.RequestVersion);
		}
	}
	
	public override void Leave()
	{
		_uiIntroMain = null;
	}
}

public class RequestVersionState : IntroStateBase
{
	public RequestVersionState(IntroMain owner) : base(owner)
	{
	}
	
	public override void  Enter()
	{
		// The state moves on only when RequestVersion invokes this callback; no other exit is
		// handled here.
		ProtocolManager.Instance.RequestVersion(()=>
		{
			ChangeNextScene();
		});
	}
			
	
	private void ChangeNextScene()
	{
		_owner.ChangeState(IntroMain.IntroStep.DownloadDataTable);
	}
}

public class DownloadDataTableState : IntroStateBase
{
	/// <summary>
	/// Keeps the download from being set up and started again if Enter runs a second time on the
	/// same instance.
	/// </summary>
	protected bool _isProcessed = false;
	
	public DownloadDataTableState(IntroMain owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		if (_isProcessed == false)
		{
			_isProcessed = true;
			
			// Setup and SetDownloadDataTable run in this order before StartDownload, and
			// OnComplete is the only route from here to LoadTable.
			SingletonGameObjectBase<PackDownLoadManager>.Instance.Setup();
			SingletonGameObjectBase<PackDownLoadManager>.Instance.SetDownloadDataTable();
			
			SingletonGameObjectBase<PackDownLoadManager>.Instance.StartDownload(OnComplete);
		}
	}
	
	private void OnComplete()
	{
		_owner.ChangeState(IntroMain.IntroStep.LoadTable);	
	}
	
	public override void Leave()
	{
		base.Leave ();
	}
}

public class LoadTableState : IntroStateBase
{
	public LoadTableState(IntroMain owner) : base(owner)
	{
	}

	public override void Enter()
	{
		// The DataDownloadStart and DataDownloadEnd events bracket the table load, which ends in
		// OnComplete.
		SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_FTE("DataDownloadStart");

		SingletonGameObjectBase<OBTARIX.DataTable>.Instance.LoadDataTables(OnComplete);
	}
	
	private void OnComplete()
	{
		SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_FTE("DataDownloadEnd");
		
		// SetString runs only after LoadDataTables completes, before any popup below reads
		// StringConst values.
		StringConstants.StringConst.SetString();
		
		string markerUrl = SingletonBase<GameInfo>.Instance._versionInfo._marketURL;
		// An empty market URL lets login go ahead. A non-empty one shows an update popup whose
		// confirm opens that URL, and no state change follows on that branch.
		if (string.IsNullOrEmpty(markerUrl))
		{
			_owner.ChangeState(IntroMain.IntroStep.Login);	
		}
		else 
		{
			SystemPopupInfo info = new SystemPopupInfo(StringConstants.StringConst.VersionUpdate, StringConstants.StringConst.VersionUpdateToStore,
			                                           () => 
			                                           {
				Application.OpenURL(markerUrl);
			}, 
			                                           null, UISystemPopUp.ButtonTextCode.OK);
			
			UISystemPopUp.Show (info, false);				
		}
	}
	
	public override void Leave ()
	{
		base.Leave ();
	}
	
}

public class RequestLoginInform : IntroStateBase
{
	public RequestLoginInform(IntroMain owner) : base(owner)
	{
	}
	
	public override void Enter()
	{

		// A stored login goes straight to social login, and a failure restarts the Intro scene
		// through AbsoluteChangeState.
		if (SingletonGameObjectBase<LoginManager>.Instance.IsLoggedIn())
		{
			SingletonGameObjectBase<LoginManager>.Instance.RequestSocialLogin(isSuccess =>
				{
					if (isSuccess)
						ChangeNextScene();
					else
						SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
				});

		}
		else
		{
			// A new sign-in first logs out of Game Center if it is logged in. It then shows the
			// policy UI, whose callback opens the account checklist for SignIn.
			if (SingletonGameObjectBase<GameCenterManager>.Instance.IsLogin())
			{
				SingletonGameObjectBase<GameCenterManager>.Instance.GameCenterLogOut();
			}
			
			UIPolicy.Create(() =>
			                {
				UIAccountCheckList.Create(LoginConstants.SocialLoginPurpose.SignIn, (isSuccess) =>
				                          {
					if (isSuccess)
					{
						CheckGameCenterLogin();
					}
					else
					{
						// On checklist failure, the popup text id depends on whether Google Play
						// Games is supported on this platform. Either popup restarts the Intro
						// scene on OK.
						if(!GooglePlayGames.OurUtils.PlatformUtils.Supported)
						{
							UISystemPopUp.Show(new SystemPopupInfo(920872009, () =>
							                                       {
								SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
							}, UISystemPopUp.ButtonTextCode.OK), false);
						}
						else 
						{
							UISystemPopUp.Show(new SystemPopupInfo(920872006, () =>{
								SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
							}, UISystemPopUp.ButtonTextCode.OK), false);							
						}
					}
				},
				() =>
				{
					// The checklist's second callback also restarts the Intro scene.
					SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
				});
			});
		}
	}
	
	private void CheckGameCenterLogin()
	{
		// Google or Game Center login types, or a Game Center pass, skip the extra Game Center
		// sign-in.
		if (SingletonGameObjectBase<LoginManager>.Instance._LoginType == LoginConstants.LoginType.Google ||
		    SingletonGameObjectBase<LoginManager>.Instance._LoginType == LoginConstants.LoginType.GameCenter ||
		    SingletonGameObjectBase<LoginManager>.Instance._IsGameCenterPass())
		{
			ChangeNextScene();
		}
		else
		{
			// Where Google Play Games is unsupported only a warning is shown; otherwise a Game
			// Center login is tried. Every branch, whether it succeeds or fails, ends in
			// ChangeNextScene.
			if(!GooglePlayGames.OurUtils.PlatformUtils.Supported)
			{
				UISystemFadeOutPopUp.Warning(920872007, () => {
					ChangeNextScene();
				});
			}
			else 
			{
				SingletonGameObjectBase<GameCenterManager>.Instance.GameCenterLogin((isSuccess) =>
				                                                                    {
					if (isSuccess)
						ChangeNextScene();
					else
						UISystemFadeOutPopUp.Warning(920872007, () => {
							ChangeNextScene();
						});
				});		
			}
		}
	}
	
	private void ChangeNextScene()
	{
		// The flag is written before the dropout check, so it is set even when the flow stops
		// here.
		SingletonGameObjectBase<LoginManager>.Instance._GameCenterLogin = "gameCenterLogin";
		
		// For a dropout user no state change happens, and the intro flow stays at this step.
		if(SingletonBase<GameInfo>.Instance._userInfo._IsDropoutUser)
		{
			return;
		}
		
		_owner.ChangeState(IntroMain.IntroStep.Maintenance);
	}	
}

public class Maintenance : IntroStateBase
{

	public Maintenance(IntroMain owner): base(owner)
	{
	}

	public override void Enter()
	{
		// Starts true, so an empty server list counts as all under maintenance. A single server
		// with _serverState 1 is enough to move on; otherwise the maintenance UI is shown and no
		// state change follows.
		bool isAllMainTenance = true;

		for (int i = 0; i < SingletonBase<ServerListManager>.Instance._serverInfoList.Count; ++i)
		{
			if (SingletonBase<ServerListManager>.Instance._serverInfoList[i]._serverState == 1)
			{
				isAllMainTenance = false;
				break;
			}
		}
		if (isAllMainTenance)
		{
			UIMaintenance.Create();
		}
		else
		{
			ChangeNextScene();
		}
	}

	private void ChangeNextScene()
	{
		_owner.ChangeState(IntroMain.IntroStep.RequestAssetVersion);
	}
}

public class RequestAssetVersionState : IntroStateBase
{
	public RequestAssetVersionState(IntroMain owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		// Init is called once, and Update polls _isInit each frame, moving to DownloadAssetBundles
		// once it reads true.
		SingletonGameObjectBase<VersionManager>.Instance.Init();
	}
	
	public override void Update()
	{
		if(SingletonGameObjectBase<VersionManager>.Instance._isInit)
		{
			_owner.ChangeState(IntroMain.IntroStep.DownloadAssetBundles);
		}
	}
}

public class DownloadAssetBundlesState : IntroStateBase
{
	/// <summary>
	/// Guards Enter against setting up and showing the download popup twice on the same instance.
	/// </summary>
	protected bool _isProcessed = false;
	
	public DownloadAssetBundlesState(IntroMain owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		if (_isProcessed == false)
		{
			_isProcessed = true;
			
			SingletonGameObjectBase<PackDownLoadManager>.Instance.Setup();
			
			SingletonGameObjectBase<PackDownLoadManager>.Instance.SetDownloadAssetBundles();
			
			// When IsUseAbleDownload is true, the player must confirm a popup before StartDownload
			// runs. Otherwise the download is skipped and ShowStartGame follows directly.
			if (SingletonGameObjectBase<PackDownLoadManager>.Instance.IsUseAbleDownload())
			{
				SystemPopupInfo info = new SystemPopupInfo(StringConstants.StringConst.DownloadAssetsTitle,
				                                           StringConstants.StringConst.DownloadAssets,
				                                           StartDownload,
				                                           null, StringConstants.StringConst.Ok);
				UISystemPopUp.Show(info, false);
			}
			else
			{
				_owner.ChangeState(IntroMain.IntroStep.ShowStartGame);
			}
		}
	}
	
	private void StartDownload()
	{
		SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_FTE("AssetBundleDownloadStart");
		PackDownLoadManager.Instance.StartDownload(OnComplete);
	}
	
	private void OnComplete()
	{
		SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_FTE("AssetBundleDownloadEnd");
		
		// The downloaded packs are deleted after completion and before the state changes.
		PackDownLoadManager.Instance.DeletePacks();
		
		_owner.ChangeState(IntroMain.IntroStep.ShowStartGame);
	}
	
	public override void Leave()
	{
		base.Leave ();
	}
}

public class ShowStartGameState : IntroStateBase
{
	public ShowStartGameState(IntroMain owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		// Looks up the intro UI created by ShowIntroState by its name, and calls SetBI only if
		// that container still exists.
		UIIntroMain intro_main = UIControlManager.Instance.GetUIContainerBase(UIIntroMain.GetDefaultName()) as UIIntroMain;
		if(intro_main != null)
		{
			intro_main.SetBI(true);
		}
		// A _LastLoginServer of 0 opens the full server list, and any other value opens the
		// current-server view. Both are given ChangeNextState as their callback.
		if(ServerListManager.Instance._LastLoginServer == 0)
		{
			UIServerList.Create(UIServerList.OpenType.totalServer, ChangeNextState);
		}
		else 
		{
			UIServerList.Create(UIServerList.OpenType.currentServer, ChangeNextState);
		}
	}
	
	private void ChangeNextState()
	{
		// The user's _Sequence, turned into a string, is passed to TargetPushInit before popup
		// data is requested.
		SingletonGameObjectBase<IgaworksManager>.Instance.TargetPushInit(SingletonBase<GameInfo>.Instance._userInfo._Sequence.ToString());

		SingletonGameObjectBase<IgaworksManager>.Instance.ReqPopupData();
		_owner.ChangeState(IntroMain.IntroStep.ChatLoginState);
	}
}

public class ChatLoginState : IntroStateBase
{
	public ChatLoginState (IntroMain owner) : base(owner)
	{
	}

	public override void Enter ()
	{
		// Forwards at once to RequestUserInfoState without doing any work of its own.
		_owner.ChangeState(IntroMain.IntroStep.RequestUserInfoState);
	}
}

public class RequestUserInfoState : IntroStateBase
{
	/// <summary>
	/// _completeCount counts the async jobs started and _currentCount those finished. Enter starts
	/// two jobs, so after both callbacks the counts read 2 and 2 and _isComplete holds.
	/// </summary>
	private int _completeCount = 0;
	private int _currentCount = 0;
	
	public RequestUserInfoState(IntroMain owner) : base(owner)
	{
	}
	
	public bool _isComplete
	{
		get
		{
			// Before Enter both counts are 0, so this reads true.
			if(_currentCount >= _completeCount)
				return true;
			
			return false;
		}
	}
	
	public override void Enter()
	{
		// First job: request the characters. If any exist, the first becomes the hero and is
		// logged in, and then the quest list is fetched. Only the quest-list callback counts this
		// job as finished. With no characters, the job counts as finished at once.
		_completeCount++;
		
		ProtocolManager.Instance.characterProtocol.RequestInformCharacters((isSuccess)=>
		                                                                                             {
			if(isSuccess)
			{
				// 캐릭터 리스트를 요청함.
				if(SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterCount() > 0)
				{
					Constants.LobbyCharacterInfo selectCharacter =
						SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterByIndex(0);
					
					SingletonGameObjectBase<CharacterManager>.Instance.SetHeroSeq(selectCharacter._Sequence);
					
					ProtocolManager.Instance.characterProtocol.RequestInformLoginCharacter(selectCharacter._Sequence, (isCharacterLoginSuccess)=>
					                                                                                                {
						SingletonGameObjectBase<QuestManager>.Instance.RequestQuestList(true, (isTakeListsuccess)=>
						                                                                {
							_currentCount++;
						});
					});
				}
				else
				{
					_currentCount++;
				}
			}
		});
		
		
		// Second job: it finishes when a loading image key has been selected.
		_completeCount++;
		
		UICtnLoadingScene3.SelectLoadingImageKey(()=>
		                                         {
			_currentCount++;
		});
		
	}
	
	public override void Update()
	{
		// Advances only while the current scene is still Intro.
		if(_isComplete && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Intro)
		{
			ChangeNextScene();
		}
	}
	
	private void ChangeNextScene()
	{
		SingletonGameObjectBase<SceneManager>.Instance.ChangeState(GetSceneType());
	}
	
	private SceneType GetSceneType()
	{

		// No lobby characters leads to CharacterSelect. Otherwise StartTutorial runs first; then
		// an existing first tutorial leads to TutorialField, and every other case leads to
		// MyVillage.
		if(SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterCount() <= 0)
			return SceneType.CharacterSelect;
		
		SingletonGameObjectBase<QuestManager>.Instance.StartTutorial();
		if (SingletonGameObjectBase<QuestManager>.Instance.IsExistFirstTutorial())
		{
			return SceneType.TutorialField;
		}
		else if(SingletonGameObjectBase<QuestManager>.Instance.IsExistTutorial())
		{
			return SceneType.MyVillage;
		}

		return SceneType.MyVillage;

	}
}

public class IntroScene : SceneStateBase
{
	public IntroScene()
	{
		
	}
	
	public override void InitSteps()
	{
		// Builds up to three steps. The middle one is added only when arriving from another scene,
		// which is decided when InitSteps runs.
		_stepController = new StepController();
		
		// Shared by the first step's Enter and Update lambdas through the closure.
		AsyncOperation asyc = null;
		
		{
			Step step = new Step();	
			
			step.EnterAction = () =>
			{
				// When coming from another scene, this releases networking clients, managers and
				// game-state singletons, loads the Empty level, and starts the async Intro load.
				// On first launch, Enter does nothing.
				if((int)SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType != (int)SceneType.None)
				{
					if(!SingletonGameObjectBase<ChannelNetClient>.IsRelease())
						SingletonGameObjectBase<ChannelNetClient>.Instance.Clean();					
					SingletonGameObjectBase<WorldChatNetClient>.ReleaseInstance();
					SingletonGameObjectBase<GuildNetClient>.ReleaseInstance();
					
					SingletonBase<CameraManager>.ReleaseInstance();
					SingletonGameObjectBase<UIControlManager>.Instance.Cleans();
					
					NetworkManager.ReleaseInstance();
					ProtocolManager.ReleaseInstance();
					SingletonGameObjectBase<AlertManager>.ReleaseInstance();
					SingletonGameObjectBase<DailyAssignmentManager>.ReleaseInstance();
					SingletonGameObjectBase<TrainingAssignmentManager>.ReleaseInstance();
					SingletonGameObjectBase<AsyncActionManger>.ReleaseInstance();
					SingletonGameObjectBase<AsyncCreateManager>.ReleaseInstance();
					SingletonGameObjectBase<CharacterSelector>.ReleaseInstance();
					SingletonGameObjectBase<ChatManager>.ReleaseInstance();
					SingletonGameObjectBase<TooltipManager>.ReleaseInstance();
					SingletonGameObjectBase<EffectManager>.ReleaseInstance();
					// event manager 에서 fade 를 사용함.
					SingletonGameObjectBase<EventManager>.ReleaseInstance();
					SingletonGameObjectBase<FieldPlayManager>.ReleaseInstance();
					SingletonGameObjectBase<FriendManager>.ReleaseInstance();
					SingletonGameObjectBase<ItemDropManager>.ReleaseInstance();
					SingletonGameObjectBase<ModeBossRelayManager>.ReleaseInstance();
					SingletonGameObjectBase<ModeInfinityManager>.ReleaseInstance();
					SingletonGameObjectBase<InterectionObjectSelecter>.ReleaseInstance();
					SingletonGameObjectBase<PackDownLoadManager>.ReleaseInstance();
					SingletonGameObjectBase<ParticleManager>.ReleaseInstance();
					SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
					SingletonGameObjectBase<PetManager>.ReleaseInstance();
					SingletonGameObjectBase<PrefabPoolManager>.ReleaseInstance();
					SingletonGameObjectBase<PurchaseManager>.ReleaseInstance();
					SingletonGameObjectBase<PVPNetManager>.ReleaseInstance();
					SingletonGameObjectBase<RangeViewManager>.ReleaseInstance();
					SingletonGameObjectBase<OBTARIX.SoundManager>.ReleaseInstance();
					SingletonGameObjectBase<ChannelActManager>.ReleaseInstance();
					SingletonGameObjectBase<SquareManager>.ReleaseInstance();
					SingletonGameObjectBase<TouchManager>.ReleaseInstance();
					SingletonGameObjectBase<VillageManager>.ReleaseInstance();
					
					SingletonGameObjectBase<OBTARIX.WWW>.ReleaseInstance();
					SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.UnLoadAll();
					SingletonGameObjectBase<OBTARIX.Assets>.ReleaseInstance();
					
					SingletonBase<ActorDamageCalculateValue>.ReleaseInstance();
					
					SingletonBase<AESInfo>.ReleaseInstance();
					
					SingletonBase<ContentsGuideController>.ReleaseInstance();
					
					SingletonGameObjectBase<BlessManager>.ReleaseInstance();
					SingletonBase<CharacterSkillManager>.ReleaseInstance();
					SingletonBase<InGamePurchaseManager>.ReleaseInstance();
					SingletonGameObjectBase<ModeInfoManager>.ReleaseInstance();
					SingletonBase<PasserManager>.ReleaseInstance();
					SingletonBase<PickChecker>.ReleaseInstance();
					SingletonBase<RuneManager>.ReleaseInstance();
					SingletonGameObjectBase<StageManager>.ReleaseInstance();
					SingletonGameObjectBase<StageReplayManager>.ReleaseInstance();
					SingletonGameObjectBase<StageMissionManager>.ReleaseInstance();
					SingletonBase<TimeManipulator>.ReleaseInstance();
					
					SingletonBase<CameraManager>.Instance.Clear();
					SingletonBase<CameraManager>.ReleaseInstance();
					
					SingletonBase<GameInfo>.ReleaseInstance();
					
					SingletonGameObjectBase<VipBenefitInfo>.ReleaseInstance();
					SingletonGameObjectBase<AchievementManager>.ReleaseInstance();
					SingletonGameObjectBase<ObjectManager>.ReleaseInstance();
					SingletonGameObjectBase<PrefabPoolManager>.ReleaseInstance();
					
					
					SingletonBase<ShadowManager>.ReleaseInstance();
					
					SingletonGameObjectBase<StageCommandController>.ReleaseInstance();
					SingletonGameObjectBase<GivingQuestController>.ReleaseInstance();
					SingletonBase<QuestDialogueController>.ReleaseInstance();
					
					SingletonBase<LobbyCharacterManager>.ReleaseInstance();
					// CharacterManager는 LobbyCharacterManager Release 후..
					SingletonGameObjectBase<CharacterManager>.ReleaseInstance();
					SingletonBase<ItemManager>.ReleaseInstance();
					SingletonGameObjectBase<QuestManager>.ReleaseInstance();
					SingletonGameObjectBase<FishingManager>.ReleaseInstance();
					
					SingletonGameObjectBase<AttendanceManager>.ReleaseInstance();
					
					SingletonGameObjectBase<ClientInfo>.ReleaseInstance();					
					SingletonGameObjectBase<ResourceManager>.ReleaseInstance ();
					SingletonGameObjectBase<VersionManager>.ReleaseInstance ();
					
					SingletonGameObjectBase<InputController>.ReleaseInstance();
					SingletonGameObjectBase<GameCenterManager>.ReleaseInstance();
					
					SingletonGameObjectBase<NativeManager>.ReleaseInstance();
					SingletonGameObjectBase<GMCenterManager>.ReleaseInstance();
					SingletonGameObjectBase<TrainingAssignmentManager>.ReleaseInstance();
					
					SingletonBase<GameDefines>.ReleaseInstance();
					
					// 빈 레벨을 로드함
					SingletonGameObjectBase<ResourceManager>.Instance.LoadLevel ("Empty");
					
					// _CompleteStep rises before the async Intro load starts, and Update raises
					// _CurrentStep once that load is done.
					step._CompleteStep++;
					
					// 인트로 씬 로드.
					asyc = SingletonGameObjectBase<ResourceManager>.Instance.LoadLevelAsync ("Intro");
					
					// Any leftover loading indicator and any system popups are removed after the
					// Intro load is queued.
					UILoadingIndicator loadingIndicator = UnityEngine.Object.FindObjectOfType<UILoadingIndicator>();
					if(loadingIndicator != null)
					{
						SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(loadingIndicator.gameObject);
					}
					UISystemPopUp.Clear();
					
					
					SingletonBase<ItemManager>.Instance.ClearAllInven();
					SingletonBase<PlayerStatusManager>.Instance.Clear();
				}
			};
			
			step.UpdateAction = () => 
			{
				// Both the previous-scene test and a finished asyc are required; on first launch
				// asyc stays null.
				if((int)SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType != (int)SceneType.None &&
				   asyc != null && asyc.isDone)
				{
					step._CurrentStep++;
				}
			};
			
			_stepController.AddStep(step);
		}
		
		
		if((int)SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType != (int)SceneType.None)
		{
			Step step = new Step();
			
			step.EnterAction = () =>
			{
				step._CompleteStep++;
			};
			
			step.UpdateAction = () =>
			{
				// Waits until AssetBundleManager reports its bundles cleared after the earlier
				// UnLoadAll, and only then releases it.
				if(SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.IsClearedAssetbundle())
				{
					SingletonGameObjectBase<OBTARIX.AssetBundleManager>.ReleaseInstance();
					step._CurrentStep++;
				}
			};
			
			_stepController.AddStep(step);
		}
		
		{
			Step step = new Step();
			
			step.EnterAction = () =>
			{			
				// Creates the IntroMain object that runs the intro states; this step advances on
				// its first Update.
				GameObject go = new GameObject("IntroMain");
				go.AddComponent<IntroMain>();
				
				step._CompleteStep++;
			};
			
			step.UpdateAction = () => 
			{
				step._CurrentStep++;
			};
			
			_stepController.AddStep(step);
		}
		
		_stepController.StartStep();
	}
	
	public override void Leave()
	{
		// Leaving clears all UI containers, releases the download manager and unloads unused
		// assets.
		SingletonGameObjectBase<UIControlManager>.Instance.Cleans();
		SingletonGameObjectBase<PackDownLoadManager>.ReleaseInstance();
		
		SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();
	}
	
}
