/*
 * Runs one client's side of a two-player realtime PvP match on a ProudNet group-world manager.
 * After joining the server, it registers and waits for two things: the server's registration reply
 * and the peer's confirmation. It then exchanges player info and the map index, builds the hero
 * and a remote puppet, swaps skill lists and loading flags with the peer, and starts a countdown
 * from a server timestamp chosen by the net master. During play, local gameplay events are
 * forwarded to the peer through proxy delegates, and peer messages drive the puppet. Only the net
 * master spawns buff balls and asks the server for the judgement, which is shown after a short
 * delay.
 */
using OBTARIX;
using Nettention.Proud;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Used as a single instance reached through SingletonGameObjectBase&lt;PVPNetManager&gt;; several
/// paths end a match by calling ReleaseInstance on it.
/// </summary>
public class PVPNetManager : RealtimeGroupWorldNetManager<PVPNetManager>
{
    /// <summary>
    /// Selects which side's bars RefreshHUD updates.
    /// </summary>
    public enum PlayerType                     { Hero, Remote }
    /// <summary>
    /// SyncPvP has the same underlying value as Random, so every comparison against Random also
    /// covers SyncPvP; Target sends matchingTargetSeq instead of a matching point.
    /// </summary>
    public enum PlayType                       { Random, Target, SyncPvP = Random }
    /// <summary>
    /// Disconnect means the hero lost by disconnecting and RemoteDisconnect means the opponent did;
    /// in End only None and Timeover lead to a judgement request.
    /// </summary>
    public enum EndType                        { None, Disconnect, RemoteDisconnect, Timeover }
    /// <summary>
    /// The numeric order matters: the result screen receives (int)result + 1, so Win is 1, Lose 2
    /// and Draw 3, while GetELOValue passes the raw 0, 1 or 2.
    /// </summary>
    public enum ResultType                     { Win, Lose, Draw }
    /// <summary>
    /// MemberLeave is set when the peer leaves the group, LeaveServer when the hero itself leaves
    /// or the server link drops; AbnormalEnd treats any value other than None as a reason to lose.
    /// </summary>
    public enum ExceptionNetworkType           { None, MemberLeave, LeaveServer }
    
    public struct PlayingInfo
    {
        /// <summary>
        /// Counts buff balls picked up during the match; the struct sits by value inside
        /// PVPUserInfo, so increments go through the owning object's field.
        /// </summary>
        public int _useBuffCount;
    }

    /// <summary>
    /// Per-player bundle sent whole to the peer through the C2C SystemInfo call: network user info,
    /// reward and rank data, in-match counters, and the offense and defense totals read from
    /// GameUtil.
    /// </summary>
    public class PVPUserInfo
    {
        public P2PUserInfo _userInfo;
        public PvpRewardInfo _rewardInfo;
        public PlayingInfo _playingInfo;
        public int _offense;
        public int _defense;
    }

    public class HostIDCompare : IComparer<PVPUserInfo>
    {
        /// <summary>
        /// Sorts players by ascending host ID.
        /// </summary>
        public int Compare(PVPUserInfo x, PVPUserInfo y)
        {
            return x._userInfo._HostID < y._userInfo._HostID ? -1 : 1;
        }
    }

    private const int MaxUser                  = 1;
    /// <summary>
    /// Seconds used for the ready countdown, the revive countdown and the result notices;
    /// SendSystemStart turns it into 3000 ms ahead of the server clock.
    /// </summary>
    private const float ReadyTime              = 3.0f;
    /// <summary>
    /// Object code spawned for every buff ball on the net master and sent to the peer in SpawnBuff.
    /// </summary>
    private const int SpecialBallCode          = 790010001;
    /// <summary>
    /// Seconds between the end of play and the appearance of the result notice.
    /// </summary>
    private const float EndWaitTime            = 2.5f;

    /// <summary>
    /// Filled by SetActors from the scene's pos1 and pos2 markers; HeroSpawnPosition and
    /// RemoteSpawnPosition pick between them by master role.
    /// </summary>
    private Vector3[] _SpawnPositions          = new Vector3[2];
    /// <summary>
    /// Set once play ends by any path; RefreshHUD, the ball handlers and the end routines stop
    /// acting once it is true.
    /// </summary>
    private bool isPlayEnded                   = false;

    /// <summary>
    /// Proxies send calls to the peer (C2C) and the server (C2S), and stubs receive calls from the
    /// server (S2C) and the peer (C2C). They are attached in NetClientAttachProxy and
    /// NetClientAttachSub and bound to handlers in SetNetworkCallback.
    /// </summary>
    internal HSPVPC2C.Proxy                    _C2CProxy   = new PVPC2CProxy();
    internal HSPVPC2S.Proxy                    _C2SProxy   = new PVPC2SProxy();
    internal HSPVPS2C.Stub                     _S2CStub    = new PVPS2CStub();
    internal HSPVPC2C.Stub                     _C2CStub    = new PVPC2CStub();

    /// <summary>
    /// These four subclasses only forward send and receive notifications to their bases; the
    /// enableNotify flags set on attach make the library call them.
    /// </summary>
    private class PVPS2CStub : HSPVPS2C.Stub
    {
        public PVPS2CStub() { }
        public override void NotifyCallFromStub(RmiID RMIId, string methodName, string parameters)
        {
            base.NotifyCallFromStub(RMIId, methodName, parameters);
        }
    }

    private class PVPC2SProxy : HSPVPC2S.Proxy
    {
        public PVPC2SProxy() { }
        public override void NotifySendByProxy(HostID[] remotes, MessageSummary summary, RmiContext rmiContext, Message msg)
        {
            base.NotifySendByProxy(remotes, summary, rmiContext, msg);
        }
    }

    private class PVPC2CProxy : HSPVPC2C.Proxy
    {
        public PVPC2CProxy() { }
        public override void NotifySendByProxy(HostID[] remotes, MessageSummary summary, RmiContext rmiContext, Message msg)
        {
            base.NotifySendByProxy(remotes, summary, rmiContext, msg);
        }
    }

    private class PVPC2CStub : HSPVPC2C.Stub
    {
        public PVPC2CStub() { }
        public override void NotifyCallFromStub(RmiID RMIId, string methodName, string parameters)
        {
            base.NotifyCallFromStub(RMIId, methodName, parameters);
        }
    }

    /// <summary>
    /// Turned on when the ready countdown ends and off by every end path; Update spawns balls only
    /// while it is true and only on the net master.
    /// </summary>
    private bool _ballSpawnUpdate              = false;

    // 현재 pvp 게임의 타입
    public PlayType                          playType                         = PlayType.Random;

    // 필요한 유저 정보들
    private PVPUserInfo                      _heroPVPUserInfo;
    /// <summary>
    /// Filled when RecvSystemInfo receives the peer's PVPUserInfo and null until then, which
    /// AllInfoReady and _RemotePvpRewardInfo check.
    /// </summary>
    private PVPUserInfo                      _remotePVPUserInfo;

    // 게임을 진행할 필드 정보들
    private int                              _mapIdx                          = -1;
    /// <summary>
    /// Five entries built in _Start. The index stays -1 until one of two things sets it:
    /// SendMyInfo2Other on the master, or RecvMapInfo on the other client.
    /// </summary>
    private SyncPvpMapInfo[]                 _mapInfos                        = null;

    /// <summary>
    /// Created in SetRemote once both actors exist; every HUD refresh path skips while it is null.
    /// </summary>
    private UIModePVPHUD                     _uiHUD                           = null;
    protected ExceptionNetworkType           exceptionNetworkType             = ExceptionNetworkType.None;

    /// <summary>
    /// Handshake flags. The register pair gates SendMyInfo2Other, and CheckLoadingComplete reads
    /// the loading pair. The others are set by local steps or by the matching peer notifications
    /// and are public.
    /// </summary>
    public bool _CompleteHeroRegisterInfo                                     = false;
    public bool _CompleteRemoteRegisterInfo                                   = false;
    
    public bool _CompletePuppet                                               = false;
    /// <summary>
    /// Keeps the skill list from being sent twice: ReceivedHeroReadySkills answers with this
    /// client's list only when this is still false.
    /// </summary>
    private bool _sendReadySkill;
    public bool _CompleteReadyPuppetSkills                                    = false;
    public bool _CompleteRemoteReadySkills                                    = false;

    public bool _CompleteLoadingHero                                          = false;
    public bool _CompleteLoadingRemote                                        = false;

    /// <summary>
    /// Candidate ball positions from the scene; UpdateSpawnSpecialBall reshuffles this list in
    /// place each time the spawn delay runs out.
    /// </summary>
    private List<Transform> _specialSpawnTrans = new List<Transform>();
    /// <summary>
    /// Balls present on this client. On the master they come from its own spawns; on the other
    /// client they come from SpawnBuff messages. Peer messages find entries by object code plus
    /// buff code.
    /// </summary>
    private List<SpecialObject> _balls         = new List<SpecialObject>();

    /// <summary>
    /// Opponent sequence sent in RequestRegisterInfo when playType is Target; otherwise -1 is sent.
    /// </summary>
    public int matchingTargetSeq               = -1;

    /// <summary>
    /// _isPVPSystemStarted becomes true as soon as SystemStart arrives or ForceSystemEnd runs, and
    /// it decides whether a judgement runs at once or is deferred. _isPVPStarted becomes true only
    /// after the ready countdown with a HUD present, and it gates the timer in LateUpdate.
    /// </summary>
    private bool _isPVPStarted                 = false;
    private bool _isPVPSystemStarted           = false;

    private Action _onSystemStarted            = null;
    /// <summary>
    /// Judgement received before the system start, held here and run once by AbnormalEnd.
    /// </summary>
    private Action _onAbnormalJudgement        = null;
    /// <summary>
    /// Callback from SendSystemQuit, run by Update just before the instance is released.
    /// </summary>
    private Action _quitAfterAction            = null;

    /// <summary>
    /// Set when this client's own SystemQuit loops back; the next Update runs the quit callback and
    /// releases the instance.
    /// </summary>
    public  bool _reserveSelfDestroy           = false;

    /// <summary>
    /// Seconds left until the next ball spawn attempt; the two bounds come from the data table in
    /// SetStageObjectSetup.
    /// </summary>
    private float _spawnTime;
    private float _ballSpawnTimeMin;
    private float _ballSpawnTimeMax;

