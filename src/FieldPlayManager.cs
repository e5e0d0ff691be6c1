/*
 * Runs one field stage session as a scene-wide singleton, from loading through play to leaving.
 * InitFieldPlay resets revive counts and limits, creates the sub-managers and starts a coroutine
 * that loads the stage prefab. That coroutine sets _currentStageController before its first yield,
 * so the controller exists by the time StartFieldPlay spawns the hero at its spawn point. The
 * hero's creation callback sets up camera, input and UI, and for solo play with an auto player it
 * also spawns a fake party hero. FieldLoadingComplete switches to ePLAY and unlocks Update, which
 * then handles touches, play time and missions. LeaveStage or RequestClearedStageInfo ends play,
 * and ReturnToVillage or RetryStage wait on _isEndResultProcess before changing scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FieldPlayManager : SingletonGameObjectBase<FieldPlayManager>
{
	/// <summary>
	/// This class never reads the public toggles and tuning values from here down to
	/// _MonAtkMinMaxCorrect; it only holds them on the singleton.
	/// </summary>
	public bool _TestModeOnOff;

	public bool _IsRangeCheck;

	public bool _IsNotifyCheck;

	public bool _IsDamageInfoLog;

	public bool _IsNonCoolTime;

	public bool _IsNonNeedMp;

	public bool _IsExpLog;

	public bool _IsRewardLog;

	public bool _IsMonsterInfoLog;

	public bool _IsMonsterSkillInfoLog;

	public bool _IsAiSkillDetectCheck;

	public bool _IsWizardShieldView;

	public float _MonAtkMinMaxCorrect;

	public float _ColorFadeTime;

	/// <summary>
	/// The initializers 0.1 and 5 never last: _Awake runs after serialization and sets these to
	/// 0.13 and 0.6, replacing any Inspector values.
	/// </summary>
	public float _ColorStayTime = 0.1f;

	public float _FlashRatio = 5f;

	/// <summary>
	/// The Normal and Large shake settings come as parallel sets of type, total time, max delta and
	/// tick, and none of them is read in this class.
	/// </summary>
	public ShakeSupporter.ShakeType _ShakeType_Normal;

	public float _TotalShakeTime_Normal = 0.15f;

	public float _MaxShakeDelta_Normal = 0.001f;

	public float _ShakeTick_Normal = 0.03f;

	public ShakeSupporter.ShakeType _ShakeType_Large;

	public float _TotalShakeTime_Large = 0.15f;

	public float _MaxShakeDelta_Large = 0.001f;

	public float _ShakeTick_Large = 0.03f;

	/// <summary>
	/// May be assigned in the Inspector; InitAutoPlayPathList otherwise searches the scene for one.
	/// </summary>
	public AutoPlayPathList _autoPlayPathList;

	/// <summary>
	/// InitFieldPlay resets both counters to 0 at the start of every session.
	/// </summary>
	public int _payReviveCount;

	public int _RevieveCount;

	/// <summary>
	/// Loaded from the data table for a positive stage code; otherwise InitFieldPlay sets
	/// _ReviveLimit to -1 and _FreeReviveLimit to 0.
	/// </summary>
	public int _ReviveLimit;

	public int _FreeReviveLimit;

	/// <summary>
	/// Gate for ChangeVillageScene and ChangeRestartFieldScene. InitFieldPlay clears it, and
	/// SetStageResultProcess sets it, which LeaveStage does with true.
	/// </summary>
	private bool _isEndResultProcess;

	/// <summary>
	/// Written by SetSpawnSeed and advanced by every GetSyncedSeed call.
	/// </summary>
	private int _spawnCheckSeed;

	/// <summary>
	/// OnAppPause does nothing until Enter sets this, and nothing in this class clears it again.
	/// </summary>
	protected bool _isStepEnd;

	private bool _isSetPower;

	protected float _saveTimeScale;

	/// <summary>
	/// eNONE means not playing. StartFieldPlay sets eLOADING, FieldLoadingComplete sets ePLAY, and
	/// RequestStagePlayingInfo sets eNONE again.
	/// </summary>
	public eFieldPlayState _CurrStageState
	{
		get;
		private set;
	}

	public Constants.StagePlayingInfo _StagePlayingInfo
	{
		get;
		protected set;
	}

	public ComboManager _ComboManager
	{
		get;
		protected set;
	}

	public StageController _currentStageController
	{
		get;
		protected set;
	}

	public EliteMonsterSpawnManager _eliteSpawnManager
	{
		get;
		protected set;
	}

	public FieldMissionManager _FieldMissionManager
	{
		get;
		protected set;
	}

	public bool _IsBossDirection
	{
		get;
		protected set;
	}

	public FakePartyHero _FakePartyHero
	{
		get;
		protected set;
	}

	public bool _FieldLoadingComplete
	{
		get;
		protected set;
	}

	/// <summary>
	/// True as soon as the stage was started with the FakeHero remote type, even before
	/// SetFakePartyHero has stored the spawned hero.
	/// </summary>
	public bool _IsFakeParty
	{
		get
		{
			if (this._FakePartyHero != null)
			{
				return true;
			}
			if (this._StagePlayingInfo != null && this._StagePlayingInfo._StartRemoteType == Constants.StagePlayingInfo.StartRemoteType.FakeHero)
			{
				return true;
			}
			return false;
		}
	}

	public bool IsPlaying()
	{
		return this._CurrStageState != eFieldPlayState.eNONE;
	}

	public void ChangeStagePlayState(eFieldPlayState ChangeState)
	{
		this._CurrStageState = ChangeState;
	}

	/// <summary>
	/// Creates _StagePlayingInfo and _ComboManager once per instance, so InitFieldPlay, the combo
	/// pass-throughs and ArrangeData can use them without null checks.
	/// </summary>
	protected override void _Awake()
	{
		base._Awake();
		this._StagePlayingInfo = new Constants.StagePlayingInfo();
		this._ComboManager = new ComboManager();
		this._FieldLoadingComplete = false;
		this._CurrStageState = eFieldPlayState.eNONE;
		this._ColorFadeTime = 0f;
		this._ColorStayTime = 0.13f;
		this._FlashRatio = 0.6f;
	}

	/// <summary>
	/// An assigned list gets Init followed by UpdatePath. A list found in the scene only gets
	/// UpdatePath, with no Init. actorRoot must be non-null in both cases.
	/// </summary>
	public void InitAutoPlayPathList(Player actorRoot)
	{
		if (this._autoPlayPathList != null)
		{
			this._autoPlayPathList.Init();
			Vector3 position = actorRoot.transform.position;
			this._autoPlayPathList.UpdatePath(position);
		}
		else
		{
			UnityEngine.Object pathListObject = UnityEngine.Object.FindObjectOfType(typeof(AutoPlayPathList));
			if (pathListObject != null)
			{
				this._autoPlayPathList = (AutoPlayPathList)pathListObject;
				if (this._autoPlayPathList != null)
				{
					this._autoPlayPathList.UpdatePath(actorRoot.transform.position);
				}
			}
			else
			{
				this._autoPlayPathList = null;
			}
		}
	}

	/// <summary>
	/// Must run before StartFieldPlay, because CreateHeroActor reads the controller and spawn point
	/// that CreateStageObject sets here.
	/// </summary>
	public void InitFieldPlay()
	{
		this._isEndResultProcess = false;
		List<int> characterSeqs = null;
		if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
		{
			characterSeqs = SingletonGameObjectBase<PartyNetManager>.Instance._CharacterSequences;
		}
		else
		{
			characterSeqs = new List<int>();
		}
		characterSeqs.Add(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		SingletonGameObjectBase<ObjectManager>.Instance.InitUniqueCode();
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroDeadCount = 0;
		}
		this._RevieveCount = 0;
		this._payReviveCount = 0;
		// Example: with stage code 0 or below, _ReviveLimit becomes -1 and _FreeReviveLimit
		// becomes 0, and no data table lookup is made.
		if (SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode > 0)
		{
			this._ReviveLimit = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "rebirth_able_count");
			// The table value is read as float and then truncated to int, so 2.9 becomes 2.
			this._FreeReviveLimit = (int)((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109201, "value"));
		}
		else
		{
			this._ReviveLimit = -1;
			this._FreeReviveLimit = 0;
		}
		SingletonBase<PickChecker>.Instance.DoNothing();
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.DoNothing();
		SingletonBase<CameraManager>.Instance.Initialize();
		// A fresh elite manager is created each session, but it is only initialized later by
		// InitEliteSpawnManager.
		this._eliteSpawnManager = new EliteMonsterSpawnManager();
		this.CreateSubManager();
		// StartCoroutine runs the iterator at once up to its first yield, so
		// _currentStageController is already assigned when this call returns (for a positive stage
		// code).
		this.CreateStageObject();
		this._StagePlayingInfo.ClearPlayTime();
		this._StagePlayingInfo.Init();
		EnumHelper.PresetFastToString<Constants.ActorCommonAniName>();
		GameUtil.ContAngle(Vector3.zero, Vector3.zero);
		// Fixes _IsParagon before StartFieldPlay reads it to choose the level and exp slot.
		this._StagePlayingInfo.SetParagon(SingletonGameObjectBase<ItemDropManager>.Instance._StageDropInfo.IsStageHard());
	}

	public void CreateSubManager()
	{
		this._FieldMissionManager = new FieldMissionManager();
	}

	/// <summary>
	/// Called only from the hero-creation callback, because UIBtnAutoBattle needs the hero's
	/// _ActorRoot. The potion slot is skipped in the tutorial field, and the combo widget starts
	/// hidden.
	/// </summary>
	protected void InitUI()
	{
		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.TutorialField)
		{
			UIPotionSlot.Create();
		}
		UIBtnPause.Create();
		SingletonGameObjectBase<InputController>.Instance.CreateInputButtons();
		SingletonGameObjectBase<InputController>.Instance.CreateMoveController();
		UICtnCombo combo = UICtnCombo.Create();
		if (combo != null)
		{
			combo.IsVisible = false;
		}
		UIStageMissionPopUp.Create(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
		if (!SingletonGameObjectBase<QuestManager>.Instance.IsExistFirstTutorial())
		{
			UIBtnAutoBattle.Create(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
		}
		if (SingletonGameObjectBase<StageReplayManager>.Instance.IsAutoPlay)
		{
			UICtnContinuallyPlaying.Create();
		}
	}

	/// <summary>
	/// Unlocks Update and releases any ToggleAutoPlay coroutine waiting on _FieldLoadingComplete.
	/// The start UI only appears for a nonzero stage code.
	/// </summary>
	public void FieldLoadingComplete()
	{
		this._FieldLoadingComplete = true;
		this.ChangeStagePlayState(eFieldPlayState.ePLAY);
		if (this._currentStageController != null)
		{
			Debug.LogError("FieldLoadingComplete() : Load Complete");
			this._currentStageController.LoadComplete();
		}
		else
		{
			Debug.LogError("FieldLoadingComplete() : Not Load Complete");
		}
		if (SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode != 0)
		{
			this.ShowFieldStartUI();
		}
	}

	private void ShowFieldStartUI()
	{
		int currentStageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
		UIFieldTitle.Create(currentStageCode);
		// The mission popup is shown only when the mission manager has a nonzero mission code.
		if (this._FieldMissionManager != null && this._FieldMissionManager._MissionCode != 0)
		{
			UIFieldMissionPopup.Create();
		}
		UIStageAchieve stageAchieve = UIStageAchieve.Create();
		if (stageAchieve != null)
		{
			stageAchieve.SetUpdateStageAchieveInfo();
			// Opens the achievement UI expanded, passing 5f.
			stageAchieve.MaximizeUI(5f);
		}
	}

	/// <summary>
	/// Depends on InitFieldPlay having created _eliteSpawnManager. Stage code 0 leaves it
	/// uninitialized.
	/// </summary>
	public void InitEliteSpawnManager()
	{
		int currentStageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
		if (currentStageCode != 0)
		{
			this._eliteSpawnManager.Init(currentStageCode);
		}
	}

	/// <summary>
	/// The default seed -1 is passed through unchanged. The mission button is created only when the
	/// manager reports that a mission was set.
	/// </summary>
	public void SetFieldMission(int seed = -1)
	{
		if (this._FieldMissionManager != null)
		{
			if (this._FieldMissionManager.SetFieldMission(seed))
			{
				UIBtnFieldMission missionButton = UIBtnFieldMission.Create();
				missionButton.SetMissionImage(0);
			}
		}
	}

	/// <summary>
	/// While true, IsUpdateTime returns false, so play time and stage missions pause. The fake hero
	/// is parked, and map objects are force-loaded for the scene.
	/// </summary>
	public void SetBossDirection(bool isDirection)
	{
		this._IsBossDirection = isDirection;
		this.WaitFakeHero(isDirection);
		if (this._IsBossDirection && this._currentStageController != null)
		{
			this._currentStageController.ForceMapObjectLoad();
		}
	}

	/// <summary>
	/// Does nothing without a fake hero or when it is in AutoPlayerDie. on=true parks it in
	/// AutoPlayerWait and turns off its nav agent and collider. on=false turns both back on and
	/// sends it to AutoPlayerMoveToAttack. Each branch is skipped when the hero is already in its
	/// target state, so repeated calls are no-ops.
	/// </summary>
	public void WaitFakeHero(bool on = true)
	{
		if (this._FakePartyHero != null && this._FakePartyHero._ActorRoot._StateMachine._CurrentKey != Constants.ObjectState.AutoPlayerDie)
		{
			if (on)
			{
				if (this._FakePartyHero._ActorRoot._StateMachine._CurrentKey != Constants.ObjectState.AutoPlayerWait)
				{
					this._FakePartyHero._ActorRoot.ChangeState(Constants.ObjectState.AutoPlayerWait, true, new object[0]);
					this._FakePartyHero._ActorRoot._NavAgentController._Agent.enabled = false;
					this._FakePartyHero._ActorRoot.collider.enabled = false;
				}
			}
			else if (this._FakePartyHero._ActorRoot._StateMachine._CurrentKey != Constants.ObjectState.AutoPlayerMoveToAttack)
			{
				this._FakePartyHero._ActorRoot._NavAgentController._Agent.enabled = true;
				this._FakePartyHero._ActorRoot.collider.enabled = true;
				this._FakePartyHero._ActorRoot.ChangeState(Constants.ObjectState.AutoPlayerMoveToAttack, true, new object[0]);
			}
		}
	}

	public void SetFakePartyHero(FakePartyHero FakePartyHero)
	{
		this._FakePartyHero = FakePartyHero;
	}

	/// <summary>
	/// Turns off the hero's obstacle avoidance, makes its capsule a trigger and tags it "Player";
	/// used when a fake party hero joins.
	/// </summary>
	public void SetPartyFieldHeroInfo(Player heroPlayer)
	{
		if (heroPlayer == null)
		{
			Debug.LogError("heroPlayer is null");
		}
		heroPlayer._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		heroPlayer.GetComponent<CapsuleCollider>().isTrigger = true;
		heroPlayer.gameObject.tag = "Player";
	}

	private void CreateStageObject()
	{
		if (SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode > 0)
		{
			base.StartCoroutine(this.CreateStageObject((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "prefab_key"), (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "background_key")));
		}
	}

	/// <summary>
	/// The stage and background prefabs come from data table keys. The StageController is taken
	/// from the loaded stage object, and one end-of-frame wait follows the loads.
	/// </summary>
	private IEnumerator CreateStageObject(int stagePrefabPathKey, int backgroundPrefabPathKey)
	{
		GameObject stageObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(stagePrefabPathKey, null, true) as GameObject;
		this._currentStageController = stageObject.GetComponent<StageController>();
		this._currentStageController.SetStageMonsterData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
		this._StagePlayingInfo.SetStageCode(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
		SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(backgroundPrefabPathKey, null, true);
		yield return new WaitForEndOfFrame();
		yield break;
	}

	/// <summary>
	/// The level and exp slot index is 1 for paragon play and 0 otherwise; that flag was set by
	/// InitFieldPlay. Everything else is wrapped in one callback that runs once the hero actor
	/// exists.
	/// </summary>
	public void StartFieldPlay(Action completeAction)
	{
		this.ChangeStagePlayState(eFieldPlayState.eLOADING);
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			this._StagePlayingInfo.SetStartLevel(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[(!this._StagePlayingInfo._IsParagon) ? 0 : 1]._Value);
			this._StagePlayingInfo.SetStartExp(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Exps[(!this._StagePlayingInfo._IsParagon) ? 0 : 1]);
		}
		Action action = delegate
		{
			this.SettingCamera();
			SingletonGameObjectBase<InputController>.Instance.SetMovementSpace();
			this.InitUI();
			if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
			{
				SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateZoneGateNavigator();
				SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateOffscreenEnemyTracker();
			}
		};
		// The fake-hero branch applies only to solo play whose auto player sequence is positive or
		// exactly -100000100.
		if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay && (SingletonGameObjectBase<StageManager>.Instance._AutoPlayerSequence > 0 || SingletonGameObjectBase<StageManager>.Instance._AutoPlayerSequence == -100000100))
		{
			// Delegate.Combine runs the base setup first. Here completeAction runs last, after the
			// fake hero is spawned, the friend prompt is queued for the next scene load, the
			// hero's collider is changed and its unique code is moved to _HeroSeq.
			action = (Action)Delegate.Combine(action, new Action(delegate
			{
				this.CreateFakePartyHero();
				SingletonGameObjectBase<SceneManager>.Instance.AddSceneLoadCompleteAction(new Action<SceneType>(this.AskFakeHeroRequestFriend));
				this.SetPartyFieldHeroInfo(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
				SingletonGameObjectBase<ObjectManager>.Instance.ChangeUniqueCode(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._UniqueCode, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
				if (completeAction != null)
				{
					completeAction();
				}
			}));
		}
		else if (completeAction != null)
		{
			// Appended after the base setup, so the caller's action sees camera, input and UI
			// already prepared.
			action = (Action)Delegate.Combine(action, completeAction);
		}
		this.CreateHeroActor(action);
	}

	/// <summary>
	/// Runs on the next scene load. It offers a friend request only when that feature is available
	/// and the fake hero is neither a friend nor already requested; choosing OK sends the request.
	/// </summary>
	private void AskFakeHeroRequestFriend(SceneType sceneType)
	{
		if (!SingletonGameObjectBase<ContentsExcuteManager>.Instance.GetContentsAvailable(ContentsExcuteManager.ContentsType.RequestFriendship))
		{
			return;
		}
		if (!SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.IsExistFriend(this._FakePartyHero._CharSeq) && !SingletonGameObjectBase<FriendManager>.Instance._requestedFriendSeqs.Contains(this._FakePartyHero._CharSeq))
		{
			UISystemPopUp.Show(new SystemPopupInfo(920821401, delegate
			{
				SingletonGameObjectBase<FriendManager>.Instance.RequestFriendship(this._FakePartyHero._CharSeq, 0);
			}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
		}
	}

	/// <summary>
	/// Without a hero, a temporary character with seq 1 is built first. _currentStageController
	/// must already be set because its spawn point is used.
	/// </summary>
	public void CreateHeroActor(Action completeAction)
	{
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero == null)
		{
			SingletonBase<GameInfo>.Instance.InitTempCharacter();
			SingletonBase<GameInfo>.Instance.SetTempPlayingCharacter(1, null, null);
		}
		HeroSpawnPosition heroSpawnPosition = this._currentStageController._HeroSpawnPosition;
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(heroSpawnPosition.transform.position, heroSpawnPosition.transform.rotation, completeAction);
	}

	/// <summary>
	/// Builds the fake hero's CharacterInfo from StageManager._AutoPlayer with a zeroed two-slot
	/// exp array. Weapon enchant level is read from its equipment, or 0 without a weapon.
	/// </summary>
	public void CreateFakePartyHero()
	{
		int[] exps = new int[2];
		CharacterInfo characterInfo = new CharacterInfo(SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._CharacterSeq, SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._ClassCode, SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._Name, SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._Levels, exps, 0, 0, 0);
		int vip = SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._Vip;
		Dictionary<Constants.EquipmentParts, EquipmentItem> equipedItems = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._CharacterSeq);
		if (equipedItems == null)
		{
			Debug.LogError("equipedItems is null");
		}
		int enchantLevel = 0;
		if (equipedItems != null && equipedItems.ContainsKey(Constants.EquipmentParts.Weapon))
		{
			enchantLevel = equipedItems[Constants.EquipmentParts.Weapon]._EnchantLevel;
		}
		HeroSpawnPosition heroSpawnPosition = this._currentStageController._HeroSpawnPosition;
		SingletonGameObjectBase<CharacterManager>.Instance.CreateFakePartyHero(characterInfo, SingletonGameObjectBase<StageManager>.Instance._AutoPlayer._CharacterSeq, heroSpawnPosition.transform.position, Vector3.zero, vip, enchantLevel, delegate(FakePartyHero spawnFakeHero)
		{
			// Auto play can't start inside the spawn callback, so a coroutine waits for the actor
			// and for field loading.
			base.StartCoroutine(this.ToggleAutoPlay(spawnFakeHero));
		});
	}

	/// <summary>
	/// Polls once per frame until the hero and actor exist, the actor has finished creating and
	/// field loading is complete. Then it turns auto play on for the fake hero.
	/// </summary>
	private IEnumerator ToggleAutoPlay(FakePartyHero fakeHero)
	{
		while (!(fakeHero != null) || !(fakeHero._ActorRoot != null) || !fakeHero._ActorRoot._IsCompleteCreate || !SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete)
		{
			yield return 0;
		}
		SingletonBase<GameInfo>.Instance.ToggleAutoPlay(fakeHero._ActorRoot, true);
		yield break;
	}

	public void SettingCamera()
	{
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject, new object[0]);
		SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);
	}

	public void SettingTest(Transform heroSpawnPos)
	{
	}

	/// <summary>
	/// Nothing runs before FieldLoadingComplete. Example: at timeScale 0.5 with a 0.02s real frame,
	/// party play adds 0.02 and solo play adds 0.01. Field missions update even while the boss
	/// direction runs.
	/// </summary>
	private void Update()
	{
		if (this._FieldLoadingComplete)
		{
			this.InputProcess();
			if (this.IsUpdateTime())
			{
				if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
				{
					this._StagePlayingInfo.UpdatePlayTime(Time.unscaledDeltaTime);
				}
				else
				{
					this._StagePlayingInfo.UpdatePlayTime(Time.deltaTime);
				}
				SingletonGameObjectBase<StageMissionManager>.Instance.Refresh();
			}
			if (this._FieldMissionManager != null)
			{
				this._FieldMissionManager.MissionUpdate();
			}
		}
	}

	/// <summary>
	/// False during boss direction or at timeScale 0, for example while paused.
	/// </summary>
	public bool IsUpdateTime()
	{
		return !this._IsBossDirection && Time.timeScale > 0f;
	}

	/// <summary>
	/// These three methods pass straight to the ComboManager created in _Awake.
	/// </summary>
	public void AddCombo(bool caching = false)
	{
		this._ComboManager.AddCombo(caching);
	}

	public void ResetFever(bool remainCheck = false)
	{
		this._ComboManager.ResetFever(remainCheck);
	}

	public void UpdateFever(float feverValue)
	{
		this._ComboManager.UpdateFever(feverValue);
	}

	/// <summary>
	/// With ScreenTouch control, Release and Tap touches move and Swipe_Excute touches swipe. Other
	/// control types only handle swipes, and other phases are ignored.
	/// </summary>
	protected void InputProcess()
	{
		if (SingletonGameObjectBase<TouchManager>.Instance._touches != null && SingletonGameObjectBase<TouchManager>.Instance._touches.Count > 0)
		{
			for (int i = 0; i < SingletonGameObjectBase<TouchManager>.Instance._touches.Count; i++)
			{
				if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch)
				{
					switch (SingletonGameObjectBase<TouchManager>.Instance._touches[i]._touchState)
					{
					case TouchInfoPhase.Release:
					case TouchInfoPhase.Tap:
						SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchMove(SingletonGameObjectBase<TouchManager>.Instance._touches[i]);
						break;
					case TouchInfoPhase.Swipe_Excute:
						SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchSwipe(SingletonGameObjectBase<TouchManager>.Instance._touches[i]);
						break;
					}
				}
				else
				{
					TouchInfoPhase touchState = SingletonGameObjectBase<TouchManager>.Instance._touches[i]._touchState;
					if (touchState == TouchInfoPhase.Swipe_Excute)
					{
						SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchSwipe(SingletonGameObjectBase<TouchManager>.Instance._touches[i]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns 0 when the hero has no actor root yet.
	/// </summary>
	public float GetSkillCoolTime(int skillCode)
	{
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
		{
			return SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.GetSkillCoolTime(skillCode);
		}
		return 0f;
	}

	/// <summary>
	/// Destroys spawned objects, syncs missions for the recorded stage code and removes the stage
	/// bless. It then ends play and sets the result flag, which releases any pending village or
	/// retry scene change.
	/// </summary>
	public void LeaveStage()
	{
		if (this._currentStageController != null)
		{
			this._currentStageController.DestroySpawnObjects();
		}
		SingletonGameObjectBase<StageMissionManager>.Instance.SyncStageMission(this._StagePlayingInfo._stageCode);
		SingletonGameObjectBase<BlessManager>.Instance.DelStageBless();
		this.RequestStagePlayingInfo();
		this.SetStageResultProcess(true);
	}

	/// <summary>
	/// Unlike LeaveStage, this leaves _isEndResultProcess unchanged and passes afterEvent on to
	/// StageManager.StageClear.
	/// </summary>
	public void RequestClearedStageInfo(Action<bool> afterEvent)
	{
		SingletonGameObjectBase<StageMissionManager>.Instance.EndCheck();
		this.RequestStagePlayingInfo();
		// By this point RequestStagePlayingInfo has already emptied _killMonsterList on the info
		// being passed.
		SingletonGameObjectBase<StageManager>.Instance.StageClear(this._StagePlayingInfo, afterEvent);
	}

	/// <summary>
	/// Guarded by IsPlaying, so a second call after the state is eNONE does nothing.
	/// </summary>
	private void RequestStagePlayingInfo()
	{
		if (!this.IsPlaying())
		{
			return;
		}
		this.ChangeStagePlayState(eFieldPlayState.eNONE);
		this._StagePlayingInfo._killMonsterList.Clear();
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.StopSoundByEndField();
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.ClearDelayExpUpdater(LevelType.Normal);
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.ClearDelayExpUpdater(LevelType.Paragon);
		}
	}

	public void SetStageResultProcess(bool isEnd)
	{
		this._isEndResultProcess = isEnd;
	}

	public void ReturnToVillage()
	{
		base.StartCoroutine(this.ChangeVillageScene());
	}

	/// <summary>
	/// Waits one frame at a time until SetStageResultProcess(true), then loads the village.
	/// </summary>
	private IEnumerator ChangeVillageScene()
	{
		while (!this._isEndResultProcess)
		{
			yield return 0;
		}
		SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
		yield break;
	}

	public void RetryStage()
	{
		base.StartCoroutine(this.ChangeRestartFieldScene());
	}

	private IEnumerator ChangeRestartFieldScene()
	{
		while (!this._isEndResultProcess)
		{
			yield return 0;
		}
		// Copied into locals before the scene change. The callback reapplies them only when the
		// loaded scene is RestartField.
		int stageCode = this._StagePlayingInfo._stageCode;
		bool isHard = SingletonGameObjectBase<StageManager>.Instance._IsHardMode;
		SingletonGameObjectBase<SceneManager>.Instance.AddSceneLoadCompleteAction(delegate(SceneType sceneType)
		{
			if (sceneType == SceneType.RestartField)
			{
				SingletonGameObjectBase<StageManager>.Instance.SetStageCode(stageCode);
				SingletonGameObjectBase<StageManager>.Instance.SetHardMode(isHard);
			}
		});
		SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.RestartField);
		yield break;
	}

	public void NextStage(Action afterAction)
	{
		// Started by method name with afterAction boxed as the argument, so renaming
		// NextStageProccess would not be caught at compile time.
		base.StartCoroutine("NextStageProccess", afterAction);
	}

	private IEnumerator NextStageProccess(object afterActionObj)
	{
		Debug.LogError("please renewal");
		yield return 0;
		yield break;
	}

	private void ChangeNextStageScene(bool isSuccess)
	{
		if (!isSuccess)
		{
			return;
		}
	}

	/// <summary>
	/// No-op without a stage controller. When the current zone index is above 0 and the new zone
	/// differs from the stored one, the previous zone trigger is checked before replacing it.
	/// </summary>
	public void SetCurrentZoneController(ZoneController controller)
	{
		if (this._currentStageController != null)
		{
			if (this._currentStageController._CurZoneIndex > 0 && this._currentStageController._curZoneController != null && this._currentStageController._curZoneController.GetZoneIndex() != controller.GetZoneIndex())
			{
				this._currentStageController.CheckPreviosZoneTrigger();
			}
			this._currentStageController._curZoneController = controller;
		}
	}

	/// <summary>
	/// Returns null when no stage controller exists.
	/// </summary>
	public ZoneController GetCurrentZoneController()
	{
		if (this._currentStageController != null)
		{
			return this._currentStageController._curZoneController;
		}
		return null;
	}

	public void TestPlay()
	{
		SingletonBase<GameInfo>.Instance._GamePlayType = GamePlayType.Test;
		SingletonBase<PickChecker>.Instance.DoNothing();
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.DoNothing();
		SingletonBase<CameraManager>.Instance.Initialize();
		this._currentStageController = (UnityEngine.Object.FindObjectOfType(typeof(StageController)) as StageController);
		// A positive _TestStageCode is used as-is; anything else becomes 0, for example -5 gives
		// 0.
		SingletonGameObjectBase<StageManager>.Instance.SetStageCode((!(this._currentStageController._TestStageCode > 0)) ? 0 : this._currentStageController._TestStageCode);
		if (this._currentStageController != null)
		{
			this._currentStageController.SetStageMonsterData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
		}
		// Runs after the hero is created. It forces the Field scene type and ePLAY, and only with
		// a test stage code does it start missions and show the start UI.
		this.StartFieldPlay(delegate
		{
			SingletonGameObjectBase<SceneManager>.Instance.SetOnlyCurrentSceneType(SceneType.Field);
			this.ChangeStagePlayState(eFieldPlayState.ePLAY);
			if (this._currentStageController._TestStageCode > 0)
			{
				SingletonGameObjectBase<StageMissionManager>.Instance.InitMyMission();
				SingletonGameObjectBase<StageMissionManager>.Instance.StartUpdater(SingletonGameObjectBase<StageManager>.Instance.GetAreaCode(this._currentStageController._TestStageCode), this._currentStageController._TestStageCode);
				this.ShowFieldStartUI();
			}
		});
	}

	/// <summary>
	/// Builds a temporary hero from the given seq, items and skills only when none exists. Spawns
	/// at the first HeroSpawnPosition found, and uses a new empty StageController. The state stays
	/// eLOADING here.
	/// </summary>
	public void TestPlay(int seq, int[] itemCodes = null, int[] skillCodes = null)
	{
		SingletonBase<GameInfo>.Instance._GamePlayType = GamePlayType.Test;
		this.ChangeStagePlayState(eFieldPlayState.eLOADING);
		SingletonBase<CameraManager>.Instance.Initialize();
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero == null)
		{
			SingletonBase<GameInfo>.Instance.InitTempCharacter();
			SingletonBase<GameInfo>.Instance.SetTempPlayingCharacter(seq, itemCodes, skillCodes);
		}
		HeroSpawnPosition heroSpawnPosition = UnityEngine.Object.FindObjectOfType(typeof(HeroSpawnPosition)) as HeroSpawnPosition;
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(heroSpawnPosition.transform.position, heroSpawnPosition.transform.rotation, null);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateZoneGateNavigator();
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateOffscreenEnemyTracker();
		this.SettingCamera();
		SingletonGameObjectBase<InputController>.Instance.CreateInputButtons();
		GameObject stageControllerObject = new GameObject("StageController");
		this._currentStageController = stageControllerObject.AddComponent<StageController>();
		this._currentStageController.SetStageMonsterData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
		this._StagePlayingInfo.SetStageCode(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
	}

	public void TestPvpCreateHeroActor()
	{
		HeroSpawnPosition heroSpawnPosition = UnityEngine.Object.FindObjectOfType(typeof(HeroSpawnPosition)) as HeroSpawnPosition;
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(heroSpawnPosition.transform.position, heroSpawnPosition.transform.rotation, null);
	}

	/// <summary>
	/// Clears combo and fever, then destroys the stage object through ResourceManager with no
	/// delay.
	/// </summary>
	public void ArrangeData()
	{
		if (this._ComboManager != null)
		{
			this._ComboManager.Reset();
			this._ComboManager.ResetFever(false);
		}
		if (this._currentStageController != null && this._currentStageController.gameObject != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this._currentStageController.gameObject, 0f);
		}
	}

	public void SetSpawnSeed(int seed)
	{
		this._spawnCheckSeed = seed;
	}

	/// <summary>
	/// Returns the stored seed and replaces it with Random.Range(10000, 60000) drawn with Unity
	/// Random seeded by it. Example: SetSpawnSeed(s) makes the next call return s and the call
	/// after that a value in 10000..59999 fixed by s. Random.seed is set back to the value read at
	/// the start.
	/// </summary>
	public int GetSyncedSeed()
	{
		int previousSeed = UnityEngine.Random.seed;
		int syncedSeed = this._spawnCheckSeed;
		UnityEngine.Random.seed = syncedSeed;
		this._spawnCheckSeed = UnityEngine.Random.Range(10000, 60000);
		UnityEngine.Random.seed = previousSeed;
		return syncedSeed;
	}

	/// <summary>
	/// Returns an empty string when there is no stage or zone controller.
	/// </summary>
	public string GetCurrentZoneCompleteQualificationInfos()
	{
		if (this._currentStageController != null && this._currentStageController._curZoneController != null)
		{
			return this._currentStageController._curZoneController.GetCompleteQualificationInfo();
		}
		return string.Empty;
	}

	/// <summary>
	/// A FakeHero remote type makes _IsFakeParty true from here on.
	/// </summary>
	public void SetStartTypes(Constants.StagePlayingInfo.StartRemoteType remoteType, Constants.StagePlayingInfo.StartMatchingType matchingType)
	{
		this._StagePlayingInfo.SetStartMatchingType(matchingType);
		this._StagePlayingInfo.SetStartRemoteType(remoteType);
	}

	public void Enter()
	{
		this._isStepEnd = true;
	}

	/// <summary>
	/// Ignored until Enter. Nothing happens while the revive popup is active. Otherwise an active
	/// pause button is clicked to bring up the pause UI.
	/// </summary>
	public void OnAppPause(bool pauseStatus)
	{
		if (!this._isStepEnd)
		{
			return;
		}
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRevivePopup.GetDefaultName()))
		{
			UIRevivePopup revivePopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIRevivePopup.GetDefaultName()) as UIRevivePopup;
			if (revivePopup.gameObject.activeInHierarchy)
			{
				return;
			}
		}
		string defaultName = UIBtnPause.GetDefaultName();
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(defaultName))
		{
			UIBtnPause pauseButton = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(defaultName) as UIBtnPause;
			if (pauseButton.gameObject.activeInHierarchy)
			{
				pauseButton.OnClickPause();
			}
		}
	}
}
