/*
 * Runs the daily dungeon game mode as a singleton. It keeps the server's daily status for each
 * dungeon type, loads one dungeon's table row into TableData, drives a state machine through the
 * mode's phases, counts kill and special-monster scores, and applies the server's result rewards.
 * Server status arrives through RecvDailyDungeonInfo into _todayDungeonInfo. SetCurrentDungeonCode
 * then picks a code by type and rank and loads its table data, which CheckStartDungeon and
 * SetSpawnObjectInfo read. Update counts down refresh times every frame, but ticks the state
 * machine, spawner and input only in the daily dungeon scene while not paused. SetResult ends a
 * run through a timed coroutine that freezes actors, clears stage objects and removes HUD pieces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;

public class ModeDailyDungeonManager : SingletonGameObjectBase<ModeDailyDungeonManager>
{
	public const float _readyTime = 3f;

	public static int _DayCount = 7;
	/// <summary>
	/// Counts the declared names of DungeonType on every read, so adding an enum member changes the
	/// result, and two names sharing one value are counted separately.
	/// </summary>
	public static int _DungeonTypeCount
	{
		get { return System.Enum.GetNames(typeof(ModeDailyDungeonConstants.DungeonType)).Length; }
	}
	public static int _DungeonDifficultyCount
	{
		get { return System.Enum.GetNames(typeof(ModeDailyDungeonConstants.DungeonDifficultyType)).Length; }
	}

	/// <summary>
	/// Holds one dungeon's table row. SetData copies most columns into the properties below. The
	/// ment, scene, background and sound properties instead query DataTable on every read using the
	/// current DungeonCode. Until SetData has run with a positive code, DungeonCode is 0 and those
	/// properties look up code 0.
	/// </summary>
	public class DailyDungeonMonsterTableData
	{
		/// <summary>
		/// Stays null until the first SetData call with a positive code. After that the same
		/// instance is reused and only its _Value changes.
		/// </summary>
		public Constants.ProtectedIntVal TimeLimit;

		public int DungeonCode { get; private set; }

		public int SpecialMonsterCode { get; private set; }
		public int SpecialMonsterSpawnTime { get; private set; }
		public int SpecialMonsterSpawnRate { get; private set; }
		public int SpecialMonsterHitRewardHp { get; private set; }
		public int SpecialMonsterHitRewardScore { get; private set; }
		public int SpecialMonsterKillRewardScore { get; private set; }

		public int MonsterSpawnCircle1 { get; private set; }
		public int MonsterSpawnCircle2 { get; private set; }
		/// <summary>
		/// Has a fixed length of 4. SetData fills index i from the column "type{i+1}_elite_rate",
		/// so index 0 reads type1_elite_rate and index 3 reads type4_elite_rate.
		/// </summary>
		public int[] MonsterEliteChangeRate = new int[4];

		/// <summary>
		/// Filled by SetData from both spawn circles, with up to three summon codes per circle, so
		/// it holds at most six entries and duplicates are kept. EliteMonsterCodeList gets an entry
		/// only for summons that have a positive elite code, so its indices need not line up with
		/// this list.
		/// </summary>
		public List<int> SpawnCircleMonsterCodeList = new List<int>();
		public List<int> EliteMonsterCodeList = new List<int>();

		public int BossMonsterCode { get; private set; }
		public int BossMonsterSpawnTime { get; private set; }
		public int BossMonsterSpawnLevel { get; private set; }
		public int MonsterLevel { get; private set; }

		public int DefenseProbCode { get; private set; }
		public int DefenseProbHP { get; private set; }
		public int NeedLevel { get; private set; }
		public int RewardExp { get; private set; }

		public int DailyMissionMentCode
		{
			get
			{
				// These getters unbox with a direct (int) cast, which throws InvalidCastException
				// if the stored object is not a boxed int. SetData uses Convert.ToInt32 instead,
				// which also accepts other numeric types.
				return (int)DataTable.Instance.GetData(DungeonCode, "daily_mission_ment");
			}
		}

		public int DailyMissionTimerMentCode
		{
			get
			{
				return (int)DataTable.Instance.GetData(DungeonCode, "daily_mission_timer_ment");
			}
		}
		public string DungeonSceneName
		{
			get
			{
				return (string)DataTable.Instance.GetData(DungeonCode, "scene_name");
			}
		}
		public int DungeonSceneKey
		{
			get
			{
				return (int)DataTable.Instance.GetData(DungeonCode, "scene_key");
			}
		}
		public int DungeonBackgroundKey
		{
			get
			{
				return (int)DataTable.Instance.GetData(DungeonCode, "background_key");
			}
		}
		public int DungeonSoundPathKey
		{
			get
			{
				return (int)DataTable.Instance.GetData(DungeonCode, "bgm_key");
			}
		}

		/// <summary>
		/// A code of 0 or less returns at once and leaves every previous value in place, including
		/// the old DungeonCode. Otherwise every field is overwritten from the table row of
		/// dungeonCode. The monster lists are rebuilt by following each spawn circle to its
		/// easy_object_data_code row, then to up to three summon codes, then to each summon's elite
		/// code.
		/// </summary>
		public void SetData(int dungeonCode)
		{
			if (dungeonCode <= 0)
			{
				return;
			}

			DungeonCode = dungeonCode;
			SpecialMonsterCode = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "special_monster_code"));
			SpecialMonsterSpawnTime = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "special_monster_spawn_time"));
			SpecialMonsterSpawnRate = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "special_monster_spawn_rate"));
			SpecialMonsterHitRewardHp = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "hit_reward_hp"));
			SpecialMonsterHitRewardScore = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "hit_reward_score"));
			SpecialMonsterKillRewardScore = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "kill_reward_score"));

			MonsterSpawnCircle1 = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "MonsterCircle_code1"));
			MonsterSpawnCircle2 = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "MonsterCircle_code2"));
			string rateCode = string.Empty;
			for (int i = 0; i < MonsterEliteChangeRate.Length; i++)
			{
				rateCode = "type" + (i + 1) + "_elite_rate";
				MonsterEliteChangeRate[i] = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, rateCode.ToString()));
			}
			int easyCircle1Code = 0;
			SpawnCircleMonsterCodeList.Clear();
			EliteMonsterCodeList.Clear();
			// Both circle codes are read before this loop. A circle code of 0 or less, or a circle
			// row without easy_object_data_code, adds nothing to either list.
			int[] easyCircle = new[] { MonsterSpawnCircle1, MonsterSpawnCircle2 };
			for (int i = 0; i < easyCircle.Length; i++)
			{
				if (easyCircle[i] <= 0)
					continue;

				if (!DataTable.Instance.HasData(easyCircle[i], "easy_object_data_code"))
					continue;

				easyCircle1Code = (int)DataTable.Instance.GetData(easyCircle[i], "easy_object_data_code");

				int summonCode = 0;
				int eliteCode = 0;

				// Checks the three summon slots summon_monster1_code to summon_monster3_code.
				// Missing or non-positive slots are skipped rather than ending the loop.
				for (int j = 0; j < 3; j++)
				{
					rateCode = "summon_monster" + (j + 1) + "_code";
					if (!DataTable.Instance.HasData(easyCircle1Code, rateCode))
						continue;

					summonCode = (int)DataTable.Instance.GetData(easyCircle1Code, rateCode);
					if (summonCode <= 0)
						continue;

					// These lists are cleared at the start of each SetData call, so they hold
					// only the codes of the current dungeon.
					SpawnCircleMonsterCodeList.Add(summonCode);

					if (!DataTable.Instance.HasData(summonCode, "elite_monster_code"))
						continue;

					eliteCode = (int)DataTable.Instance.GetData(summonCode, "elite_monster_code");
					if (eliteCode <= 0)
						continue;

					EliteMonsterCodeList.Add(eliteCode);
				}
			}
			BossMonsterCode = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "boss_monster_code"));
			BossMonsterSpawnTime = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "boss_moster_spawn_time"));
			BossMonsterSpawnLevel = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "boss_monster_level"));
			MonsterLevel = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "spawn_monster_level"));
			DefenseProbCode = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "defence_object_code"));
			DefenseProbHP = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "defence_object_hp"));
			NeedLevel = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "need_level"));
			RewardExp = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "reward_exp"));

			// The existing ProtectedIntVal is kept rather than replaced, so any holder of this
			// reference sees the new limit once _Value is assigned.
			if (TimeLimit == null)
			{
				TimeLimit = new Constants.ProtectedIntVal();
			}

			TimeLimit._Value = System.Convert.ToInt32(DataTable.Instance.GetData(dungeonCode, "time_limit"));
		}
	}

	/// <summary>
	/// Carries one parsed server group into the TodayDungeonInfo constructor. The list reference is
	/// stored as is, and TodayDungeonInfo copies its elements into its own list.
	/// </summary>
	private class DailyDungeonInformProtocolInfo
	{
		public int _ticket;
		public int _ticketLimit;
		public int _refreshRemain;
		public int _clearMaxRank;
		public int _dayOff;
		public List<int> _dungeonCodeList;

		protected DailyDungeonInformProtocolInfo() { }

		public DailyDungeonInformProtocolInfo(int ticket, int ticketLimit, int refreshRemain, int clearMaxRank, int dayOff, List<int> dungeonCodeList)
		{
			_ticket = ticket;
			_ticketLimit = ticketLimit;
			_refreshRemain = refreshRemain;
			_clearMaxRank = clearMaxRank;
			_dayOff = dayOff;
			_dungeonCodeList = dungeonCodeList;
		}
	}

	/// <summary>
	/// Writes through this property have no effect. The value changes only through _resultType,
	/// which InitDailyDungeon resets to GameEndAlert and SetResult sets.
	/// </summary>
	public ModeDailyDungeonConstants.ResultType _ResultType
	{
		get
		{
			return _resultType;
		}
		private set
		{	}
	}
	private ModeDailyDungeonConstants.ResultType _resultType;

	/// <summary>
	/// Snapshot of the hero's normal level, experience and accumulated experience, taken by
	/// InitDailyDungeon before the run starts.
	/// </summary>
	public int HeroStartLevel;
	public int HeroStartExp;
	public int HeroStartAccumExp;

	public int HeroStartGold;
	public int HeroStartPowder;
	public int DungeonTicketCount;

	public DailyDungeonMonsterTableData TableData = new DailyDungeonMonsterTableData();

	/// <summary>
	/// InitDailyDungeon clears this list. DeadMonster adds 1.0 for each special monster killed
	/// during play. For Gold and Powder dungeons, SetResult adds 100 minus the remaining HP percent
	/// of each special monster still alive. The getter returns the live list itself.
	/// </summary>
	private List<float> _SpecialMonsterHPList = new List<float>();

	public List<float> GetSpecialMonsterHPList()
	{
		return _SpecialMonsterHPList;
	}

	private float _DefenseObjectRemainHP = 0f;

	/// <summary>
	/// A percentage from 0 to 100 of the defense object's current HP, written only by
	/// SetDefenseObjectHealthPoint.
	/// </summary>
	public float DefenseObjectRemainHP { get { return _DefenseObjectRemainHP; } }

	public int _monsterDeathCount = 0;
	private int _normalScore = 0;
	public int _mandrakeHealthHitCount = 0;
	private int _mandrakeDeathCount = 0;
	private int _bonusScore = 0;

	public int NormalScore
	{
		get { return _normalScore; }
	}

	/// <summary>
	/// Computed on every read from the hit and kill counters and the table's reward values.
	/// Example: 5 hits at 10 points plus 2 kills at 50 points gives 50 + 100 = 150.
	/// </summary>
	public int BonusScore
	{
		get { return _mandrakeHealthHitCount * TableData.SpecialMonsterHitRewardScore + _mandrakeDeathCount * TableData.SpecialMonsterKillRewardScore; }
	}

	public int _currentDungeonCode;
	public ModeDailyDungeonConstants.DungeonType _dungeonType = ModeDailyDungeonConstants.DungeonType.Gold;
	/// <summary>
	/// True for Gold and Powder and false for Material_1 and Material_2. It is set in both
	/// InitDailyDungeon and RecvDailyDungeonStart and decides whether DeadMonster drops currency.
	/// Any other type leaves the previous value.
	/// </summary>
	public bool isGoldDungeon = true;

	public DefenseObjectDailyDungeon _DefenseObject { get; private set; }

	/// <summary>
	/// Each access looks up the container by name in UIControlManager; no reference is cached here.
	/// </summary>
	public UIModeDailyDungeonHUD _hud { get { return UIControlManager.Instance.GetUIContainer<UIModeDailyDungeonHUD>("UIModeDailyDungeonHUD"); } }
	public UIDailyDungeon _uiContainer { get { return UIControlManager.Instance.GetUIContainer<UIDailyDungeon>("UIDailyDungeon"); } }
	private UIModeResultDailyDungeon _uiResult
	{
		get { return UIControlManager.Instance.GetUIContainer<UIModeResultDailyDungeon>("UIModeResultDailyDungeon"); }
		set
		{ }
	}

	/// <summary>
	/// Keyed by DungeonType cast from the server group number. RecvDailyDungeonInfo clears and
	/// rebuilds it whole, and every lookup helper below reads from it.
	/// </summary>
	private Dictionary<ModeDailyDungeonConstants.DungeonType, TodayDungeonInfo> _todayDungeonInfo = new Dictionary<ModeDailyDungeonConstants.DungeonType, TodayDungeonInfo>();

	public ModeController _curModeController;

	private StateMachine<ModeDailyDungeonConstants.ModeDailyDungeonStateType, Object> _stateMachine = new StateMachine<ModeDailyDungeonConstants.ModeDailyDungeonStateType, Object>();

	public ModeDailyDungeonConstants.ModeDailyDungeonStateType _PrevStateType { get; protected set; }
	public ModeDailyDungeonConstants.ModeDailyDungeonStateType _CurStateType { get; protected set; }

	/// <summary>
	/// _isPause stops everything in Update except the refresh countdowns. _isGameOver and
	/// _isPlaying stop only the spawner and input, not the state machine.
	/// </summary>
	private bool _isGameOver;
	private bool _isPlaying;
	private bool _isPause;

	private ObjectSpawnSupporter _SpawnSupportController = new ObjectSpawnSupporter();

	/// <summary>
	/// Registers every mode state once, when the singleton wakes, so ChangeState can find them
	/// later.
	/// </summary>
	protected override void _Awake()
	{
		SetStateList();
	}

	private void SetStateList()
	{
		_stateMachine.SetGlobalState(new ModeDailyDungeonGlobalState());
		_stateMachine.AddState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.Init, new ModeDailyDungeonInitState());
		_stateMachine.AddState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.WaitAssetBundleLoaded, new ModeDailyDungeonWaitAssetBundle());
		_stateMachine.AddState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.Ready, new ModeDailyDungeonReady());
		_stateMachine.AddState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.Start, new ModeDailyDungeonStart());
		_stateMachine.AddState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.Play, new ModeDailyDungeonPlay());
		_stateMachine.AddState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.TimeOver, new ModeDailyDungeonTimeOver());
		_stateMachine.AddState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.HeroDie, new ModeDailyDungeonHeroDie());
		_stateMachine.AddState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.FailDefenseObject, new ModeDailyDungeonFailDefenseObject());
		_stateMachine.AddState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.GameOver, new ModeDailyDungeonGameOver());
	}

	/// <summary>
	/// Ignored when stateType equals the current state, and in that case afterAction does not run.
	/// The previous state is recorded before the switch, and args go to the new state. Before any
	/// change, _CurStateType holds the enum's default value, so a first request for the state whose
	/// value is 0 is ignored.
	/// </summary>
	public void ChangeState(ModeDailyDungeonConstants.ModeDailyDungeonStateType stateType, System.Action afterAction = null, params object[] args)
	{
		if (_CurStateType != stateType)
		{
			_PrevStateType = _CurStateType;
			_CurStateType = stateType;
			_stateMachine.ChangeState(stateType, args);

			if (afterAction != null)
			{
				afterAction();
			}
		}
	}

	/// <summary>
	/// Refresh countdowns tick first, in every scene, so open times stay current while the player
	/// is in menus outside the dungeon scene.
	/// </summary>
	private void Update()
	{
		Dictionary<ModeDailyDungeonConstants.DungeonType, TodayDungeonInfo>.Enumerator enumerator = _todayDungeonInfo.GetEnumerator();
		while (enumerator.MoveNext())
		{
			enumerator.Current.Value.UpdateRemainTime();
		}

		if (SceneManager.Instance._CurrentSceneType != SceneType.ModeDailyDungeon)
		{
			return;
		}

		if (_isPause)
		{
			return;
		}

		// The state machine still ticks after game over and before play starts. Only the spawner
		// and input below depend on those two flags.
		_stateMachine.Update();


		if (_isGameOver)
		{
			return;
		}
		if (!_isPlaying)
		{
			return;
		}
		if (_SpawnSupportController != null)
		{
			_SpawnSupportController.Update();
		}
		InputProcess();
	}

	/// <summary>
	/// With ScreenTouch control, release and tap feed touch movement and an executed swipe feeds
	/// the swipe handler. With any other control type, only swipes are forwarded. An empty or null
	/// touch list does nothing.
	/// </summary>
	protected void InputProcess()
	{
		if (TouchManager.Instance._touches != null && TouchManager.Instance._touches.Count > 0)
		{
			for (int i = 0; i < TouchManager.Instance._touches.Count; i++)
			{
				if (GameInfo.Instance._ControlTtype == GameControlType.ScreenTouch)
				{
					switch (TouchManager.Instance._touches[i]._touchState)
					{
						case TouchInfoPhase.Release:
						case TouchInfoPhase.Tap:
						{
							InputController.Instance.UpdateScreenTouchMove(TouchManager.Instance._touches[i]);
						}
						break;

						case TouchInfoPhase.Swipe_Excute:
						{
							InputController.Instance.UpdateScreenTouchSwipe(TouchManager.Instance._touches[i]);
						}
						break;
					}
				}
				else
				{
					switch (TouchManager.Instance._touches[i]._touchState)
					{
						case TouchInfoPhase.Swipe_Excute:
						{
							InputController.Instance.UpdateScreenTouchSwipe(TouchManager.Instance._touches[i]);
						}
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Stored for the result coroutine, which sets the object's force groups to None when a run
	/// ends.
	/// </summary>
	public void SetDefenseObject(DefenseObjectDailyDungeon defenseObjectDailyDungeon)
	{
		_DefenseObject = defenseObjectDailyDungeon;
	}

	/// <summary>
	/// Builds the play HUD for the current _dungeonType, the potion slot, an auto-battle button
	/// bound to the hero's actor, and the input buttons and move controller.
	/// </summary>
	public void InitGamePlayUI()
	{
		UIModeDailyDungeonHUD.Create(_dungeonType);
		UIPotionSlot.Create();
		UIBtnAutoBattle autoBtn = UIBtnAutoBattle.Create(CharacterManager.Instance._Hero._ActorRoot);
		if (autoBtn != null)
			autoBtn.SetState();
		InputController.Instance.CreateInputButtons();
		InputController.Instance.CreateMoveController();
	}

	/// <summary>
	/// Returns -1 for an unknown type or when the countdown is at or below zero. Otherwise it
	/// returns whole seconds, truncated. Example: 12.7 gives 12, and 0.5 truncates to 0, which also
	/// gives -1.
	/// </summary>
	public int GetDungeonRemainTime(int type)
	{
		if (!_todayDungeonInfo.ContainsKey((ModeDailyDungeonConstants.DungeonType)type))
		{
			return -1;
		}

		if (_todayDungeonInfo[(ModeDailyDungeonConstants.DungeonType)type].RemainTime <= 0)
		{
			return -1;
		}
		return _todayDungeonInfo[(ModeDailyDungeonConstants.DungeonType)type].RemainTime;
	}

	public bool IsOpenToday(int index)
	{
		ModeDailyDungeonConstants.DungeonType type = (ModeDailyDungeonConstants.DungeonType)index;
		if (!_todayDungeonInfo.ContainsKey(type))
		{
			return false;
		}

		TodayDungeonInfo info = _todayDungeonInfo[type];
		if (info == null)
		{
			return false;
		}
		
		return info.IsTodayOpen;
	}

	/// <summary>
	/// Returns false with both counts 0 when the type has no server data. Otherwise it returns true
	/// with the ticket count and ticket limit.
	/// </summary>
	public bool GetCurrentTicketCount(int dungeonType, out int curCount, out int maxCount)
	{
		if (_todayDungeonInfo.ContainsKey((ModeDailyDungeonConstants.DungeonType)dungeonType))
		{
			curCount = _todayDungeonInfo[(ModeDailyDungeonConstants.DungeonType)dungeonType].TicketCount;
			maxCount = _todayDungeonInfo[(ModeDailyDungeonConstants.DungeonType)dungeonType].TicketLimit;
			return true;
		}
		else
		{
			curCount = 0;
			maxCount = 0;
			return false;
		}
	}

	/// <summary>
	/// Runs three checks in order, and each failure shows a popup and returns false. First the
	/// hero's level must reach TableData.NeedLevel, so table data for the chosen dungeon must
	/// already be loaded. Then the type must be known with TicketCount below TicketLimit. Last,
	/// Material dungeons need InvenCheckBeforeStage to pass. Example: TicketCount 3 with
	/// TicketLimit 3 is refused.
	/// </summary>
	public bool CheckStartDungeon()
	{
		bool remainLevel = CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel < TableData.NeedLevel;
		if (remainLevel)
		{
			UISystemFadeOutPopUp.Confirm(GameUtil.InsertName(LocalizationUtil.GetMent(920837010), new string[] { TableData.NeedLevel.ToString() }));
			return false;
		}

		// True when the start must be refused: either no server data exists for the type, or
		// TicketCount has reached TicketLimit.
		bool remainTicket = !_todayDungeonInfo.ContainsKey(_dungeonType) || !(_todayDungeonInfo[_dungeonType].TicketCount < _todayDungeonInfo[_dungeonType].TicketLimit);
		if (remainTicket)
		{
			UISystemPopUp.Show(new SystemPopupInfo(920837006, null, UISystemPopUp.ButtonTextCode.OK));
			return false;
		}

		switch (_dungeonType)
		{
			case ModeDailyDungeonConstants.DungeonType.Material_1:
			case ModeDailyDungeonConstants.DungeonType.Material_2:
				{
					bool invenRemain = !ItemManager.Instance.InvenCheckBeforeStage();
					if (invenRemain)
					{
						UISystemPopUp.Show(new SystemPopupInfo(920801027, () =>
						{

						}, UISystemPopUp.ButtonTextCode.OK));
						return false;
					}
				}
				break;
		}
		
		// Reached only after the ticket check above has passed, so this comparison is true here.
		return _todayDungeonInfo[_dungeonType].TicketCount < _todayDungeonInfo[_dungeonType].TicketLimit;
	}

	/// <summary>
	/// Returns 0 for an unknown type, and otherwise the server's clear_max_rank for that type.
	/// </summary>
	public int GetClearedRankOfDungeonType(int type)
	{
		return _todayDungeonInfo.ContainsKey((ModeDailyDungeonConstants.DungeonType)type) ? _todayDungeonInfo[(ModeDailyDungeonConstants.DungeonType)type].ClearedRank : 0;
	}

	/// <summary>
	/// Does no checks. An unknown type throws KeyNotFoundException, and a rank outside DungeonCodes
	/// throws ArgumentOutOfRangeException.
	/// </summary>
	public int GetDungeonCode(int dungeonType, int rank)
	{
		return _todayDungeonInfo[(ModeDailyDungeonConstants.DungeonType)dungeonType].DungeonCodes[rank];
	}

	public int GetCurrentDungeonClearedRank()
	{
		return !_todayDungeonInfo.ContainsKey(_dungeonType) ? 0 : _todayDungeonInfo[_dungeonType].ClearedRank;
	}

	/// <summary>
	/// Daily status for one dungeon type, built from one server group. Its countdown to the next
	/// refresh is ticked by the manager's Update. Fields left at -1 mean the constructor received
	/// null info.
	/// </summary>
	private class TodayDungeonInfo
	{
		private ModeDailyDungeonConstants.DungeonType _dungeonType;
		private bool _isTodayOpen;
		public bool IsTodayOpen { get { return _isTodayOpen; } private set{} }
		
		private List<int> _dungeonCodes = new List<int>();
		public List<int> DungeonCodes { get { return _dungeonCodes; } private set { } }

		private int _clearedRank = -1;
		public int ClearedRank { get { return _clearedRank; } private set{} }

		private int _ticketCount = -1;
		public int TicketCount { get { return _ticketCount; } set { _ticketCount = value;} }

		private int _ticketLimit = -1;
		public int TicketLimit { get { return _ticketLimit; } private set { } }

		private float _remainTimeForOpen = -1f;
		/// <summary>
		/// The time is stored as a float and read back truncated to int. Setting a positive value
		/// starts the countdown. Setting 0 or less leaves the countdown flag as it was.
		/// </summary>
		public int RemainTime		
		{
			get { return (int)_remainTimeForOpen; }
			set
			{
				_remainTimeForOpen = value;
				if (_remainTimeForOpen > 0)
				{
					isTimeCheck = true;
				}
			}
		}

		private bool isTimeCheck = false;

		protected TodayDungeonInfo()
		{ }

		public TodayDungeonInfo(int index, DailyDungeonInformProtocolInfo dailyDungeonInformProtocolInfo)
		{
			if (dailyDungeonInformProtocolInfo == null)
				return;

			_dungeonType = (ModeDailyDungeonConstants.DungeonType)index;
			_ticketCount = dailyDungeonInformProtocolInfo._ticket;
			_ticketLimit = dailyDungeonInformProtocolInfo._ticketLimit;
			RemainTime = dailyDungeonInformProtocolInfo._refreshRemain;
			_clearedRank = dailyDungeonInformProtocolInfo._clearMaxRank;
			// Convert.ToBoolean makes any nonzero dayoff value true and 0 false.
			_isTodayOpen = System.Convert.ToBoolean(dailyDungeonInformProtocolInfo._dayOff);

			_dungeonCodes.Clear();

			// Copies the codes into this object's own list. A code's position in the list is the
			// rank that GetDungeonCode and SetCurrentDungeonCode index by.
			for (int i = 0; i < dailyDungeonInformProtocolInfo._dungeonCodeList.Count; i++)
			{
				int dungeonCode = dailyDungeonInformProtocolInfo._dungeonCodeList[i];
				_dungeonCodes.Add(dungeonCode);
			}
		}

		/// <summary>
		/// Subtracts the scaled Time.deltaTime each frame while the time is positive. On the first
		/// frame it is at or below zero, it sets -1, stops counting, and refreshes the difficulty
		/// info if the dungeon UI exists and this type is the selected one. The refresh happens
		/// once per countdown.
		/// </summary>
		public void UpdateRemainTime()
		{
			if (!isTimeCheck)
			{
				return;
			}

			if (_remainTimeForOpen > 0)
			{
				_remainTimeForOpen -= UnityEngine.Time.deltaTime;
			}
			else
			{
				_remainTimeForOpen = -1f;
				isTimeCheck = false;

				if (ModeDailyDungeonManager.Instance._uiContainer != null
					&& ModeDailyDungeonManager.Instance._dungeonType == _dungeonType)
				{
					ModeDailyDungeonManager.Instance._uiContainer.ResfreshDifficultyInfo();
				}
			}
		}
	}
	/// <summary>
	/// Asks SetSpawnObjectInfo for the special monster and lucky prob types. Each request is
	/// skipped unless positions for that type were registered through SetSpawnObjectPosition.
	/// </summary>
	public void InitSpawnObject()
	{
		SetSpawnObjectInfo(ModeDailyDungeonConstants.SpawnObjectType.Special_Monster);
		SetSpawnObjectInfo(ModeDailyDungeonConstants.SpawnObjectType.Lucky_Prob);
	}

	/// <summary>
	/// _currentDungeonCode and _dungeonType must be set first. The method snapshots the hero's
	/// stats, reloads table data, and obtains the mode controller: loaded from the prefab_key
	/// resource in Service play, otherwise found in the scene. It then spawns the hero at the
	/// controller's spawn point. Spawn info is requested after the table load because it reads
	/// TableData. All three play flags end false, so spawning and input stay off until
	/// SetPlay(true).
	/// </summary>
	public void InitDailyDungeon()
	{
		_resultType = ModeDailyDungeonConstants.ResultType.GameEndAlert;

		HeroStartLevel = CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel;
		HeroStartExp = CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentExp;
		HeroStartAccumExp = CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentAccumulateExp;

		HeroStartGold = CharacterManager.Instance._Hero._currentGold;
		HeroStartPowder = CharacterManager.Instance._Hero._Info._Powder._Value;

		_SpecialMonsterHPList.Clear();

		SetTableData(_currentDungeonCode);
		CameraManager.Instance.Initialize();
		CameraManager.Instance._mainCamera.camera.fieldOfView = 25.3f;

		if (GameInfo.Instance._GamePlayType == GamePlayType.Service)
		{
			int modePrefabKey = (int)DataTable.Instance.GetData(_currentDungeonCode, "prefab_key");
			GameObject modeController = ResourceManager.Instance.LoadResource(modePrefabKey) as GameObject;
			_curModeController = modeController.GetComponent<ModeController>();

			int modeBackgroundKey = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.DungeonBackgroundKey;
			GameObject modeBgController = ResourceManager.Instance.LoadResource(modeBackgroundKey) as GameObject;
			
		}
		else
		{
			_curModeController = FindObjectOfType<ModeController>();
		}

		// Needs a controller from one of the branches above. If FindObjectOfType finds none, this
		// call throws NullReferenceException.
		_curModeController.LoadComplete();

		HeroSpawnPosition spawn = _curModeController._HeroSpawnPosition;
		CharacterManager.Instance._Hero.CreateActor(spawn.transform.position, spawn.transform.rotation, () =>
		{
			CameraManager.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
			CameraManager.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);
		});

		CharacterManager.Instance._Hero.CreateZoneGateNavigator();
		CharacterManager.Instance._Hero.CreateOffscreenEnemyTracker();


		_DailyDungeonMovingAction = new DailyDungeonMovingAction();
		InitSpawnObject();

		switch (_dungeonType)
		{
			case ModeDailyDungeonConstants.DungeonType.Gold:
			case ModeDailyDungeonConstants.DungeonType.Powder:
				{
					isGoldDungeon = true;
				}
				break;
			case ModeDailyDungeonConstants.DungeonType.Material_1:
			case ModeDailyDungeonConstants.DungeonType.Material_2:
				{
					isGoldDungeon = false;
				}
				break;
		}

		SetGameOver(false);
		SetPlay(false);
		SetPause(false);
	}

	/// <summary>
	/// Records the result before starting the coroutine, because ClearAllStageObject reads
	/// _resultType. For Gold and Powder it logs the damage done to each special monster still
	/// alive. Example: 30 of 120 HP left is 25 percent health, so 75 is added.
	/// </summary>
	public void SetResult(ModeDailyDungeonConstants.ResultType resultType)
	{
		_resultType = resultType;

		switch (_dungeonType)
		{
			case ModeDailyDungeonConstants.DungeonType.Gold:
			case ModeDailyDungeonConstants.DungeonType.Powder:
				{
					List<Actor> monsterList = ObjectManager.Instance.GetMonsterList();
					for (int i = 0; i < monsterList.Count; i++)
					{
						Actor monster = monsterList[i];
						if (monster != null && monster._ObjectCode == TableData.SpecialMonsterCode)
						{
							float nowHp = monster._CurrentHp;
							float maxHp = monster._MaxHp;
							float health = (nowHp / maxHp) * 100.0f;
							_SpecialMonsterHPList.Add(100.0f - health);
						}
					}
				}
				break;
		}

		StopCoroutine("StageCompleteProccess");
		StartCoroutine(StageCompleteProccess(_resultType));
	}

	/// <summary>
	/// Ends a run in timed steps. After the current frame ends, it turns off auto play, neutralizes
	/// living actors, destroys stage objects, empties spawn positions, the spawner and the spawn
	/// wait line, and kills stage-spawned actors on success only. It then removes pause, auto,
	/// mission, clock and HUD UI and blocks input. Next come a slow-motion pause, then move
	/// controller and HUD teardown, and finally an HP bar refresh.
	/// </summary>
	IEnumerator StageCompleteProccess(ModeDailyDungeonConstants.ResultType result)
	{
		yield return new WaitForEndOfFrame();

		Player player = CharacterManager.Instance._Hero._ActorRoot;
		if (player)
			GameInfo.Instance.ToggleAutoPlay(player, false);
		else
			GameInfo.Instance.ToggleAutoPlay(AutoPlayType.None);

		StopAllActor();
		ClearAllStageObject();

		// After this clear, SetSpawnObjectInfo finds no positions until they are registered again.
		// Because SetSpawnObjectPosition uses Dictionary.Add, the clear also lets positions be
		// re-registered without a duplicate-key exception.
		if (_SpawnObjectPositionList != null)
		{
			_SpawnObjectPositionList.Clear();
		}

		if (_SpawnSupportController != null)
		{
			_SpawnSupportController.ResetInfos();
		}

		ObjectManager.Instance._ObjSpawnController.ClearSpawnWaitLine();

		// On GameFail the remaining actors are left in place; only GameSuccess kills or removes
		// them.
		switch (result)
		{
			case ModeDailyDungeonConstants.ResultType.GameFail:
				break;

			case ModeDailyDungeonConstants.ResultType.GameSuccess:
				ClearAllActor();
				break;
		}

		// This runs after ClearAllStageObject, so the defense object still had its DefenseObject
		// force group during that sweep and was skipped by it.
		if (_DefenseObject != null)
		{
			_DefenseObject.ChangeForceGroup(Constants.ForceGroupType.None);
			_DefenseObject.AddForceGroup(Constants.ForceGroupType.None);
			_DefenseObject.ChangeHostileForceGroup(Constants.ForceGroupType.None);
		}

		UIControlManager.Instance.DestroyUIContainer(UIBtnPause.GetDefaultName());
		UIControlManager.Instance.DestroyUIContainer(UIBtnAutoBattle.GetDefaultName());
		UIControlManager.Instance.DestroyUIContainer(UIBtnFieldMission.GetDefaultName());
		UIControlManager.Instance.DestroyUIContainer(UIClearTime.GetDefaultName());
		UIControlManager.Instance.DestroyUIContainer("UIModeDailyDungeonHUD");

		InputController.Instance.SetAllowedInput(AllowInputType.None);

		// WaitForSeconds uses scaled time, so 0.3 seconds at a time scale of 0.2 lasts about 1.5
		// real seconds of slowed game and lowered sound pitch.
		Time.timeScale = 0.2f;
		SoundManager.Instance.SetPitch(0.75f);
		yield return new WaitForSeconds(0.3f);
		SoundManager.Instance.SetPitch(1f);
		Time.timeScale = 1f;

		yield return new WaitForSeconds(1f);
		InputController.Instance.DestroyMoveController();

		UIControlManager.Instance.VisibleHud(false);
		UIControlManager.Instance.DestroyUIContainer(UIPlayerStateBar.GetDefaultName());
		UIControlManager.Instance.DestroyUIContainer(UISkillBar.GetDefaultName());
		UIControlManager.Instance.DestroyUIContainer(UIPotionSlot.GetDefaultName());
		ChatManager.Instance.DestroyUI();

		yield return new WaitForSeconds(2f);

		if (CharacterManager.Instance._Hero != null && CharacterManager.Instance._Hero._ActorRoot != null)
		{
			CharacterManager.Instance._Hero._ActorRoot.RefreshHpBar();
		}
	}

	/// <summary>
	/// A code of 0 or less leaves TableData unchanged, as SetData returns early.
	/// </summary>
	public void SetTableData(int dungeonCode)
	{
		TableData.SetData(dungeonCode);
	}


	private Dictionary<ModeDailyDungeonConstants.SpawnObjectType, List<Vector3>> _SpawnObjectPositionList = new Dictionary<ModeDailyDungeonConstants.SpawnObjectType, List<Vector3>>();
	/// <summary>
	/// Dictionary.Add throws ArgumentException if positions for objType are already registered.
	/// ResetPlayInfo or the result coroutine must clear them before a new run registers them again.
	/// </summary>
	public void SetSpawnObjectPosition(ModeDailyDungeonConstants.SpawnObjectType objType, List<Vector3> spawnPos)
	{
		if (_SpawnObjectPositionList == null)
		{
			return;
		}
		_SpawnObjectPositionList.Add(objType, spawnPos);
	}

	/// <summary>
	/// Does nothing without registered positions for objType. Each case fills in the code and spawn
	/// settings, with defaults of count 1, no delay, rate 100 and refItemCode -1. Special monsters
	/// and the boss take their delay from the table, and the special monster also takes its rate.
	/// The spawner then gets the registered position list.
	/// </summary>
	public void SetSpawnObjectInfo(ModeDailyDungeonConstants.SpawnObjectType objType, SpawnObject Changer = null)
	{
		if (_SpawnSupportController == null)
		{
			return;
		}

		if (_SpawnObjectPositionList == null)
		{
			return;
		}
		if (!_SpawnObjectPositionList.ContainsKey(objType))
		{
			return;
		}

		int objectCode = 0;
		int objectCount = 1;
		int spawnLater = 0;
		int spawnRate = 100;
		int refItemCode = -1;
		switch (objType)
		{
			case ModeDailyDungeonConstants.SpawnObjectType.Special_Monster:
				objectCode = TableData.SpecialMonsterCode;
				objectCount = -1;
				spawnLater = TableData.SpecialMonsterSpawnTime;
				spawnRate = TableData.SpecialMonsterSpawnRate;
				break;

			case ModeDailyDungeonConstants.SpawnObjectType.Lucky_Prob:
				refItemCode = 550156;
				break;

			case ModeDailyDungeonConstants.SpawnObjectType.Boss:
				objectCode = TableData.BossMonsterCode;
				spawnLater = TableData.BossMonsterSpawnTime;
				break;

			case ModeDailyDungeonConstants.SpawnObjectType.SpawnCircle1:
				objectCode = TableData.MonsterSpawnCircle1;
				break;

			case ModeDailyDungeonConstants.SpawnObjectType.SpawnCircle2:
				objectCode = TableData.MonsterSpawnCircle2;
				break;

			case ModeDailyDungeonConstants.SpawnObjectType.DefenseObject:
				objectCode = TableData.DefenseProbCode;
				break;
			default:
				return;
		}

		// A table value of 0 or less, such as a dungeon with no boss, queues nothing.
		if (objectCode <= 0)
			return;

		_SpawnSupportController.AddSpawnInfo(objectCode, objectCount, spawnLater, spawnRate, _SpawnObjectPositionList[objType], Changer, refItemCode);
	}

	/// <summary>
	/// Zeroes the score counters and empties the spawn positions and the spawner.
	/// _monsterDeathCount, _SpecialMonsterHPList and the defense HP percent are not touched here.
	/// </summary>
	public void ResetPlayInfo()
	{
		_mandrakeHealthHitCount = 0;
		_mandrakeDeathCount = 0;
		_normalScore = 0;
		_bonusScore = 0;

		_SpawnObjectPositionList.Clear();
		_SpawnSupportController.ResetInfos();
	}

	/// <summary>
	/// Returns 0 and leaves _currentDungeonCode unchanged for an unknown type. Otherwise rank
	/// indexes that type's code list, so codes [101, 102, 103] with rank 1 select 102. That code's
	/// table row is then loaded.
	/// </summary>
	public int SetCurrentDungeonCode(int dungeonType, int rank)
	{
		if(!_todayDungeonInfo.ContainsKey((ModeDailyDungeonConstants.DungeonType)dungeonType))
			return 0;
		
		_currentDungeonCode = _todayDungeonInfo[(ModeDailyDungeonConstants.DungeonType)dungeonType].DungeonCodes[rank];

		SetTableData(_currentDungeonCode);
		return _currentDungeonCode;
	}

	public void SetGameOver(bool isEnable)
	{
		_isGameOver = isEnable;
	}

	public void SetPlay(bool isEnable)
	{
		_isPlaying = isEnable;
	}

	public void SetPause(bool isPause)
	{
		_isPause = isPause;
	}

	/// <summary>
	/// Compares against the loaded table. With no table loaded, SpecialMonsterCode is 0, so only
	/// code 0 matches.
	/// </summary>
	public bool IsSpecialMonster(int code)
	{
		return TableData.SpecialMonsterCode == code;
	}

	public void PrepareAssetBundle()
	{
		List<int> assetCodes = new List<int>();
		assetCodes.Add(550156);

		for (int i = 0; i < assetCodes.Count; i++)
		{
			Assets.Instance.AddDailyDungeonAsset(assetCodes[i]);
		}
	}


	/// <summary>
	/// getPoint can add more than one hit per call. _hud is used without a null check, so the HUD
	/// container must exist.
	/// </summary>
	public void AddSpecialMonsterHealthPoint(int getPoint)
	{
		_mandrakeHealthHitCount += getPoint;
		_hud.SetPropScoreText();
	}

	public void AddSpecialMonsterDeadPoint()
	{
		_mandrakeDeathCount++;
		_hud.SetPropScoreText();
	}

	/// <summary>
	/// Example: 250 of 1000 HP stores 25.
	/// </summary>
	public void SetDefenseObjectHealthPoint(float currentHP, float maxHP)
	{
		_DefenseObjectRemainHP = (currentHP / maxHP) * 100.0f;
	}

	/// <summary>
	/// Ignored when play is off or the monster is null. A special monster only records 1.0 in the
	/// HP list and scores nothing here. Other monsters need a sort_type row. Sort types 1, 2 and 4
	/// take normal, elite and boss wad counts and scores from the current dungeon row. Any other
	/// sort type adds 0 score and drops with a count of 0.
	/// </summary>
	public void DeadMonster(NpcRootBase _monsterBase)
	{
		if (!_isPlaying)
		{
			return;
		}

		if (_monsterBase == null)
		{
			return;
		}

		int objectCode = _monsterBase._ObjectCode;
		if (IsSpecialMonster(objectCode))
		{
			_SpecialMonsterHPList.Add(1.0f);
			return;
		}

		if (!DataTable.Instance.HasData(objectCode, "sort_type"))
		{
			return;
		}

		int killCount = 0;
		int killScore = 0;
		int sortType = System.Convert.ToInt32(DataTable.Instance.GetData(objectCode, "sort_type"));
		switch (sortType)
		{
			case 1:
				killCount = (int) DataTable.Instance.GetData(_currentDungeonCode, "normal_monster_wad_count");
				killScore = (int) DataTable.Instance.GetData(_currentDungeonCode, "normal_monster_score");
				break;

			case 2:
				killCount = (int) DataTable.Instance.GetData(_currentDungeonCode, "elite_monster_wad_count");
				killScore = (int) DataTable.Instance.GetData(_currentDungeonCode, "elite_monster_score");
				break;

			case 4:
				killCount = (int) DataTable.Instance.GetData(_currentDungeonCode, "boss_monster_wad_count");
				killScore = (int) DataTable.Instance.GetData(_currentDungeonCode, "boss_monster_score");
				break;
		}

		_normalScore += killScore;

		// Only Gold and Powder dungeons drop currency wads and refresh the HUD. Material dungeons
		// only add to the score.
		if (isGoldDungeon)
		{
			if (_dungeonType == ModeDailyDungeonConstants.DungeonType.Gold)
			{
				ItemDropManager.Instance.DropWad(Drop.DropType.Gold, 
					100210001, 
					_monsterBase.transform.localPosition, killCount);
			}
			else if (_dungeonType == ModeDailyDungeonConstants.DungeonType.Powder)
			{
				ItemDropManager.Instance.DropWad(Drop.DropType.Powder, 
					100210020, 
					_monsterBase.transform.localPosition, killCount);
			}

			_hud.SetPropScoreText();
		}
	}

	public void HeroActorDead()
	{
		ModeDailyDungeonManager.Instance.ChangeState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.HeroDie);
	}

	/// <summary>
	/// Returns false when the hero has no actor, not true.
	/// </summary>
	public bool HeroIsDie()
	{
		Player player = CharacterManager.Instance._Hero._ActorRoot;
		if (player == null)
		{
			return false;
		}

		return player._IsDie;
	}

	/// <summary>
	/// Sets every living, non-null actor's force group to None. Dead actors keep their groups.
	/// </summary>
	private void StopAllActor()
	{
		List<Actor> actors = ObjectManager.Instance.GetActorsList();
		if (actors == null || actors.Count <= 0)
		{
			return;
		}

		for (int i = 0; i < actors.Count; i++)
		{
			if (actors[i] == null)
				continue;

			if (actors[i]._IsDie)
				continue;

			actors[i].ChangeForceGroup(Constants.ForceGroupType.None);
		}
	}

	/// <summary>
	/// Affects only actors marked StagePop. Inactive ones are removed from ObjectManager and
	/// destroyed. Active ones get HP 0 and enter ActorDie unless they are already in it.
	/// </summary>
	private void ClearAllActor()
	{
		List<Actor> actors = ObjectManager.Instance.GetActorsList();
		for (int i = actors.Count - 1; i >= 0; i--)
		{
			if (GameUtil.IsMarked((int) actors[i]._ExistType, (int) Constants.ExistType.StagePop))
			{
				if (!actors[i].gameObject.activeInHierarchy)
				{
					ObjectManager.Instance.RemoveObject(actors[i]._UniqueCode);
					ResourceManager.Instance.DestroyObject(actors[i].gameObject);
				}
				else
				{
					actors[i].SetHp(0);

					if (actors[i]._CurrentStateKey != Constants.ObjectState.ActorDie)
					{
						actors[i].ChangeState(Constants.ObjectState.ActorDie);
					}
				}
			}
		}
	}

	/// <summary>
	/// Skips null entries and objects in the DefenseObject force group. On success it also spares
	/// objects carrying DefenseObjectDailyDungeon. On any other result every remaining stage object
	/// is sent to StageObjectDestroy.
	/// </summary>
	private void ClearAllStageObject()
	{
		List<ObjectBase> stageObjects = ObjectManager.Instance.GetObjectList(Constants.ObjectType.StageObject);
		for (int i = stageObjects.Count - 1; i >= 0; i--)
		{
			if (stageObjects[i] == null)
			{
				continue;
			}

			if ((stageObjects[i]._ForceGroup & Constants.ForceGroupType.DefenseObject) != 0)
			{
				continue;
			}

			if (_resultType == ModeDailyDungeonConstants.ResultType.GameSuccess)
			{
				// 그냥 파괴/
				if (!stageObjects[i].GetComponent<DefenseObjectDailyDungeon>())
				{
					stageObjects[i].ChangeState(Constants.ObjectState.StageObjectDestroy);
				}
			}
			else
			{
				stageObjects[i].ChangeState(Constants.ObjectState.StageObjectDestroy);
			}
		}
	}

	public DailyDungeonMovingAction _DailyDungeonMovingAction { get; private set; }
	
	public override void Release()
	{
		base.Release();
	}

	public void RequestDailyDungeonInform(System.Action<bool> afterEvent = null)
	{
		ProtocolManager.Instance.modeProtocol.RequestDailyDungeonInform(afterEvent);
	}

	/// <summary>
	/// Without a "daily" dictionary it returns before clearing, so the previous status stays.
	/// Groups are read as group_0, group_1 and so on, with i running only to the key count minus
	/// one. Groups must therefore be numbered from 0 without gaps, or high-numbered groups go
	/// unread. A group missing any of its five fields throws KeyNotFoundException.
	/// </summary>
	public void RecvDailyDungeonInfo(Dictionary<string, object> dataTable)
	{
		if (!dataTable.ContainsKey("daily"))
		{
			return;
		}

		Dictionary<string, object> dailyDungeonInformInfoLists = dataTable["daily"] as Dictionary<string, object>;
		if (dailyDungeonInformInfoLists == null)
		{
			return;
		}
		
		_todayDungeonInfo.Clear();
		int index = 0;
		for (int i = 0; i < dailyDungeonInformInfoLists.Keys.Count; i++)
		{
			string index_group = string.Format("group_{0}", i);
			if (!dailyDungeonInformInfoLists.ContainsKey(index_group)) 
				continue;

			Dictionary<string, object> dailyDungeonData = dailyDungeonInformInfoLists[index_group] as Dictionary<string, object>;
			if (dailyDungeonData == null)
				continue;

			// Convert.ToInt32 accepts the long, double or numeric string values a parser may
			// produce, and rounds doubles to the nearest integer.
			int ticketCountData = System.Convert.ToInt32(dailyDungeonData["ticket"]);
			int ticketLimit = System.Convert.ToInt32(dailyDungeonData["ticket_limit"]);
			int refreshRemainTime = System.Convert.ToInt32(dailyDungeonData["refresh_remain"]);
			int clearMaxRankData = System.Convert.ToInt32(dailyDungeonData["clear_max_rank"]);
			int dayoffData = System.Convert.ToInt32(dailyDungeonData["dayoff"]);

			List<int> dungeonCodeLists = ParseDungeonCodeData(dailyDungeonData["lists"] as System.Collections.ArrayList);
			// The dictionary key and the TodayDungeonInfo both use the group number i, so a
			// missing group does not shift later groups.
			_todayDungeonInfo.Add((ModeDailyDungeonConstants.DungeonType)i, new TodayDungeonInfo(i, new DailyDungeonInformProtocolInfo(ticketCountData, ticketLimit, refreshRemainTime, clearMaxRankData, dayoffData, dungeonCodeLists)));
			index++;
		}
	}

	/// <summary>
	/// Never returns null; a null or empty input gives an empty list. Order is kept, so list
	/// position equals rank.
	/// </summary>
	private List<int> ParseDungeonCodeData(System.Collections.ArrayList dailyDungeonCodeLists)
	{
		List<int> codeLists = new List<int>();
		if (dailyDungeonCodeLists == null || dailyDungeonCodeLists.Count <= 0)
		{
			return codeLists;
		}

		for (int i = 0; i < dailyDungeonCodeLists.Count; i++)
		{
			codeLists.Add(System.Convert.ToInt32(dailyDungeonCodeLists[i]));
		}

		return codeLists;
	}

	public void RequestDailyDungeonStart(System.Action<bool> afterEvent = null)
	{
		ProtocolManager.Instance.modeProtocol.RequestStartDailyDungeon(afterEvent);
	}

	/// <summary>
	/// Sets the currency-drop flag from _dungeonType before switching to the dungeon scene, so it
	/// is in place before the scene loads.
	/// </summary>
	public void RecvDailyDungeonStart()
	{
		switch (_dungeonType)
		{
			case ModeDailyDungeonConstants.DungeonType.Gold:
			case ModeDailyDungeonConstants.DungeonType.Powder:
				{
					isGoldDungeon = true;
				}
				break;
			case ModeDailyDungeonConstants.DungeonType.Material_1:
			case ModeDailyDungeonConstants.DungeonType.Material_2:
				{
					isGoldDungeon = false;
				}
				break;
		}

		SceneManager.Instance.ChangeState(SceneType.ModeDailyDungeon);
	}

	public void RequestDailyDungeonResult(bool isSuccess, System.Action<bool> afterEvent = null)
	{
		ProtocolManager.Instance.modeProtocol.RequestResultDailyDungeon(isSuccess, afterEvent);
	}

	/// <summary>
	/// Each section is optional except "exp". Exp and the Gold or Powder reward are read and given
	/// to the hero only while the result UI exists, and then "exp" must be present. A null reward
	/// dictionary, or a null receive list, returns early and skips any later sections.
	/// </summary>
	public void RecvDailyDungeonResult(Dictionary<string, object> data)
	{
		// 기본 점수
		if (data.ContainsKey("point"))
		{
			Dictionary<string, object> point = data["point"] as Dictionary<string, object>;

			int defaultScore = System.Convert.ToInt32(point["normal_score"]);
			int rewardScore = System.Convert.ToInt32(point["special_score"]);

			if (_uiResult)
			{
				_uiResult.SetNormalScore(defaultScore);
				_uiResult.SetBonusScore(rewardScore);
			}
		}

		// 몬스터 킬 카운트 합계
		if (data.ContainsKey("monsters"))
		{
			Dictionary<string, object> monsters = data["monsters"] as Dictionary<string, object>;

			int normalCount = System.Convert.ToInt32(monsters["normal_monster"]);
			int eliteCount = System.Convert.ToInt32(monsters["elite_monster"]);
			int bossCount = System.Convert.ToInt32(monsters["boss_monster"]);

			if (_uiResult)
			{
				_uiResult.SetNormalMonsterKillCount(normalCount);
				_uiResult.SetEliteMonsterKillCount(eliteCount);
				_uiResult.SetBossMonsterKillCount(bossCount);
			}
		}

		// 보상 경험치
		if (_uiResult)
		{
			int rewardExp = System.Convert.ToInt32(data["exp"]);
			CharacterManager.Instance._Hero.AddDelayUpdateExp(rewardExp, LevelType.Normal, true);
			_uiResult.SetRewardExp(rewardExp);

			// 보상 전용 재화
			switch (_dungeonType)
			{
				case ModeDailyDungeonConstants.DungeonType.Gold:
				{
					int rewardGold = System.Convert.ToInt32(data["gold"]);
					_uiResult.SetCommonReward(rewardGold);
					// The new gold is the hero's current _Gold value plus the reward, so 1000 gold
					// and a reward of 250 gives 1250.
					CharacterManager.Instance._Hero.SetProperty_gold(CharacterManager.Instance._Hero._Info._Gold._Value + rewardGold);
				}
				break;

				case ModeDailyDungeonConstants.DungeonType.Powder:
				{
					int rewardPowder = System.Convert.ToInt32(data["powder"]);
					_uiResult.SetCommonReward(rewardPowder);
					CharacterManager.Instance._Hero.SetProperty_powder(CharacterManager.Instance._Hero._Info._Powder._Value + rewardPowder);
				}
				break;
			}
		}

		// 보상 아이템
		if (data.ContainsKey("reward"))
		{
			Dictionary<string, object> rewardInfoDic = data["reward"] as Dictionary<string, object>;
			if (rewardInfoDic == null)
			{
				Debug.LogError("rewardInfoDic == null");
				return;
			}

			if (rewardInfoDic.ContainsKey("receive"))
			{
				var receiveTable = rewardInfoDic["receive"] as System.Collections.ArrayList;
				// This return leaves the whole method, so the inven update below is also skipped.
				if (receiveTable == null)
					return;

				var itemInfoDic = new Dictionary<int, int>();
				for (int index = 0; index < receiveTable.Count; ++index)
				{
					var widgetDic = receiveTable[index] as Dictionary<string, object>;
					if (widgetDic == null)
						continue;

					int itemCode = System.Convert.ToInt32(widgetDic["item_code"]);
					int itemCount = System.Convert.ToInt32(widgetDic["item_count"]);
					
					// Repeated item codes are not summed: entries (A, 2) then (A, 3) leave A at 3.
					if (itemInfoDic.ContainsKey(itemCode))
						itemInfoDic[itemCode] = itemCount;
					else
						itemInfoDic.Add(itemCode, itemCount);					
				}

				if (_uiResult)
				{
					_uiResult.SetResultItem(itemInfoDic);
				}
			}

			// The inventory changes in this dictionary go to ItemManager. This runs after the
			// receive list has been shown on the result UI.
			if (rewardInfoDic.ContainsKey("inven"))
			{
				Dictionary<string, object> inventoryInfoLists = rewardInfoDic["inven"] as Dictionary<string, object>;
				if (inventoryInfoLists == null)
				{
					return;
				}

				ItemManager.Instance.ParseUpdateItemData(inventoryInfoLists);
			}
		}
	}
}