    private Vector3 HeroSpawnPosition
    {
        get
        {
            // Both clients read the same two markers but swap them by role, so the master stands
            // at pos1 and the other client at pos2 on both screens.
            return _NetMaster ? _SpawnPositions[0] : _SpawnPositions[1];
        }
    }

    private Vector3 RemoteSpawnPosition
    {
        get
        {
            return _NetMaster ? _SpawnPositions[1] : _SpawnPositions[0];
        }
    }

    // 게임 진행 정보
    public bool IsPlayEnded                    { get { return this.isPlayEnded; } }

    // hero 게임 내 정보
    public PVPUserInfo HeroPvpUserInfo         { get { return this._heroPVPUserInfo; } }

    /// <summary>
    /// Falls back to the mode's stored reward info while the hero info is not yet built, so callers
    /// get a value before the handshake finishes.
    /// </summary>
    public PvpRewardInfo _HeroPvpRewardInfo
    {
        get
        {
            if (null != this._heroPVPUserInfo && null != this._heroPVPUserInfo._rewardInfo)
                return this._heroPVPUserInfo._rewardInfo;
            return SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeRewardInfo(ModeInfoManager.ModeType.Pvp) as PvpRewardInfo;
        }
    }

    // remote 게임 내 정보
    public PVPUserInfo RemotePvpUserInfo       { get { return this._remotePVPUserInfo; } }
    
    /// <summary>
    /// Unlike the hero's, this has no fallback and stays null until the peer's info arrives.
    /// </summary>
    public PvpRewardInfo _RemotePvpRewardInfo
    {
        get
        {
            if (null != this._remotePVPUserInfo && null != this._remotePVPUserInfo._rewardInfo)
                return this._remotePVPUserInfo._rewardInfo;
            return null;
        }
    }

    /// <summary>
    /// Takes the first entry of the puppet dictionary, which with a single opponent is the remote
    /// player's puppet; each access walks the dictionary through ElementAt.
    /// </summary>
    public P2PPuppet RemoteP2PPuppet
    {
        get
        {
            if (null != this._Puppets && this._Puppets.Count > 0)
                return this._Puppets.ElementAt(0).Value;
            return null;
        }
    }

    /// <summary>
    /// True once both players' info has been exchanged and a map index has been chosen.
    /// </summary>
    public bool AllInfoReady()
    {
        return ( null != this._heroPVPUserInfo ) && 
               ( null != this._remotePVPUserInfo ) &&
               ( this._mapIdx != -1 );
    }
    
    public EndType _EndType                    { get; protected set; }
    public ResultType _ResultType              { get; protected set; }
    public ExceptionNetworkType _ExceptionNetworkType { get; protected set; }
    
    /// <summary>
    /// Returns 0 without a server connection, so the HUD timer and the start time then count from
    /// zero.
    /// </summary>
    public long _ServerTimeMs
    {
        get
        {
            if (false == _netClient.HasServerConnection())
                return 0;

            return _netClient.GetServerTimeMs();
        }
    }

    /// <summary>
    /// Reliable-message ping to the server; Update shows this one value for both players' network
    /// indicators.
    /// </summary>
    public int _ServerPingMs
    {
        get
        {
            if (false == _netClient.HasServerConnection())
                return 0;

            return _netClient.GetRecentReliablePingMs(HostID.HostID_Server);
        }
    }

    /// <summary>
    /// True while a judgement is waiting for the system start.
    /// </summary>
    public bool     AbnormalJudgement
    {
        get
        {
            return this._onAbnormalJudgement != null;
        }
    }

