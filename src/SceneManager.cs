/*
 * Runs the game's scenes as one state machine keyed by SceneType, and tracks the previous and
 * current type and whether the current scene has finished loading. The ChangeState methods switch
 * states and restart a loading timeout, which Update checks on each frame while loading is
 * unfinished. Data and callbacks can be handed to scenes: anything registered before the current
 * scene has loaded is held in waiting collections and promoted when SceneLoadComplete runs.
 * Application pause and quit events save the player's position, and pausing also ends any PvP
 * match and forwards the pause to UI and fishing.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;
using System;

public class SceneManager : SingletonGameObjectBase<SceneManager>
{
	/// <summary>
	/// Restarted on every ChangeState or AbsoluteChangeState, and advanced only while the current
	/// scene is still loading.
	/// </summary>
	protected InTimeChecker _timedOutChecker = new InTimeChecker();
    /// <summary>
    /// Limit value passed to the timeout checker's Init on each scene change.
    /// </summary>
    protected static readonly float _seceneLoadingTimedOutLimit = 120f;
	
    public SceneType _PrevSceneType { get; protected set; }
	public SceneType _CurrentSceneType { get; protected set; }
    public SceneStateBase _CurrentScene { get { return _stateMachine._CurrentState as SceneStateBase; } }
    /// <summary>
    /// False when no state is active or the active state is not a SceneStateBase; otherwise it is
    /// the scene's step controller completion flag.
    /// </summary>
    public bool _IsLoadingCompleteCurrentScene { get { SceneStateBase scene = _stateMachine._CurrentState as SceneStateBase; return scene == null ? false : scene._stepController._IsComplete; } }
    public bool _IsChangingScene { get; protected set; }

    /// <summary>
    /// Holds one scene state per registered SceneType; AddState fills it in _Awake, before any
    /// scene change can happen.
    /// </summary>
    private StateMachine<SceneType, UnityEngine.Object> _stateMachine = new StateMachine<SceneType, UnityEngine.Object>();

    /// <summary>
    /// Callbacks run at the next SceneLoadComplete call.
    /// </summary>
    private List<System.Action<SceneType>> _addedLoadCompleteActionList = new List<System.Action<SceneType>>();
    /// <summary>
    /// Callbacks registered while a scene is still loading; SceneLoadComplete moves them into the
    /// list above without running them, so they run at the following SceneLoadComplete.
    /// </summary>
    private List<System.Action<SceneType>> _addWaitLoadCompleteActionList = new List<System.Action<SceneType>>();

    /// <summary>
    /// Data added while the current scene is still loading; it becomes readable through
    /// GetThrowData only after SceneLoadComplete promotes it.
    /// </summary>
    private Dictionary<SceneThrowData, object> _waitSceneThrowDatas = new Dictionary<SceneThrowData, object>();

    /// <summary>
    /// Data GetThrowData can read; SceneLoadComplete clears it before promoting the waiting data.
    /// </summary>
    private Dictionary<SceneThrowData, object> _sceneThrowDatas = new Dictionary<SceneThrowData, object>();

    protected override void _Awake()
    {
        _CurrentSceneType = SceneType.None;

        _IsChangingScene = false;

        AddState();
    }

    /// <summary>
    /// Registers thirteen scene states, one instance per type, and each is reused every time its
    /// type is entered again.
    /// </summary>
    void AddState()
    {
        SceneStateBase scene = null;

        scene = new IntroScene();
        _stateMachine.AddState(SceneType.Intro, scene);

        scene = new LoginScene();
        _stateMachine.AddState(SceneType.Login, scene);

        scene = new CharacterSelectScene();
        _stateMachine.AddState(SceneType.CharacterSelect, scene);

        scene = new MyVillageScene();
        _stateMachine.AddState(SceneType.MyVillage, scene);

        scene = new OBTARIX.FieldScene();
        _stateMachine.AddState(SceneType.Field, scene);

		scene = new RestartFieldScene();
		_stateMachine.AddState(SceneType.RestartField, scene);

		scene = new PvpFieldScene();
		_stateMachine.AddState(SceneType.PvpField, scene);

		scene = new ModeInfinityScene();
		_stateMachine.AddState(SceneType.ModeInfinity, scene);

        scene = new ModeBossRelayScene();
        _stateMachine.AddState(SceneType.ModeBossRelay, scene);

        scene = new TutorialFieldScene();
        _stateMachine.AddState(SceneType.TutorialField, scene);

        scene = new BossRaidScene();
        _stateMachine.AddState(SceneType.BossRaid, scene);

        scene = new AsyncPvpScene();
        _stateMachine.AddState(SceneType.AsyncPvp, scene);

        scene = new ModeDailyDungeonScene();
        _stateMachine.AddState(SceneType.ModeDailyDungeon, scene);
    }

    #region SetOnlyCurrentSceneType
    /// <summary>
    /// Changes only the recorded type, so IsFieldScene and the other checks report the new type
    /// while _CurrentScene is still the old state; a later ChangeState to that same type is then
    /// skipped by its equality check, so AbsoluteChangeState is needed to actually enter it.
    /// </summary>
    public void SetOnlyCurrentSceneType(SceneType sceneType)
    {
        _CurrentSceneType = sceneType;
    }
    #endregion
    #region ChangeScene
    /// <summary>
    /// Does nothing when the requested type is already current; otherwise it records the previous
    /// type, switches the state machine and restarts the loading timeout.
    /// </summary>
    public void ChangeState(SceneType sceneType)
    {
        if (_CurrentSceneType != sceneType)
        {
            _PrevSceneType = _CurrentSceneType;
            _CurrentSceneType = sceneType;

            _IsChangingScene = true;
            _stateMachine.ChangeState(sceneType, new object[0]);
            _IsChangingScene = false;

            InitTimedOutChecker();
        }
    }
    #endregion
    #region AbsoluteChangeState
    /// <summary>
    /// Same as ChangeState without the equality check, so the current scene can be re-entered;
    /// after that _PrevSceneType equals _CurrentSceneType.
    /// </summary>
    public void AbsoluteChangeState(SceneType sceneType)
    {
        _PrevSceneType = _CurrentSceneType;
        _CurrentSceneType = sceneType;

        _IsChangingScene = true;
        _stateMachine.ChangeState(sceneType, new object[0]);
        _IsChangingScene = false;

        InitTimedOutChecker();
    }

    public void AbsoluteChangeStateToIntro(string result)
    {
    }

    /// <summary>
    /// Called after the state machine switch, so the timeout counts from the moment the new scene
    /// starts loading.
    /// </summary>
    private void InitTimedOutChecker()
    {
        _timedOutChecker.Init(_seceneLoadingTimedOutLimit, -1f, true);
        _timedOutChecker.Start();
    }
    #endregion


    /// <summary>
    /// Re-enters the current scene and sets the previous type to the current one, but leaves the
    /// loading timeout checker untouched.
    /// </summary>
    public void CurrentStateToCurrentState()
    {
        _PrevSceneType = _CurrentSceneType;
        _CurrentSceneType = _CurrentSceneType;

        _IsChangingScene = true;
        _stateMachine.ChangeState(_CurrentSceneType, new object[0]);
        _IsChangingScene = false;
    }
    void Update()
    {
        _stateMachine.Update();
        CheckTimedOutLoading();
    }
    /// <summary>
    /// Runs only while the current scene is loading and the checker is running; once Check reports
    /// true the checker is stopped, so it reports no more than once per scene change.
    /// </summary>
    protected void CheckTimedOutLoading()
    {
        if (_IsLoadingCompleteCurrentScene) return;
        if (_timedOutChecker._IsStart == false) return;

        _timedOutChecker.Update();
        if (_timedOutChecker.Check())
            _timedOutChecker.Stop();
    }

    #region Data Throw
    public enum SceneThrowData
    {
        ShowModePvpUI
    }
    

    /// <summary>
    /// Data added after the scene has loaded is readable at once but is cleared at the next
    /// SceneLoadComplete. Dictionary.Add throws if the key is already in the chosen dictionary.
    /// </summary>
    public void AddSceneThrowData(SceneThrowData key, object value)
    {

        if (_IsLoadingCompleteCurrentScene)
        {
            _sceneThrowDatas.Add(key, value);
        }
        else
        {
            _waitSceneThrowDatas.Add(key, value);
        }
    }

    /// <summary>
    /// Returns null for a missing key, and also for waiting data that has not been promoted yet.
    /// </summary>
    public object GetThrowData(SceneThrowData key)
    {
        if (_sceneThrowDatas.ContainsKey(key))
        {
            return _sceneThrowDatas[key];
        }

        return null;
    }

    /// <summary>
    /// Like AddSceneThrowData, the choice of list depends on whether the current scene has finished
    /// loading; see the two list fields for when each one runs.
    /// </summary>
    public void AddSceneLoadCompleteAction(System.Action<SceneType> completeAction)
    {
        if (_IsLoadingCompleteCurrentScene)
        {
            _addedLoadCompleteActionList.Add(completeAction);
        }
        else
        {
            _addWaitLoadCompleteActionList.Add(completeAction);
        }
    }

    /// <summary>
    /// Runs the ready callbacks with the given type, then moves the waiting callbacks and waiting
    /// data into the ready collections. A callback added during loading therefore needs two
    /// SceneLoadComplete calls before it is invoked.
    /// </summary>
    public void SceneLoadComplete(SceneType sceneType)
    {
        if (_addedLoadCompleteActionList != null && 0 < _addedLoadCompleteActionList.Count)
        {
            for (int i = 0; i < _addedLoadCompleteActionList.Count; ++i)
            {
                if (_addedLoadCompleteActionList[i] != null)
                    _addedLoadCompleteActionList[i].Invoke(sceneType);
            }
            _addedLoadCompleteActionList.Clear();
        }

        // Null callbacks are moved along unchanged and are only skipped when invoked.
        if (_addWaitLoadCompleteActionList != null)
        {
            for (int i = 0; i < _addWaitLoadCompleteActionList.Count; ++i)
            {
                _addedLoadCompleteActionList.Add(_addWaitLoadCompleteActionList[i]);
            }
            _addWaitLoadCompleteActionList.Clear();
        }

        // 씬 데이터 삭제 및 전환
        _sceneThrowDatas.Clear();
        // Promotion happens after the clear, so only data queued while loading survives into the
        // new scene.
        var enumerator = _waitSceneThrowDatas.GetEnumerator();
        while (enumerator.MoveNext())
        {
            _sceneThrowDatas.Add(enumerator.Current.Key, enumerator.Current.Value);
        }
        _waitSceneThrowDatas.Clear();
    }
    #endregion

    /// <summary>
    /// RestartField and PvpField are not included, while ModeDailyDungeon counts as a field scene
    /// and as a mode scene.
    /// </summary>
    public bool IsFieldScene()
    {
        if (_CurrentSceneType == SceneType.Field
            || _CurrentSceneType == SceneType.TutorialField
            || _CurrentSceneType == SceneType.ModeDailyDungeon)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Also covers AsyncPvp but not PvpField or TutorialField.
    /// </summary>
    public bool IsAutoPlayScene()
    {
        if (_CurrentSceneType == SceneType.Field
            || _CurrentSceneType == SceneType.ModeInfinity
            || _CurrentSceneType == SceneType.ModeBossRelay
            || _CurrentSceneType == SceneType.BossRaid
            || _CurrentSceneType == SceneType.AsyncPvp
            || _CurrentSceneType == SceneType.ModeDailyDungeon)
        {
            return true;
        }
        return false;
    }

    public bool IsPVPScene()
    {
        switch (_CurrentSceneType)
        {
            case SceneType.PvpField:
            return true;

            default:
            return false;
        }
    }

    public bool IsModeScene()
    {
        switch(_CurrentSceneType)
        {
        case SceneType.ModeInfinity:
        case SceneType.ModeBossRelay:
        case SceneType.ModeDailyDungeon:
            return true;

        default:
            return false;
        }
    }

    public bool IsVipExistScene()
    {
        switch (_CurrentSceneType)
        {
            case SceneType.MyVillage:
            return true;


            default:
            return false;
        }
    }

    public bool IsBossRaid()
    {
        if(_CurrentSceneType == SceneType.BossRaid)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Goes through ChangeState, so nothing happens when the previous and current types are equal.
    /// With current Field and previous MyVillage, one call makes current MyVillage and previous
    /// Field, so a second call switches back.
    /// </summary>
    public void ReturnToPrevScene()
    {
        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(_PrevSceneType);
    }

	/// <summary>
	/// Saves the player's position, then reports a logout event through IgaworksManager before the
	/// application exits.
	/// </summary>
	void OnApplicationQuit()
	{
		GameUtil.SaveMyPosition();

        // AdBrix 어플종료시 강제종료 AU 관련 로그
        SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_FTE("LogOutGame");
	}

	/// <summary>
	/// Closes the PvP wait room if it is open, and reports an abnormal loss only while the PvP
	/// network manager has not been released.
	/// </summary>
	public void PVPDisconnectLose()
	{
		//pvp대기룸중에 종료하면 핸드폰카메라 꺼지는 상황
		UIModePvpWaitRoom uiModePvpWaitRoom = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIModePvpWaitRoom>(UIModePvpWaitRoom.GetDefaultName());
		if(uiModePvpWaitRoom != null)
		{
			uiModePvpWaitRoom.Close();
		}
		//허무하게 누군가 이기는 상황 
		if(!PVPNetManager.IsRelease()) 
		{
			SingletonGameObjectBase<PVPNetManager>.Instance.AbnormalLose();
		}
	}
    
    // 제어판 ON/OFF
    void OnApplicationPause(bool pauseStatus)
	{
		// Saving my position.
		GameUtil.SaveMyPosition();

        // PVP일시 강제종료
        if (pauseStatus == true)
        {
            // Runs on every pause whatever the current scene is; PVPDisconnectLose itself checks
            // whether there is anything to end.
            PVPDisconnectLose();
        }

        // 강제 종료시 진행중이던 낚시 게이지 증가 막기!
        if (pauseStatus)
        {
            // Fishing is resumed only if the scene is still MyVillage when the application
            // returns.
            if (_CurrentSceneType == SceneType.MyVillage)
            {
                SingletonGameObjectBase<FishingManager>.Instance._pause = true;
            }
        }
        else
        {
            if (_CurrentSceneType == SceneType.MyVillage)
            {
                SingletonGameObjectBase<FishingManager>.Instance._pause = false;
            }
        }

        // 한대 맞고 UI가 벗겨진다. (현재 씬이, 그 씬에 들어온 후 UI가 전부 구성된 상태일 때만)
        if (IsFieldScene() || IsModeScene() || IsPVPScene() || IsVipExistScene() || IsBossRaid())
        {
            // A pause that arrives before loading finishes is not forwarded, while the matching
            // resume can be if loading has finished by then.
            if (_IsLoadingCompleteCurrentScene == true)
            {
                SingletonGameObjectBase<UIControlManager>.Instance.OnAppPause(pauseStatus);
            }
        }
    }
}
