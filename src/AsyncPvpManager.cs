/*
 * Runs the asynchronous PvP mode: choosing an opponent from server-sent lists, fighting a locally
 * built copy of that opponent, and reporting the result. Server responses come in through the
 * Receive and Set methods, which store lists, daily counters, season data and the player's own
 * standing in fields, then tell UIAsyncPvp or other UI to redraw. A challenge runs TryChallenge
 * (cooldown and ticket checks, picks _targetUser), then StartChallenge (scene change), then
 * RequestAsyncPvpChallenger (builds the opponent hero). Each frame TimeCheck counts the clock
 * down, and PlayerDie, AsyncHeroDie or TimeOver set the result and move the state machine on.
 * RequestResult and ReceiveResult then show the outcome. Grades, reward rows and purchase costs
 * are looked up in the shared data table by row codes and column names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// Scene-level singleton that the PvP states and UI reach through Instance. Fields set in one
/// phase, such as _targetUser, _DailyInfo and _asyncPvpHero, are read by later phases, so a phase's
/// setter must run before its readers.
/// </summary>
public class AsyncPvpManager : SingletonGameObjectBase<AsyncPvpManager> {
    /// <summary>
    /// Outcome of a match, stored through _CurResultType; Count only marks the end of the enum.
    /// </summary>
    public enum ResultType
    {
        Draw,

        Win,

        Lose,

        Count
    }

    /// <summary>
    /// Reward status for a point or grade reward; the checks below return only NotYet or GotReward.
    /// </summary>
    public enum RewardState : int
    {
        NotYet,

        Enable,

        GotReward,
    }

    /// <summary>
    /// Holds one global state plus one state per AsyncPvpStateType registered in AddState. Call
    /// ChangeState rather than the machine directly so _PrevStateType and _CurStateType stay in
    /// step with it.
    /// </summary>
    protected StateMachine<AsyncPvpStateType, UnityEngine.Object> _stateMachine = new StateMachine<AsyncPvpStateType, UnityEngine.Object>();
    public AsyncPvpStateType _PrevStateType { get; protected set; }
    public AsyncPvpStateType _CurStateType { get; protected set; }

    private List<int> _asyncGradeCodeList;    
    /// <summary>
    /// Reloads the grade list whenever it is null or empty, so a table that was empty at Awake is
    /// tried again on the next read.
    /// </summary>
    public List<int> _AsyncGradeCodeList 
    { 
        get 
        {
            if (_asyncGradeCodeList == null || _asyncGradeCodeList.Count == 0)
            {
                _asyncGradeCodeList = GetAsyncGradCodeList();
            }
            
            return _asyncGradeCodeList; 
        }
    }              

    private Constants.ProtectedIntVal _curResultType = new Constants.ProtectedIntVal();
    /// <summary>
    /// The result lives in a ProtectedIntVal and is cast to and from ResultType. Both accessors
    /// recreate the holder if it is null, so a read before any write returns whatever that holder's
    /// fresh value casts to.
    /// </summary>
    public ResultType _CurResultType { get { if (_curResultType == null) _curResultType = new Constants.ProtectedIntVal(); return (ResultType)_curResultType._Value; } set { if (_curResultType == null) _curResultType = new Constants.ProtectedIntVal(); _curResultType._Value = (int)value; } }
    
    public int _BattlePoint { get; protected set; }
    public int _CurRank { get; protected set; }
    public int _Participant { get; protected set; }
    public int _Win { get; protected set; }
    public int _Lose { get; protected set; }
    public int _WinPoint { get; protected set; }

    /// <summary>
    /// Daily counters from the server: ticket, refresh cooldown, renew and their purchase counts,
    /// each with a target, a limit and a remaining time measured from _RecordTime.
    /// </summary>
    public AsyncPvpDailyInfo _DailyInfo { get; protected set; }

    /// <summary>
    /// The list the UI is showing. RequestAsyncPvpInfoList and RefreshUI(type) set it, and
    /// TryChallenge only starts a fight while it is Challenge.
    /// </summary>
    public AsyncPvpInfo.InfoType _CurInfoType;    

    protected List<AsyncPvpInfo> _challengeList;
    protected List<AsyncPvpInfo> _leagueList;
    protected List<AsyncPvpInfo> _friendList;    

    /// <summary>
    /// The chosen opponent, set in TryChallenge. The join, challenger, equipment and HUD methods
    /// read its fields; of these, only RequestAsyncPvpChallenger checks it for null.
    /// </summary>
    protected AsyncPvpInfo _targetUser;
    protected AsyncPvpHero _asyncPvpHero;
    public bool _SetPlayer;
    /// <summary>
    /// Cleared when the opponent is requested and set once CreateAsyncPvpHero reports a non-null
    /// hero.
    /// </summary>
    public bool _SetAsyncHero;
    /// <summary>
    /// False between RequestJoinAsyncPvp and ReceiveJoinAsyncPvp, true after the server answers.
    /// </summary>
    public bool _JoingComplete;
    private ArenaFireFloor _arenaFireFloor;

    public UIAsyncPvpHud _uiHud;
    /// <summary>
    /// OnAppPause does nothing until this is true.
    /// </summary>
    public bool _isStepEnd = false;
    /// <summary>
    /// The time scale saved by SetTimeScale(false) and restored by SetTimeScale(true).
    /// </summary>
    protected float _prevTimeScale;
    protected bool _isShowPopup;
    /// <summary>
    /// Seconds left in the round: set by SetTotalTime, lowered by UpdateTime, and ended by
    /// TimeCheck below zero.
    /// </summary>
    public float _CurTime { get; private set; }

    //Envir Reward
    public AsyncPvpPeriodReward _WeekReward { get; protected set; }
    public int _PrevLv;
    public int _PrevExp;
    public AsyncPvpPeriodReward _SeasonReward { get; protected set; }
    /// <summary>
    /// Set by SetDailyInfo to choose which countdowns Update draws. _TimeCheck is the master
    /// switch, and it is cleared as soon as any countdown runs out.
    /// </summary>
    public bool _TicketRecharge;
    public bool _ChallengeRemain;
    public bool _RenewRecharge;
    public bool _TimeCheck;

    /// <summary>
    /// Order matters: the states must be registered before any ChangeState call. The grade list is
    /// loaded eagerly, the countdown flags start off until daily info arrives, and the two spawn
    /// points are drawn once per manager.
    /// </summary>
    protected override void _Awake()
    {
        _CurStateType = AsyncPvpStateType.None;
        AddState();

        _asyncGradeCodeList = GetAsyncGradCodeList();

        _TimeCheck = false;
        _TicketRecharge = false;
        _ChallengeRemain = false;
        _RenewRecharge = false;
        SetActorPosition();
    }

    /// <summary>
    /// Registers the global state and the eight mode states. A state type left out here would have
    /// no state object for ChangeState to switch to.
    /// </summary>
    protected void AddState()
    {
        _stateMachine.SetGlobalState(new AsyncPvpGlobalState());

        AsyncPvpState state = new AsyncPvpInitState();
        _stateMachine.AddState(AsyncPvpStateType.Init, state);

        state = new AsyncPvpWaitAssetBundleLoadedState();
        _stateMachine.AddState(AsyncPvpStateType.WaitAssetBundleLoaded, state);                

        state = new AsyncPvpReadyState();
        _stateMachine.AddState(AsyncPvpStateType.Ready, state);

        state = new AsyncPvpStartState();
        _stateMachine.AddState(AsyncPvpStateType.Start, state);

        state = new AsyncPvpNextRoundThinkState();
        _stateMachine.AddState(AsyncPvpStateType.NextRoundThink, state);

        state = new AsyncPvpNextRoundSetupState();
        _stateMachine.AddState(AsyncPvpStateType.NextRoundSetup, state);

        state = new AsyncPvpResultState();
        _stateMachine.AddState(AsyncPvpStateType.Result, state);
        
        state = new AsyncPvpEndState();
        _stateMachine.AddState(AsyncPvpStateType.End, state);
    }

    /// <summary>
    /// A request for the current state is ignored, so a state's enter logic never reruns from a
    /// repeated call. Otherwise the old state is recorded as previous before the switch.
    /// </summary>
    public void ChangeState(AsyncPvpStateType stateType)
    {
        if (_CurStateType == stateType)
            return;

        _PrevStateType = _CurStateType;
        _CurStateType = stateType;

        _stateMachine.ChangeState(stateType);
    }

    /// <summary>
    /// Drives the state machine and refreshes up to three daily countdown labels each frame.
    /// </summary>
    void Update()
    {
        // The state machine stands still while the asset system is locked, but the countdowns
        // below still run.
        if (!SingletonGameObjectBase<OBTARIX.Assets>.Instance.IsLocked())
        {
            _stateMachine.Update();
        }

        if (_DailyInfo != null && _TimeCheck)
        {
            if (_TicketRecharge)
            {
                // Elapsed time uses realtimeSinceStartup, so it ignores timeScale and pauses. For
                // example, with _RecordTime 100, now 160 and _TargetRemain 90, elapsed is 60 and
                // 30 seconds are shown; once elapsed passes 90, fresh daily info is requested.
                float elapsedTime = Time.realtimeSinceStartup - _DailyInfo._RecordTime;                 
                if (elapsedTime > _DailyInfo._Ticket._TargetRemain)
                {
                    // _TimeCheck is cleared before the request so the request goes out once, and
                    // the later blocks this frame are skipped because they test it. SetDailyInfo
                    // turns it back on when the answer arrives.
                    _TimeCheck = false;
                    RequestInformDaily();
                }
                else
                {
                    StringBuilder text = new StringBuilder();
                    int time = (int)(_DailyInfo._Ticket._TargetRemain - elapsedTime);
                    text.Append("(");
                    text.Append(GameUtil.GetTimeText(time));
                    text.Append(")");
                    // Label slot 1 is the ticket recharge, written in parentheses.
                    UIAsyncPvp.CallSetTimeText(1, text.ToString());
                    text.Length = 0;                    
                }
            }

            // The refresh cooldown, shown in label slot 2 after a localized prefix; it only runs
            // if an earlier block this frame did not clear _TimeCheck.
            if (_ChallengeRemain && _TimeCheck)
            {
                float elapsedTime = Time.realtimeSinceStartup - _DailyInfo._RecordTime;                
                if (elapsedTime > _DailyInfo._Refresh._TargetRemain)
                {
                    _TimeCheck = false;
                    RequestInformDaily();
                }
                else
                {
                    StringBuilder text = new StringBuilder();
                    int time = (int)(_DailyInfo._Refresh._TargetRemain - elapsedTime);
                    text.Append(LocalizationUtil.GetMent(920233510));
                    text.Append(GameUtil.GetTimeText(time));
                    UIAsyncPvp.CallSetTimeText(2, text.ToString());
                    text.Length = 0;
                }
            }

            // The renew recharge, shown in label slot 3 in parentheses.
            if (_RenewRecharge && _TimeCheck)
            {
                float elapsedTime = Time.realtimeSinceStartup - _DailyInfo._RecordTime;                                
                if (elapsedTime > _DailyInfo._Renew._TargetRemain)
                {
                    _TimeCheck = false;
                    RequestInformDaily();
                }
                else
                {
                    StringBuilder text = new StringBuilder();
                    int time = (int)(_DailyInfo._Renew._TargetRemain - elapsedTime);                    
                    text.Append("(");
                    text.Append(GameUtil.GetTimeText(time));
                    text.Append(")");
                    UIAsyncPvp.CallSetTimeText(3, text.ToString());
                    text.Length = 0;
                }
            }
        }
    }

    /// <summary>
    /// Queues the arena, common actor, pet and pet skill assets through the shared asset singleton
    /// before the match scene needs them.
    /// </summary>
    public void PrepareAssets()
    {
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareArenaAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonActorAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetSkillAssets();
    }

    #region Req and Rec

    /// <summary>
    /// Remembers which list is wanted in _CurInfoType; the request itself carries only the
    /// callback, and the lists come back through ReceiveAsyncPvpInfoList.
    /// </summary>
    public void RequestAsyncPvpInfoList(AsyncPvpInfo.InfoType type, System.Action<bool> afterEvent = null)
    {
        _CurInfoType = type;
        ProtocolManager.Instance.modeProtocol.RequestInformAsyncPvps(afterEvent);
    }
    /// <summary>
    /// Replaces the stored list for the given type and, for League and Friend, recomputes the page
    /// count from _maxSlot. Challenge lists are not paged.
    /// </summary>
    public void ReceiveAsyncPvpInfoList(AsyncPvpInfo.InfoType type, List<AsyncPvpInfo> asyncPvpInfoList)
    {
        switch (type)
        {
            case AsyncPvpInfo.InfoType.Challenge:
                _challengeList = asyncPvpInfoList;
                break;
            case AsyncPvpInfo.InfoType.League:
                {
                    _leagueList = asyncPvpInfoList;
                    if (_leagueList != null && _leagueList.Count > 0)
                    {
                        // Ceiling division: with 45 entries and 20 slots, 45 % 20 is 5, so the
                        // count is 45 / 20 + 1 = 3 pages; 40 entries give exactly 2.
                        _leagueMaxPage = (_leagueList.Count % _maxSlot == 0 ? _leagueList.Count / _maxSlot : _leagueList.Count / _maxSlot + 1);
                    }

                    // A null or empty list leaves the old page count in place; the count is only
                    // forced to 1 while it is still 0, so a page always exists.
                    if (_leagueMaxPage == 0)
                    {
                        _leagueMaxPage = 1;
                    }
                }
                break;
            case AsyncPvpInfo.InfoType.Friend:
                {
                    _friendList = asyncPvpInfoList;
                    if (_friendList != null && _friendList.Count > 0)
                    {
                        _friendMaxPage = (_friendList.Count % _maxSlot == 0 ? _friendList.Count / _maxSlot : _friendList.Count / _maxSlot + 1);
                    }

                    if (_friendMaxPage == 0)
                    {
                        _friendMaxPage = 1;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Builds a random opponent entry. UnityEngine.Random.Range with int arguments excludes the
    /// upper bound, so the level is 1–98, and the paragon level is 0–98 only from level 30,
    /// otherwise 0.
    /// </summary>
    public AsyncPvpInfo GetRandomPvpInfo()
    {
        AsyncPvpInfo info = new AsyncPvpInfo();
        info._ClassCode = UnityEngine.Random.Range(300000001, 300000006);        

        info._Name = "Test";
        info._LvCode = UnityEngine.Random.Range(1, 99);
        if (info._LvCode < 30)
        {
            info._ParagonLvCode = 0;
        }
        else
        {
            info._ParagonLvCode = UnityEngine.Random.Range(0, 99);            
        }        

        int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
        // Draws again until the sequence is non-zero and differs from the player's own hero, so
        // the fake opponent never shares the player's character sequence.
        while (info._CharSeq == 0 || info._CharSeq == heroSeq)
        {
            info._CharSeq = UnityEngine.Random.Range(0, 100000);
        }
        info._BattlePoint = UnityEngine.Random.Range(0, 3000);        
        info._Rank = UnityEngine.Random.Range(1, 10000);

        return info; 
    }

    /// <summary>
    /// Returns a new list, so callers may change it without touching the stored list, though the
    /// entries are the same objects. An unknown type or a list not yet received gives an empty
    /// list.
    /// </summary>
    public List<AsyncPvpInfo> GetAsyncPvpInfoList(AsyncPvpInfo.InfoType type)
    {
        List<AsyncPvpInfo> asyncPvpInfoList = new List<AsyncPvpInfo>();
        switch (type)
        {
            case AsyncPvpInfo.InfoType.Challenge:
                if (_challengeList != null)
                {
                    asyncPvpInfoList.AddRange(_challengeList);
                }
                break;
            case AsyncPvpInfo.InfoType.League:
                if (_leagueList != null)
                {
                    asyncPvpInfoList.AddRange(_leagueList);
                }
                break;
            case AsyncPvpInfo.InfoType.Friend:
                if (_friendList != null)
                {
                    asyncPvpInfoList.AddRange(_friendList);
                }
                break;        
        }

        return asyncPvpInfoList;
    }

    /// <summary>
    /// Returns one page of the Friend or League list and reports the page numbers. Any other type,
    /// Challenge included, returns an empty list with both pages 0.
    /// </summary>
    public List<AsyncPvpInfo> GetAsyncPvpInfoList(AsyncPvpInfo.InfoType type, out int curPage, out int maxPage)
    {
        curPage = 0;
        maxPage = 0;

        List<AsyncPvpInfo> asyncPvpInfoList = new List<AsyncPvpInfo>();
        switch (type)
        {
            case AsyncPvpInfo.InfoType.Friend:
                // Page changes are clamped here on read, not in SetNext or SetPrev, so an
                // out-of-range page snaps back to 1 or to the last page.
                if (_friendCurPage < 1)
                {
                    _friendCurPage = 1;                    
                }
                if (_friendCurPage > _friendMaxPage)
                {
                    _friendCurPage = _friendMaxPage;                    
                }
                if (_friendList != null)
                {
                    // Takes a full page or whatever remains. With 45 entries on page 3: 45 − 40 =
                    // 5 is less than 20, so entries 40–44 are returned; page 1 returns entries
                    // 0–19.
                    int count = _maxSlot > _friendList.Count - ((_friendCurPage - 1) * _maxSlot) ? _friendList.Count - ((_friendCurPage - 1) * _maxSlot) : _maxSlot;
                    for (int i = 0; i < count; i++)
                    {
                        asyncPvpInfoList.Add(_friendList[_maxSlot * (_friendCurPage - 1) + i]);
                    }                    
                }

                // Reports the page after clamping, so the UI shows the page that was actually
                // used.
                curPage = _friendCurPage;
                maxPage = _friendMaxPage;
                break;            

            case AsyncPvpInfo.InfoType.League:
                if (_leagueCurPage < 1)
                {
                    _leagueCurPage = 1;                    
                }
                if (_leagueCurPage > _leagueMaxPage)
                {
                    _leagueCurPage = _leagueMaxPage;                    
                }
                if (_leagueList != null)
                {
                    // Same slice logic as the friend list: the start index is (page − 1) ×
                    // _maxSlot.
                    int count = _maxSlot > _leagueList.Count - ((_leagueCurPage - 1) * _maxSlot) ? _leagueList.Count - ((_leagueCurPage - 1) * _maxSlot) : _maxSlot;
                    for (int i = 0; i < count; i++)
                    {
                        asyncPvpInfoList.Add(_leagueList[_maxSlot * (_leagueCurPage - 1) + i]);
                    }                    
                }

                curPage = _leagueCurPage;
                maxPage = _leagueMaxPage;
                break;
        }

        return asyncPvpInfoList;
    }

    /// <summary>
    /// Moves the page without bounds; going past the last page is undone by the clamp in the next
    /// GetAsyncPvpInfoList call, for example 3 of 3 becomes 4 and then reads as 3. The UI is then
    /// redrawn for that type.
    /// </summary>
    public void SetNextAsyncPvpInfoList(AsyncPvpInfo.InfoType type)
    {
        switch (type)
        {
            case AsyncPvpInfo.InfoType.Friend:
                _friendCurPage++;
                break;
            case AsyncPvpInfo.InfoType.League:
                _leagueCurPage++;
                break;
        }
        UIAsyncPvp.CallSetFromState(type);
    }

    /// <summary>
    /// Same as the next-page call in the other direction; page 0 is clamped back to 1 on read.
    /// </summary>
    public void SetPrevAsyncPvpInfoList(AsyncPvpInfo.InfoType type)
    {
        switch (type)
        {
            case AsyncPvpInfo.InfoType.Friend:
                _friendCurPage--;
                break;
            case AsyncPvpInfo.InfoType.League:
                _leagueCurPage--;
                break;
        }
        UIAsyncPvp.CallSetFromState(type);
    }

    /// <summary>
    /// Spawns the arena floor object at the origin. The as-cast leaves the field null if the
    /// spawned object is not an ArenaFireFloor, and ArenaFloorAtkEnable then does nothing.
    /// </summary>
    public void SetArenaFloor()
    {
        _arenaFireFloor = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(ObjectCategory.Object, 452010102, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as ArenaFireFloor;        
    }

    /// <summary>
    /// Redraws the list currently shown, without changing _CurInfoType.
    /// </summary>
    public void RefreshUI()
    {
        UIAsyncPvp.CallSetFromState(_CurInfoType);
    }

    /// <summary>
    /// Switches the shown list type and redraws it.
    /// </summary>
    public void RefreshUI(AsyncPvpInfo.InfoType infoType)
    {
        _CurInfoType = infoType;
        UIAsyncPvp.CallSetFromState(_CurInfoType);
    }

    #region Renew

    /// <summary>
    /// Sends the free renew request with no callback; the new counters arrive through SetDailyInfo.
    /// </summary>
    public void RequestChallengeRenew()
    {
        ProtocolManager.Instance.modeProtocol.RequestRenewAsyncPvp(null);
    }

    /// <summary>
    /// Sends the paid renew request with no callback; TryRenew calls it only after the player
    /// confirms the price.
    /// </summary>
    public void RequestPurchaseRenew()
    {
        ProtocolManager.Instance.modeProtocol.RequestPurchaseRenewAsyncPvp(null);
    }

    public void ReceivePurchaseRenew()
    {
    }

    #endregion

    #region TryChallenge

    /// <summary>
    /// Entry point for starting a fight. It does nothing when daily info has not arrived, and it
    /// checks the refresh cooldown, then the ticket count, then the chosen opponent.
    /// </summary>
    public void TryChallenge(int userSeq, int charSeq)
    {
        if (_DailyInfo != null)
        {
            // Uses the raw remaining cooldown from the server, not the elapsed time, and returns
            // without any popup while it is above zero.
            if (_DailyInfo._Refresh._TargetRemain > 0)
            {
                return;
            }

            //입장권이 없으면
            if (_DailyInfo._Ticket._Target >= _DailyInfo._Ticket._TargetLimit)
            {
                // Reached when the ticket count has hit its limit: the ticket purchase counters
                // decide between offering a purchase and pointing to VIP content.
                int limitValue = _DailyInfo._PurchaseTicket._TargetLimit;
                int purchaseCount = _DailyInfo._PurchaseTicket._Target;

                //구입 가능하면 구입하는지,
                if (purchaseCount < limitValue)
                {
                    // Popup arguments are the price, the purchases left and the purchase limit.
                    // For example, with limit 5 and 2 bought the popup gets the cost, "3" and "5".
                    string[] stringArgs = new string[3];
                    stringArgs[0] = GetPurchaseChallengeCost().ToString();
                    stringArgs[1] = (limitValue - purchaseCount).ToString();
                    stringArgs[2] = limitValue.ToString();

                    // Confirming calls the purchase through Instance; the ticket counters refresh
                    // later through the daily info path.
                    UISystemPopUp.Show(new SystemPopupInfo(920837001, () =>
                    {
                        SingletonGameObjectBase<AsyncPvpManager>.Instance.RequestPurchaseJoinAsyncPvp();
                    }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, stringArgs), false);
                }
                //구입 불가면
                else
                {
                    // No purchases left: confirming opens the VIP content instead.
                    UISystemPopUp.Show(new SystemPopupInfo(920837002, () =>
                    {
                        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip);
                    }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
                }
            }
            else
            {
                // Tickets remain, but a fight starts only from the Challenge list. The opponent
                // must match both user and character sequence, only the first match is used, and
                // confirming logs a retention event before StartChallenge.
                if (_CurInfoType == AsyncPvpInfo.InfoType.Challenge)
                {
                    if (_challengeList != null)
                    {
                        for (int i = 0, size = _challengeList.Count; i < size; i++)
                        {
                            if (_challengeList[i]._UserSeq == userSeq && _challengeList[i]._CharSeq == charSeq)
                            {
                                _targetUser = _challengeList[i];
                                UISystemPopUp.Show(new SystemPopupInfo(920101025, () =>
                                {                                    
                                    SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_Retention("StartPvPArena");
                                    SingletonGameObjectBase<AsyncPvpManager>.Instance.StartChallenge();
                                }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Price rises linearly with tickets already bought: with a base of 50, a step of 10 and 2
    /// bought, the cost is 50 + 10 × 2 = 70.
    /// </summary>
    private int GetPurchaseChallengeCost()
    {
        int defaultCost = (int)LocalizationUtil.GetValue(800306103);
        int increaseCost = (int)LocalizationUtil.GetValue(800306104);
        int purchaseCount = _DailyInfo._PurchaseTicket._Target;

        return defaultCost + (increaseCost * purchaseCount);
    }

    /// <summary>
    /// Renews for free while the renew count is under its limit; after that the renew purchase
    /// counters choose between a paid renew popup and the VIP popup, as in TryChallenge.
    /// </summary>
    public void TryRenew()
    {
        if (_DailyInfo != null)
        {
            if (_DailyInfo._Renew._Target < _DailyInfo._Renew._TargetLimit)
            {
                RequestChallengeRenew();
            }
            else
            {
                int limitValue = _DailyInfo._PurchaseRenew._TargetLimit;
                int purchaseCount = _DailyInfo._PurchaseRenew._Target;

                //구입 가능하면 구입하는지,
                if (purchaseCount < limitValue)
                {
                    // Same argument layout as the ticket popup: price, purchases left, purchase
                    // limit.
                    string[] stringArgs = new string[3];
                    stringArgs[0] = GetPurchaseRenewCost().ToString();
                    stringArgs[1] = (limitValue - purchaseCount).ToString();
                    stringArgs[2] = limitValue.ToString();

                    UISystemPopUp.Show(new SystemPopupInfo(920837003, () =>
                    {
                        SingletonGameObjectBase<AsyncPvpManager>.Instance.RequestPurchaseRenew();
                    }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, stringArgs), false);
                }
                //구입 불가면
                else
                {
                    UISystemPopUp.Show(new SystemPopupInfo(920837004, () =>
                    {
                        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip);
                    }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
                }
            }
        }
    }

    /// <summary>
    /// Renew cost steps up every second purchase because of the integer halving.
    /// </summary>
    private int GetPurchaseRenewCost()
    {
        int defaultCost = (int)LocalizationUtil.GetValue(800306107);
        int increaseCost = (int)LocalizationUtil.GetValue(800306108);
        int purchaseCount = _DailyInfo._PurchaseRenew._Target;

        // With a base of 100 and a step of 50: 0 or 1 bought gives 100, 2 or 3 give 150, and 4
        // gives 200.
        int count = purchaseCount / 2;

        return defaultCost + (increaseCost * count);
    }

    #endregion

    /// <summary>
    /// Only switches the scene; building the match is left to the scene and the PvP states.
    /// </summary>
    public void StartChallenge()
    {        
        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.AsyncPvp);
    }

    #endregion

    #region PurchaseJoinAsyncPvp

    /// <summary>
    /// Shows a confirmation only on success; a failed purchase shows nothing from here.
    /// </summary>
    public void RequestPurchaseJoinAsyncPvp()
    {
        ProtocolManager.Instance.modeProtocol.RequestPurchaseJoinAsyncPvp((bool isSuccess) =>
        {
            if (isSuccess)
            {
                UISystemFadeOutPopUp.Confirm(920837011);
            }
        });
    }

    public void ReceivePuchaseJoinAsyncPvp()
    {
    }

    #endregion

    #region Player and Async Set

    /// <summary>
    /// Clears _SetAsyncHero and, if an opponent is chosen, asks the server for that character's
    /// data; the hero is built in ReceiveAsyncPvpChallenger once the request succeeds.
    /// </summary>
    public void RequestAsyncPvpChallenger()
    {
        _SetAsyncHero = false;

        if (_targetUser != null)
        {
            ProtocolManager.Instance.modeProtocol.RequestInformPVPUser(_targetUser._CharSeq, (bool isSuccess) =>
                {
                    if (isSuccess)
                    {
                        SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceiveAsyncPvpChallenger();
                    }
                });
        }
    }

    /// <summary>
    /// Builds a CharacterInfo from _targetUser and creates the opponent hero at _AsyncPos, using
    /// the equipped weapon's enchant level if the item manager has that character's items.
    /// </summary>
    public void ReceiveAsyncPvpChallenger()
    {
        // Splits the level and paragon codes into the level array that CharacterInfo expects,
        // paired by index with the two experience values.
        int[] lv = GameUtil.Level.GetLevels(_targetUser._LvCode, _targetUser._ParagonLvCode);
        int[] exp = new int[] { _targetUser._Exp, _targetUser._ParagonExp };

        CharacterInfo info = new CharacterInfo(_targetUser._CharSeq, _targetUser._ClassCode, _targetUser._Name, lv, exp, _targetUser._Hs, 0, 0);
        int weaponCode = 0;
    
        Dictionary<Constants.EquipmentParts, EquipmentItem> items = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(_targetUser._CharSeq);

        if (items == null)
            Debug.LogError("equipedItems is null");

        int enchantCount = 0;
        // When items is null the enchant count stays 0 and the hero is still created.
        if (items != null && items.ContainsKey(Constants.EquipmentParts.Weapon) == true)
            enchantCount = items[Constants.EquipmentParts.Weapon]._EnchantLevel;
               
        // The callback runs when creation finishes. Only a non-null hero turns auto play off and
        // marks _SetAsyncHero, so a failed creation leaves the flag false.
        _asyncPvpHero = SingletonGameObjectBase<CharacterManager>.Instance.CreateAsyncPvpHero(info, _targetUser._UserSeq, _AsyncPos, Vector3.zero, 0, enchantCount, (AsyncPvpHero hero) =>
            {
                if (hero != null)
                {
                    ToggleAuto(false);
                    _SetAsyncHero = true;
                }
            }
        );
    }

    #endregion

    #region Toggle Auto

    /// <summary>
    /// Starts a new coroutine on each call; two calls in a row each wait and apply their own
    /// setting.
    /// </summary>
    public void ToggleAuto(bool isAuto)
    {
        StartCoroutine(ToggleAutoAsyncPvpHero(isAuto));
    }

    /// <summary>
    /// Polls every frame until the opponent's actor root exists and reports complete creation, then
    /// sets auto play once and stops. If the hero never finishes, it keeps polling.
    /// </summary>
    private IEnumerator ToggleAutoAsyncPvpHero(bool isAuto)
    {
        while (true)
        {
            if ((_asyncPvpHero != null) && (_asyncPvpHero._ActorRoot != null) && _asyncPvpHero._ActorRoot._IsCompleteCreate)
            {
                SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_asyncPvpHero._ActorRoot, isAuto);
                yield break;
            }

            // Yielding 0 waits one frame before checking again.
            yield return 0;
        }
    }

    #endregion

    #region Grade
    /// <summary>
    /// Returns the PvP grade codes whose sort_type is 2 and whose use_able is not 0, in the order
    /// the table returns them. A null list from the table is returned as is.
    /// </summary>
    public List<int> GetAsyncGradCodeList()
    {
        List<int> gradeCodes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModePVPGrade));

        if (gradeCodes != null && gradeCodes.Count > 0)
        {
            // Walks backwards so RemoveAt never shifts an index that has not been visited yet.
            for (int i = gradeCodes.Count - 1; i >= 0; --i)
            {
                int sortTypeCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(gradeCodes[i], "sort_type");

                if (sortTypeCode != 2)
                {
                    gradeCodes.RemoveAt(i);
                    continue;
                }

                if ((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(gradeCodes[i], "use_able") == 0)
                {
                    gradeCodes.RemoveAt(i);
                }
            }
        }

        return gradeCodes;
    }

    /// <summary>
    /// Returns the last grade in list order that the points and rank both satisfy, or 0 if the
    /// first grade already fails. Example: grades needing 0, 1000 and 2000 points, the last with
    /// rank_max 100; 2500 points at rank 150 passes the first two and stops at the third because
    /// 150 &gt; 100, returning the second code.
    /// </summary>
    public int GetAsyncGradeCode(int battlePoint, int rank)
    {
        if (_asyncGradeCodeList == null || _asyncGradeCodeList.Count == 0)
        {
            _asyncGradeCodeList = GetAsyncGradCodeList();            
        }

        int grade = 0;

        if (_asyncGradeCodeList != null && _asyncGradeCodeList.Count > 0)
        {
            for (int i = 0, size = _asyncGradeCodeList.Count; i < size; i++)
            {
                int needBattlePoint = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_asyncGradeCodeList[i], "need_score");
                int rankMax = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_asyncGradeCodeList[i], "rank_max");

                if (battlePoint < needBattlePoint)
                {
                    return grade;
                }
                else if (rankMax > 0)
                {
                    if (rank > rankMax)
                    {
                        return grade;
                    }
                }

                grade = _asyncGradeCodeList[i];
            }
        }

        return grade;
    }

    #endregion

    #region Set Equip

    /// <summary>
    /// Gives the opponent one random item per equipment part for the given class, drawn from every
    /// item row whose need_cha_class_code matches.
    /// </summary>
    public void SetChallengeRandomEquip(int targetClass)
    {
        List<int> itemCodes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.Item));

        List<int> weaponList = new List<int>();
        List<int> subWeaponList = new List<int>();
        List<int> armorList = new List<int>();
        List<int> gloveList = new List<int>();
        List<int> helmetList = new List<int>();
        List<int> shoesList = new List<int>();

        for(int i = 0, size = itemCodes.Count; i < size; i++)
        {
            // Reads class and part for every item row, so the cost grows with the size of the item
            // table.
            int classCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCodes[i], "need_cha_class_code");

            if(targetClass == classCode)
            {
                int partCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCodes[i], "item_parts_code");

                switch((Constants.EquipmentParts)partCode)
                {
                    case Constants.EquipmentParts.Weapon:
                        weaponList.Add(itemCodes[i]);
                        break;
                    case Constants.EquipmentParts.SubWeapon:
                        subWeaponList.Add(itemCodes[i]);
                        break;
                    case Constants.EquipmentParts.Armor:
                        armorList.Add(itemCodes[i]);
                        break;
                    case Constants.EquipmentParts.Gloves:
                        gloveList.Add(itemCodes[i]);
                        break;
                    case Constants.EquipmentParts.Helmet:
                        helmetList.Add(itemCodes[i]);
                        break;
                    case Constants.EquipmentParts.Shoes:
                        shoesList.Add(itemCodes[i]);
                        break;
                }
            }
        }

        // A part with no matching items yields 0, and AddRandomEquip skips it.
        AddRandomEquip(SelectRandomEquipCode(weaponList));
        AddRandomEquip(SelectRandomEquipCode(subWeaponList));
        AddRandomEquip(SelectRandomEquipCode(armorList));
        AddRandomEquip(SelectRandomEquipCode(gloveList));
        AddRandomEquip(SelectRandomEquipCode(helmetList));
        AddRandomEquip(SelectRandomEquipCode(shoesList));

        // Redraws the opponent's equipment after the adds; this needs _targetUser to be set.
        SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(_targetUser._CharSeq);
    }

    /// <summary>
    /// The int Range overload excludes its maximum, so the index stays within 0 to Count − 1.
    /// </summary>
    public int SelectRandomEquipCode(List<int> targetList)
    {
        if(targetList.Count > 0)
        {
            return targetList[UnityEngine.Random.Range(0, targetList.Count)];
        }

        return 0;
    }

    /// <summary>
    /// Builds an item from a config key made from the prefix and the code, for example code 123
    /// gives "AsyncEquip123", and adds it to the opponent's equip inventory. Codes of 0 or below
    /// are ignored.
    /// </summary>
    public void AddRandomEquip(int equipCode)
    {
        if(equipCode > 0)
        {
            StringBuilder itemConfigSeq = new StringBuilder();
            itemConfigSeq.Append("AsyncEquip");
            itemConfigSeq.Append(equipCode);

            TempItemInfo tempItemInfo = SingletonBase<ItemManager>.Instance.GetRandomItemInfo(itemConfigSeq.ToString(), equipCode, 1);
            
            EquipmentItem item = SingletonBase<ItemManager>.Instance.CreateItem(tempItemInfo) as EquipmentItem;
            SingletonBase<ItemManager>.Instance.AddItem(_targetUser._CharSeq, item, InventoryCategory.CharacterEquip);
        }
    }

    #endregion

    #region reward
    /// <summary>
    /// Reward type 1 is used for season rewards, 2 for week rewards and 3 for battle point rewards
    /// in GetRewardCodeList.
    /// </summary>
    public List<int> GetRewardSeasonCodeList()
    {
        return GetRewardCodeList(1);
    }

    public List<int> GetRewardWeekCodeList()
    {
        return GetRewardCodeList(2);
    }

    public List<int> GetRewardBattlePointCodeList()
    {
        return GetRewardCodeList(3);
    }

    /// <summary>
    /// Collects ranking reward rows with a positive sorting_order, mode_type 5 and the given
    /// reward_type, sorted by sorting_order. An empty or missing table gives an empty list.
    /// </summary>
    protected List<int> GetRewardCodeList(int targetRewardType)
    {
        List<int> rankingRewardCodeList = new List<int>();

        List<int> rewardCodeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeRankingReward), 50);

        if (rewardCodeList != null && rewardCodeList.Count > 0)
        {
            for (int i = 0, size = rewardCodeList.Count; i < size; i++)
            {
                int sortingOrder = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardCodeList[i], "sorting_order");

                if (sortingOrder > 0)
                { 
                    int modeCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardCodeList[i], "mode_type");

                    if (modeCode == 5)
                    {
                        int rewardTypeCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardCodeList[i], "reward_type");

                        if (rewardTypeCode == targetRewardType)
                        {
                            rankingRewardCodeList.Add(rewardCodeList[i]);
                        }
                    }
                }
            }

            // Sorting puts the rows in the order the point and term checks expect, since both stop
            // at the first row that fails or matches.
            rankingRewardCodeList.Sort(new CodeSort());
        }

        return rankingRewardCodeList;
    }

    /// <summary>
    /// Orders reward codes by their sorting_order column, read from the table on every comparison.
    /// Rows with equal values compare as 0, and List.Sort is not stable, so their relative order is
    /// not fixed.
    /// </summary>
    public class CodeSort : IComparer<int>
    {
        public int Compare(int x, int y)
        {
            int sortX = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(x, "sorting_order");
            int sortY = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(y, "sorting_order");

            if(sortX > sortY)
            {
                return 1;
            }
            else if(sortX < sortY)
            {
                return -1;
            }

            return 0;
        }
    }
    #endregion

    /// <summary>
    /// Counts only while the round is in Start: it turns auto play off, records a loss and moves to
    /// NextRoundThink. The state change makes later death or timeout calls do nothing.
    /// </summary>
    public void PlayerDie()
    {
        if (_CurStateType == AsyncPvpStateType.Start)
        {
            ToggleAuto(false);
            _CurResultType = ResultType.Lose;
            SingletonGameObjectBase<AsyncPvpManager>.Instance.ChangeState(AsyncPvpStateType.NextRoundThink);
        }
    }

    /// <summary>
    /// Records a win and moves on, but only during Start, so it cannot overwrite a loss already
    /// recorded this round.
    /// </summary>
    public void AsyncHeroDie()
    {
        if(_CurStateType == AsyncPvpStateType.Start)
        {
            _CurResultType = ResultType.Win;
            SingletonGameObjectBase<AsyncPvpManager>.Instance.ChangeState(AsyncPvpStateType.NextRoundThink);
        }
    }

    /// <summary>
    /// Handles the clock running out, which counts as a loss with auto play turned off. TimeCheck
    /// calls it every frame after zero, but only the first call in Start has an effect.
    /// </summary>
    public void TimeOver()
    {
        if (_CurStateType == AsyncPvpStateType.Start)
        {
            ToggleAuto(false);
            _CurResultType = ResultType.Lose;
            SingletonGameObjectBase<AsyncPvpManager>.Instance.ChangeState(AsyncPvpStateType.NextRoundThink);
        }
    }

    #region Result

    /// <summary>
    /// Saves the hero's level and accumulated exp before sending the result, so the result screen
    /// can compare them with the values the server returns.
    /// </summary>
    public void RequestResult()
    {
        if(SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
        {
            _PrevLv = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;            
            _PrevExp = (int)SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentAccumulateExp;
        }        

        ProtocolManager.Instance.modeProtocol.RequestResultAsyncPvp(_CurResultType, null);
    }

    /// <summary>
    /// Shows a win or lose notice for 3 seconds, then the result window, and turns the camera to
    /// the win pose after a win. Quest listeners are told and the fight info is cleared at once,
    /// without waiting for the notice.
    /// </summary>
    public void ReceiveResult(string result, int prevPoint, int deltaPoint, int prevRank, int deltaRank, int coin, int exp)
    {
        // Every result other than Win, Draw included, uses the lose notice.
        UIModeNotice.NoticeType noticeType = (_CurResultType == ResultType.Win ? UIModeNotice.NoticeType.ResultWin : UIModeNotice.NoticeType.ResultLose);

        UIModeNotice.Create(noticeType, 3.0f, () =>
        {
            UIAsyncPvpResult.Create(_CurResultType, prevPoint, deltaPoint, prevRank, deltaRank, coin, exp);
            if (SingletonGameObjectBase<AsyncPvpManager>.Instance._CurResultType == AsyncPvpManager.ResultType.Win)
            {
                if (SingletonBase<CameraManager>.Instance._mainCamera != null)
                {
                    SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.WinPose);
                }
            }
        });

        if(SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.PlayAsyncPvP))
        {
            // The quest event carries the notice type as an int, so a draw reaches quests the same
            // way a loss does.
            PlayAsyncPvPEvent playAsyncPvPEvent = new PlayAsyncPvPEvent((int)noticeType);
            SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, playAsyncPvPEvent);
        }

        SingletonGameObjectBase<FightInfoManager>.Instance.Clean();
    }

    #endregion

    /// <summary>
    /// Turns the arena floor attack on or off; it does nothing before SetArenaFloor has spawned a
    /// floor.
    /// </summary>
    public void ArenaFloorAtkEnable(bool isAtk)
    {
        if (_arenaFireFloor != null)
        {
            if (isAtk)
            {
                _arenaFireFloor.OnAttack();
            }
            else
            {
                _arenaFireFloor.OffAttack();
            }
        }
    }

    /// <summary>
    /// Clears the join flag and sends the join for the chosen opponent; ReceiveJoinAsyncPvp sets
    /// the flag again when the server answers.
    /// </summary>
    public void RequestJoinAsyncPvp()
    {
        _JoingComplete = false;

        ProtocolManager.Instance.modeProtocol.RequestJoinAsyncPvp(_targetUser._CharSeq, _targetUser._Challenge, null);
        
    }

    public void ReceiveJoinAsyncPvp()
    {
        _JoingComplete = true;
    }

    /// <summary>
    /// Turns the raw server array into info entries. An element that is not a dictionary reaches
    /// the constructor as null, and only entries that report _IsValid are kept.
    /// </summary>
    public List<AsyncPvpInfo> GetListFromReceiveData(AsyncPvpInfo.InfoType type, ArrayList arrayList)
    {
        List<AsyncPvpInfo> asyncPvpInfoList = new List<AsyncPvpInfo>();
        if (arrayList != null && arrayList.Count > 0)
        {
            for (int i = 0, size = arrayList.Count; i < size; i++)
            {
                AsyncPvpInfo info = new AsyncPvpInfo(type, arrayList[i] as Dictionary<string, object>);

                if (info._IsValid)
                {
                    asyncPvpInfoList.Add(info);
                }
            }
        }

        return asyncPvpInfoList;
    }

    /// <summary>
    /// Stores the player's own standing and then redraws it. These values feed the grade, point
    /// reward and promotion checks.
    /// </summary>
    public void SetMyInfo(int point, int rank, int participant, int victory, int defeat, int wpoint)
    {
        _BattlePoint = point;
        _CurRank = rank;
        _Participant = participant;
        _Win = victory;
        _Lose = defeat;
        _WinPoint = wpoint;
        

        UIAsyncPvp.CallSetMyInfo();
    }

    /// <summary>
    /// Stores the counters and redraws the daily UI, then chooses which countdowns Update should
    /// draw. _TimeCheck turns on if any of the three applies.
    /// </summary>
    public void SetDailyInfo(AsyncPvpDailyInfo dailyInfo)
    {
        _DailyInfo = dailyInfo;        
        UIAsyncPvp.CallSetDailyInfo();

        // A recharge runs while the used count is between 1 and the limit: with a limit of 5,
        // counts 1 to 5 start the timer and 0 does not.
        _TicketRecharge = _DailyInfo._Ticket._Target <= _DailyInfo._Ticket._TargetLimit && _DailyInfo._Ticket._Target > 0;        
        _RenewRecharge = _DailyInfo._Renew._Target <= _DailyInfo._Renew._TargetLimit && _DailyInfo._Renew._Target > 0;
        // The cooldown runs while its end time, the record time plus the remaining time, is still
        // in the future on the realtime clock.
        _ChallengeRemain = _DailyInfo._Refresh._TargetRemain + _DailyInfo._RecordTime > Time.realtimeSinceStartup;
        _TimeCheck = _TicketRecharge || _RenewRecharge || _ChallengeRemain;

        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIBuildingEntrance.GetDefaultName());
    }

    /// <summary>
    /// GotReward once the win point total reaches the threshold, NotYet below it.
    /// </summary>
    public RewardState CheckBattlePointReward(int battlePoint)
    {
        if (_WinPoint < battlePoint)
        {
            return RewardState.NotYet;
        }
        else
        {
            return RewardState.GotReward;
        }
    }

    /// <summary>
    /// Walks the battle point rewards in sorting order and returns the last one whose need_point
    /// the win points reach. With need_point values 100, 300 and 600 and 350 win points, it returns
    /// the second code; below 100 it returns 0.
    /// </summary>
    public int GetLastPointRewardCode()
    {
        List<int> rewardCodeList = GetRewardBattlePointCodeList();

        int lastCode = 0;

        if(rewardCodeList != null && rewardCodeList.Count > 0)
        {
            for(int i = 0, size = rewardCodeList.Count; i < size; i++)
            {
                int needBattlePoint = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardCodeList[i], "need_point");

                if(_WinPoint < needBattlePoint)
                {
                    return lastCode;
                }

                lastCode = rewardCodeList[i];
            }
        }

        return lastCode;
    }

    /// <summary>
    /// A grade reward counts as collected only if SetAdvanceList marked that grade code true; a
    /// missing map or code means NotYet.
    /// </summary>
    public RewardState CheckBattleGradeReward(int gradeCode)
    {
        if (_AdvanceDic != null && _AdvanceDic.ContainsKey(gradeCode) && _AdvanceDic[gradeCode] == true)
        {
            return RewardState.GotReward;
        }        

        return RewardState.NotYet;        
    }

    /// <summary>
    /// Returns the first reward row, in sorting order, whose rank limit or percentage limit the
    /// player meets, or 0 if none does.
    /// </summary>
    public int CheckTermReward(int checkType, int rank, int participant)
    {
        int rewardCode = 0;

        List<int> rewardCodeList = GetRewardCodeList(checkType);

        if (rewardCodeList != null && rewardCodeList.Count > 0)
        {
            // The player's rank as a fraction of all participants; for example, rank 5 of 200
            // gives 0.025.
            float percent = (float)rank / (float)participant;

            for (int i = 0, size = rewardCodeList.Count; i < size; i++)
            {
                int rankGrade = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardCodeList[i], "rank_grade");
                // A rank_grade above 0 is an absolute cutoff: rank 5 meets a rank_grade of 10 and
                // returns at once.
                if (rank > 0 && rankGrade > 0)
                {
                    if (rank <= rankGrade)
                    {
                        return rewardCodeList[i];
                    }
                }

                // rank_percent is read as an int and then held as a float, and it is compared
                // directly with the rank fraction; a non-positive value on either side skips the
                // test.
                float rankPercent = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardCodeList[i], "rank_percent");

                if (percent > 0f && rankPercent > 0f)
                {
                    if (percent <= rankPercent)
                    {
                        return rewardCodeList[i];
                    }
                }
            }
        }

        return rewardCode;
    }

    /// <summary>
    /// Creates the HUD on first use, fills in the name panel for the player or the opponent, and
    /// then draws that side's HP and MP. The opponent panel uses _targetUser's VIP level, so it
    /// needs a chosen opponent.
    /// </summary>
    public void SetCharacterInfoToHud(UIAsyncPvpHud.InfoConatinerIdx infoTarget)
    {
        if(_uiHud == null)
        {
            _uiHud = UIAsyncPvpHud.Create();
        }

        switch(infoTarget)
        {
            case UIAsyncPvpHud.InfoConatinerIdx.Hero:
                if(SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
                {
                    _uiHud.SetFromCharacterInfo(UIAsyncPvpHud.InfoConatinerIdx.Hero, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info, SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel);
                }
                break;
            case UIAsyncPvpHud.InfoConatinerIdx.AsyncHero:
                if(_asyncPvpHero != null)
                {
                    _uiHud.SetFromCharacterInfo(UIAsyncPvpHud.InfoConatinerIdx.AsyncHero, _asyncPvpHero._Info, _targetUser._Vip);
                }
                break;
        }

        RefreshHud(infoTarget);
    }

    /// <summary>
    /// Copies current and max HP and MP from the chosen side's actor root. It does nothing until
    /// the HUD exists and the actor root has been created.
    /// </summary>
    public void RefreshHud(UIAsyncPvpHud.InfoConatinerIdx infoTarget)
    {
        if(_uiHud != null)
        {
            switch(infoTarget)
            {                
                case UIAsyncPvpHud.InfoConatinerIdx.Hero:                    
                    if(SingletonGameObjectBase<CharacterManager>.Instance._Hero != null && SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
                    {
                        _uiHud.RefreshHeroHP(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CurrentHp, SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxHp);
                        _uiHud.RefreshHeroMP(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CurrentMp, SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxMp);
                    }
                    break;
                case UIAsyncPvpHud.InfoConatinerIdx.AsyncHero:
                    if (_asyncPvpHero != null && _asyncPvpHero._ActorRoot != null)
                    {
                        _uiHud.RefreshRemoteHP(_asyncPvpHero._ActorRoot._CurrentHp, _asyncPvpHero._ActorRoot._MaxHp);
                        _uiHud.RefreshRemoteMP(_asyncPvpHero._ActorRoot._CurrentMp, _asyncPvpHero._ActorRoot._MaxMp);
                    }
                    break;
            }
        }
    }

    #region pause
    /// <summary>
    /// Ignored until _isStepEnd is set; after that, both pausing and resuming go through
    /// CheckPause.
    /// </summary>
    public void OnAppPause(bool pauseStatus)
    {
        if (_isStepEnd == false)
            return;

        CheckPause(pauseStatus);
    }

    /// <summary>
    /// Freezes time, and on resume (pauseStatus false) shows a quit popup. While that popup is
    /// open, later calls return early, so popups never stack.
    /// </summary>
    public void CheckPause(bool pauseStatus = false)
    {

        if (_isShowPopup)
            return;

        SetTimeScale(false);

        if (pauseStatus == false)
        {
            _isShowPopup = true;
            // OK ends the match through the End state; Cancel calls ReleasePause, which restores
            // the saved time scale.
            UISystemPopUp.Show(new SystemPopupInfo(920867003, () =>
            {
                SingletonGameObjectBase<AsyncPvpManager>.Instance.ChangeState(AsyncPvpStateType.End);
            }, () =>
            {
                SingletonGameObjectBase<AsyncPvpManager>.Instance.ReleasePause();
            }, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
        }
    }

    /// <summary>
    /// Acts only while the popup flag is set, so a pause without a popup, such as from a true
    /// pauseStatus, is not undone here.
    /// </summary>
    public void ReleasePause()
    {
        if (_isShowPopup == false)
            return;

        _isShowPopup = false;
        SetTimeScale(true);
    }

    /// <summary>
    /// Pauses by setting timeScale to 0 and resumes by restoring the saved value.
    /// </summary>
    protected void SetTimeScale(bool onoff)
    {
        if (onoff == true)
        {
            Time.timeScale = _prevTimeScale;
        }
        else
        {
            // Saves only a running scale, so pausing twice keeps the original: 1 is saved and set
            // to 0, and the second pause sees 0 and keeps the saved 1.
            if(Time.timeScale > 0f)
                _prevTimeScale = Time.timeScale;

            Time.timeScale = 0f;
        }
    }
    #endregion

    #region Time

    /// <summary>
    /// Sets the round length in seconds; TimeCheck counts down from here.
    /// </summary>
    public void SetTotalTime(float totalTime)
    {
        _CurTime = totalTime;
    }

    /// <summary>
    /// Uses the scaled frame time, so the clock stops while timeScale is 0.
    /// </summary>
    public void UpdateTime()
    {
        _CurTime -= Time.deltaTime;
    }

    /// <summary>
    /// Per-frame round tick: skipped while paused, otherwise it counts down, handles swipes,
    /// updates the HUD clock, plays the countdown sound on each frame under 10 seconds and ends the
    /// round below 0.
    /// </summary>
    public void TimeCheck()
    {
        if (Time.timeScale <= 0f)
            return;

        UpdateTime();
        InputProcess();

        if(_uiHud != null)
        {
            _uiHud.SetTime(_CurTime);
        }

        if(_CurTime < 10f)
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_count);
        }

        if(_CurTime < 0f)
        {
            TimeOver();
        }
    }

    #endregion

    #region Set Inform
    /// <summary>
    /// Requests fresh ticket and cooldown counters for async PvP; the answer comes back through
    /// SetDailyInfo.
    /// </summary>
    public void RequestInformDaily()
    {
        ProtocolManager.Instance.modeProtocol.RequestInformModeTicket(Constants.ModeType.pvp_async, null);
    }

    public bool _IsAdvancement;
    public bool _DCompensation;
    public int _RemainDay;
    public bool _IsWeekReward;
    public bool _IsSeasonReward;
    /// <summary>
    /// Grade code to "reward done" flag, built by SetAdvanceList and read by
    /// CheckBattleGradeReward.
    /// </summary>
    public Dictionary<int, bool> _AdvanceDic;


    private int _leagueMaxPage;
    private int _leagueCurPage;
    private int _friendMaxPage;
    private int _friendCurPage;
    /// <summary>
    /// Page size for the Friend and League lists; all page counts and slice indices are based on
    /// it.
    /// </summary>
    private int _maxSlot = 20;


    #endregion

    #region Input

    /// <summary>
    /// Sends each touch in the swipe-executing phase to the input controller for camera swipes;
    /// other phases are ignored. It runs only from TimeCheck, so only while the clock is running.
    /// </summary>
    private void InputProcess()
    {
        if (SingletonGameObjectBase<TouchManager>.Instance._touches != null && SingletonGameObjectBase<TouchManager>.Instance._touches.Count > 0)
        {
            for (int i = 0; i < SingletonGameObjectBase<TouchManager>.Instance._touches.Count; i++)
            {
                TouchInfoPhase touchState = SingletonGameObjectBase<TouchManager>.Instance._touches[i]._touchState;

                switch (touchState)
                {
                    case TouchInfoPhase.Swipe_Excute:                        
                        SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchSwipe(SingletonGameObjectBase<TouchManager>.Instance._touches[i]);
                        break;
                }
            }
        }
    }

    #endregion

    #region Envir Set

    public Vector3 _PlayerPos;
    public Vector3 _AsyncPos;

    /// <summary>
    /// A coin flip chooses which of two mirrored spawn points the player gets; the opponent always
    /// gets the other one.
    /// </summary>
    public void SetActorPosition()
    {
        if(UnityEngine.Random.Range(0, 2) == 0)
        {
            _PlayerPos = new Vector3(-0.065f, 0.006f, 0.065f);
            _AsyncPos = new Vector3(0.065f, 0.006f, -0.065f);
        }
        else
        {
            _PlayerPos = new Vector3(0.065f, 0.006f, -0.065f);
            _AsyncPos = new Vector3(-0.065f, 0.006f, 0.065f);
        }
    }

    #endregion

    #region Set NonBattle Envir

    /// <summary>
    /// Null info resets the remaining days to 0; a dictionary without "remain" keeps the previous
    /// value.
    /// </summary>
    public void SetCurSeasonInfo(Dictionary<string, object> curSeasonInfo)
    {
        if (curSeasonInfo == null)
        {
            _RemainDay = 0;
        }
        else
        {
            if (curSeasonInfo.ContainsKey("remain")) _RemainDay = Convert.ToInt32(curSeasonInfo["remain"]);
        }
    }

    /// <summary>
    /// Keeps the last season reward only if it parses as valid, and arms _IsSeasonReward so
    /// CheckReward shows it once.
    /// </summary>
    public void SetLastSeasonInfo(Dictionary<string, object> lastSeasonInfo)
    {
        AsyncPvpPeriodReward asyncPvpPeriodReward = new AsyncPvpPeriodReward(lastSeasonInfo);
        if (asyncPvpPeriodReward != null && asyncPvpPeriodReward._IsValid)
        {
            _IsSeasonReward = true;
            _SeasonReward = asyncPvpPeriodReward;
        }
        else
        {
            _IsSeasonReward = false;
            ClearLastSeasonInfo();
        }
    }

    public void ClearLastSeasonInfo()
    {
        _SeasonReward = null;
    }

    /// <summary>
    /// Same as the season handling, for the weekly reward and _IsWeekReward.
    /// </summary>
    public void SetWeekSeasonInfo(Dictionary<string, object> weekInfo)
    {
        AsyncPvpPeriodReward asyncPvpPeriodReward = new AsyncPvpPeriodReward(weekInfo);
        if (asyncPvpPeriodReward._IsValid)
        {
            _IsWeekReward = true;
            _WeekReward = asyncPvpPeriodReward;
        }
        else
        {
            _IsWeekReward = false;
            ClearWeekRewardInfo();
        }
    }

    public void ClearWeekRewardInfo()
    {
        _WeekReward = null;
    }

    public void SetAdvancement(bool isAdvancement)
    {
        _IsAdvancement = isAdvancement;
    }

    public void SetDCompensation(bool isReward)
    {
        _DCompensation = isReward;
    }

    /// <summary>
    /// Shows at most one pending popup per call, in priority order: week reward, season reward,
    /// promotion, point compensation. Each flag is cleared when its popup is shown, so repeated
    /// calls work through them one at a time.
    /// </summary>
    public void CheckReward()
    {
        if (_WeekReward != null && _IsWeekReward)
        {
            _IsWeekReward = false;
            UILastSeasonReward.AsyncPvpCreate(UILastSeasonReward.AsyncPvpRewardType.Week);
        }
        else if (_SeasonReward != null && _IsSeasonReward)
        {
            _IsSeasonReward = false;
            UILastSeasonReward.AsyncPvpCreate(UILastSeasonReward.AsyncPvpRewardType.Season);
        }
        else if (_IsAdvancement)
        {
            _IsAdvancement = false;
            UIModePvpPromotion.Create(ModeInfoManager.ModeType.AsyncPvp, GetAsyncGradeCode(_BattlePoint, _CurRank));
        }
        else if (_DCompensation)
        {
            _DCompensation = false;
            int pointCode = GetLastPointRewardCode();
            // The compensation notice shows the need_point of the highest point reward reached,
            // and nothing if no point reward has been reached.
            if (pointCode > 0)
            {
                int needPoint = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(pointCode, "need_point");                
                UISystemFadeOutPopUp.Confirm(920837005, null, needPoint.ToString());
            }
        }
    }  

    #endregion

    /// <summary>
    /// Builds the grade completion map from string keys and values. A value of 1 means completed,
    /// and pairs that do not parse as ints are skipped. Keys such as "7" and "07" both parse to 7,
    /// and the second Add then throws.
    /// </summary>
    public void SetAdvanceList(Dictionary<string, object> advanceList)
    {
        Dictionary<int, bool> dicInfos = new Dictionary<int, bool>();
        if (advanceList != null && advanceList.Count > 0)
        {
            foreach (KeyValuePair<string, object> iter in advanceList)
            {
                int codeNo = -1;
                int is_comp = -1;

                if (int.TryParse(iter.Key, out codeNo))
                {
                    if (int.TryParse(iter.Value.ToString(), out is_comp))
                    {
                        dicInfos.Add(codeNo, (is_comp == 1));
                    }
                }
            }
        }

        _AdvanceDic = dicInfos;
    }

    /// <summary>
    /// Returns the grade saved in PlayerPrefs, or 0 when the saved text is not a number.
    /// </summary>
    public int GetSavedAsyncGrade()
    {
        string savedValue = GameUtil.GetPlayerPrefsFromString("PrevAsyncGrade");
        int curAsyncCode;
        if (int.TryParse(savedValue, out curAsyncCode))
        {
            return curAsyncCode;
        }
        return 0;
    }

    public int GetCurAsyncGrade()
    {
        return GetAsyncGradeCode(_BattlePoint, _CurRank);
    }

    /// <summary>
    /// Saves the grade for the current points and rank so the next comparison starts from it.
    /// </summary>
    public void SetSaveAsyncGrade()
    {
        GameUtil.SetPlayerPrefsFromString("PrevAsyncGrade", GetAsyncGradeCode(_BattlePoint, _CurRank).ToString());
    }

    /// <summary>
    /// Compares the saved grade with the current one: −1 for lower, 1 for higher, 0 for equal, and
    /// 1 when nothing positive was saved. It then saves the current grade so the next call compares
    /// against it.
    /// </summary>
    public int CheckAdvance()
    {
        // Convert.ToInt32 turns a null string into 0, which leads to the "first time" result of 1,
        // but it throws on text that is not a number.
        int prevGrade = Convert.ToInt32(GameUtil.GetPlayerPrefsFromString("PrevAsyncGrade"));
        int curGrade = GetAsyncGradeCode(_BattlePoint, _CurRank);

        int result;

        if (prevGrade > 0)
        {
            //나빠짐
            if (prevGrade > curGrade)
            {
                result = -1;
            }
            //좋아짐
            else if (prevGrade < curGrade)
            {
                result = 1;
            }
            //같아
            else
            {
                result = 0;
            }
        }
        else
        {
            result = 1;
        }

        GameUtil.SetPlayerPrefsFromString("PrevAsyncGrade", curGrade.ToString());

        return result;
    }    
}
