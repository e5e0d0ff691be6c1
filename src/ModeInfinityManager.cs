/*
 * Runs the infinity arena mode: a state machine drives rounds that load per-round data from the
 * data table, spawn waves of main, sub and elite monsters, count down a time limit, and pay out
 * score, hero coins and experience. InitInfinity sets up the mode and the first round. After that,
 * the states call TimeCheck, SpawnMonster/SpawnSubMonster, UpdateKillMonsterCount, SpawnWad and
 * NextRoundInfinity to move from round to round. Heal and buff balls are spawned at named scene
 * points, and Update prunes them each frame. Round, time and kill/create counters are kept in
 * protected value wrappers and read only through their Get/Set pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;
using OBTARIX;
using System;

/// <summary>
/// Single scene-wide instance through SingletonGameObjectBase. Round state is only valid after
/// InitInfinity has run, because it fills the stage list, HUD, spawn points and table info that
/// most other methods use.
/// </summary>
public class ModeInfinityManager : SingletonGameObjectBase<ModeInfinityManager>
{
    /// <summary>
    /// Result of the last round, stored by SetRoundResultState and reset to None in _Awake.
    /// </summary>
    public enum RoundResult
    {
        None,
		Death,		
		TimeOver
    }

	//외부에서 사용
	public ModeInfinityStateType _PrevStateType { get; protected set; }                                       //이전 스테이트 타입
	public ModeInfinityStateType _CurStateType { get; protected set; }                                        //현재 스테이트 타입

    /// <summary>
    /// One-shot callback given to ChangeState. AfterAction runs it at most once and then clears it,
    /// and each state change replaces it, including with null.
    /// </summary>
    public System.Action _AfterAction;

    public RoundResult _roundResult { get; private set; }
	
	/// <summary>
	/// Holds one global state plus the ten per-type states registered in AddState. ChangeState is
	/// the only path that switches it.
	/// </summary>
	StateMachine<ModeInfinityStateType, UnityEngine.Object> _stateMachine = new StateMachine<ModeInfinityStateType, UnityEngine.Object>();         //인피니티 상태머신

	/// <summary>
	/// Wads picked up since the last SpawnWad. RootingHeroCoin resets it once it reaches the
	/// table's wad count.
	/// </summary>
	int _CurWadCount = 0;
	/// <summary>
	/// Indices into _SpawnPosition. SetSpawnPostion moves _CurPosition and keeps _PrePosition, so
	/// the same spawn point is not used twice in a row.
	/// </summary>
	int _PrePosition = 0;
	int _CurPosition = 0;

    List<Vector3> _SpawnPosition;

    /// <summary>
    /// Round data codes indexed by round number. SetModeCode trims it so the last index equals
    /// _MaxRound.
    /// </summary>
    List<int> _ModeInfinityStage;

    float _MonHpIncreaseCorrect = 0f;
    float _MonAtkIncreaseCorrect = 0f;
    float _MonDefIncreaseCorrect = 0f;

    /// <summary>
    /// Time accumulated since the last main or sub monster spawn. Each one is compared with
    /// _summonDelay and reset to zero after a spawn.
    /// </summary>
    float _calDelay = 0f;
    float _calSubDelay = 0f;

	public UIModeInfinityHUD _UIModeInfinityHUD;
	
	public UIInfinityController _UIInfinityController { get; private set; }
	public InfinityTableInfo _TableInfo { get; private set; }
	
	#region Properties
	/// <summary>
	/// Hero level and experience captured once by SetStartCharacterLevel, before the first round
	/// starts.
	/// </summary>
	public int _StartExp { get; private set; }
	public int _StartLevel { get; private set; }
	public int _TotalMonsterKillCount { get; private set; }
	public int _JumpFromRound { get; private set; }
	public int _JumpToRound { get; private set; }
	public bool _IsJump { get; private set; }
	/// <summary>
	/// Kept as a float because UpdateKillMonsterCount sets it to a fraction of the round score per
	/// kill. NextRoundInfinity truncates it into _TotalScore.
	/// </summary>
	public float _CurRoundScore { get; private set; }
	public int _TotalScore { get; private set; }
	public int _CurRoundRewardHeroCoin { get; private set; }
	public int _TotalRewardHeroCoin { get; private set; }
	public int _CurRoundRewardExp { get; private set; }
	public int _TotalRewardExp { get; private set; }
	public int _MaxRound { get; private set; }
	public float _MonAtkMinMaxCorrect { get; private set; }

	//스페셜 오브젝트 회복구슬 셋업
    float _spawnTime = 0f;
	/// <summary>
	/// Object codes passed to ObjectManager.SpawnObject for the heal ball and the buff ball.
	/// </summary>
	readonly int _healBallCode = 790020002;
    readonly int _specialBallCode = 790020001;
    float _ballSpawnTimeMin;
    float _ballSpawnTimeMax;

    List<Transform> _healSpawnTrans = new List<Transform>();
    List<Transform> _specialSpawnTrans = new List<Transform>();
	List<SpecialObject> _balls = new List<SpecialObject>();

    /// <summary>
    /// Position of the most recent kill. SpawnWad drops the coin wads there.
    /// </summary>
    Vector3 _killedPos = Vector3.zero;

    ArenaFireFloor  _arenaFireFloor;

    public int _HealBallCode { get { return _healBallCode; } }

    public bool _IsFirstRound { get; private set; }
    /// <summary>
    /// True only while the current round is at most 1, the first-round flag is still set, and the
    /// controller's start round is above 1. For example, start round 5 at round 0 gives true; after
    /// SetFirstRound(false) it gives false.
    /// </summary>
    public bool _IsFirstRoundJump
    {
        get
        {
            if (GetCurRound() <= 1 && _IsFirstRound && _UIInfinityController._StartRound > 1)
            {
                return true;
            }

            return false;
        }
    }

    public int _GetHealBallCount { get; private set; }
    public int _GetSpecialObjectCount { get; private set; }
	#endregion

    #region training
    //훈련장 보상

    public int _HpPotionCount = 0;                                                                    //HP포션 보상 횟수
    public int _MpPotionCount = 0;                                                                    //MP포션 보상 횟수
    public int _PetSpawnCount = 0;                                                                    //펫 소환 보상 횟수
    public int _FuryCount = 0;                                                                        //버서크 보상 횟수
    public int _SkillCount = 0;                                                                       //스킬 쿨타임 리셋 보상 획수
    #endregion

	//신뢰도 리포트 영역
	Constants.ProtectedIntVal _CreateMonsterCount = new ProtectedIntVal();
	/// <summary>
	/// These counters, together with _CreateMonsterCount, are wrapped in
	/// ProtectedIntVal/ProtectedfloatVal. Code reads and writes them only through the Get/Set
	/// methods at the end of the class, which return 0 if a wrapper is null.
	/// </summary>
	Constants.ProtectedIntVal _MonsterKillCount = new ProtectedIntVal();
	Constants.ProtectedIntVal _CreateSubMonsterCount = new ProtectedIntVal();
	Constants.ProtectedIntVal _SubMonsterKillCount = new ProtectedIntVal();
	Constants.ProtectedIntVal _CurRound = new ProtectedIntVal();
	Constants.ProtectedfloatVal _CurTime = new ProtectedfloatVal();
    #region Function : _Awake() - 오브젝트 생성되고 처음 불림
    /// <summary>
    /// 오브젝트 생성되고 처음 불림
    /// </summary>
    protected override void _Awake()
    {
		// Starting from None means the first ChangeState to any real state always passes the
		// same-type check.
		_CurStateType = ModeInfinityStateType.None;
		_roundResult = RoundResult.None;

        AddState();
		
		_TableInfo = new InfinityTableInfo();

        // The value is read as a float and passed to Convert.ToInt32, which rounds to the nearest
        // integer with ties to even, so 2.5 becomes 2 and 3.5 becomes 4. SpawnWad uses it as the
        // wad count for jump rounds.
        _JumpWadCount = Convert.ToInt32((float)DataTable.Instance.GetData(800303012, "value"));
		_UIInfinityController = new UIInfinityController();
    }
    #endregion

    #region Function : AddState() - 인피니티 모드 상태 등록
    /// <summary>
    /// 인피니티 모드 상태 등록
    /// </summary>
    void AddState()
    {
		// The global state is set before the typed states, and each state type maps to exactly one
		// instance that is reused on every entry.
		_stateMachine.SetGlobalState(new ModeInfinityGlobalState());
		
		ModeInfinityState state = null;
		state = new ModeInfinityInitState(); _stateMachine.AddState(ModeInfinityStateType.Init, state);
		state = new ModeInfinityReadyState(); _stateMachine.AddState(ModeInfinityStateType.Ready, state);
		state = new ModeInfinityStartState(); _stateMachine.AddState(ModeInfinityStateType.Start, state);
		state = new ModeInfinityPlayState(); _stateMachine.AddState(ModeInfinityStateType.Play, state);
		state = new ModeInfinityNextStageThinkState(); _stateMachine.AddState(ModeInfinityStateType.NextStageThink, state);
		state = new ModeInfinityNextStageSetup(); _stateMachine.AddState(ModeInfinityStateType.NextStageSetup, state);
		state = new ModeInfinityResultState(); _stateMachine.AddState(ModeInfinityStateType.Result, state);
		state = new ModeInfinityTimeOverState(); _stateMachine.AddState(ModeInfinityStateType.TimeOver, state);
		state = new ModeInfinityDeathState(); _stateMachine.AddState(ModeInfinityStateType.Death, state);
		state = new ModeInfinityGameOverState(); _stateMachine.AddState(ModeInfinityStateType.GameOver, state);
    }
    #endregion

	#region
	/// <summary>
	/// A request for the state that is already current is ignored entirely, so afterAction is
	/// dropped and the state is not re-entered. This is what stops TimeCheck from restarting
	/// TimeOver every frame.
	/// </summary>
	public void ChangeState(ModeInfinityStateType stateType, System.Action afterAction = null)
    {
        if (_CurStateType != stateType)
        {   
            _PrevStateType = _CurStateType;
            _CurStateType = stateType;
            _AfterAction = afterAction;
			
			_stateMachine.ChangeState(stateType);
        }
    }
    #endregion

	#region
	/// <summary>
	/// Clearing after the call means a second call does nothing until ChangeState stores a new
	/// action.
	/// </summary>
	public void AfterAction()
    {
        if (_AfterAction != null)
        {
            _AfterAction();
        }

        _AfterAction = null;
    }
    #endregion

    #region
    /// <summary>
    /// Both the state machine tick and ball pruning stop while the asset system reports it is
    /// locked or another scene type is active.
    /// </summary>
    void Update()
    {
        if (!SingletonGameObjectBase<OBTARIX.Assets>.Instance.IsLocked())
        {
            if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.ModeInfinity) return;

			_stateMachine.Update();

            HandleBallObjects();            
        }
    }
    #endregion

	#region
	/// <summary>
	/// Counts the remaining time down by the frame delta. The value goes below zero instead of
	/// stopping at zero.
	/// </summary>
	public void UpdateTime()
	{
		SetCurTime(GetCurTime() - Time.deltaTime);
	}
	#endregion

    #region
    /// <summary>
    /// One tick of the round timer. It counts down, forwards swipes, refreshes the HUD, and
    /// switches to TimeOver once the time is negative. It returns early while the game is paused
    /// through a time scale of zero.
    /// </summary>
    public void TimeCheck()
    {
        // 전투시간 체크
        if (Time.timeScale <= 0) return;

		UpdateTime();

		InputProcess();

		if (_UIModeInfinityHUD != null)
		{
			_UIModeInfinityHUD.SetTime(GetCurTime());
		}

		// The count sound is requested on every call while under ten seconds, not once per second.
		if (GetCurTime() < 10f)
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_count);
		}

        // TimeOverState
        if (GetCurTime() < 0f)
        {
			// Repeated calls after the switch do nothing because ChangeState ignores the current
			// type.
			ChangeState(ModeInfinityStateType.TimeOver);
		}
    }
    #endregion

    #region
    /// <summary>
    /// Only touches in the Swipe_Excute phase are passed to InputController. Every other phase is
    /// ignored here.
    /// </summary>
    void InputProcess()
    {
        if (SingletonGameObjectBase<TouchManager>.Instance._touches != null && (SingletonGameObjectBase<TouchManager>.Instance._touches.Count > 0))
        {
            for (int i = 0; i < SingletonGameObjectBase<TouchManager>.Instance._touches.Count; i++)
            {
                TouchInfoPhase phase = SingletonGameObjectBase<TouchManager>.Instance._touches[i]._touchState;

                switch (phase)
                {
                    case TouchInfoPhase.Swipe_Excute:
                        SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchSwipe(SingletonGameObjectBase<TouchManager>.Instance._touches[i]);
                        break;
                }
            }
        }
    }
    #endregion

    #region
    /// <summary>
    /// Does nothing if the fire floor was not spawned or the spawn result was not an
    /// ArenaFireFloor.
    /// </summary>
    public void ArenaFloorAtkEnable( bool isAtk )
    {
        if( _arenaFireFloor != null )
        {
            if( isAtk == true )
            {
				_arenaFireFloor.OnAttack();
            }
            else
            {
				_arenaFireFloor.OffAttack();
			}
        }
    }
    #endregion

    #region
    /// <summary>
    /// Kills or removes every AI actor and minion, leaving the hero and non-actor objects alone.
    /// </summary>
    public void ClearAllActor()
    {
		List<Actor> actors = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();
		// Walks backwards so the indices stay valid if removing an object shrinks the shared actor
		// list.
		for (int i = actors.Count - 1; i >= 0; --i)
		{
			if (GameUtil.IsMarked((int)actors[i]._ExistType, (int)Constants.ExistType.Actor) == false)
				continue;
			if (GameUtil.IsMarked((int)actors[i]._ExistType, (int)ActorExistType.AI) == false && actors[i]._IsMinion == false)
				continue;

			// Inactive actors cannot play a death, so they are unregistered and destroyed right
			// away.
			if (actors[i].gameObject.activeInHierarchy == false)
			{
				SingletonGameObjectBase<ObjectManager>.Instance.RemoveObject(actors[i]._UniqueCode);
				SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(actors[i].gameObject);
				continue;
			}

			// Active actors get zero HP and enter ActorDie once. Actors already dying are not
			// restarted.
			actors[i].SetHp(0);

			if (actors[i]._CurrentStateKey != ObjectState.ActorDie)
			{
				actors[i].ChangeState(ObjectState.ActorDie, true);
			}
		}
	}
    #endregion

	#region
	/// <summary>
	/// Counts one picked-up wad. When the count reaches the table's _WadCount, for example the 10th
	/// of 10, the counter returns to 0 and the HUD plays its coin effect.
	/// </summary>
	public void RootingHeroCoin()
	{
		++_CurWadCount;
		if (_CurWadCount == _TableInfo._WadCount)
		{
			_CurWadCount = 0;
			_UIModeInfinityHUD.RunEffect(false, true);
        }
    }
    #endregion

    #region
    public void PrepareAssets()
    {
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareArenaAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonActorAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetSkillAssets();
    }
    #endregion

    #region
    /// <summary>
    /// The stage list holds rounds 0 to _MaxRound, so this is true when the current round equals
    /// _MaxRound. For example, 51 entries make round 50 the last.
    /// </summary>
    public bool IsLastRound()
    {
        if (GetCurRound() == _ModeInfinityStage.Count - 1)
        {
            return true;
        }

        return false;
    }
    #endregion

    #region
    public void SetRoundResultState(RoundResult roundResultType)
    {
        _roundResult = roundResultType;
    }
    #endregion

    #region
    public void ResetJump()
    {
        _JumpFromRound = 0;
        _JumpToRound = 0;
        _IsJump = false;
    }
    #endregion

    #region
    /// <summary>
    /// The jump starts from the round that is current now. The values stay in place until
    /// ResetJump, and NextRoundInfinity and CalculateJumpReward read them.
    /// </summary>
    public void SetJumpValue(int jumpToRound, bool isJump)
    {
        _JumpFromRound = GetCurRound();
        _JumpToRound = jumpToRound;

        _IsJump = isJump;
    }
    #endregion

    #region
    public void SetFirstRound(bool isFirstRound)
    {
        _IsFirstRound = isFirstRound;
    }
    #endregion

	#region
	/// <summary>
	/// Adds a full round score on top of the current value. The next UpdateKillMonsterCount
	/// overwrites _CurRoundScore, so this addition only lasts until then.
	/// </summary>
	public void AddCurrentRoundScore()
	{
		_CurRoundScore += _TableInfo._RoundScore;
	}
	#endregion

    #region
    /// <summary>
    /// The order matters. SetModeCode fills the stage list that SetNewRoundTableCode indexes, and
    /// InitUI creates the HUD that InitLimitTime writes to. The hero is created asynchronously, and
    /// its callback runs AfterAction and then completeAction.
    /// </summary>
    public void InitInfinity(System.Action completeAction)
    {
        SetFirstRound(true);

        _GetHealBallCount = 0;
        _GetSpecialObjectCount = 0;

        // InitUI calls InitLimitTime before any round row is loaded, so a fresh table info gives
        // zero times until SetNewRoundTableCode and the second InitLimitTime set the real limit.
        SetModeCode();
        InitUI();
        SetNewRoundTableCode();
        InitLimitTime();

        InitSpawnPosition();
        SetMonsterFormula();
        SetStageObjectSetup();
        SetStartCharacterLevel();

        // 소환시 미리 캐싱해두기 위해
        EnumHelper.PresetFastToString<ActorCommonAniName>();

        GameUtil.ContAngle(Vector3.zero, Vector3.zero);
        SingletonBase<CameraManager>.Instance.Initialize();

		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(new Vector3(0, 0, 0), Quaternion.identity, () =>
			{
				UIPotionSlot.Create();
									
				SettingCamera();                	
				
				SingletonGameObjectBase<InputController>.Instance.CreateInputButtons();
				SingletonGameObjectBase<InputController>.Instance.CreateMoveController();
				        	
				_CurPosition = UnityEngine.Random.Range(0, (_SpawnPosition.Count + 1));
				
				AfterAction();
            	
            	SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetPartsControllerCompletedAction(() =>
            	{		
                	UIBtnAutoBattle.Create(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
            	});

                if (completeAction != null) completeAction();
        	});

        // Credits the round loaded above with its clear score and coins, then NextRoundInfinity
        // moves them into the totals and advances the round. If the round is 0 here, row 0 is
        // credited and row 1 becomes the playable round.
        _CurRoundScore += _TableInfo._ClearScore;
        _CurRoundRewardHeroCoin += _TableInfo._RewardHeroCoin;
        _TotalRewardExp = _CurRoundRewardExp = _TableInfo._RewardExp;


		//라운드 클리어 함수이기는 하지만, 맨 처음 라운드를 셋업 해줌
		NextRoundInfinity();
    }
    #endregion

    #region
    /// <summary>
    /// Ends the current round. It banks the round score, coins and kills into the totals, zeroes
    /// the per-round counters, advances the round, and reloads the table row, the time limit and
    /// the HUD.
    /// </summary>
    public void NextRoundInfinity()
    {
		_TotalRewardHeroCoin += _CurRoundRewardHeroCoin;
		_CurRoundRewardHeroCoin = 0;
		 
        _TotalScore += (int)_CurRoundScore;
        _CurRoundScore = 0;

		// Experience is assigned rather than added, so the total holds the last round's reward and
		// not a sum.
		_TotalRewardExp = _CurRoundRewardExp;
		_CurRoundRewardExp = 0;

		SetCreateMonsterCount(0);
		SetCreateSubMonsterCount(0);

		_TotalMonsterKillCount += GetMonsterKillCount();
		SetMonsterKillCount(0);
		
		_TotalMonsterKillCount += GetSubMonsterKillCount();
		SetSubMonsterKillCount(0);

        // A jump sets the round directly. _IsJump is not cleared here and stays set until
        // ResetJump.
        if (_IsJump)
        {
            SetCurRound(_JumpToRound);
        }
        else
        {
            SetCurRound(GetCurRound() + 1);
        }

        SetNewRoundTableCode();
        InitLimitTime();

        _UIModeInfinityHUD.SetRound();
        _UIModeInfinityHUD.RunTimeUpEffect();
    }

	/// <summary>
	/// Loads the row for the current round index. The list indexer throws if the round is past
	/// _MaxRound or negative.
	/// </summary>
	void SetNewRoundTableCode()
	{
		_TableInfo.SetInfo(_ModeInfinityStage[GetCurRound()]);

		SetCurTime(_TableInfo._TimeLimit);
	}

    /// <summary>
    /// Builds the stage list from the round group's codes. The max round is taken from the row
    /// flagged round_max = 1, and if several rows have the flag, the last one wins.
    /// </summary>
    void SetModeCode()
    {
        int groupCode = GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeInfiniteRound);

        //그룹코드로 데이터 읽어오기
        List<int> roundCodes = DataTable.Instance.GetCodes(groupCode, 11);

        int lastRound = 0;

        for (int i = 0; i < roundCodes.Count; i++)
        {
            // If no row has the flag, lastRound stays 0 and only index 0 is kept.
            if ((int)DataTable.Instance.GetData(roundCodes[i], "round_max") == 1)
            {
                lastRound = (int)DataTable.Instance.GetData(roundCodes[i], "round");
            }
        }

        // Removes from the end so that the earlier indices stay valid, keeping entries 0 to
        // lastRound. For example, 60 codes with lastRound 50 leave 51 entries.
        for (int i = roundCodes.Count - 1; i >= 0; i--)
        {
            if (i > lastRound)
            {
                roundCodes.RemoveAt(i);
            }
        }

        _MaxRound = lastRound;
        _ModeInfinityStage = roundCodes;
    }

    /// <summary>
    /// Creates the HUD and the combo UI hidden. Enter then allows OnAppPause to forward pause
    /// events.
    /// </summary>
    void InitUI()
    {
        _UIModeInfinityHUD = UIModeInfinityHUD.Create(this, ModeInfoManager.ModeType.Infinity);

        InitLimitTime();

        UICtnCombo combo = UICtnCombo.Create();
        if (combo != null)
        {
            combo.IsVisible = false;
        }

        Enter();
    }

    /// <summary>
    /// Pushes the current row's jump time and time limit to the HUD and restarts the timer at the
    /// full limit.
    /// </summary>
    void InitLimitTime()
    {
        _UIModeInfinityHUD.SetSkipAndLimitTime(_TableInfo._JumpTime, _TableInfo._TimeLimit);
        _UIModeInfinityHUD.InitTime(_TableInfo._TimeLimit);

        SetCurTime(_TableInfo._TimeLimit);
    }

    /// <summary>
    /// Uses the local positions of the MonsterSpawnPosition children in child order. Without that
    /// object, it uses four fixed points mirrored across x and z.
    /// </summary>
    void InitSpawnPosition()
    {
        _SpawnPosition = new List<Vector3>();

        GameObject npcSpawnObj = GameObject.Find("MonsterSpawnPosition");

        if (npcSpawnObj != null)
        {
            for (int i = 0; i < npcSpawnObj.transform.childCount; ++i)
            {
                _SpawnPosition.Add(npcSpawnObj.transform.GetChild(i).localPosition);
            }
        }
        else
        {
            _SpawnPosition.Add(new Vector3(-0.1101f, 0.008f, -0.175f));      //1사분면
            _SpawnPosition.Add(new Vector3(0.1101f, 0.008f, -0.175f));       //2사분면
            _SpawnPosition.Add(new Vector3(-0.1101f, 0.008f, 0.175f));       //3사분면
            _SpawnPosition.Add(new Vector3(0.1101f, 0.008f, 0.175f));        //4사분면
        }

    }

    /// <summary>
    /// Reads four formula values from consecutive data codes. The attack min/max value is stored as
    /// a fraction, so a table value of 20 becomes 0.2.
    /// </summary>
    void SetMonsterFormula()
    {
        int formulaCode = 800110000;
        _MonHpIncreaseCorrect = (float)DataTable.Instance.GetData(formulaCode + 1, "value");
        _MonAtkIncreaseCorrect = (float)DataTable.Instance.GetData(formulaCode + 2, "value");
        _MonAtkMinMaxCorrect = ((float)DataTable.Instance.GetData(formulaCode + 3, "value")) * 0.01f;
        _MonDefIncreaseCorrect = (float)DataTable.Instance.GetData(formulaCode + 4, "value");
    }

    /// <summary>
    /// Spawns the arena fire floor, sets the first buff-ball timer, and collects the heal and buff
    /// spawn points.
    /// </summary>
    void SetStageObjectSetup()
    {
        //아레나 불 생성
        _arenaFireFloor = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, 452010102, new Vector3(0f, 0f, 0f), Quaternion.identity) as ArenaFireFloor;

        _ballSpawnTimeMin = (float)DataTable.Instance.GetData(800303003, "value");
        _ballSpawnTimeMax = (float)DataTable.Instance.GetData(800303004, "value");
        SetSpawnTime();

        // The scene must contain BallSpawnPosition, because its transform is dereferenced with no
        // null check.
        GameObject specialCotainer = GameObject.Find("BallSpawnPosition");
        GameUtil.FindTransformsByName(specialCotainer.transform, "healSpawnPosition", _healSpawnTrans);
        GameUtil.FindTransformsByName(specialCotainer.transform, "specialSpawnPosition", _specialSpawnTrans);
    }

    /// <summary>
    /// Takes the first entry of the hero's level and experience arrays as the starting values.
    /// </summary>
    void SetStartCharacterLevel()
    {
        _StartLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
        _StartExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Exps[0];
    }

    /// <summary>
    /// UnityEngine.Random.Range with floats can return any value from min to max, both ends
    /// included.
    /// </summary>
    public void SetSpawnTime()
    {
        _spawnTime = UnityEngine.Random.Range(_ballSpawnTimeMin, _ballSpawnTimeMax);
    }

    /// <summary>
    /// Drops destroyed or already-used balls from the list so the spawn methods do not treat their
    /// points as occupied. It iterates backwards because entries are removed.
    /// </summary>
    public void HandleBallObjects()
    {
        for (int i = _balls.Count - 1; i >= 0; --i)
        {
            if (_balls[i] == null || _balls[i]._IsUsed)
            {
                _balls.Remove(_balls[i]);
            }
        }
    }

    /// <summary>
    /// Counts down the buff-ball timer. On expiry it restarts the timer and spawns at most one buff
    /// ball, at a random spawn point that no tracked ball occupies.
    /// </summary>
    public void UpdateSpawnSpecialBall()
    {
        if (_spawnTime > 0)
        {
            _spawnTime -= Time.deltaTime;
        }

        if (_spawnTime <= 0)
        {
            //_spawnTime을 0이하 라도 돌아 버리면 resource manager 에서
            //continue 처리되어 여전히 null 을 return 할 수 있어 타이머를 다시 셋팅해줍니다
            SetSpawnTime();

            // Shuffles the spawn points by repeatedly moving a random remaining entry to the
            // rebuilt list, so the first free point found is random.
            List<Transform> tempTrans = new List<Transform>();
            for (int i = 0; i < _specialSpawnTrans.Count; ++i)
            {
                tempTrans.Add(_specialSpawnTrans[i]);
            }

            _specialSpawnTrans.Clear();

            while (tempTrans.Count > 0)
            {
                int random = UnityEngine.Random.Range(0, tempTrans.Count);
                _specialSpawnTrans.Add(tempTrans[random]);
                tempTrans.RemoveAt(random);
            }

            // A point counts as occupied only when a ball's world position matches it exactly. If
            // every point is taken, nothing spawns until the next expiry.
            for (int i = 0; i < _specialSpawnTrans.Count; ++i)
            {
                bool canSpawn = true;
				for (int j = 0; j < _balls.Count; ++j)
				{
					if (_balls[j].transform.position == _specialSpawnTrans[i].position)
					{
						canSpawn = false;
						break;
					}
				}
					
				if (canSpawn)
				{
					UINotice uiNotice = UINotice.Create(false);
					uiNotice.ShowNotice(UINotice.NoticeMent.ArenaBuff);
					UIContainerRoot.PlayUISound(UIConstants.UISound.effect_buff);
					
					SpecialObject ball = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, _specialBallCode, _specialSpawnTrans[i].position, Quaternion.identity) as SpecialObject;
					ball.AttachApplyAction((applyObj, playerCode) =>
					{
						// The notice is Debuff if any buff on the applied object is not
						// beneficial, and Buff only when all of them are. The pickup counter rises
						// by one per application.
						bool isNegative = false;
						List<BuffEvent> buffList = GameUtil.CloneBuffList(applyObj._BuffEvents);
						for (int j = 0; j < buffList.Count; ++j)
						{
							if (false == Buff.IsBeneficialBuff(buffList[j]._BuffCode))
							{
								isNegative = true;
								break;
							}
						}
						
						UIModeNotice.NoticeType noticeType = isNegative ? UIModeNotice.NoticeType.Debuff : UIModeNotice.NoticeType.Buff;
						UIModeNotice.Create(noticeType, 1f, null, applyObj._BuffCode);

						UIPlayerStateBar.CallAddModeBuff( applyObj._BuffCode );

						++_GetSpecialObjectCount;
					});
					
					
					
					_balls.Add(ball);
					// Stops after the first spawn so that each expiry adds at most one ball.
					break;
				}
            }
        }
    }

	/// <summary>
	/// Spawns at most one heal ball at a random free heal point. Null transforms are dropped from
	/// the point list while it is rebuilt and shuffled.
	/// </summary>
	public void SpawnHealBall()
	{
        List<Transform> tempTrans = new List<Transform>();
        for (int i = 0; i < _healSpawnTrans.Count; ++i)
        {
            if (_healSpawnTrans[i] != null)
            {
                tempTrans.Add(_healSpawnTrans[i]);
            }
        }

		_healSpawnTrans.Clear();

		while (tempTrans.Count > 0)
		{
			int random = UnityEngine.Random.Range(0, tempTrans.Count);
			_healSpawnTrans.Add(tempTrans[random]);
			tempTrans.RemoveAt(random);
		}

		for (int i = 0; i < _healSpawnTrans.Count; ++i)
		{
			bool canSpawn = true;
			for (int j = 0; j < _balls.Count; ++j)
			{
                if (_balls[j] == null) continue;

                if (_balls[j].transform == null) continue;                

                if (_balls[j].transform.localPosition == _healSpawnTrans[i].position)
				{
					canSpawn = false;
					break;
				}
			}

			if (canSpawn)
			{
				_balls.Add(SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, _healBallCode, _healSpawnTrans[i].position, Quaternion.identity) as SpecialObject);
				break;
			}
		}
	}

	/// <summary>
	/// Counts heal balls collected. Only the count is kept here.
	/// </summary>
	public void GetHealBall()
	{
		++_GetHealBallCount;
	}
    #endregion

	#region
	/// <summary>
	/// 클리어했을때의 총 플레이타임을 더해준다.
	/// </summary>
	/// <param name="addTime"></param>
	public void AddTotalPlayTime(int addTime)
	{
		// Zero or negative amounts are ignored, so the total play time never decreases.
		if (addTime > 0)
		{
			_TotalPlayTime += addTime;
		}
	}
	#endregion

	#region
	/// <summary>
	/// 클리어 했을 때 흐른 시간만큼을 타임 보너스 스코어로 계산하기 위해 더해준다.
	/// </summary>
	public void AddTimeBonusScore()
	{
		// Adds the elapsed seconds of the round. With a 60 second limit and 42.7 left, the
		// truncated 42 adds 18. A slightly negative time such as -0.5 truncates to 0 and adds the
		// full 60.
		AddTotalPlayTime(_TableInfo._TimeLimit - (int)GetCurTime());
	}
	#endregion

	#region 보상

	/// <summary>
	/// Number of wads dropped for a jump round, read once in _Awake.
	/// </summary>
	int _JumpWadCount;

    /// <summary>
    /// Pays out a cleared round. It adds the clear score and coins, sets the round experience, and
    /// drops the current coins split across wads at the last kill position.
    /// </summary>
    public void SpawnWad()
    {
		_CurWadCount = 0;
        _CurRoundScore += _TableInfo._ClearScore;
        _CurRoundRewardHeroCoin += _TableInfo._RewardHeroCoin;
		_CurRoundRewardExp = _TableInfo._RewardExp;

        // The coin share per wad uses integer division. For example, 1055 coins over 10 wads drops
        // 10 wads of 105 and leaves the remaining 5 undropped.
        if (_IsJump)
        {
            SingletonGameObjectBase<ItemDropManager>.Instance.DropWad(_killedPos, _CurRoundRewardHeroCoin / _JumpWadCount, _JumpWadCount);
        }
        else
        {
            SingletonGameObjectBase<ItemDropManager>.Instance.DropWad(_killedPos, _CurRoundRewardHeroCoin / _TableInfo._WadCount, _TableInfo._WadCount);
        }
    }
	#endregion

    #region
    /// <summary>
    /// Unloads the previous stage zone assets first, then prepares the monster assets for this
    /// round and loads the zone. completeAction runs only after that load.
    /// </summary>
    public void AwakeMonster( System.Action completeAction)
    {
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadDynamicStageZoneAssets(() =>
		{
			SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();
			
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareDynamicMonsterAssets(_TableInfo._MonsterCode);
			// Sub and elite monsters are optional per round. Their assets are prepared only when
			// the code is above zero.
			if (0 < _TableInfo._SubMonsterCode)
			{
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareDynamicMonsterAssets(_TableInfo._SubMonsterCode);
			}

			if (0 < _TableInfo._EliteMonsterCode)
			{
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareDynamicMonsterAssets(_TableInfo._EliteMonsterCode);
			}
			
			SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDynamicStageZoneAssets(completeAction);
		});
    }
    #endregion

    #region
    /// <summary>
    /// Moves to a new spawn point whenever the combined created count is a multiple of 5, such as
    /// 0, 5 or 10, so groups of five share a point.
    /// </summary>
    void SetSpawnPostion()
    {
        if ((GetCreateMonsterCount() + GetCreateSubMonsterCount()) % 5 == 0)
        {
            _PrePosition = _CurPosition;
            _CurPosition = UnityEngine.Random.Range(0, _SpawnPosition.Count);

            // Retries until the point differs from the previous one, which needs at least two
            // spawn positions to end.
            while (_CurPosition == _PrePosition)
            {
                _CurPosition = UnityEngine.Random.Range(0, _SpawnPosition.Count);
            }
        }
    }

    /// <summary>
    /// 몬스터를 소환하는 메서드.
    /// 소환 쿨타임이 몬스터 소환 조건에 대한 이펙트 속도와 맞지 않아
    /// 딜레이를 조금 줘서 소환.
    /// </summary>
    public void SpawnMonster()
    {
        // Spawns one main monster once more than _summonDelay has built up. Resetting the
        // accumulator to zero discards any time beyond the delay.
        _calDelay += Time.deltaTime;

        if (_calDelay > _summonDelay)
        {
            SetSpawnPostion();
            // The tiny random x/z offset keeps monsters at the same spawn point from having
            // identical coordinates.
            SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _TableInfo._MonsterCode, (_SpawnPosition[_CurPosition] + new Vector3(UnityEngine.Random.Range(-0.00001f, 0.00001f), 0, UnityEngine.Random.Range(-0.00001f, 0.00001f))), Quaternion.identity, 0, true);
            SetCreateMonsterCount(GetCreateMonsterCount() + 1);

            // The trumpet sound plays only for the first main monster created in a round.
            if (GetCreateMonsterCount() == 1)
            {
                UIContainerRoot.PlayUISound(UIConstants.UISound.effect_trumpet);
            }

            _calDelay = 0;
        }
    }

    /// <summary>
    /// Seconds between consecutive spawns of each kind, used by both SpawnMonster and
    /// SpawnSubMonster.
    /// </summary>
    readonly float _summonDelay = 0.3f;

    /// <summary>
    /// 서브 몬스터를 소환하는 함수.
    /// 엘리트 몬스터 등장 확률 조건에 미치지 못했을 때,
    /// 기본 몬스터를 소환해준다.
    /// </summary>
    public void SpawnSubMonster()
    {
        // Uses its own accumulator, so sub and main spawns each keep their own 0.3 second spacing.
        _calSubDelay += Time.deltaTime;

        if (_calSubDelay > _summonDelay)
        {
            SetSpawnPostion();

            // Rolls from 0 to 100 and spawns the elite when the roll is at most the elite rate.
            // With a rate of 15, a roll of 40 gives the sub monster and a roll of 10 gives the
            // elite.
            if (_TableInfo._EliteMonsterRate < UnityEngine.Random.Range(0.0f, 100.0f))
            {
                SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _TableInfo._SubMonsterCode, (_SpawnPosition[_CurPosition] + new Vector3(UnityEngine.Random.Range(-0.00001f, 0.00001f), 0, UnityEngine.Random.Range(-0.00001f, 0.00001f))), Quaternion.identity, true);
            }
            else
            {
                SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _TableInfo._EliteMonsterCode, (_SpawnPosition[_CurPosition] + new Vector3(UnityEngine.Random.Range(-0.00001f, 0.00001f), 0, UnityEngine.Random.Range(-0.00001f, 0.00001f))), Quaternion.identity, true);
            }

            SetCreateSubMonsterCount(GetCreateSubMonsterCount() + 1);
            _calSubDelay = 0;
        }
    }
    #endregion

    #region
    /// <summary>
    /// Records a kill, stores its position for SpawnWad, recomputes the round score from the total
    /// kills, and plays the HUD kill effect.
    /// </summary>
    public void UpdateKillMonsterCount(int monsterCode, Vector3 killedPos)
    {
        // Any code other than the main monster, elites included, is counted as a sub monster kill.
        if (_TableInfo._MonsterCode == monsterCode)
        {
            SetMonsterKillCount(GetMonsterKillCount() + 1);
        }
        else
        {
            SetSubMonsterKillCount(GetSubMonsterKillCount() + 1);
        }

        _killedPos = killedPos;

        // The score is proportional to the share of the round's total monsters killed. With a
        // round score of 1000, max counts of 30 and 20, and 10 kills, the result is 1000 / 50 * 10
        // = 200. The value replaces the previous one.
        _CurRoundScore = ((float)_TableInfo._RoundScore / (float)(_TableInfo._MaxCount + _TableInfo._SubMaxCount)) * (GetMonsterKillCount() + GetSubMonsterKillCount());

        _UIModeInfinityHUD.RunEffect(true, false);
    }
    #endregion

    #region
    /// <summary>
    /// Puts the main camera into follow mode with fixed shake settings. It is called from the hero
    /// creation callback.
    /// </summary>
    public void SettingCamera()
    {
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(CameraModeState.FieldFollowObject);
        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);
    }
    #endregion

    #region
    /// <summary>
    /// Stays false until Enter runs from InitUI. OnAppPause ignores pause events before then.
    /// </summary>
    bool _isStepEnd;

    public void Enter()
    {
        _isStepEnd = true;
    }

    public void CreateCurrentRoundUI(int round, ModeUIType uiType)
    {
        UIModeRound.Create(round, uiType);
    }

    public void CreateUIModeResultInfinity()
    {
        UIModeResultInfinity.Create();
    }

    public void CreateUIModeGameOverTxt(int txtCode)
    {
        UIModeGameOverTxt.Create(txtCode, ModeUIType.ModeInfinity);
    }

    public void CreateUIModeGameOver()
    {
        UIModeGameOver.Create(ModeUIType.ModeInfinity);
    }
    #endregion

    #region
    /// <summary>
    /// Forwards pause changes to the HUD option handler, but only after setup and while the HUD is
    /// active.
    /// </summary>
    public void OnAppPause(bool pauseStatus)
    {
        if (!_isStepEnd) return;

        if (_UIModeInfinityHUD != null && _UIModeInfinityHUD.gameObject.activeInHierarchy)
        {
            _UIModeInfinityHUD.OnClickOption(pauseStatus);
        }
    }
    #endregion

    #region
    /// <summary>
    /// Credits the rounds skipped by a jump, which lie strictly between the from round and the to
    /// round. A jump from 3 to 7 credits rounds 4, 5 and 6.
    /// </summary>
    public void CalculateJumpReward()
    {
        int scanCount = _JumpFromRound + 1;

        for (int i = scanCount; i < _JumpToRound; ++i)
        {
            int roundCode = SingletonGameObjectBase<ModeInfinityManager>.Instance._ModeInfinityStage[i];
            int roundScore = (int)DataTable.Instance.GetData(roundCode, "round_score");
            int timeLimit = (int)DataTable.Instance.GetData(roundCode, "time_limit");
            int roundTimeScore = (int)DataTable.Instance.GetData(roundCode, "time_score");
            int clearScore = (int)DataTable.Instance.GetData(roundCode, "clear_score");
            int rewardHeroCoin = (int)DataTable.Instance.GetData(roundCode, "reward_herocoin");
            int rewardExp = (int)DataTable.Instance.GetData(roundCode, "reward_exp");

            // Coins and score build up across the skipped rounds, while experience ends up as the
            // last skipped round's value.
            _CurRoundRewardHeroCoin += rewardHeroCoin;
            _CurRoundScore += roundScore + clearScore;
            _CurRoundRewardExp = rewardExp;
        }
    }



    #region UIInfinityHud
	//신뢰도 리포트 영역

	public int _TotalPlayTime { get; private set; }
	
	/// <summary>
	/// Each Set/Get pair wraps one protected counter. A null wrapper makes the setter do nothing
	/// and the getter return 0.
	/// </summary>
	public void SetCreateMonsterCount(int createMonsterCount)
	{
		if (_CreateMonsterCount != null) _CreateMonsterCount._Value = createMonsterCount;
	}
	public int GetCreateMonsterCount()
	{
		int value = 0;
		if (_CreateMonsterCount != null) value = _CreateMonsterCount._Value;
		return value;
	}
	
	public void SetCreateSubMonsterCount(int createSubMonsterCount)
	{
		if (_CreateSubMonsterCount != null) _CreateSubMonsterCount._Value = createSubMonsterCount;
	}
	public int GetCreateSubMonsterCount()
	{
		int value = 0;
		if (_CreateSubMonsterCount != null) value = _CreateSubMonsterCount._Value;
		return value;
	}
	
	public void SetCurRound(int curRoud)
	{
		if (_CurRound != null) _CurRound._Value = curRoud;
	}
	public int GetCurRound()
	{
		int value = 0;
		if (_CurRound != null) value = _CurRound._Value;
		return value;
	}
	
	public void SetMonsterKillCount(int monsterKillCount)
	{
		if (_MonsterKillCount != null) _MonsterKillCount._Value = monsterKillCount;
	}
	public int GetMonsterKillCount()
	{
		int value = 0;
		if (_MonsterKillCount != null) value = _MonsterKillCount._Value;
		return value;
	}
	
	public void SetSubMonsterKillCount(int subMonsterKillCount)
	{
		if (_SubMonsterKillCount != null) _SubMonsterKillCount._Value = subMonsterKillCount;
	}
	public int GetSubMonsterKillCount()
	{
		int value = 0;
		if (_SubMonsterKillCount != null) value = _SubMonsterKillCount._Value;
		return value;
	}
	
	public void SetCurTime(float curTime)
	{
		if (_CurTime != null) _CurTime._Value = curTime;
	}
	public float GetCurTime()
	{
		float value = 0;
		if (_CurTime != null) value = _CurTime._Value;
		return value;
	}
	#endregion UIInfinityHud
    #endregion
	
	#region InfinityTableInfo
	/// <summary>
	/// Snapshot of one round's data row. Every field is 0 until the first SetInfo call, and each
	/// SetInfo overwrites all of them.
	/// </summary>
	public class InfinityTableInfo
	{
		public InfinityTableInfo()
		{
			
		}
		
		public int _MonsterCode { get; private set; }
		public int _MonsterLevel { get; private set; }
		public int _StartCount { get; private set; }
		public int _MaxCount { get; private set; }
		
		public int _SubMonsterCode { get; private set; }
		public int _SubMonsterLevel { get; private set; }
		public int _SubStartCount { get; private set; }
		public int _SubMaxCount { get; private set; }
		
		public int _EliteMonsterCode { get; private set; }
		public int _EliteMonsterLevel { get; private set; }
		public float _EliteMonsterRate { get; private set; }
		
		public int _RoundScore { get; private set; }
		
		public int _TimeLimit { get; private set; }  
		public int _ClearScore { get; private set; }
		
		public int _WadCount { get; private set; }
		public int _JumpTime { get; private set; }
		public int _JumpRound { get; private set; }
		public int _RewardHeroCoin { get; private set; }
		public int _RewardExp { get; private set; }
		
		/// <summary>
		/// Reads every column for the given round code. Values are cast directly from the table, so
		/// the elite rate keeps its fraction while the other values are cast to int.
		/// </summary>
		public void SetInfo(int roundCode)
		{
			_MonsterCode = (int)DataTable.Instance.GetData(roundCode, "monster1_code");
			_MonsterLevel = (int)DataTable.Instance.GetData(roundCode, "monster1_level");
			_StartCount = (int)DataTable.Instance.GetData(roundCode, "monster1_start_count");
			_MaxCount = (int)DataTable.Instance.GetData(roundCode, "monster1_max_count");
			
			_SubMonsterCode = (int)DataTable.Instance.GetData(roundCode, "monster2_code");
			_SubMonsterLevel = (int)DataTable.Instance.GetData(roundCode, "monster2_level");
			_SubStartCount = (int)DataTable.Instance.GetData(roundCode, "monster2_start_count");
			_SubMaxCount = (int)DataTable.Instance.GetData(roundCode, "monster2_max_count");
			
			_EliteMonsterCode = (int)DataTable.Instance.GetData(roundCode, "elite_monster_code");
			_EliteMonsterLevel = (int)DataTable.Instance.GetData(roundCode, "elite_monster_level");
			_EliteMonsterRate = (float)DataTable.Instance.GetData(roundCode, "elite_monster_rate");
			
			_RoundScore = (int)DataTable.Instance.GetData(roundCode, "round_score");
			
			_TimeLimit = (int)DataTable.Instance.GetData(roundCode, "time_limit");
			_ClearScore = (int)DataTable.Instance.GetData(roundCode, "clear_score");
			
			_WadCount = (int)DataTable.Instance.GetData(roundCode, "wad_count");
			_JumpTime = (int)DataTable.Instance.GetData(roundCode, "jump_time");
			_JumpRound = (int)DataTable.Instance.GetData(roundCode, "jump_round");
			_RewardHeroCoin = (int)DataTable.Instance.GetData(roundCode, "reward_herocoin");
			_RewardExp = (int)DataTable.Instance.GetData(roundCode, "reward_exp");
		}
	}
	#endregion InfinityTableInfo
}
