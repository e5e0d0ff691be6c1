/*
 * Runs one boss relay session, in which bosses are spawned one per round at a single spawn point,
 * and the player kills them against a per-boss time limit. Setup reads round, score and formula
 * tables, then loads the hero, a spawn effect and a spawn sound; the caller's callback runs once
 * all three loads have finished. Enter starts play, and each NextRound request starts the
 * SpawnMonster coroutine. DieMonster and the countdown in Update decide whether to spawn again or
 * to call End. End stops play, shows the HUD result and passes the kill count and the bosses'
 * damage percentages to the UI controller.
 */
using OBTARIX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModeBossRelayManager : SingletonGameObjectBase<ModeBossRelayManager>
{
	public enum BossRelayState
	{
		Ready,
		Play,
		End
	}

	public enum NextRoundType
	{
		Start,
		Complete,
		TimeLimit,
		ClickButton
	}

	public enum EndType
	{
		Exit,
		Complete,
		OverSpawn,
		TimeLimit,
		Die
	}

	/// <summary>
	/// Counters for the session. Setup zeroes them, the countdown adds play time, and EatSpeicalObj
	/// counts special object pickups.
	/// </summary>
	public struct ServerLog
	{
		public float _PlayTime;

		public int _UsedHpPotion;

		public int _UsedMpPotion;

		public int _UsedPet;

		public int _UsedFury;

		public int _UsedSkill;

		public int _GetSpecialObject;

		public int _GetHealObject;
	}

	private struct FiveRocksLog
	{
		public int _GetSpecialObject;
	}

	/// <summary>
	/// One row of the round table. _TimeLimit becomes the countdown start when this round's boss
	/// spawns.
	/// </summary>
	private class MonsterInfo
	{
		public int _BossRelayCode;

		public int _MonCode;

		public int _Level;

		public int _TimeLimit;
	}

	private BossRelayState _state;

	private LeagueType _league;

	private EndType _endType;

	private Action _setupCompletedCallback;

	private int _setupBundleLoadedCount;

	private int _category;

	private int _category2;

	private int _curRound;

	private int _maxRound;

	/// <summary>
	/// Running score for this session, fed by AddScore. It is separate from _totalScore, which is
	/// the rank score read at Setup.
	/// </summary>
	private float _score;

	private int _totalScore;

	/// <summary>
	/// The countdown runs only while this is true. SpawnMonster clears it during a spawn and sets
	/// it again when the boss appears.
	/// </summary>
	private bool _isTimeUpdate;

	/// <summary>
	/// True while a SpawnMonster coroutine is waiting or loading. NextRound will not start a second
	/// spawn until it clears.
	/// </summary>
	private bool _isSpawnWait;

	private float _nextSpawnWaitTime;

	private MonsterInfo[] _monsterInfos;

	/// <summary>
	/// Bosses alive in the arena, mapped to their round rows. The count caps spawning at
	/// MaxSpawnMonster and starts the countdown.
	/// </summary>
	private Dictionary<NpcRootBase, MonsterInfo> _spawnedMonsters;

	/// <summary>
	/// Maps a total kill count to the score added for that kill. AddScore looks it up with the new
	/// died count.
	/// </summary>
	private Dictionary<int, int> _clearScoreDic;

	private ModeSpeicalBallManager _ballManager;

	private UIModeBossRelayHUD _uiHUD;

	private FiveRocksLog _fiveRocksLog;

	private GameObject _bossSpawnPos;

	private readonly Color MaxSpawnMonsetrProgressTimeColor = new Color(0.584f, 0.584f, 0.584f);

	private readonly Color NormalProgressTimeColor = new Color(0f, 0.941f, 1f);

	private readonly float SpawnEffectTimeSec = 1f;

	private readonly int MaxSpawnMonster = 4;

	private readonly int MaxSpawnMonsterIconPathKey = 150532;

	private readonly int MaxSetupBundleCount = 3;

	private readonly int SpawnEffectPathKey = 550404;

	private readonly int SpawnSoundPathKey = 454558;

	private readonly int PocketMaxLevel = 5;

	private readonly int MaxPocketCount = 4;

	private readonly int SpecialBallCode = 790030001;

	private Constants.ProtectedfloatVal _CurTime = new Constants.ProtectedfloatVal();

	private Constants.ProtectedfloatVal _MaxTime = new Constants.ProtectedfloatVal();

	private Constants.ProtectedIntVal _DiedMonster = new Constants.ProtectedIntVal();

	public ServerLog _ServerLog;

	protected bool _isStepEnd;

	public int _MaxPocketCount => MaxPocketCount;

	public float _MonHpIncreaseCorrect
	{
		get;
		private set;
	}

	public float _MonAtkIncreaseCorrect
	{
		get;
		private set;
	}

	public float _MonAtkMinMaxCorrect
	{
		get;
		private set;
	}

	public float _MonDefIncreaseCorrect
	{
		get;
		private set;
	}

	public int _CurRound => _curRound;

	public int _StartExp
	{
		get;
		private set;
	}

	public int _StartLevel
	{
		get;
		private set;
	}

	public BossRelayState _State => _state;

	public LeagueType _League => _league;

	public EndType _EndType => _endType;

	public UIBossRelayController _UIBossRelayController
	{
		get;
		private set;
	}

	public BossRelayResult _BossRelayResult
	{
		get;
		private set;
	}

	protected override void _Awake()
	{
		_UIBossRelayController = new UIBossRelayController();
	}

	private void Update()
	{
		// Ticks the countdown before the HUD update, so the HUD shows this frame's time.
		TimeUpdate();
		if (_uiHUD != null)
		{
			_uiHUD.Update();
		}
	}

	private void TimeUpdate()
	{
		if (_state == BossRelayState.Play)
		{
			InputProcess();
			// The clock stands still when no boss is alive or a spawn is in progress. Without the
			// flag check, a time-out would request a new round every frame.
			if (_spawnedMonsters.Count > 0 && _isTimeUpdate)
			{
				_ServerLog._PlayTime += Time.deltaTime;
				// Time counts down. Going below zero asks for the next round with the TimeLimit
				// reason.
				SetCurTime(GetCurTime() - Time.deltaTime);
				_uiHUD.SetTime(GetCurTime(), GetMaxTime());
				if (GetCurTime() < 0f)
				{
					NextRound(NextRoundType.TimeLimit);
				}
			}
		}
	}

	protected void InputProcess()
	{
		// Passes only touches in the Swipe_Excute phase on to the input controller, and ignores
		// the rest.
		if (SingletonGameObjectBase<TouchManager>.Instance._touches == null || SingletonGameObjectBase<TouchManager>.Instance._touches.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < SingletonGameObjectBase<TouchManager>.Instance._touches.Count; i++)
		{
			TouchInfoPhase touchState = SingletonGameObjectBase<TouchManager>.Instance._touches[i]._touchState;
			if (touchState == TouchInfoPhase.Swipe_Excute)
			{
				SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchSwipe(SingletonGameObjectBase<TouchManager>.Instance._touches[i]);
			}
		}
	}

	public void PrepareAssets()
	{
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonStageAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadCommonAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareArenaAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonActorAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetSkillAssets();
	}

	public void Setup(Action callback)
	{
		// Without rank info Setup returns early. No callback is stored and no loads start, so the
		// completion callback never fires.
		if (_UIBossRelayController._MyRankInfo == null)
		{
			UnityEngine.Debug.LogError("_UIBossRelayController._MyRankInfo = null");
			return;
		}
		_totalScore = _UIBossRelayController._MyRankInfo._Score;
		_setupCompletedCallback = callback;
		_spawnedMonsters = new Dictionary<NpcRootBase, MonsterInfo>();
		_ballManager = base.gameObject.AddComponent<ModeSpeicalBallManager>();
		_ballManager.Setup(SpecialBallCode, EatSpeicalObj);
		_uiHUD = UIModeBossRelayHUD.Create();
		_fiveRocksLog = default(FiveRocksLog);
		_ServerLog = default(ServerLog);
		_bossSpawnPos = GameObject.Find("boss_spawn_point");
		// With no "boss_spawn_point" object in the scene, bosses spawn at a new empty object
		// placed at the origin.
		if (_bossSpawnPos == null)
		{
			_bossSpawnPos = new GameObject();
			_bossSpawnPos.transform.localPosition = Vector3.zero;
		}
		SetState(BossRelayState.Ready);
		// Order matters: SetCategory needs the league, SetRound needs the category codes, and
		// SetMonsterInfos and SetScoreInfos need _maxRound.
		SetLeague();
		SetCategory();
		SetRound();
		SetMonsterFormula();
		SetMonsterInfos();
		SetScoreInfos();
		SetNextSpawnWaitTime();
		SetStartCharacterLevel();
		// Each of these three loads calls SetupBundleLoad when it finishes, in whatever order they
		// complete.
		SetHero(SetupBundleLoad);
		SetEffect(SetupBundleLoad);
		SetSound(SetupBundleLoad);
	}

	public void Enter()
	{
		_isStepEnd = true;
		SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_BossRelayPlay, 1);
		// Sets _isStepEnd first, so OnAppPause can open the options panel from here on.
		Play();
	}

	public void NextRound(NextRoundType nextType)
	{
		if (_state != BossRelayState.Play)
		{
			return;
		}
		// Four bosses already alive. A time-out ends the run as OverSpawn, a button press only
		// shows a notice, and a Start request does nothing.
		if (MaxSpawnMonster <= _spawnedMonsters.Count)
		{
			switch (nextType)
			{
			case NextRoundType.TimeLimit:
				End(EndType.OverSpawn);
				break;
			case NextRoundType.ClickButton:
				UINotice.Create().ShowNotice(UINotice.NoticeMent.BossRelay_MaxSpawn);
				break;
			case NextRoundType.Complete:
				End(EndType.Complete);
				break;
			}
		}
		else
		{
			// Every round has been spawned. Only a time-out ends the run here, and a kill or
			// button press is ignored. A Start request falls through to a spawn.
			if (_curRound == _maxRound)
			{
				switch (nextType)
				{
				case NextRoundType.TimeLimit:
					End(EndType.TimeLimit);
					return;
				case NextRoundType.Complete:
				case NextRoundType.ClickButton:
					return;
				}
			}
			// Ignores the request while a spawn coroutine is still running.
			if (!_isSpawnWait)
			{
				StartCoroutine(SpawnMonster(nextType));
			}
		}
	}

	public int GetMonsterLevel(int monsterCode)
	{
		for (int i = 0; i < _monsterInfos.Length; i++)
		{
			if (_monsterInfos[i]._MonCode == monsterCode)
			{
				return _monsterInfos[i]._Level;
			}
		}
		UnityEngine.Debug.LogError("find monsterCode failed. monCode : " + monsterCode);
		// Falls back to level 1 when the code is not among this session's rounds.
		return 1;
	}

	public int GetRandomBuff()
	{
		int defaultCode = 0;
		List<int> codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeBuff), 110);
		int count = codes.Count;
		if (0 < count)
		{
			// Builds cumulative weights from each buff's "rate" and picks a point below the total.
			// For example, rates 10, 30 and 60 become 10, 40 and 100, and a pick of 25 selects the
			// second code.
			float[] rates = new float[count];
			for (int i = 0; i < count; i++)
			{
				rates[i] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codes[i], "rate");
				if (i != 0)
				{
					rates[i] += rates[i - 1];
				}
			}
			// The first cumulative weight above the pick wins. With no codes, or if no weight is
			// above the pick, the method returns 0.
			float pick = UnityEngine.Random.Range(0f, rates[count - 1]);
			for (int j = 0; j < count; j++)
			{
				if (rates[j] > pick)
				{
					return codes[j];
				}
			}
		}
		return defaultCode;
	}

	public void DieMonster(NpcRootBase monBase, float animTime = 0f)
	{
		if (!IsExistMonster(monBase))
		{
			return;
		}
		if (_uiHUD == null)
		{
			UnityEngine.Debug.LogError("_uiHUD is null");
			return;
		}
		// The new total kill count picks the score, so the third kill adds the table value for key
		// 3.
		SetDiedMonster(GetDiedMonster() + 1);
		AddScore(GetDiedMonster());
		_spawnedMonsters.Remove(monBase);
		_uiHUD.SetBossKill(GetDiedMonster());
		// After the last round no new spawn will come, so the HUD switches to the max-spawn icon
		// and grey bar.
		if (_maxRound <= _curRound)
		{
			SetHudTimeEtc();
		}
		if (_spawnedMonsters.Count == 0)
		{
			// The last boss is dead and no spawn is pending, so the run completes once the death
			// animation time has passed.
			if (_maxRound <= _curRound && !_isSpawnWait)
			{
				End(EndType.Complete, animTime);
				return;
			}
			// The arena is empty, so the next boss is spawned at once instead of waiting for the
			// timer.
			NextRound(NextRoundType.Complete);
			if (_maxRound <= _curRound)
			{
				_uiHUD.SetSpawnLock(isLock: true);
			}
			else
			{
				_uiHUD.SetSpawnLockTime(_nextSpawnWaitTime);
			}
		}
		else if (_spawnedMonsters.Count == 3)
		{
			SetHudTimeEtc();
		}
	}

	public void DieHero()
	{
		End(EndType.Die);
	}

	public BossRelayPocket SetPocket(int rewardCode, int itemCode, int itemCount)
	{
		// Splits monster_value into grade and level in steps of five. For example, 7 gives grade 2
		// and level 2, and 10 gives grade 2 and level 5, so level stays in 1..5.
		int monsterValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardCode, "monster_value");
		int extra = ((monsterValue % 5 != 0) ? 1 : 0);
		int grade = monsterValue / 5 + extra;
		int level = monsterValue - (grade - 1) * PocketMaxLevel;
		TempItemInfo itemInfo = SingletonBase<ItemManager>.Instance.GetTempItemInfo_SerchInven(itemCode, itemCount);
		return new BossRelayPocket(rewardCode, grade, level, itemInfo);
	}

	private bool IsExistMonster(NpcRootBase monBase)
	{
		if (_spawnedMonsters == null)
		{
			UnityEngine.Debug.LogError("_spawnedMonsters is null");
			return false;
		}
		if (monBase == null)
		{
			UnityEngine.Debug.LogError("monBase is null");
			return false;
		}
		if (!_spawnedMonsters.ContainsKey(monBase))
		{
			UnityEngine.Debug.LogError("not contains monBase.\nname :" + monBase.name);
			return false;
		}
		return true;
	}

	private bool IsEnableNext()
	{
		// False when four bosses are alive or every round has been spawned. SetHudTimeEtc uses it
		// to choose between the next boss's icon and the max-spawn icon.
		if (_spawnedMonsters.Count == MaxSpawnMonster || _curRound == _maxRound)
		{
			return false;
		}
		return true;
	}

	private void SetState(BossRelayState state)
	{
		_state = state;
	}

	private void SetLeague()
	{
		_league = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLeagueType();
	}

	private void SetCategory()
	{
		_category = GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeBossRelayRound);
		// Row key built from the league number. For example, league value 2 gives 21.
		_category2 = 10 * (int)_league + 1;
	}

	private void SetRound()
	{
		_curRound = 0;
		// The round count is the number of table codes under this category pair.
		_maxRound = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(_category, _category2).Count;
	}

	private void SetMonsterFormula()
	{
		int baseCode = 800110000;
		_MonHpIncreaseCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(baseCode + 1, "value");
		_MonAtkIncreaseCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(baseCode + 2, "value");
		_MonAtkMinMaxCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(baseCode + 3, "value");
		_MonDefIncreaseCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(baseCode + 4, "value");
	}

	private void SetMonsterInfos()
	{
		if (_maxRound <= 0)
		{
			UnityEngine.Debug.LogError("maxRound error");
			return;
		}
		_monsterInfos = new MonsterInfo[_maxRound];
		// Round row codes are category * 10000000 + category2 * 10000 + 1 + round index. The loop
		// stops at the first missing code, which leaves the later entries null.
		int baseCode = _category * 10000000 + _category2 * 10000 + 1;
		for (int i = 0; i < _maxRound; i++)
		{
			int code = baseCode + i;
			if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(code))
			{
				UnityEngine.Debug.LogError("not contains code.\ncode : " + code);
				break;
			}
			int monsterCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "monster_code");
			int level = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "monster_level");
			int timeLimit = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "time_limit");
			_monsterInfos[i] = new MonsterInfo
			{
				_BossRelayCode = code,
				_MonCode = monsterCode,
				_Level = level,
				_TimeLimit = timeLimit
			};
		}
	}

	private void SetScoreInfos()
	{
		_clearScoreDic = new Dictionary<int, int>();
		// Reads _maxRound + 1 rows, keyed by each row's monster_value. Reading stops at the first
		// missing code or the first repeated key.
		int baseCode = 740000000 + _category2 * 10000 + 1;
		for (int i = 0; i <= _maxRound; i++)
		{
			int code = baseCode + i;
			if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(code))
			{
				UnityEngine.Debug.LogError("not contains code.\ncode : " + code);
				break;
			}
			int monsterCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "monster_value");
			int score = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "clear_score");
			if (_clearScoreDic.ContainsKey(monsterCode))
			{
				UnityEngine.Debug.LogError("containskey error : " + monsterCode);
				break;
			}
			_clearScoreDic.Add(monsterCode, score);
		}
	}

	private void SetNextSpawnWaitTime()
	{
		_nextSpawnWaitTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303009, "value");
	}

	private void SetStartCharacterLevel()
	{
		_StartLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
		_StartExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Exps[0];
	}

	private void SetHero(Action callback)
	{
		// Once the actor exists, the hero's HUD pieces, camera and input are built, and then this
		// setup step is reported. The auto battle button waits until the actor's parts are ready.
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(new Vector3(0.05f, 0f, 0f), Quaternion.identity, delegate
		{
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetPartsControllerCompletedAction(delegate
			{
				UIBtnAutoBattle.Create(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
			});
			SetPotion();
			SetCamera();
			SetInputController();
			if (callback != null)
			{
				callback();
			}
		});
	}

	private void SetEffect(Action callback)
	{
		SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(SpawnEffectPathKey, delegate
		{
			if (callback != null)
			{
				callback();
			}
		});
	}

	private void SetSound(Action callback)
	{
		SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(SpawnSoundPathKey, delegate
		{
			if (callback != null)
			{
				callback();
			}
		});
	}

	private void SetupBundleLoad()
	{
		_setupBundleLoadedCount++;
		// Fires the setup callback once all three loads (hero, effect, sound) have reported. The
		// counter is not reset in the shown code.
		if (MaxSetupBundleCount <= _setupBundleLoadedCount && _setupCompletedCallback != null)
		{
			_setupCompletedCallback();
		}
	}

	private void SetPotion()
	{
		UIPotionSlot.Create();
	}

	private void SetCamera()
	{
		SingletonBase<CameraManager>.Instance.Initialize();
		SingletonBase<CameraManager>.Instance._mainCamera._camera.fieldOfView = 25.3f;
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
		SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);
	}

	private void SetInputController()
	{
		SingletonGameObjectBase<InputController>.Instance.CreateInputButtons();
		SingletonGameObjectBase<InputController>.Instance.CreateMoveController();
	}

	private void SetHudTimeEtc()
	{
		int codeIconId = -1;
		Color col;
		if (IsEnableNext())
		{
			// _curRound already counts spawned rounds, so this indexes the next boss to come.
			codeIconId = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_monsterInfos[_curRound]._BossRelayCode, "icon_img_key");
			col = NormalProgressTimeColor;
		}
		else
		{
			codeIconId = MaxSpawnMonsterIconPathKey;
			col = MaxSpawnMonsetrProgressTimeColor;
		}
		_uiHUD.SetNextMonsterIcon(codeIconId);
		_uiHUD.SetProgressTimeColor(col);
	}

	private void AddScore(int dieMonsterCount)
	{
		// Throws if the kill count has no entry, for example when the score table read stopped
		// early.
		_score += _clearScoreDic[dieMonsterCount];
		if (_uiHUD != null)
		{
			_uiHUD.SetScore((int)Mathf.Round(_score));
		}
	}

	private IEnumerator SpawnMonster(NextRoundType nextType)
	{
		// The round counter moves forward even when no row is left to spawn, so it cannot be
		// requested again.
		int round = _curRound;
		_curRound++;
		if (round >= _monsterInfos.Length)
		{
			yield break;
		}
		_uiHUD.SetSpawnLockTime(_nextSpawnWaitTime);
		_isSpawnWait = true;
		// Freezes the countdown during the spawn, so the timer that triggered it cannot fire
		// again.
		_isTimeUpdate = false;
		float waitTime = _nextSpawnWaitTime;
		if (nextType == NextRoundType.TimeLimit)
		{
			// A time-out spawns without the usual delay, and only the asset loading time remains.
			waitTime = 0f;
		}
		List<int> pathKeys = new List<int>();
		int loadedCount = 0;
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareMonsterAssets(_monsterInfos[round]._MonCode, delegate (int pathKey)
		{
			// pathKeys is read right after this call returns, so only keys reported during the
			// call are loaded.
			pathKeys.Add(pathKey);
		});
		for (int j = 0; j < pathKeys.Count; j++)
		{
			SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(pathKeys[j], delegate
			{
				loadedCount++;
			});
		}
		// Time spent loading counts toward the delay, so slow loading shortens the wait that
		// follows.
		while (loadedCount != pathKeys.Count)
		{
			waitTime -= Time.deltaTime;
			yield return null;
		}
		while (0f < waitTime)
		{
			waitTime -= Time.deltaTime;
			yield return null;
		}
		SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(SpawnEffectPathKey, null, _bossSpawnPos.transform.localPosition);
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(SpawnSoundPathKey);
		// Lets the spawn effect play before the boss appears.
		yield return new WaitForSeconds(SpawnEffectTimeSec);
		MonsterRootBase monBase = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _monsterInfos[round]._MonCode, _bossSpawnPos.transform.localPosition, Quaternion.identity, false);
		if (monBase == null)
		{
			UnityEngine.Debug.LogError("monBase is null");
			// Clears the wait flag, so a later NextRound can try again.
			_isSpawnWait = false;
			yield break;
		}
		_spawnedMonsters.Add(monBase, _monsterInfos[round]);
		SetMaxTime(_monsterInfos[round]._TimeLimit);
		// The countdown restarts from the new boss's limit for every spawn, including a time-out
		// spawn, so the limit applies to the newest boss.
		SetCurTime(_monsterInfos[round]._TimeLimit);
		_uiHUD.SetTime(GetCurTime(), GetMaxTime());
		int dataCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(monBase._ObjectCode, "easy_data_code");
		string monName = LocalizationUtil.FindName(dataCode);
		// A boss with a default buff has the buff name shown before its own name in the spawn
		// notice.
		if (0 < monBase._DefaultBuffCode)
		{
			string buffName = LocalizationUtil.FindName(monBase._DefaultBuffCode);
			monName = buffName + " " + monName;
		}
		_uiHUD.ShowNotice(UIModeBossRelayHUD.NoticeType.SpawnBoss, monName);
		SetHudTimeEtc();
		_isTimeUpdate = true;
		_isSpawnWait = false;
	}

	private void EatSpeicalObj()
	{
		_ServerLog._GetSpecialObject++;
		_fiveRocksLog._GetSpecialObject++;
	}

	private void Play()
	{
		SetHudTimeEtc();
		SetState(BossRelayState.Play);
		// Requests round one through the normal round path, with the HUD drawn before the state
		// becomes Play.
		NextRound(NextRoundType.Start);
		_ballManager.Enter();
	}

	public void End(EndType endType, float waitTime = 0f)
	{
		// Only the first call takes effect. Later reasons, such as a death after a time-out, are
		// ignored.
		if (_state != BossRelayState.End)
		{
			_endType = endType;
			SetState(BossRelayState.End);
			_ballManager.End();
			// Stops combat on every remaining boss and sends them to idle, so nothing keeps acting
			// during the result screen.
			MonsterAllStop();
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.Arrange();
			StartCoroutine(End(waitTime));
		}
	}

	private IEnumerator End(float waitTimeSec)
	{
		yield return new WaitForSeconds(waitTimeSec);
		// Everything after this runs when the HUD finishes its end display.
		_uiHUD.End(_endType, delegate
		{
			_uiHUD.Close();
			_uiHUD = null;
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyHud();
			switch (_endType)
			{
			// The hero takes the win pose for Complete, OverSpawn and TimeLimit, and not for Exit
			// or Die.
			case EndType.Complete:
			case EndType.OverSpawn:
			case EndType.TimeLimit:
				SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.WinPose);
				SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorWinpose);
				break;
			}
			ArrayList hpRemainMonsterArr = new ArrayList();
			_spawnedMonsters.ExForeach(delegate (NpcRootBase monBase, MonsterInfo info)
			{
				if (!IsExistMonster(monBase))
				{
					return;
				}
				// Records how much of each surviving boss's HP was taken, as a whole percent. For
				// example, max 1000 and current 250 gives 75.
				float lostHp = monBase._MaxHp - monBase._CurrentHp;
				int percent = Mathf.FloorToInt(lostHp / monBase._MaxHp * 100f);
				hpRemainMonsterArr.Add(percent);
			});
			_UIBossRelayController.EndBossRelay(GetDiedMonster(), hpRemainMonsterArr);
		});
	}

	private void MonsterAllStop()
	{
		Dictionary<NpcRootBase, MonsterInfo>.Enumerator enumerator = _spawnedMonsters.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (enumerator.Current.Key != null)
			{
				enumerator.Current.Key.LockCombat(true);
				enumerator.Current.Key.SetSuperArmor(bSet: true);
				enumerator.Current.Key.ChangeState(Constants.ObjectState.ActorIdle);
			}
		}
	}

	public void OnAppPause(bool pauseStatus)
	{
		// Acts only after Enter and while the HUD is still shown. After End the HUD is null and
		// this does nothing.
		if (_isStepEnd && _uiHUD != null && _uiHUD.gameObject.activeInHierarchy)
		{
			_uiHUD.OnClickOption(pauseStatus);
		}
	}

	public void SetResultBossRelay(int score, int monsterKillCount, List<BossRelayPocket> pockets, int exp)
	{
		// The new total is the rank score read at Setup plus this run's score.
		int totalScore = _totalScore + score;
		_BossRelayResult = new BossRelayResult(score, totalScore, monsterKillCount, exp, pockets);
	}

	/// <summary>
	/// The died count is kept in a protected value wrapper. A null wrapper makes the setter do
	/// nothing and the getter return 0. The time accessors below work the same way.
	/// </summary>
	public void SetDiedMonster(int diedMonster)
	{
		if (_DiedMonster != null)
		{
			_DiedMonster._Value = diedMonster;
		}
	}

	public int GetDiedMonster()
	{
		int result = 0;
		if (_DiedMonster != null)
		{
			result = _DiedMonster._Value;
		}
		return result;
	}

	public void SetMaxTime(float maxTime)
	{
		if (_MaxTime != null)
		{
			_MaxTime._Value = maxTime;
		}
	}

	public float GetMaxTime()
	{
		float result = 0f;
		if (_MaxTime != null)
		{
			result = _MaxTime._Value;
		}
		return result;
	}

	public void SetCurTime(float curTime)
	{
		if (_CurTime != null)
		{
			_CurTime._Value = curTime;
		}
	}

	public float GetCurTime()
	{
		float result = 0f;
		if (_CurTime != null)
		{
			result = _CurTime._Value;
		}
		return result;
	}
}