    /// <summary>
    /// Called when SystemStart arrives or ForceSystemEnd runs. A deferred judgement takes priority
    /// and is cleared after running, so it runs only once. Otherwise, a recorded network exception
    /// or a lost server link ends the match as a loss. Returns true when either path took over,
    /// which makes ReceivedSystemStart skip the countdown.
    /// </summary>
    public bool AbnormalEnd()
    {
        if (null != _onAbnormalJudgement)
        {
            _onAbnormalJudgement();
            _onAbnormalJudgement = null;
            return true;
        }

        if (_ExceptionNetworkType != ExceptionNetworkType.None || HasServerConnection == false)
        {
            AbnormalLose();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Logs and returns null when the map list is missing or _mapIdx is outside it, including the
    /// initial -1. SetTrap and ActiveTrap call straight into the result, so they need a valid index
    /// first.
    /// </summary>
    public SyncPvpMapInfo CurMapInfo
    {
        get 
        {
            if (null == _mapInfos || _mapIdx < 0 || _mapInfos.Length <= _mapIdx)
            {
                Debug.LogError("PVPNetManager.CurMapInfo -> _mapIdx out of range!!!!(" + _mapIdx + ")");
                return null;
            }
            else
                return _mapInfos[_mapIdx];
        }
    }

    /// <summary>
    /// Builds the five maps with keys 20 to 24 and stage names numbered from 1. For i = 2 the entry
    /// gets key 22, the name PVP_Type003_Stage001 and GetPvpType(3).
    /// </summary>
    protected override void _Start()
    {
        base._Start();

        int startKeyCode = 20;
        _mapInfos = new SyncPvpMapInfo[5];
        for (int i = 0; i < _mapInfos.Length; ++i)
        {
            int idx = i + 1;
            _mapInfos[i] = new SyncPvpMapInfo(startKeyCode + i, "PVP_Type00" + idx + "_Stage001", PVPTypeGenerator.GetPvpType(idx));
        }
    }

    /// <summary>
    /// Routes the hero's gameplay events into the Send methods below. Attacks and skills have no
    /// hook of their own; they arrive through ObjectStateCallback, which branches on the current
    /// state.
    /// </summary>
    public override void SetProxy()
    {
        // Player
        NetProxy.ObjectProxy._State = ObjectStateCallback;
        NetProxy.ObjectProxy._AddHp = SendObjectAddHp;
        NetProxy.ObjectProxy._Position = SendObjectPosition;
        NetProxy.ObjectProxy._Direction = SendObjectDirection;
        NetProxy.ObjectProxy._TakeDamage = SendObjectTakeDamage;
        NetProxy.PlayerProxy._LinkedSkill = SendHeroLinkedSkill;
        NetProxy.PlayerProxy._AddMp = SendHeroAddMp;
        NetProxy.PlayerProxy._Bless = SendHeroBless;
        NetProxy.PlayerProxy._SmoothMove = SendHeroSmoothMove;
        NetProxy.PlayerProxy._Dash = SendHeroRunDash;
        NetProxy.PlayerProxy._Fever = SendHeroFever;
        NetProxy.PlayerProxy._Fury = SendHeroFury;
        NetProxy.PlayerProxy._InvokePassive = SendHeroInvokePassive;
        NetProxy.PlayerProxy._SpawnPet = SendHeroSpawnPet;
        NetProxy.ProjectileProxy._Create = SendProjectileCreate;
        NetProxy.ProjectileProxy._Target = SendProjectileTarget;
    }

    /// <summary>
    /// The enable flags make both proxies call NotifySendByProxy for every outgoing message.
    /// </summary>
    protected override void NetClientAttachProxy()
    {
        _netClient.AttachProxy(_C2CProxy);
        _netClient.AttachProxy(_C2SProxy);

        _C2CProxy.enableNotifySendByProxy = true;
        _C2SProxy.enableNotifySendByProxy = true;

    }
    /// <summary>
    /// The enable flags make both stubs call NotifyCallFromStub for every incoming call.
    /// </summary>
    protected override void NetClientAttachSub()
    {
        _netClient.AttachStub(_S2CStub);
        _netClient.AttachStub(_C2CStub);

        _S2CStub.enableNotifyCallFromStub = true;
        _C2CStub.enableNotifyCallFromStub = true;
    }

    /// <summary>
    /// Multiplies the given HP by a table value and truncates; for example, 1000 with a value of
    /// 1.5 gives 1500.
    /// </summary>
    protected int CalcMaxHP(float origHP)
    {
        float value = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303005, "value");
        return (int)((origHP * value));
    }

    /// <summary>
    /// On success, registers this player with the server; the reply arrives as
    /// NotifyRegisterInfoComplete and continues in ReceiveRegisterInfoComplete. On failure, a popup
    /// appears whose OK closes the wait room and releases the instance.
    /// </summary>
    protected override void OnJoinServerComplete(bool hasConnection)
    {
        if (hasConnection)
        {
            string url = WebCommunicator.MainURL();
            url = url.Replace("http://", string.Empty);
            url = url.Replace("/hxh.php?", string.Empty);

            int targetSeq = -1;
            int matchingPoint = 0;
            // Target matches send the chosen opponent's sequence and a matching point of 0; Random
            // matches send -1 and the player's matching point.
            if (this.playType == PlayType.Target)
                targetSeq = matchingTargetSeq;
            else if (this.playType == PlayType.Random)
                matchingPoint = PVPSystem.Self._matchingPoint;

            _C2SProxy.RequestRegisterInfo( HostID.HostID_Server, _rmiReliable, 
                SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, targetSeq, (int)SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxHp, url, 
                SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._Sequence, 
                matchingPoint, 
                NetworkManager.instance._mac_address );
        }
        else
        {
            SystemPopupInfo info = new SystemPopupInfo(920101003, () =>
            {
                if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIModePvpWaitRoom.GetDefaultName()))
                    SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModePvpWaitRoom.GetDefaultName()).Close();
                SingletonGameObjectBase<PVPNetManager>.ReleaseInstance();
            }, UISystemPopUp.ButtonTextCode.OK);
            UISystemPopUp.Show(info, false);
        }
    }

    protected override void OnP2PMemberJoin(HostID host, HostID group, int memberCount, ByteArray customField)
    {
        base.OnP2PMemberJoin(host, group, memberCount, customField);
        // Only another member's join updates the wait room; the notification for the local host
        // itself is ignored.
        if (host != _netClient.LocalHostID)
        {
            string defaultName = UIModePvpWaitRoom.GetDefaultName();
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(defaultName) == true)
            {
                UIModePvpWaitRoom wait = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(defaultName) as UIModePvpWaitRoom;
                wait.OnOtherJoin();
            }
        }
    }

    protected override void OnP2PMemberLeave(P2PUserInfo info)
    {
        // The leaving character is compared with the hero: the hero itself gives LeaveServer,
        // anyone else MemberLeave. An open wait room is then closed and told to ForceStartPVP, and
        // the recorded exception is what AbnormalEnd checks later.
        if ( info._CharInfo._Sequence == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq )
            _ExceptionNetworkType = ExceptionNetworkType.LeaveServer;
        else
            _ExceptionNetworkType = ExceptionNetworkType.MemberLeave;

        UIModePvpWaitRoom wait = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIModePvpWaitRoom>(UIModePvpWaitRoom.GetDefaultName());
        if (wait != null)
        {
            wait.Close();
            wait.ForceStartPVP();
        }
    }

    private IEnumerator P2PMemberLeaveWaitForLoading()
    {
        // Polls once per frame until the PvP field is the current scene and fully loaded, then
        // awards the win for the opponent leaving.
        while ( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.PvpField ||
                SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == false )
            yield return null;
        this.P2PMemberLeaveWin();
    }

    private void P2PMemberLeaveWin()
    {
        // Stops if play already ended or an existing notice already shows Win, Lose or Draw.
        // Otherwise the remote puppet's HP is set to 0 and the HUD refreshed. The puppet is then
        // forced into death, and play ends with RemoteDisconnect, which sends no judgement
        // request.
        if (isPlayEnded == true)
            return;
        StringBuilder noticeSB = new StringBuilder();
        noticeSB.Append(UIModeNotice.GetDefaultName());
        // Notice names are the default name plus an index; the builder is cut back to the base
        // length each pass. With _CreatedCount of 3, names ending in 0, 1 and 2 are checked.
        int originLength = noticeSB.Length;
        for (int i = 0; i < UIModeNotice._CreatedCount; i++)
        {
            noticeSB.Length = originLength;
            noticeSB.Append(i);
            string defaultName = noticeSB.ToString();
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(defaultName) == true)
            {
                UIModeNotice notice = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(defaultName) as UIModeNotice;
                if (notice._Type == UIModeNotice.NoticeType.Win ||
                    notice._Type == UIModeNotice.NoticeType.Lose ||
                    notice._Type == UIModeNotice.NoticeType.Draw)
                    return;
            }
        }

        if ( null != RemoteP2PPuppet && null != RemoteP2PPuppet._ActorRoot )
        {
            RemoteP2PPuppet._ActorRoot.SetHp(0);
            RefreshHUD(PlayerType.Remote);
            RemoteP2PPuppet._ActorRoot.ChangeState(Constants.ObjectState.ActorDie, true);
        }

        End( EndType.RemoteDisconnect );
    }

    /// <summary>
    /// Only the first call acts: it turns off traps, marks play ended and stops ball spawning, and
    /// later calls return at once. Only the net master with a live server link asks for the
    /// judgement, sending 0 for a normal end and 1 for a timeout; the answer returns through
    /// RecvJudgement.
    /// </summary>
    private void End( EndType endType )
    {
        if ( isPlayEnded == true )
            return;

        PvpSystemFinish();

        isPlayEnded = true;
        _ballSpawnUpdate = false;
        if ( _NetMaster == true && _netClient.HasServerConnection() == true )
        {
            switch (endType)
            {
                case EndType.None       : _C2SProxy.RequestJudgement( HostID.HostID_Server, _rmiReliable, _uid, 0); break;
                case EndType.Timeover   : _C2SProxy.RequestJudgement( HostID.HostID_Server, _rmiReliable, _uid, 1); break;
            }
        }
    }

    /// <summary>
    /// After EndWaitTime, the winner sequence picks the notice and result: the hero's sequence is a
    /// win, the remote's a loss, anything else a draw. The end type then overrides it: a timeout
    /// keeps the result but shows TimeOver, and disconnects force Lose or Win. When the notice
    /// closes, the server is told the match finished and the result screen opens unless one is
    /// already open.
    /// </summary>
    private IEnumerator WaitEnd(int winnerCharSeq)
    {
        yield return new WaitForSeconds(EndWaitTime);

        UIModeNotice.NoticeType type = UIModeNotice.NoticeType.TimeOver;
        ResultType resultType = ResultType.Draw;

        if (winnerCharSeq == _heroPVPUserInfo._userInfo._CharInfo._Sequence)
        {
            type = UIModeNotice.NoticeType.Win;
            resultType = ResultType.Win;
        }
        else if (winnerCharSeq == _remotePVPUserInfo._userInfo._CharInfo._Sequence)
        {
            type = UIModeNotice.NoticeType.Lose;
            resultType = ResultType.Lose;
        }
        else
        {
            type = UIModeNotice.NoticeType.Draw;
            resultType = ResultType.Draw;
        }

        switch (_EndType)
        {
            case EndType.Timeover:         type = UIModeNotice.NoticeType.TimeOver; break;
            case EndType.Disconnect:       type = UIModeNotice.NoticeType.Lose; resultType = ResultType.Lose; break;
            case EndType.RemoteDisconnect: type = UIModeNotice.NoticeType.Win; resultType = ResultType.Win; break;
        }

        _ResultType = resultType;
        UIModeNotice.Create(type, ReadyTime, () =>
        {
            this._C2SProxy.RequestFinishMatch(HostID.HostID_Server, _rmiReliable, _uid);
            if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIModeResultPvp.GetDefaultName()) == false )
                UIModeResultPvp.Create( (int)_ResultType + 1, this.playType );
            return;
        });
    }

    /// <summary>
    /// Losing end for a connection that broke mid-match. After the same delay it records Disconnect
    /// and Lose, then shows the loss notice and the result screen (value 2); it does not send
    /// RequestFinishMatch.
    /// </summary>
    private IEnumerator WaitAbnormalLoseEnd()
    {
        yield return new WaitForSeconds(EndWaitTime);

        _EndType = EndType.Disconnect;
        _ResultType = ResultType.Lose;

        UIModeNotice.NoticeType type = UIModeNotice.NoticeType.Lose;
        UIModeNotice.Create(type, ReadyTime, () =>
        {
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIModeResultPvp.GetDefaultName()) == false)
                UIModeResultPvp.Create( (int)_ResultType + 1, this.playType );
            return;
        });
    }

    /// <summary>
    /// Copies current and maximum HP and MP into the HUD for one side. Does nothing after the end,
    /// without a HUD, while the HUD object is inactive, or when the needed actor is missing.
    /// </summary>
    private void RefreshHUD(PlayerType playerType)
    {
        if ( isPlayEnded == true )
            return;

        if ( null == _uiHUD )
            return;

        if ( _uiHUD.gameObject.activeInHierarchy == true )
        {
            switch (playerType)
            {
                case PlayerType.Hero:
                    if ( null == _heroRoot )
                        return;
                    _uiHUD.RefreshHeroHP( _heroRoot._CurrentHp, _heroRoot._MaxHp );
                    _uiHUD.RefreshHeroMP( _heroRoot._CurrentMp, _heroRoot._MaxMp );
                    break;

                case PlayerType.Remote:
                    if ( null == RemoteP2PPuppet )
                        return;
                    if ( null == RemoteP2PPuppet._ActorRoot )
                        return;
                    _uiHUD.RefreshRemoteHP( RemoteP2PPuppet._ActorRoot._CurrentHp, RemoteP2PPuppet._ActorRoot._MaxHp );
                    _uiHUD.RefreshRemoteMP( RemoteP2PPuppet._ActorRoot._CurrentMp, RemoteP2PPuppet._ActorRoot._MaxMp );
                    break;
            }
            
        }
    }

    /// <summary>
    /// Losing the server is recorded as LeaveServer and the wait room closed before AbnormalLose,
    /// which repeats both steps and then decides how to end.
    /// </summary>
    protected override void OnLeaveServer()
    {
        _ExceptionNetworkType = ExceptionNetworkType.LeaveServer;

        UIModePvpWaitRoom wait = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIModePvpWaitRoom>(UIModePvpWaitRoom.GetDefaultName());
        if (wait != null)
            wait.Close();

        AbnormalLose();
    }
    /// <summary>
    /// Refuses to send when no PvP mode info exists. Otherwise it sends this client's whole
    /// PVPUserInfo rather than the base user info, so _heroPVPUserInfo must already be built; the
    /// response flag is passed through to the peer.
    /// </summary>
    protected override void SendSystemInfo(HostID target, P2PUserInfo info, bool response)
    {
        if ( SingletonGameObjectBase<ModeInfoManager>.Instance._ModeInfoDic.ContainsKey(ModeInfoManager.ModeType.Pvp) == false)
        {
            Debug.LogError("not contains Key : ModeType.Pvp");
            return;
        }

        _C2CProxy.SystemInfo(target, _rmiReliable, _heroPVPUserInfo, response);
    }

    /// <summary>
    /// Sent to the group only after the peer's info has arrived; the peer's
    /// ReceivedHeroCompletePuppet then sets _CompletePuppet.
    /// </summary>
    public void SendHeroCompletePuppet()
    {
        if ( null != RemotePvpUserInfo )
        {
            _C2CProxy.HeroCompletePuppet( _p2pGroupID, _rmiReliable );
        }
    }

    private bool ReceivedHeroCompletePuppet(HostID remote, RmiContext rmiContext)
    {
        // Like most receive handlers here, a call coming from this client's own host ID is
        // rejected with false.
        if ( remote == _netClient.LocalHostID )
            return false;

        _CompletePuppet = true;

        return true;
    }
    
    /// <summary>
    /// Reads the ball spawn interval bounds, draws the first delay, and collects every transform
    /// named specialSpawnPosition under BallSpawnPosition. Without that object the list stays empty
    /// and UpdateSpawnSpecialBall never spawns.
    /// </summary>
    public void SetStageObjectSetup()
    {
        _ballSpawnTimeMin = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303001, "value");
        _ballSpawnTimeMax = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303002, "value");

        SetSpawnTime();

        GameObject spawnPosition = GameObject.Find("BallSpawnPosition");
        if (null != spawnPosition)
            GameUtil.FindTransformsByName(spawnPosition.transform, "specialSpawnPosition", _specialSpawnTrans);
    }

    public void SetSpawnTime()
    {
        // UnityEngine.Random.Range with floats includes both bounds; with bounds of 10 and 20, the
        // delay is any value from 10 to 20 seconds.
        this._spawnTime = UnityEngine.Random.Range(_ballSpawnTimeMin, _ballSpawnTimeMax);
    }

    public void SendHeroReadySkills()
    {
        // Gathers the codes of all non-null hero skills and sends them to the group only once the
        // peer's info is known. _sendReadySkill is set only when the send happened, so a later
        // call can still send.
        List<int> skillCodes = new List<int>();

        var skillDicIt = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MySkills.Values.GetEnumerator();
        while (skillDicIt.MoveNext())
        {
            Skill skill = skillDicIt.Current;
            if ( null != skill )
                skillCodes.Add(skill._MyCode);
        }

        if ( null != RemotePvpUserInfo )
        {
            _C2CProxy.HeroReadySkills( _p2pGroupID, _rmiReliable, skillCodes );
            _sendReadySkill = true;
        }
    }

    public bool ReceivedHeroReadySkills(HostID remote, RmiContext rmiContext, List<int> skillCodes)
    {
        // Handles the peer's skill list. If this client hasn't sent its own yet, it replies first,
        // so either side can start the exchange and each sends once. Each remote skill is built
        // once just to prepare its assets. After the shared combat assets load, any skill the
        // puppet lacks is built again, its oust buff values are set to 0, and it is added. Finally
        // the peer is told this side is ready.
        if (remote == _netClient.LocalHostID)
            return false;

        if(false == _sendReadySkill)
            SendHeroReadySkills();

        for (int i = 0; i < skillCodes.Count; i++)
        {
            int code = skillCodes[i];

            Skill skill = P2PPuppetSkillMaker.MakeSkillByScript(code);
            skill.Init( RemoteP2PPuppet._ActorRoot.gameObject, code );
            skill.PrepareAssets();
        }

        SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadSharingCombatAssets(() =>
        {
            for (int i = 0; i < skillCodes.Count; i++)
            {
                if (!RemoteP2PPuppet._ActorRoot.IsExistSkill(skillCodes[i]))
                {
                    int code = skillCodes[i];

                    Skill skill = P2PPuppetSkillMaker.MakeSkillByScript(code);
                    skill.Init(RemoteP2PPuppet._ActorRoot.gameObject, code);

                    for (int j = 0; j < skill._BuffEvents.Count; ++j)
                        skill._BuffEvents[j]._BuffValue = Buff.IsOustBuff( skill._BuffEvents[j]._BuffCode ) ? 0.0f : skill._BuffEvents[j]._BuffValue;

                    RemoteP2PPuppet._ActorRoot._MySkills.Add(skillCodes[i], skill);
                }
            }

            // Skill 셋팅 완료
            this._CompleteReadyPuppetSkills = true;
            this._C2CProxy.HeroCompleteReadySkills(this._p2pGroupID, this._rmiReliable);
            return;
        });

        return true;
    }

    private bool ReceivedHeroCompleteReadySkills(HostID remote, RmiContext rmiContext)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        _CompleteRemoteReadySkills = true;
        return true;
    }

    /// <summary>
    /// Tells the scene manager whether to show the PvP UI (only for Random, which includes
    /// SyncPvP), informs the peer and marks the hero loaded. CheckLoadingComplete turns true once
    /// the peer's matching message has arrived as well.
    /// </summary>
    public void LoadingComplete()
    {
        SingletonGameObjectBase<SceneManager>.Instance.AddSceneThrowData(SceneManager.SceneThrowData.ShowModePvpUI, playType == PlayType.Random);
        _C2CProxy.SystemLoadingComplete(_p2pGroupID, _rmiReliable);
        _CompleteLoadingHero = true;
    }

    public bool CheckLoadingComplete()
    {
        if ( false == _CompleteLoadingRemote ||
             false == _CompleteLoadingHero )
            return false;

        return true;
    }

    private bool ReceivedLoadingComplete(HostID remote, RmiContext rmi)
    {
        if ( remote == _netClient.LocalHostID )
            return false;

        // The peer's loading message is only recorded once the remote puppet exists; earlier ones
        // return false and are lost.
        if ( null == RemoteP2PPuppet )
            return false;

        _CompleteLoadingRemote = true;
        return true;
    }

    private void SendMyInfo2Other()
    {
        // Runs once both register flags are set. Builds this player's PVPUserInfo from the base
        // class's own info, the stored reward info and the current offense and defense totals. It
        // then opens the info transfer toward the server. The net master alone fixes the map at
        // index 0 and sends it, so both sides use the same map.
        CreateInfoTransfer();

        _heroPVPUserInfo = new PVPUserInfo();
        _heroPVPUserInfo._userInfo = _MyInfo;
        _heroPVPUserInfo._rewardInfo = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeRewardInfo(ModeInfoManager.ModeType.Pvp) as PvpRewardInfo;
        _heroPVPUserInfo._playingInfo = new PlayingInfo();
        _heroPVPUserInfo._offense = GameUtil.GetOffense();
        _heroPVPUserInfo._defense = GameUtil.GetDefense();

        OpenInfoTransfer((int)HostID.HostID_Server);
        if (true == _NetMaster)
        {
            _mapIdx = 0;
            _C2CProxy.MapInfo(_p2pGroupID, _rmiReliable, 0);
        }
    }
    
    private bool ReceiveRegisterInfoComplete(HostID remote, RmiContext rmi, HostID p2pGroupID, int uid, string serverVersion, int errType)
    {
        // Handles the server's registration reply: stores the group ID and uid used by every later
        // call, records whether the server reported a nonzero error type for the device address,
        // and tells the peer. Whichever of this reply and the peer's confirmation arrives second
        // calls SendMyInfo2Other, so it runs after both, whatever their order.
        if (remote == _netClient.LocalHostID)
            return false;

        _p2pGroupID = p2pGroupID;
        _uid        = uid;
        NetworkManager.instance._is_mac_address_err = (errType == 0) ? (false) : (true);

        _CompleteHeroRegisterInfo = true;
        _C2CProxy.HeroCompleteRegisterInfo(_p2pGroupID, _rmiReliable);

        if ( true == _CompleteRemoteRegisterInfo )
            SendMyInfo2Other();

        return true;
    }

    private bool ReceiveRemoteRegisterInfo(HostID remote, RmiContext rmi)
    {
        // Peer's half of the registration handshake; pairs with ReceiveRegisterInfoComplete as
        // described there.
        if ( remote == _netClient.LocalHostID)
            return false;

        _CompleteRemoteRegisterInfo = true;

        if ( true == _CompleteHeroRegisterInfo )
            SendMyInfo2Other();

        return true;
    }

    public void SendSystemStart()
    {
        // Only the net master sends, and only once the remote puppet exists. Convert.ToInt64 turns
        // ReadyTime into 3, so the start time is the server clock plus 3000 ms. The loopback
        // option delivers the call to the master too, so both clients begin from
        // ReceivedSystemStart with the same timestamp.
        if ( null == RemoteP2PPuppet )
            return;

        if (true == _NetMaster)
        {
            long startTime = _ServerTimeMs + Convert.ToInt64(ReadyTime) * 1000;
            _C2CProxy.SystemStart( _p2pGroupID, _rmiReliableLoopback, startTime );
        }
    }

    public void AbnormalLose()
    {
        // Marks LeaveServer and closes any wait room. Outside the PvP field the instance is simply
        // released. Inside it, before SystemStart it only disconnects; after SystemStart it ends
        // play and schedules the delayed loss display.
        _ExceptionNetworkType = ExceptionNetworkType.LeaveServer;

        UIModePvpWaitRoom wait = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIModePvpWaitRoom>(UIModePvpWaitRoom.GetDefaultName());
        if (wait != null)
            wait.Close();

        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.PvpField)
            SingletonGameObjectBase<PVPNetManager>.ReleaseInstance();
        else
        {
            if (_isPVPSystemStarted == false)
            {
                Disconnect();
                return;
            }

            isPlayEnded = true;
            _ballSpawnUpdate = false;
            _EndType = EndType.Disconnect;
            StartCoroutine(WaitAbnormalLoseEnd());
        }
    }

    private bool ReceivedSystemStart(HostID remote, RmiContext rmi, long serverTimeMs)
    {
        // Not filtered by host ID because the master receives its own loopback. A pending
        // judgement or network problem takes over through AbnormalEnd. Otherwise the ReadyFight
        // notice counts down for ReadyTime, then input is enabled. If the HUD exists, the round
        // and timer start from serverTimeMs, _isPVPStarted and ball spawning switch on, and a
        // hidden combo UI is created. Traps and the pet cooldown start even without the HUD.
        _isPVPSystemStarted = true;

        if (AbnormalEnd() == true)
            return true;

        UIModeNotice.Create(UIModeNotice.NoticeType.ReadyFight, ReadyTime, 
            () =>
            {
                // 여기서 입력 활성화
                SingletonGameObjectBase<InputController>.Instance.SetAllowedInput( AllowInputType.All );

                if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIModePVPHUD.GetDefaultName()))
                {
                    UIModePVPHUD hud = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModePVPHUD.GetDefaultName()) as UIModePVPHUD;
                    hud.AddRound();
                    hud.PlayTimer( serverTimeMs, TimeOver );
                    _isPVPStarted = true;

                    _ballSpawnUpdate = true;

                    UICtnCombo combo = UICtnCombo.Create();
                    if (null != combo)
                        combo.IsVisible = false;

                    EnumHelper.PresetFastToString<Constants.ActorCommonAniName>();
                    GameUtil.ContAngle(Vector3.zero, Vector3.zero);
                }
                ActiveTrap(true);
                SingletonGameObjectBase<PetManager>.Instance.StartCoolTime( 1f );
            });

        return true;
    }

    public void ForceSystemEnd()
    {
        // Treats the system as started so that a pending judgement runs now instead of waiting for
        // SystemStart, then applies AbnormalEnd.
        _isPVPSystemStarted = true;
        AbnormalEnd();
        return;
    }

    private void TimeOver()
    {
        // Timer callback from the HUD; ends with Timeover so that the master requests a timeout
        // judgement.
        if (isPlayEnded == true)
            return;

        End(EndType.Timeover);
    }

    protected override void SetNetworkCallback()
    {
        // Binds each server and peer call to its handler in this class, including the overridden
        // Recv methods for shared object and player messages.
        _S2CStub.NotifyRegisterInfoComplete = ReceiveRegisterInfoComplete;
        _S2CStub.NotifyJudgement            = RecvJudgement;

        _C2CStub.SystemInfo                 = RecvSystemInfo;
        _C2CStub.MapInfo                    = RecvMapInfo;

        _C2CStub.HeroCompleteRegisterInfo   = ReceiveRemoteRegisterInfo;
        _C2CStub.HeroCompletePuppet         = ReceivedHeroCompletePuppet;
        _C2CStub.HeroReadySkills            = ReceivedHeroReadySkills;
        _C2CStub.HeroCompleteReadySkills    = ReceivedHeroCompleteReadySkills;
        _C2CStub.SystemLoadingComplete      = ReceivedLoadingComplete;
        _C2CStub.SystemStart                = ReceivedSystemStart;
        _C2CStub.SystemQuit                 = ReceivedSystemQuit;
        _C2CStub.SpawnBuff                  = ReceivedSpawnBuff;
        _C2CStub.HeroEatBuff                = ReceivedHeroEatBuff;
        _C2CStub.DeleteBuff                 = ReceivedDeleteBuff;

        _C2CStub.RemoteSetBuff              = ReceivedRemoteSetBuff;
        
        _C2CStub.ObjectState                = RecvObjectState;
        _C2CStub.ObjectAddHp                = RecvObjectAddHp;
        _C2CStub.ObjectPosition             = RecvObjectPosition;
        _C2CStub.ObjectDirection            = RecvObjectDirection;
        _C2CStub.ObjectTakeDamage           = RecvObjectTakeDamage;

        _C2CStub.PlayerAttack               = RecvPuppetAttack;
        _C2CStub.PlayerSkill                = RecvPuppetSkill;
        _C2CStub.PlayerLinkedSkill          = RecvPuppetLinkedSkill;
        _C2CStub.PlayerAddMp                = RecvPuppetAddMp;
        _C2CStub.PlayerLevelUp              = RecvPuppetLevelUp;
        _C2CStub.PlayerBless                = RecvPuppetBless;
        _C2CStub.PlayerSmoothMove           = RecvPuppetSmoothMove;
        _C2CStub.PlayerRunDash              = RecvPuppetRunDash;
        _C2CStub.PlayerFever                = RecvPuppetFever;
        _C2CStub.PlayerFury                 = RecvPuppetFury;
        _C2CStub.PlayerInvokePassive        = RecvPuppetInvokePassive;
        _C2CStub.PlayerSpawnPet             = RecvPuppetSpawnPet;

        _C2CStub.ProjectileCreate           = RecvProjectileCreate;
        _C2CStub.ProjectileTarget           = RecvProjectileSetTarget;
        return;
    }

    private bool RecvJudgement(HostID remote, RmiContext rmi, int endType, int winnerCharSeq)
    {
        // Handles the server's verdict. Codes -1 and 0 mean a normal end and 1 a timeout. Code 2
        // is a disconnect: if the winner is the hero, the opponent dropped. The work is wrapped in
        // an action: before SystemStart it is stored for AbnormalEnd to run later; otherwise it
        // runs now and starts WaitEnd.
        Action action = () =>
        {
            isPlayEnded = true;
            _ballSpawnUpdate = false;
            switch (endType)
            {
                case -1: _EndType = EndType.None; break;
                case 0: _EndType = EndType.None; break;
                case 1: _EndType = EndType.Timeover; break;
                case 2:
                    if (winnerCharSeq == _heroPVPUserInfo._userInfo._CharInfo._Sequence)
                        _EndType = EndType.RemoteDisconnect;
                    else
                        _EndType = EndType.Disconnect;
                    break;
            }

            StartCoroutine(WaitEnd(winnerCharSeq));
        };

        if (_isPVPSystemStarted == false)
            this._onAbnormalJudgement = action;
        else
            action();
        return true;
    }

    public void SendSystemQuit( System.Action afterAction )
    {
        // Without a server link the callback runs at once. Otherwise it is stored and SystemQuit
        // is sent with loopback. The local copy sets _reserveSelfDestroy, so Update runs the
        // callback and releases the instance, while the peer restarts matching from its wait room.
        if ( false == _netClient.HasServerConnection() )
        {
            afterAction();
            return;
        }
        _quitAfterAction = afterAction;

        this._C2CProxy.SystemQuit(this._p2pGroupID, this._rmiReliableLoopback);
    }
    
    private bool ReceivedSystemQuit(HostID remote, RmiContext rmiContext)
    {
        if (remote == _netClient.LocalHostID)
            _reserveSelfDestroy = true;
        else
        {
            if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIModePvpWaitRoom.GetDefaultName()) == true )
            {
                UIModePvpWaitRoom wait = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModePvpWaitRoom.GetDefaultName()) as UIModePvpWaitRoom;
                wait.RetryMatch();
            }
        }
        return true;
    }

    public void SetActors(Action completeAction, bool isValidServerConnection)
    {
        // The scene must contain HeroSpawnPos with children pos1 and pos2. The hero is created at
        // its spot facing the opponent's. After creation, the remote is set up when the server
        // connection is valid; otherwise completeAction runs right away.
        GameObject spawnPos= GameObject.Find("HeroSpawnPos");
        Transform pos01 = GameUtil.FindChildByPath(spawnPos.transform, "pos1");
        Transform pos02 = GameUtil.FindChildByPath(spawnPos.transform, "pos2");
        _SpawnPositions[0] = pos01.localPosition;
        _SpawnPositions[1] = pos02.localPosition;

        Vector3 dir = (RemoteSpawnPosition - HeroSpawnPosition).normalized;
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(HeroSpawnPosition, Quaternion.LookRotation(dir), () =>
        {
            SetHeroRoot(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);

            // Giving the hero the hero sequence as its unique code lets damage events be matched
            // against character sequences in RecvObjectTakeDamage.
            SingletonGameObjectBase<ObjectManager>.Instance.ChangeUniqueCode(_heroRoot._UniqueCode, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

            // No obstacle avoidance and a trigger collider keep the two players from pushing each
            // other; the Player tag and UDP sending are enabled for the hero.
            _heroRoot._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            _heroRoot.GetComponent<CapsuleCollider>().isTrigger = true;
            _heroRoot.gameObject.tag = "Player";

            _heroRoot.SetUdpSend(true);
            _heroRoot.SetDefaultBeatenEffect("normal_pvp");

            if (true == isValidServerConnection)
                SetRemote(completeAction);
            else
                completeAction();
            return;
        });
    }

    private void SetRemote(Action completeAction)
    {
        // With a network exception already recorded, the puppet is skipped and setup completes.
        // Otherwise, only when no puppet exists, one is created at the remote spot facing the
        // hero.
        if (_ExceptionNetworkType != ExceptionNetworkType.None) // 뭔가 알 수 없는 이유로 down됨
        {
            if (null != completeAction)
                completeAction();
        }
        else if (RemoteP2PPuppet == null)
        {
            Vector3 dir = (HeroSpawnPosition - RemoteSpawnPosition).normalized;
            CreateP2PPuppet(_remotePVPUserInfo._userInfo._CharInfo._Sequence, RemoteSpawnPosition, dir, (puppet) =>
            {
                // UDP sending stays off while the puppet is configured and is switched on at the
                // end.
                puppet._ActorRoot.SetUdpSend(false);

                SingletonGameObjectBase<ObjectManager>.Instance.ChangeUniqueCode(puppet._ActorRoot._UniqueCode, _remotePVPUserInfo._userInfo._CharInfo._Sequence);

                SetActorBuff(puppet._ActorRoot);

                // Both actors get the same percentage max-HP buff from the table and are then
                // refilled to their new maximum, so the match starts at full, equal scaling.
                float value = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303005, "value");
                _heroRoot.AddStatusBuffValue(ObjectStatusType.Buff_Per_MaxHP, value);
                puppet._ActorRoot.AddStatusBuffValue(ObjectStatusType.Buff_Per_MaxHP, value);

                _heroRoot.SetHp((int)_heroRoot._MaxHp);
                puppet._ActorRoot.SetHp((int)puppet._ActorRoot._MaxHp);

                // The HUD is built from the remote's name, levels, VIP level, class code and Gs
                // value, then refreshed for both sides before completing.
                _uiHUD = UIModePVPHUD.Create(puppet._Info._Name, puppet._Info._Levels, _remotePVPUserInfo._userInfo._VipLevel, puppet._Info._CharacterClassCode, puppet._Info._Gs._Value);
                RefreshHUD(PlayerType.Hero);
                RefreshHUD(PlayerType.Remote);

                puppet.StateHandle.PlayIdle();
                puppet._ActorRoot.SetUdpSend(true);
                puppet._ActorRoot.SetDefaultBeatenEffect("normal_pvp");

                if (null != completeAction)
                    completeAction();
                return;
            });
        }
    }

    private void SetActorBuff(Player target)
    {
        // For every default attack, skill buff event and run-attack buff on the actor, values
        // whose buff code IsOustBuff reports are set to 0; all other values stay as they were.
        for (int i = 0; i < target._DefaultAttacks.Count; ++i)
        {
            for (int j = 0; j < target._DefaultAttacks[i].Count; ++j)
            {
                target._DefaultAttacks[i][j]._BuffValue = Buff.IsOustBuff(target._DefaultAttacks[i][j]._BuffCode) ? 0.0f : target._DefaultAttacks[i][j]._BuffValue;
            }
        }

        var skillDicIt = target._MySkills.GetEnumerator();
        while (skillDicIt.MoveNext())
        {
            for (int i = 0; i < skillDicIt.Current.Value._BuffEvents.Count; ++i)
                skillDicIt.Current.Value._BuffEvents[i]._BuffValue = Buff.IsOustBuff(skillDicIt.Current.Value._BuffEvents[i]._BuffCode) ? 0.0f : skillDicIt.Current.Value._BuffEvents[i]._BuffValue;
        }

        for (int i = 0; i < target._RunAttackBuffs.Count; ++i)
        {
            target._RunAttackBuffs[i]._BuffValue = Buff.IsOustBuff(target._RunAttackBuffs[i]._BuffCode) ? 0.0f : target._RunAttackBuffs[i]._BuffValue;
        }
    }

    private void Update()
    {
        base.Update();

        // Runs only while the asset system isn't locked. The net master drives ball spawning and
        // cleanup, and both clients refresh the HUD and ping each frame once the HUD, hero and
        // puppet exist.
        if (false == SingletonGameObjectBase<OBTARIX.Assets>.Instance.IsLocked())
        {
            if ( _NetMaster )
            {
                if ( _ballSpawnUpdate )
                    UpdateSpawnSpecialBall();

                HandleBallObjects();
            }

            if ( null != _uiHUD && null != _heroRoot && null != RemoteP2PPuppet )
            {
                RefreshHUD(PlayerType.Hero);
                RefreshHUD(PlayerType.Remote);
                _uiHUD.RefreshHeroNetwork( this._ServerPingMs );
                _uiHUD.RefreshRemoteNetwork( this._ServerPingMs );
            }
        }

        // Checked even while assets are locked. The callback is cleared before it is called, so it
        // runs once, and the instance is then released.
        if ( _reserveSelfDestroy )
        {
            var tmpAction = _quitAfterAction;
            _quitAfterAction = null;
            if ( null != tmpAction )
                tmpAction();
            SingletonGameObjectBase<PVPNetManager>.ReleaseInstance();
            return;
        }
    }

    private void LateUpdate()
    {
        // Advances the match timer from the server clock once play has begun.
        if ( null != _uiHUD && _isPVPStarted )
            _uiHUD.UpdateTimer( this._ServerTimeMs );
    }

    public void HandleBallObjects()
    {
        // Walks backwards so that removals don't shift entries not yet visited. Destroyed (null)
        // and used balls are dropped, and for used balls still present the peer gets DeleteBuff so
        // it removes its copy.
        for (int i = _balls.Count - 1; i >= 0; --i)
        {
            if (_balls[i] == null || _balls[i]._IsUsed == true)
            {
                if ( null != _balls[i] && null != this.RemoteP2PPuppet )
                    this._C2CProxy.DeleteBuff( this._p2pGroupID, _rmiReliable, _balls[i]._ObjectCode, _balls[i]._BuffCode );
                _balls.Remove(_balls[i]);
            }
        }
    }

    public void UpdateSpawnSpecialBall()
    {
        // Net master only. Counts the delay down by frame time. At zero or below, it draws a new
        // delay, reshuffles the spawn positions and spawns a single ball at the first position
        // that has none. If every position is taken, nothing spawns until the next delay.
        if ( null == _specialSpawnTrans )
            return;

        if (0 == _specialSpawnTrans.Count)
            return;

        if (_spawnTime > 0.0f)
            _spawnTime -= Time.deltaTime;

        if (_spawnTime <= 0.0f)
        {
            // select next time
            SetSpawnTime();

            // shuffle positions
            List<Transform> tmpTransList = new List<Transform>();
            // Draws positions at random from a copy until the copy is empty. With 3 positions,
            // Range(0, 3) picks index 0, 1 or 2 first, then Range(0, 2) picks from the remaining
            // two.
            for (int i = 0; i< _specialSpawnTrans.Count; ++i)
                tmpTransList.Add(_specialSpawnTrans[i]);

            _specialSpawnTrans.Clear();

            while (true)
            {
                if (tmpTransList.Count == 0)
                    break;

                int randomIdx = UnityEngine.Random.Range(0, tmpTransList.Count);
                _specialSpawnTrans.Add(tmpTransList[randomIdx]);
                tmpTransList.RemoveAt(randomIdx);
            }

            for (int i = 0; i < _specialSpawnTrans.Count; ++i)
            {
                bool isUse = true;
                for (int j = 0; j < _balls.Count; ++j)
                {
                    // Exact position equality works here because balls are spawned at the
                    // transform's own position.
                    if (_balls[j].transform.position == _specialSpawnTrans[i].position)
                    {
                        isUse = false;
                        break;
                    }
                }

                if (isUse == true)
                {
                    UINotice notice = UINotice.Create(false);
                    notice.ShowNotice(UINotice.NoticeMent.ArenaBuff, null);

                    SpecialObject ball = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, SpecialBallCode, _specialSpawnTrans[i].position, Quaternion.identity) as SpecialObject;
                    if (null != ball)
                    {
                        // Once spawned, the ball's object code, buff code and position go to the
                        // peer, which spawns a matching copy in ReceivedSpawnBuff.
                        ball.AttachSpawnAction(( SpecialObject obj ) =>
                        {
                            if ( null != this.RemoteP2PPuppet )
                            {
                                _C2CProxy.SpawnBuff(_p2pGroupID, _rmiReliable, SpecialBallCode, obj._BuffCode, _specialSpawnTrans[i].position);
                            }
                        });

                        // Pickup on the master: counts it for the hero, tells the peer, shows a
                        // buff or debuff notice and HUD icon, and drops the ball from the list.
                        ball.AttachApplyAction(( SpecialObject obj, int playerCode ) => 
                        {
                            HeroPvpUserInfo._playingInfo._useBuffCount++;

                            if ( null != this.RemoteP2PPuppet )
                            {
                                this._C2CProxy.HeroEatBuff( this._p2pGroupID, _rmiReliable, obj._ObjectCode, obj._BuffCode );
                            }

                            List<BuffEvent> events = GameUtil.CloneBuffList(obj._BuffEvents);
                            // A ball counts as a debuff if any one of its buff events is not
                            // beneficial.
                            bool isDebuff = false;
                            for (int j = 0; j < events.Count; ++j)
                            {
                                if (false == Buff.IsBeneficialBuff(events[j]._BuffCode))
                                {
                                    isDebuff = true;
                                    break;
                                }
                            }

                            RefreshHUD(PlayerType.Hero);

                            UIModeNotice.NoticeType noticeType = isDebuff ? UIModeNotice.NoticeType.PVP_DEBUFF : UIModeNotice.NoticeType.PVP_BUFF;
                            UIModeNotice.Create( noticeType, 1f, (Action) null, obj._BuffCode );

                            if ( null != this._uiHUD )
                                this._uiHUD.AddHeroBuff( obj._BuffCode );
                            
                            this._balls.Remove( obj );
                        });

                        _balls.Add(ball);
                    }


                    // Only one ball is placed per expired delay.
                    break;
                }
            }
        }
    }

    // 볼 존재
    private bool ReceivedSpawnBuff(HostID remote, RmiContext rmiContext, int objCode, int buffCode, Vector3 position)
    {
        // Handles a spawn on the non-master side: ignored after play ends; otherwise the same
        // object is spawned with the given buff and tracked. Its pickup action tells the master
        // the hero took it, shows the notice, destroys the object and adds the HUD icon.
        if ( remote == _netClient.LocalHostID )
            return false;

        if ( IsPlayEnded )
            return true;

        UINotice notice = UINotice.Create(false);
        notice.ShowNotice(UINotice.NoticeMent.ArenaBuff, null);

        SpecialObject ball = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, objCode, position, Quaternion.identity) as SpecialObject;
        if ( null == ball )
            return true;

        this._balls.Add( ball );
        ball.SetBallBuffs( buffCode );
        ball.AttachApplyAction(( SpecialObject obj, int playerCode ) => 
        {
            if ( null != this.RemoteP2PPuppet )
            {
                _C2CProxy.HeroEatBuff( _p2pGroupID, _rmiReliable, obj._ObjectCode, obj._BuffCode );
            }

            List<BuffEvent> events = GameUtil.CloneBuffList(obj._BuffEvents);
            bool isDebuff = false;
            for (int j = 0; j < events.Count; ++j)
            {
                if (false == Buff.IsBeneficialBuff(events[j]._BuffCode))
                {
                    isDebuff = true;
                    break;
                }
            }

            UIModeNotice.NoticeType noticeType = isDebuff ? UIModeNotice.NoticeType.PVP_DEBUFF : UIModeNotice.NoticeType.PVP_BUFF;
            UIModeNotice.Create( noticeType, 1f, (Action) null, obj._BuffCode );

            RefreshHUD(PlayerType.Hero);

            obj.ChangeState( Constants.ObjectState.StageObjectDestroy );

            if ( null != this._uiHUD )
                this._uiHUD.AddHeroBuff( obj._BuffCode );

            this._balls.Remove( obj );
        });

        return true;
    }

    // 볼이 사라짐
    private bool ReceivedHeroEatBuff(HostID remote, RmiContext rmiContext, int objCode, int buffCode)
    {
        // The peer's hero picked up a ball. The entry matching by object and buff code has each
        // buff event cloned and delivered to the remote puppet through OnMessage. A two-second
        // enemy buff or debuff notice follows, then the HUD update, and the ball is destroyed and
        // removed. The remote's pickup count rises whether or not a match was found.
        if (remote == _netClient.LocalHostID)
            return false;

        if (isPlayEnded)
            return true;

        for (int i = 0; i < _balls.Count; i++)
        {
            if (_balls[i]._ObjectCode == objCode && _balls[i]._BuffCode == buffCode)
            {
                bool isDebuff = false;
                List<BuffEvent> events = GameUtil.CloneBuffList(_balls[i]._BuffEvents);
                for (int j = 0; j < events.Count; j++)
                {
                    if (false == Buff.IsBeneficialBuff(events[j]._BuffCode))
                        isDebuff = true;

                    this.RemoteP2PPuppet._ActorRoot.OnMessage( _balls[i], events[j].Clone() );
                }

                UIModeNotice.NoticeType noticeType = isDebuff ? UIModeNotice.NoticeType.PVP_E_DEBUFF : UIModeNotice.NoticeType.PVP_E_BUFF;
                UIModeNotice.Create(noticeType, 2f, (Action) null, _balls[i]._BuffCode);

                RefreshHUD(PlayerType.Remote);

                if ( null != this._uiHUD)
                    this._uiHUD.AddRemoteBuff( _balls[i]._BuffCode );

                _balls[i].ChangeState( Constants.ObjectState.StageObjectDestroy );
                _balls.Remove(_balls[i]);
                break;
            }
        }

        this.RemotePvpUserInfo._playingInfo._useBuffCount++;
        return true;
    }

    // 볼 존재 소멸
    private bool ReceivedDeleteBuff(HostID remote, RmiContext rmiContext, int objCode, int buffCode)
    {
        // Drops the first ball that matches both codes, destroying it only if the object manager
        // still knows its unique code.
        if (remote == _netClient.LocalHostID)
            return false;

        for (int i = 0; i < _balls.Count; i++)
        {
            if (_balls[i]._ObjectCode == objCode && _balls[i]._BuffCode == buffCode)
            {
                if ( null != SingletonGameObjectBase<ObjectManager>.Instance.FindObject(_balls[i]._UniqueCode) )
                    _balls[i].ChangeState(Constants.ObjectState.StageObjectDestroy);
                _balls.Remove(_balls[i]);
                break;
            }
        }

        return true;
    }

    protected override bool RecvObjectState(HostID remote, RmiContext rmi, int uniqCode, int stateKey, Vector3 pos, Vector3 dir)
    {
        // Non-death states are dropped until the puppet is ready and while it is under magnet or
        // stun locally; a death always gets through. Magnet states aimed at a puppet are ignored.
        // After the base applies the state, a puppet death runs OnRemoteDie.
        if (remote == _netClient.LocalHostID)
            return false;

        if (stateKey != (int)Constants.ObjectState.ActorDie && ReceivedStateCheck() == false)
            return true;

        var obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(uniqCode);
        if ( null != obj && obj.IsPuppet() && (int)Constants.ObjectState.ActorMagnet == stateKey )
            return true;

        var ret = base.RecvObjectState(remote, rmi, uniqCode, stateKey, pos, dir);
        if ( null != obj && obj.IsPuppet() && stateKey == (int)Constants.ObjectState.ActorDie )
            OnRemoteDie();
        return ret;
    }

    protected override bool RecvObjectAddHp(HostID remote, RmiContext rmi, int uniqCode, int delta)
    {
        // The base applies the HP change; a change on the puppet then refreshes the remote bars.
        if (remote == _netClient.LocalHostID)
            return false;

        bool done = base.RecvObjectAddHp(remote, rmi, uniqCode, delta);

        var obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(uniqCode);
        if (obj != null && obj.IsPuppet())
            OnRemoteAddHP();

        return done;
    }

    protected override bool RecvPuppetAddMp(HostID remote, RmiContext rmi, int charSeq, int delta)
    {
        // The base applies the MP change; a known puppet then refreshes the remote bars.
        if (remote == _netClient.LocalHostID)
            return false;

        bool done = base.RecvPuppetAddMp(remote, rmi, charSeq, delta);
        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet != null)
            OnRemoteAddMP();
        return done;
    }

    protected virtual bool RecvPuppetFury(HostID remote, RmiContext rmi, int charSeq, float furyVal)
    {
        // Only checks that the sending character has a puppet, returning false when it doesn't.
        if (remote == _netClient.LocalHostID)
            return false;

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null)
            return false;

        return true;
    }

    protected bool RecvSystemInfo(HostID remote, RmiContext rmi, PVPUserInfo info, bool response)
    {
        // Overload for the PvP payload. The base overload handles the embedded user info first,
        // and a refusal there stops here. Then the remote info is stored, the wait room gets the
        // remote sequence, and the opponent's details are requested. The callback fills the wait
        // room's remote view and rank score only if the request succeeded, the info is still set
        // and the wait room still exists.
        if (remote == _netClient.LocalHostID)
            return false;

        bool isDone = RecvSystemInfo(remote, rmi, info._userInfo, response);
        if (false == isDone)
            return false;

        _remotePVPUserInfo = info;
        UIModePvpWaitRoom.CallSetRemoteSeq( _remotePVPUserInfo._userInfo._CharInfo._Sequence ); // 여기까지 해야 내 랭크도 보여줌
        ProtocolManager.Instance.modeProtocol.RequestInformPVPUser(_remotePVPUserInfo._userInfo._CharInfo._Sequence, (isSuccess) =>
        {  
            if (false == isSuccess)
                return;
            if ( null == _remotePVPUserInfo )
                return;
            if ( false == SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIModePvpWaitRoom.GetDefaultName()))
                return;

            UIModePvpWaitRoom waitRoom = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModePvpWaitRoom.GetDefaultName()) as UIModePvpWaitRoom;

            UIModePvpWaitRoom.CallSetRemote(_remotePVPUserInfo);
            waitRoom.SetOtherRankScore(_remotePVPUserInfo._userInfo._CharInfo._Sequence, _remotePVPUserInfo._rewardInfo._Score);
            return;
        });
        return true;
    }

    private bool RecvMapInfo(HostID remote, RmiContext rmicontext, int mapidx)
    {
        // Rejects indices outside the five built maps and keeps the previous index.
        if (remote == _netClient.LocalHostID)
            return false;
        if (null == _mapInfos || mapidx < 0 || mapidx >= _mapInfos.Length)
        {
            Debug.LogError("PVPNetManager.RecvMapInfo -> mapidx out of range!!!!(" + mapidx + ")");
            return false;
        }
        _mapIdx = mapidx;
        return true;
    }

    public int GetELOValue(PvpRewardInfo lhs, PvpRewardInfo rhs, ResultType resultType)
    {
        // Passes the result as 0 for a win, 1 for a loss and 2 for a draw.
        return GameUtil.ELOValue(lhs, rhs, (int)resultType);
    }

    private void ObjectStateCallback(ObjectBase obj)
    {
        // Puppet state changes came from the peer and are never sent back. Players go through
        // PlayerState; monsters and all other objects send their state directly.
        if (obj.IsPuppet())
            return;

        if (obj.IsPlayer())
            PlayerState(obj as Player);
        else if (obj.IsMonster())
            SendObjectState(obj);
        else
            SendObjectState(obj);
    }

    private void PlayerState(Player player)
    {
        if (player == null)
            return;

        // Attacks send the attack count and ordinary skills send the skill code. The roll skill
        // also sends 1 for a forward roll and 0 otherwise. Attack-delay states send nothing, and
        // every other state goes out as a plain state update.
        Constants.ObjectState key = player._StateMachine._CurrentKey;
        switch(key){
            case Constants.ObjectState.ActorAttack:
            SendHeroAttack(player);
            break;

            case Constants.ObjectState.ActorSkillAction:
            if ( player._CurUsingSkill._MyCode != player._RollSkillCode )
                SendHeroSkill(player);
            else
            {
                IRollSkill skill = player._CurUsingSkill as IRollSkill;
                if ( null == skill )
                {
                    Debug.LogError("roll is null");
                    return;
                }
                SendHeroSkill( player, skill.IsForwardDirection() ? 1 : 0 );
            }
            break;

            case Constants.ObjectState.ActorAttackDelay:
            break;

            default:
            SendObjectState(player);
            break;
        }
    }

    private void OnPlayerDie()
    {
        // Hero died: refreshes the HUD and reports the lost life to the server. When
        // ChangeHeroHeartAnim returns false, play ends normally. Otherwise the death notice (2 s)
        // and the revive countdown (ReadyTime) run, then the round counter advances and the hero
        // is resurrected.
        if (isPlayEnded == true)
            return;

        if (null == _uiHUD)
            return;

        RefreshHUD(PlayerType.Hero);

        _C2SProxy.RequestDecreaseLife( HostID.HostID_Server, _rmiReliable, _uid );

        if (false == _uiHUD.ChangeHeroHeartAnim())
        {
            End(EndType.None);
        }
        else
        {
            UIModeNotice.Create(UIModeNotice.NoticeType.PlayerDie, 2f, () =>
            {
                UIModeNotice.Create(UIModeNotice.NoticeType.DieCount, ReadyTime, ()=> 
                {
                    UIContainerRoot.PlayUISound(UIConstants.UISound.effect_revive);
                    if (null != _uiHUD)
                        _uiHUD.AddRound();
                    _heroRoot.ChangeState(Constants.ObjectState.ActorResurrection, true);
                });
            });
        }
    }

    private bool IsRemoteReady()
    {
        // True only when the puppet, its actor and its state handle all exist.
        if (null == RemoteP2PPuppet || null == RemoteP2PPuppet._ActorRoot || null == RemoteP2PPuppet.StateHandle)
            return false;

        return true;
    }

    private bool ReceivedStateCheck()
    {
        // False while the puppet isn't ready or its local state is magnet or stun; RecvObjectState
        // and RecvPuppetAttack drop messages then.
        if (false == IsRemoteReady())
            return false;

        if (Constants.ObjectState.ActorMagnet == RemoteP2PPuppet._ActorRoot._StateMachine._CurrentKey || Constants.ObjectState.ActorStun == RemoteP2PPuppet._ActorRoot._StateMachine._CurrentKey)
            return false;

        return true;
    }

    private void OnRemoteDie()
    {
        // Mirrors OnPlayerDie for the opponent, without the server call or the resurrection; the
        // opponent's client runs OnPlayerDie for its own hero and resurrects it there.
        if (isPlayEnded == true)
            return;

        if (null == _uiHUD)
            return;

        if (false == IsRemoteReady())
            return;

        RefreshHUD(PlayerType.Remote);

        if (false == _uiHUD.ChangeRemoteHeartAnim())
        {
            End(EndType.None);
        }
        else
        {
            UIModeNotice.Create(UIModeNotice.NoticeType.RemoteDie, 2f, () => 
            {
                UIModeNotice.Create(UIModeNotice.NoticeType.DieCount, ReadyTime, () => 
                {
                    UIContainerRoot.PlayUISound(UIConstants.UISound.effect_revive);
                    if (null != _uiHUD)
                        _uiHUD.AddRound();
                });
            });
        }
    }

    private void OnHeroAddHP( int delta )
    {
        // The hero's HP deltas are reported to the server as well as shown on the HUD.
        RefreshHUD(PlayerType.Hero);
        _C2SProxy.RequestDecreaseHP(HostID.HostID_Server, _rmiReliable, _uid, delta);
    }

    private void OnRemoteAddHP()
    {
        if (false == IsRemoteReady())
            return;

        RefreshHUD(PlayerType.Remote);
    }

    private void OnHeroAddMP()
    {
        RefreshHUD(PlayerType.Hero);
    }

    private void OnRemoteAddMP()
    {
        if (false == IsRemoteReady())
            return;

        RefreshHUD(PlayerType.Remote);
    }

    private void SendHeroAttack(Player player)
    {
        // Hero actions go to the whole P2P group reliably, keyed by unique code, which SetActors
        // set to the character sequence.
        _C2CProxy.PlayerAttack(_p2pGroupID, _rmiReliable, player._UniqueCode, player._CurAttackCount, player.transform.position, player.transform.forward);
    }

    private void SendHeroSkill(Player player, int etc = 0)
    {
        _C2CProxy.PlayerSkill(_p2pGroupID, _rmiReliable, player._UniqueCode, player._CurUsingSkill._MyCode, player.transform.position, player.transform.forward, etc);
    }

    private void SendObjectState(ObjectBase obj)
    {
        // After sending, a hero death also starts OnPlayerDie, so death handling follows the state
        // broadcast.
        _C2CProxy.ObjectState(_p2pGroupID, _rmiReliable, obj._UniqueCode, (int)obj._StateMachine._CurrentKey, obj.transform.position, obj.transform.forward);

        if (obj.IsHero() && obj._StateMachine._CurrentKey == Constants.ObjectState.ActorDie)
            OnPlayerDie();
    }

    private void SendObjectAddHp(ObjectBase obj, int delta)
    {
        // The hero's own HP deltas also reach the server through OnHeroAddHP.
        _C2CProxy.ObjectAddHp(_p2pGroupID, _rmiReliable, obj._UniqueCode, delta);

        if (obj.IsHero())
            OnHeroAddHP(delta);
    }

    private void SendObjectPosition(ObjectBase obj)
    {
        _C2CProxy.ObjectPosition(_p2pGroupID, _rmiReliable, obj._UniqueCode, obj.transform.position);
    }

    private void SendObjectDirection(ObjectBase obj)
    {
        _C2CProxy.ObjectDirection(_p2pGroupID, _rmiReliable, obj._UniqueCode, obj.transform.forward);
    }

    private void SendObjectTakeDamage(float damage, bool critical, NetDamageEvent netevt)
    {
        _C2CProxy.ObjectTakeDamage(_p2pGroupID, _rmiReliable, damage, critical, netevt);
    }

    private void SendHeroLinkedSkill(Player player, int skillCode)
    {
        _C2CProxy.PlayerLinkedSkill(_p2pGroupID, _rmiReliable, player._UniqueCode, skillCode);
    }

    private void SendHeroAddMp(Player player, int delta)
    {
        _C2CProxy.PlayerAddMp(_p2pGroupID, _rmiReliable, player._UniqueCode, delta);
        OnHeroAddMP();
    }

    public void SendRemoteSetBuff(BuffEvent buff)
    {
        // Skipped without a puppet or when the puppet's HP is 0 or less.
        if ( null == RemoteP2PPuppet )
            return;
        if ( 0.0f >= RemoteP2PPuppet._ActorRoot._CurrentHp )
            return;
        _C2CProxy.RemoteSetBuff(_p2pGroupID, _rmiReliable, buff);
    }

    private bool ReceivedRemoteSetBuff(HostID remote, RmiContext rmiContext, BuffEvent buff)
    {
        // Applies the peer's buff to the hero, with the remote actor as owner. Nothing happens if
        // play ended, no puppet exists or the hero is in its death state.
        if (remote == _netClient.LocalHostID)
            return false;

        if (isPlayEnded || null == RemoteP2PPuppet )
            return true;
        
        if ( Constants.ObjectState.ActorDie != _heroRoot._StateMachine._CurrentKey )
        {
            buff._Owner  = this.RemoteP2PPuppet._ActorRoot;
            buff._Target = this._heroRoot;
            this._heroRoot.TakeBuff( buff );
            this._heroRoot.ShowDebuffUI( buff );
        }

        return true;
    }

    protected override bool RecvPuppetAttack(HostID remote, RmiContext rmi, int charSeq, int atkCount, Vector3 pos, Vector3 dir)
    {
        // Dropped while the puppet isn't ready or is under magnet or stun; otherwise the attack
        // count is set and the attack plays at the sent position and direction.
        if (remote == _netClient.LocalHostID)
            return false;

        if (ReceivedStateCheck() == false)
            return true;

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null)
            return false;
        
        puppet._ActorRoot._CurAttackCount = atkCount;

        P2PPuppetAct act = new P2PPuppetAct(pos, dir, Constants.ObjectState.ActorAttack);
        return puppet.Play(act);
    }

    protected override bool RecvObjectTakeDamage(HostID remote, RmiContext rmi, float damage, bool critical, NetDamageEvent netevt)
    {
        // The target is the puppet when the event's target unique code equals the remote sequence,
        // and the hero otherwise. Before-hit passives may defend and cancel the hit. Otherwise
        // damage is reduced and applied when the event allows, and UI, sound and beaten effects
        // play. An attacker's abnormal passive lands only on a target with no abnormal or
        // damage-over-time state, then after-hit passives run.
        if (remote == _netClient.LocalHostID)
            return false;

        if (isPlayEnded)
            return true;

        Player owner;
        Player target;
        if (netevt._TargetUniqueCode == RemoteP2PPuppet._Info._Sequence)
        {
            netevt._Target = RemoteP2PPuppet._ActorRoot;
            netevt._Owner = _heroRoot;
            target = RemoteP2PPuppet._ActorRoot;
            owner = _heroRoot;
        }
        else
        {
            netevt._Target = _heroRoot;
            netevt._Owner = RemoteP2PPuppet._ActorRoot;
            target = _heroRoot;
            owner = RemoteP2PPuppet._ActorRoot;
        }

        List<AutoInvoke.InvokePassive> invokePassives = target.SelectInvokePassive(AutoInvoke.ProcessType.TakeBuff_Before);
        if (null != invokePassives)
        {
            bool isEvaded = false;
            for (int i = 0; i < invokePassives.Count; ++i)
            {
                if (null != invokePassives[i])
                {
                    target.ActiveInvokePassive(invokePassives[i], target, netevt);
                    if (invokePassives[i]._ResultType == AutoInvoke.ResultType.Defend)
                        isEvaded = true;
                }
            }

            if (true == isEvaded)
                return true;
        }

        damage = target.ReduceDamage(damage);
        if (netevt._ApplyDamage)
            target.AddHp((int)-damage, false);
        target.ShowDebuffUI(netevt);
        if (0 < target._damageSoundPathKey)
            target.PlayDamageSound(target._damageSoundPathKey, 1.0f);

        target.BeatenEffect(netevt, critical);

        if (Constants.AbnormalType.None == target._CurrentAbnormal && Constants.DotDamagelType.None == target._CurrentDotDamage)
        {
            BuffEvent buffEvent = owner.GetAbnormalPassive(critical);
            if (null != buffEvent)
                target.TakeBuff(buffEvent);
        }
        
        invokePassives = target.SelectInvokePassive(AutoInvoke.ProcessType.TakeBuff_After);
        if (null != invokePassives)
        {
            for (int i = 0; i < invokePassives.Count; ++i)
            {
                if (null != invokePassives[i])
                {
                    target.ActiveInvokePassive(invokePassives[i], target, netevt);
                }
            }
        }

        return true;
    }

    private void SendHeroBless(Player player, int code, float value, int id)
    {
        _C2CProxy.PlayerBless(_p2pGroupID, _rmiReliable, player._UniqueCode, code, value, id);
    }

    private void SendHeroSmoothMove(Player player)
    {
        _C2CProxy.PlayerSmoothMove(_p2pGroupID, _rmiReliable, player._UniqueCode, player.transform.position, player.transform.forward);
    }

    private void SendHeroRunDash(Player player)
    {
        _C2CProxy.PlayerRunDash(_p2pGroupID, _rmiReliable, player._UniqueCode);
    }

    private void SendHeroFever(Player player)
    {
        _C2CProxy.PlayerFever(_p2pGroupID, _rmiReliable, player._UniqueCode);
    }

    private void SendHeroFury(Player player, float furyVal)
    {
        _C2CProxy.PlayerFury(_p2pGroupID, _rmiReliable, player._UniqueCode, furyVal);
    }

    public void SendHeroInvokePassive(Player player, P2PAutoInvoke.Key key, int code, List<int> uniqCodes)
    {
        _C2CProxy.PlayerInvokePassive(_p2pGroupID, _rmiReliable, player._UniqueCode, (int)key, code, uniqCodes);
    }

    private void SendHeroSpawnPet(Player player, int petSeq, int uniqCode)
    {
        _C2CProxy.PlayerSpawnPet(_p2pGroupID, _rmiReliable, player._UniqueCode, player.transform.position, petSeq, uniqCode);
    }

    private void SendProjectileCreate(ProjectileController projCtl)
    {
        // Only non-puppet owners' projectiles are announced, and only with a registration index of
        // 0 or more; the first enabled projectile's unique code is sent.
        if (false == projCtl._Owner.IsPuppet())
        {
            int regIdx = projCtl.GetOwnerRegistIndex();
            if (0 > regIdx)
            {
                return;
            }

            _C2CProxy.ProjectileCreate(_p2pGroupID, _rmiReliable, projCtl._Owner._UniqueCode, regIdx, projCtl._EnableProjectiles[0]._UniqueCode);
        }
    }

    private void SendProjectileTarget(Projectile proj)
    {
        // Target changes go out for the hero's projectiles; for other non-puppet shooters, only
        // the net master sends them.
        if ( null == proj._ShootingOwner )
        {
            Debug.LogError("shooting owner is null");
            return;
        }
        if ( proj._ShootingOwner.IsHero() || (false == proj._ShootingOwner.IsPuppet() && _NetMaster) )
            _C2CProxy.ProjectileTarget( _p2pGroupID, _rmiReliable, proj._UniqueCode, proj._Target._UniqueCode );
    }

    protected override void OnDestroy()
    {
        // Destroys the remote puppet and removes it from the dictionary. Resets the field play
        // type to Local, undoing PvpSystemStart, and clears the NetProxy hooks from SetProxy
        // before base cleanup.
        if (RemoteP2PPuppet != null)
        {
            int seq = RemoteP2PPuppet._Info._Sequence;
            RemoteP2PPuppet.DestroyActor();
            _Puppets.Remove(seq);
        }

        SingletonBase<GameInfo>.Instance._FieldPlayType = FieldPlayType.Local;

        NetProxy.ProxyUtility.ProxyAllClear();
        base.OnDestroy();
    }

    public void PrepareAssets()
    {
        // Asks the asset manager to prepare arena, common actor, pet and pet skill assets.
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareArenaAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonActorAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetSkillAssets();
    }

    public void PvpSystemStart()
    {
        // Marks the field as PvP; OnDestroy sets it back to Local.
        SingletonBase<GameInfo>.Instance._FieldPlayType = FieldPlayType.PVP;
    }

    public void PvpSystemFinish()
    {
        // Switches off the current map's traps; End calls this before marking play ended.
        ActiveTrap(false);
    }

    public void SetTrap()
    {
        // Needs a valid map index, since CurMapInfo returns null otherwise.
        CurMapInfo.SetTrap();
    }

    public void ActiveTrap(bool active)
    {
        // Needs a valid map index, since CurMapInfo returns null otherwise; called with true after
        // the ready countdown and with false by PvpSystemFinish.
        CurMapInfo.ActiveTrap(active);
    }
}
