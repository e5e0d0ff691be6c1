/*
 * Keeps one Proud NetClient connection to a channel server and runs a village channel over it. The
 * flow is: connect, register the hero, join a channel P2P group, then broadcast the hero's state
 * to that group. Messages from other members become puppet updates through ChannelActManager.
 * Update must run every frame: it pumps the library with FrameMove, flushes queued invite popups
 * and drives reconnection. The handlers and stubs attached once in Setup must be in place before
 * any connect. Shared state is the current group id and the host-id-to-character cache, and the
 * server's join and change replies reset both.
 */
using UnityEngine;
using HSChannelC2C;
using BraveNor;
using HSChannelS2C;
using Nettention.Proud;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Collections.Concurrent;
using Constants;
using Constants.Networks;

/// <summary>
/// Singleton MonoBehaviour; _Awake wires the network handlers, and Init must be called before
/// Update does any work.
/// </summary>
public class ChannelNetClient : SingletonGameObjectBase<ChannelNetClient> {
    /// <summary>
    /// Reliable send context with loopback off and no encryption, used for server requests and most
    /// group sends.
    /// </summary>
    private RmiContext _rmiReliable = null;
    /// <summary>
    /// Same reliable context with loopback on, used only for channel chat so the sender also
    /// receives its own message through NotifyChannelChat.
    /// </summary>
    private RmiContext _rmiReliableLoopBack = null;

    private static readonly int MaxRetryConnectCount = 10;
    /// <summary>
    /// Seconds to wait before retrying after a failed connect or join. Update counts this down by
    /// Time.deltaTime; at 60 fps that is about 600 frames.
    /// </summary>
    private static readonly float ReConnectWaitTime = 10.0f;

    #region Properties
    /// <summary>
    /// True once NotifyJoinChannel or NotifyChangeChannel has stored a nonzero group id. Clean,
    /// RetryConnect and RequestLeaveChannel set the group back to 0.
    /// </summary>
    public bool _IsJoinedChannel
    {
        get { return _channelGroupID == (HostID)0 ? false : true; }
    }

    public int _LastJoinedChannel { get; protected set; }
    public int _Channel { get; protected set; }
    /// <summary>
    /// Asks the library on every read, so it reflects the live connection rather than a cached
    /// flag.
    /// </summary>
    public bool _IsConnected { get { return _netClient.HasServerConnection(); } }

    /// <summary>
    /// Address of the current or last connect attempt. Connect compares against it to skip
    /// reconnecting to the same server.
    /// </summary>
    public string _Ip { get; private set; }
    public ushort _Port { get; private set; }

    /// <summary>
    /// Target address given by SetNetClientUrl; RetryConnect always reconnects here.
    /// </summary>
    public string _NetClientIp { get; private set; }
    public ushort _NetClientPort { get; private set; }

    public bool _IsInit { get; private set; }

    /// <summary>
    /// Until this runs, Update returns at once, so no frames are pumped and no reconnect is tried.
    /// </summary>
    public void Init ()
    {
        _IsInit = true;
    }
    #endregion

    #region Attributes
    /// <summary>
    /// Guards Setup so the RMI contexts and handlers are attached to the NetClient only once.
    /// </summary>
    private bool _isSetProud;
    #endregion

    private NetClient _netClient = new NetClient ();
    internal HSChannelC2C.Proxy _C2CProxy = new HSChannelC2C.Proxy ();
    internal HSChannelC2C.Stub _C2CStub = new HSChannelC2C.Stub ();
    internal BraveNor.Proxy _C2SProxy = new BraveNor.Proxy ();
    internal HSChannelS2C.Stub _S2CStub = new HSChannelS2C.Stub ();

    private int _retryConnectCount;

    /// <summary>
    /// Set when a connect fails at once or the join reply carries an error. Update then waits
    /// _reconnectWaitTime before calling RetryConnect.
    /// </summary>
    private bool _isFailedConnect;
    private float _reconnectWaitTime;

    private Action<bool> _joinChannelCompleteAction;

    /// <summary>
    /// Cache entry linking a P2P host id to a character. The sequence is 0 when the entry was
    /// learned only from whisper traffic.
    /// </summary>
    private class HostInfo {
        public HostID _HostID;
        public string _CharacterName;
        public int _CharacterSeq;

        public HostInfo () {}
        public HostInfo ( HostID hostID, int characterSeq, string characterName )
        {
            _HostID = hostID;
            _CharacterName = characterName;
            _CharacterSeq = characterSeq;
        }
    }

    /// <summary>
    /// P2P group of the joined channel; every C2C send targets it, and 0 means no channel.
    /// </summary>
    private HostID _channelGroupID;
    /// <summary>
    /// Host id the server gave this client in NotifyRegisterInfo; reset to 0 at the start of every
    /// Connect.
    /// </summary>
    private HostID _myHostID;
    /// <summary>
    /// Host id to character map. Peer messages are applied only for hosts found here.
    /// </summary>
    private Dictionary<HostID, HostInfo> _hostIDInfos = new Dictionary<HostID, HostInfo>();

    /// <summary>
    /// Parallel lists rebuilt before each send: items with their enchant codes, and costumes with
    /// visible flags (1 or 0). Index i refers to the same entry in each pair.
    /// </summary>
    private List<int> _heroEquipedItems = new List<int>();
    private List<int> _heroEquipedItemsEnchant = new List<int>();
    private List<int> _heroEquipedCostumes = new List<int>();
    private List<int> _heroVisibleCostumes = new List<int>();

    /// <summary>
    /// Latched when Update sees a disconnect so RetryConnect fires only once; NotifyRegisterInfo
    /// clears it after a successful re-registration.
    /// </summary>
    private bool _isDisconnectCatch;
    /// <summary>
    /// True from Connect until OnJoinServerComplete, so Update does not start a second connect
    /// while one is pending.
    /// </summary>
    private bool _isConnectWait;
    /// <summary>
    /// True while a PVP request popup is open. It blocks TrimWaitPopup and NotifyPVP from opening
    /// another one, and each popup callback clears it.
    /// </summary>
    private bool _requestPopupTrimLock;
    private bool _isRequestCreateGuild;

    private List<RequestPartyInfo> _waitRequestPartys = new List<RequestPartyInfo>();
    /// <summary>
    /// PVP requests that arrived while popups were blocked. TrimWaitPopup shows them newest first,
    /// one per frame.
    /// </summary>
    private List<RequestPVPInfo> _waitRequestPVPs = new List<RequestPVPInfo>();
    /// <summary>
    /// Names of UI containers whose presence blocks invite popups; filled once in
    /// SetTrimPopupDisableUINames.
    /// </summary>
    private List<string> _trimPopupDisableUINames = new List<string> ();
    private List<string> _requestPartyNames = new List<string> ();

    /// <summary>
    /// Candidate channels that StartChangeChannel tries in order until one succeeds.
    /// </summary>
    private ConcurrentQueue <int> _ChannelQueue = new ConcurrentQueue<int>();
    /// <summary>
    /// Handshake with NotifyChangeChannel: _IsReceivedNotifyChangeChannel releases the coroutine's
    /// wait, and _IsChangeChannel says whether that reply succeeded.
    /// </summary>
    private bool _IsChangeChannel;
    private bool _IsReceivedNotifyChangeChannel;

    private PartyInviteRecvContext _partyInviteRecvContext = new PartyInviteRecvContext ();

    public ChannelNetClient () : base() { }

    /// <summary>
    /// Popups may open only when no blocking container exists, no back-step UI shows, no PVP popup
    /// holds the lock and the current scene has finished loading. The checks run in that order and
    /// stop at the first failure.
    /// </summary>
    public bool _isTrimPopupEnable
    {
        get {
            for ( int i = 0; i < _trimPopupDisableUINames.Count; ++i )
            {
                if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( _trimPopupDisableUINames[i] ) )
                    return false;
            }

            if ( SingletonGameObjectBase<UIControlManager>.Instance.IsShowBackStepUI() )
                return false;

            if ( _requestPopupTrimLock )
                return false;

            // 현재 씬의 로딩이 덜 끝났으면 리턴
            if( !SingletonGameObjectBase<SceneManager> .Instance._IsLoadingCompleteCurrentScene )
                return false;

            return true;
        }
    }

    public void ClearCurPartyInviteRecv ()
    {
        _partyInviteRecvContext.ClearCurPartyInviteRecv ();
    }

    public override void Release ()
    {
        base.Release();
    }

    /// <summary>
    /// Resets all session state, sends a leave while still connected, then disconnects.
    /// RequestLeaveChannel must come before Disconnect because it sends nothing once the connection
    /// is gone.
    /// </summary>
    public void Clean()
    {
        _retryConnectCount = 0;
        _isFailedConnect = false;
        _reconnectWaitTime = 0.0f;

        _joinChannelCompleteAction = null;

        _channelGroupID = (HostID)0;
        _myHostID = (HostID)0;
        _hostIDInfos = new Dictionary<HostID, HostInfo> ();

        _heroEquipedItems = new List<int> ();
        _heroEquipedItemsEnchant = new List<int>();
        _heroEquipedCostumes = new List <int> ();
        _heroVisibleCostumes = new List <int> ();

        _waitRequestPVPs = new List<RequestPVPInfo> ();

        _LastJoinedChannel = 0;
        _Channel = 0;

        _isDisconnectCatch = false;
        _isConnectWait = false;
        _requestPopupTrimLock = false;
        _isRequestCreateGuild = false;

        _Ip = String.Empty;
        _Port = 0;

        _partyInviteRecvContext = new PartyInviteRecvContext ();

        RequestLeaveChannel();

        if( _IsConnected )
            _netClient.Disconnect();
    }

    /// <summary>
    /// A MAC-address error from registration stops all processing, including reconnects.
    /// </summary>
    void Update ()
    {
        if ( NetworkManager .instance._is_mac_address_err )
            return;
        if ( !_IsInit ) return;

        if ( _netClient != null )
        {
            // FrameMove is where the library runs the handlers and stub callbacks attached in
            // SetAttach, so no message is handled unless Update runs.
            _netClient.FrameMove();

            if ( _isTrimPopupEnable )
                TrimWaitPopup();
        }

        // First disconnect seen: latch and reconnect at once. Later failures fall to the else
        // branch, which counts down ReConnectWaitTime and retries. A successful connection clears
        // the failed state instead.
        if ( !_IsConnected && !_isConnectWait && !_isDisconnectCatch )
        {
            _isDisconnectCatch = true;

            RetryConnect();
        }
        else if ( _isFailedConnect )
        {
            // 접속 성공했으면 실패 상태 해제.
            if ( _IsConnected )
            {
                _isFailedConnect = false;
            }
            else
            {
                _reconnectWaitTime -= Time.deltaTime;
                if ( _reconnectWaitTime < 0.0f )
                {
                    _isFailedConnect = false;
                    RetryConnect();
                }
            }
        }
    }

    /// <summary>
    /// Stores the address for later RetryConnect calls, then connects to it.
    /// </summary>
    public void SetNetClientUrl ( string ip, ushort port )
    {
        _NetClientIp = ip;
        _NetClientPort = port;

        Connect( _NetClientIp, _NetClientPort );
    }

    /// <summary>
    /// Returns false on a MAC error, an empty ip or a zero port. Returns true without reconnecting
    /// when already connected to the same address and no reconnect is in progress. Otherwise it
    /// drops any old connection and starts a new one. A true result only means the attempt began;
    /// the outcome arrives in OnJoinServerComplete.
    /// </summary>
    public bool Connect( string ip, ushort port )
    {
        if ( NetworkManager .instance._is_mac_address_err )
            return false;

        // A new connection gets a new host id from NotifyRegisterInfo, so the old one is cleared
        // first.
        _myHostID = (HostID)0;

        if ( string.IsNullOrEmpty( ip ) || port == 0 )
        {
            return false;
        }

		// The world chat connection is closed before every channel connect attempt that passes the
		// checks above.
		if( SingletonGameObjectBase<WorldChatNetClient>.Instance._IsConnected )
			SingletonGameObjectBase<WorldChatNetClient>.Instance.Disconnect();

        // When _isDisconnectCatch is set, a reconnect is underway, so the same-address shortcut is
        // skipped and the else branch is taken.
        if ( _IsConnected && !_isDisconnectCatch )
        {
            if ( ip == _Ip && port == _Port )
                return true;
            else
            {
                if( _netClient.HasServerConnection() )
                    Disconnect();
            }
        }
        else
        {
            //_IsConnected이 false 라도 실제로 서버와 접속 되어있을 수 있으므로 그것을 fail safe로 체크한다.
            if ( _netClient.HasServerConnection() )
                Disconnect();
        }

        _Ip = ip;
        _Port = port;

        NetConnectionParam param = new NetConnectionParam();
        // The protocol version must match the server's or the library refuses the connection.
        param.protocolVersion = new Nettention.Proud.Guid( "{0x3ab463e2,0xbf3,0x4d2f,{0xba,0x1c,0xff,0xf9,0x77,0x66,0x4b,0xf8}}" );
        param.serverPort = port;
        param.serverIP = ip;

        // Set before the call so Update's disconnect branch stays quiet while the join is pending.
        _isConnectWait = true;

        ErrorInfo err = new ErrorInfo();
        // On an immediate failure _isConnectWait stays true, so only the _isFailedConnect
        // countdown in Update will retry.
        bool res = _netClient.Connect( param, err );
        if( res != true )
        {
            Debug.LogError( "ChannelNetClient.Connect -> _netClient.Connect Failed" );
            _isFailedConnect = true;
            _reconnectWaitTime = ReConnectWaitTime;
            return false;
        }
		return true;
    }

	public void Disconnect()
	{
        if( _IsConnected )
		    _netClient.Disconnect();
	}

    /// <summary>
    /// Runs once when the singleton wakes, so handlers exist before SetNetClientUrl can connect.
    /// </summary>
    protected override void _Awake()
    {
        base._Awake();

        SetTrimPopupDisableUINames ();
        Setup();
    }

    protected void Setup ()
    {
        if(!_isSetProud)
        {
            SetRMI();
            SetAttach();
        }

        _isSetProud = true;
    }

    void SetTrimPopupDisableUINames ()
    {
        // Only fills the list when empty, so repeated calls do not add duplicates.
        if ( _trimPopupDisableUINames.Count == 0 )
        {
            _trimPopupDisableUINames.Add( UIEnvironmentSetting.GetDefaultName () );
        }
    }

    private void SetRMI ()
    {
        _rmiReliable = RmiContext.ReliableSend.Clone();
        _rmiReliable.enableLoopback = false;
        _rmiReliable.encryptMode = EncryptMode.None;

        _rmiReliableLoopBack = RmiContext.ReliableSend.Clone();
        _rmiReliableLoopBack.enableLoopback = true;
        _rmiReliableLoopBack.encryptMode = EncryptMode.None;
    }

    /// <summary>
    /// Routes library events and every received RMI to this class's handlers. Each Notify method
    /// returns true to mark the message handled. The proxies are attached so the C2C and C2S sends
    /// go out over this NetClient.
    /// </summary>
    private void SetAttach ()
    {
        _netClient.JoinServerCompleteHandler = OnJoinServerComplete;
        _netClient.LeaveServerHandler = OnLeaveServer;
        _netClient.ErrorHandler = OnError;
        _netClient.WarningHandler = OnWarning;
        _netClient.InformationHandler = OnInformation;
        _netClient.ExceptionHandler = OnException;
        _netClient.P2PMemberJoinHandler = OnP2PMemberJoin;
        _netClient.P2PMemberLeaveHandler = OnP2PMemberLeave;

        _S2CStub.NotifyRegisterInfo = NotifyRegisterInfo;
        _S2CStub.NotifySecretResult = NotifySecretResult;
        _S2CStub.NotifySecretMessage = NotifySecretMessage;
        _S2CStub.NotifyChangeChannel = NotifyChangeChannel;
        _S2CStub.NotifyJoinChannel = NotifyJoinChannel;
        _S2CStub.NotifyBossRaidStatus = NotifyBossRaidStatus;
        _S2CStub.NotifyAnglerList = NitifyAnglerList;
        _S2CStub.NotifyFishingJoin = NotifyFishingJoin;
        _S2CStub.NotifyFishingExit = NotifyFishingExit;
        _S2CStub.NotifyFishingJoinFailed = NotifyFishingJoinFailed;
        _S2CStub.NotifyPartyFriendInvite = NotifyPartyFriendInvite;
        _S2CStub.NotifyPartyFriendInviteResponse = NotifyPartyFriendInviteResponse;

        // C2C stubs receive messages sent by other peers to the channel group, not by the server.
        _C2CStub.ChannelChat = NotifyChannelChat;

        _C2CStub.HeroInfo = NotifyHeroInfo;
        _C2CStub.HeroChangeState = NotifyHeroChangeState;
        _C2CStub.HeroChangeEquipedItem = NotifyHeroChangeEquipedItem;
        _C2CStub.HeroChangeEquipedCostume = NotifyHeroChangeEquipedCostume;
        _C2CStub.HeroChangeVisibleCostume = NotifyHeroChangeVisibleCostume;
        _C2CStub.HeroLevelUp = NotifyHeroLevelUp;
        _C2CStub.HeroChangeName = NotifyHeroChangeName;
        _C2CStub.HeroChangeGuild = NotifyHeroChangeGuild;
        _C2CStub.HeroDash = NotifyHeroDash;

        _C2CStub.RequestPVP = NotifyPVP;
        _C2CStub.CancelPVP = NotifyCancelPVP;
        _C2CStub.DenyPVP = NotifyDenyPVP;
        _C2CStub.FailedPVP = NotifyFailedPVP;

        _netClient.AttachProxy( _C2CProxy );
        _netClient.AttachStub( _C2CStub );
        _netClient.AttachProxy( _C2SProxy );
        _netClient.AttachStub( _S2CStub );
    }

    public void SetItems ()
    {
    }

    /// <summary>
    /// Rebuilds the item lists from the hero's equipment dictionary. Code and enchant are appended
    /// in the same pass, so their order follows the dictionary's enumeration.
    /// </summary>
    public void SetEquipedItems ()
    {
        _heroEquipedItems.Clear();
        _heroEquipedItemsEnchant.Clear();
        Dictionary<Constants.EquipmentParts, EquipmentItem> equipItemList = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		foreach (var itemPair in equipItemList) {
			_heroEquipedItems.Add (itemPair.Value._ItemCode);
			_heroEquipedItemsEnchant.Add (itemPair.Value._EnchantCode);
		}
    }

    /// <summary>
    /// A null costume list leaves both lists empty. Visibility is sent as ints, 1 for shown and 0
    /// for hidden.
    /// </summary>
    public void SetEquipedCostumes ()
    {
        _heroEquipedCostumes.Clear ();
        _heroVisibleCostumes.Clear ();
        List<EquipmentItem> equipCostumeList = SingletonBase<CostumeManager>.Instance.GetCharacterEquipCostumeList ( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
        if ( equipCostumeList == null )
            return;
        for ( int i = 0; i < equipCostumeList.Count; ++i )
        {
            _heroEquipedCostumes.Add ( equipCostumeList[i]._ItemCode );
            _heroVisibleCostumes.Add ( equipCostumeList[i]._visible ? 1 : 0 );
        }
    }

    public void SetChannel ( int channel )
    {
        _Channel = channel;
    }

    /// <summary>
    /// Clearing _Ip and _Port keeps Connect from taking its same-address shortcut. Clearing the
    /// group makes NotifyRegisterInfo join a channel again after re-registration.
    /// </summary>
    private void RetryConnect ()
    {
        _Ip = string.Empty;
        _Port = 0;

        _channelGroupID = (HostID)0;

        Connect( _NetClientIp, _NetClientPort );
    }

    //---------------------------------------------------------------------------
    // OnReceive handler 정의
    //---------------------------------------------------------------------------
    void OnJoinServerComplete(ErrorInfo info, ByteArray replyFromServer)
    {
        // On Ok, the hero is registered only if it has a positive sequence and a name; without
        // that no register reply comes and no channel is joined. Any error schedules a retry after
        // ReConnectWaitTime.
        _isConnectWait = false;

        switch ( info.errorType )
        {
            case ErrorType.Ok:
                int characterSeq = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Sequence;
                string characterName = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name;
                if ( characterSeq > 0 && !string.IsNullOrEmpty ( characterName ) )
                {
                    RequestRegisterInfo ( characterSeq, characterName );
                }
                break;
            default:
                _isFailedConnect = true;
                _reconnectWaitTime = ReConnectWaitTime;
                break;
        }
    }

    /// <summary>
    /// Runs from Update while popups are allowed. It first lets the party invite context show a
    /// pending invite, then handles at most one queued PVP request, the newest. For queue [A, B], B
    /// is shown first; its popup sets the lock, so A waits until B is answered.
    /// </summary>
    public void TrimWaitPopup ()
    {
        _partyInviteRecvContext.PopupPartyInviteRecv ();

        //대기중인 대결 요청을 처리한다.
        if ( _waitRequestPVPs.Count > 0 )
        {
            RequestPVPInfo requestPVP = _waitRequestPVPs[_waitRequestPVPs.Count - 1];

            //요청을 취소했다면
            if ( requestPVP._isCancel )
            {
                // The sender cancelled before the request was shown, so a notice appears instead
                // of the request.
                UISystemPopUp.Show( new SystemPopupInfo ( 920802006, null, UISystemPopUp.ButtonTextCode.OK ), false );
            }
            else
            {
                ShowRequestPVPPopup( requestPVP._name, requestPVP._level, requestPVP._paragonLevel, requestPVP._classCode, requestPVP._hs, requestPVP._characterSeq, requestPVP._ip, requestPVP._port, requestPVP._uid );
            }
            _waitRequestPVPs.Remove( requestPVP );
        }
    }

    /// <summary>
    /// Refuses all party invites and sends a failed-PVP reply to every queued requester, then
    /// empties the queue. The requester is the target and this hero is the sender.
    /// </summary>
    public void RequestAllDeny ()
    {
        if ( _partyInviteRecvContext != null )
        {
            _partyInviteRecvContext.RefuseAllInvite ();
        }

        string myCharName = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name;
        for ( int i = 0; i < _waitRequestPVPs.Count; ++i )
        {
            RequestFailedPVP ( _waitRequestPVPs[i]._name, myCharName, 920869002 );
        }

        _waitRequestPVPs.Clear ();
    }

    /// <summary>
    /// An empty name shows nothing. Otherwise any earlier popup with the same id is removed and the
    /// lock is set. All three callbacks clear the lock. Accepting first refuses every other pending
    /// request, then asks for the PVP URL and hands the invite to the PVP receiver.
    /// </summary>
    void ShowRequestPVPPopup ( string name, int level, int paragonLevel, int classCode, int hs, int characterSeq, string ip, ushort port, int uid )
    {
        if ( String.IsNullOrEmpty ( name ) )
            return;

        //이전에 있던 팝업을 삭제
        UISystemPopUp.RemovePopup( 920869004 );

        _requestPopupTrimLock = true;

        Action okAction = () =>
                {
                    RequestAllDeny();

					_requestPopupTrimLock = false;

                    ProtocolManager .Instance .channelUrlProtocol .RequestPvpUrl ( delegate ( bool isSuccessURLReceive ) {
                        PVPSystem.FriendPVPReceiver.OnPVPInvited(name, characterSeq);
                    });
                };

        Action noAction = () =>
                {
                    _requestPopupTrimLock = false;
					RequestDenyPVP(name, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name);
                };

        Action timeOverAction = () =>
        {
            _requestPopupTrimLock = false;
            RequestFailedPVP(name, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name, 920869003 );
        };

        OtherPlayerRequestPopupInfo info = new OtherPlayerRequestPopupInfo (
            LocalizationUtil.GetSubTitle( 920869001 )
            ,LocalizationUtil.GetMent( 920869001 )
            , okAction
            , noAction
            , UISystemPopUp.ButtonTextCode.Accept
            , UISystemPopUp.ButtonTextCode.Deny
            , null
            , new string[]{"[#fedd69]"+name+ "[#ffffff]"}
            , characterSeq
            ,0
            ,timeOverAction );

        // Levels are passed as [normal, paragon].
        info.SetInfo(name, classCode, new int[]{level, paragonLevel}, hs );

        UIOtherPlayerRequestPopup.Show ( info, false );
    }

    /// <summary>
    /// The server replies with NotifyRegisterInfo, which may then trigger the channel join.
    /// </summary>
    public void RequestRegisterInfo ( int charSeq, string charName )
    {
        if ( !_IsConnected )
            return;

        _C2SProxy.RequestRegisterInfo( HostID.HostID_Server, _rmiReliable, charSeq, charName, NetworkManager.instance._mac_address);
    }

    public void RequestUnRegisterInfo ()
    {
        if ( !_IsConnected )
            return;
    }

    public void RequestSecret ( string toName, string fromName, string msg )
    {
        if ( !_IsConnected )
            return;

        // Sends the cached host id of the receiver, or 0 when that name is not cached; the server
        // answers with NotifySecretResult.
        HostID hostID = FindHostIDByCharacterName ( toName );
        _C2SProxy.RequestSecret( HostID.HostID_Server, _rmiReliable, hostID, toName, fromName, msg );
    }

    /// <summary>
    /// Linear scan of the cache; returns the first host whose name matches, or 0 when none does.
    /// </summary>
    public HostID FindHostIDByCharacterName ( string characterName )
    {
        IEnumerator<HostInfo> hostInfos = _hostIDInfos.Values.GetEnumerator();
        while ( hostInfos.MoveNext() )
        {
            if ( hostInfos.Current._CharacterName == characterName )
                return hostInfos.Current._HostID;
        }
        return (HostID)0;
    }

    /// <summary>
    /// The server replies with NotifyJoinChannel.
    /// </summary>
    public void RequestJoinChannel ()
    {
        if ( !_IsConnected )
            return;

        _C2SProxy.RequestJoinChannel( HostID.HostID_Server, _rmiReliable );
    }

    /// <summary>
    /// Replaces any pending candidates with this list and restarts the coroutine. The string form
    /// of StartCoroutine is needed so that StopCoroutine by name can stop it. An empty list makes
    /// the coroutine end at once.
    /// </summary>
    public void RequestChangeChannel ( List <int> channelList )
    {
        if( _IsConnected == false )
            return;

        _IsChangeChannel = false;

        _ChannelQueue.Clear ();

        for ( int i = 0; i < channelList.Count; ++i )
            _ChannelQueue.Enqueue ( channelList [ i ] );

        StopCoroutine ( "StartChangeChannel" );
        StartCoroutine ( "StartChangeChannel" );
    }

    /// <summary>
    /// Sends one change request, waits frame by frame for NotifyChangeChannel, and stops at the
    /// first success. For [3, 5, 7], if 3 fails and 5 succeeds, 7 is never tried. Without a reply
    /// it keeps waiting until RequestLeaveChannel or a new change request stops it.
    /// </summary>
    private IEnumerator StartChangeChannel ()
    {
        while ( _ChannelQueue.Count > 0 )
        {
            _C2SProxy.RequestChangeChannel ( HostID.HostID_Server, _rmiReliable, _ChannelQueue.Dequeue () );

            while ( _IsReceivedNotifyChangeChannel == false )
                yield return null;

            _IsReceivedNotifyChangeChannel = false;
            if ( _IsChangeChannel == true )
                break;
        }

        yield break;
    }

    /// <summary>
    /// When disconnected it returns at once and leaves the channel state as it is. Otherwise it
    /// sends the leave, stops any channel change, and clears the group, channel, equipment lists,
    /// host cache and candidate queue.
    /// </summary>
    public void RequestLeaveChannel()
    {
        if ( !_IsConnected ) return;

        _C2SProxy.RequestLeaveChannel(HostID.HostID_Server, _rmiReliable);

        StopCoroutine ( "StartChangeChannel" );

        _Channel = 0;
        _channelGroupID = (HostID)0;

        _heroEquipedCostumes.Clear();
        _heroEquipedItems.Clear();
        _heroEquipedItemsEnchant.Clear();
        _heroVisibleCostumes.Clear();

        _hostIDInfos.Clear();

        _ChannelQueue.Clear();
    }

    public void RequestChannelChat(string name, string msg)
    {
        if (!_IsConnected)
            return;

        // Uses the loopback context so this client's own line comes back through NotifyChannelChat
        // like everyone else's.
        _C2CProxy.ChannelChat(_channelGroupID, _rmiReliableLoopBack, name, msg);
    }

    /// <summary>
    /// Broadcasts this hero's full appearance to the channel group. It only runs in the MyVillage
    /// scene with a hero root in place. Equipment lists are refreshed just before sending. Guild
    /// name and emblem stay empty and 0 when the hero has no guild.
    /// </summary>
    private void RequestHeroInfo ()
    {
        if ( !_IsConnected )
            return;

        if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage )
            return;

        if ( SingletonGameObjectBase<CharacterManager>.Instance._Hero == null
            || SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot == null
            || SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform == null )
            return;

        Dictionary<Constants.EquipmentParts, EquipmentItem> equipItemList = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );

		int userSeq = SingletonBase<GameInfo>.Instance._userInfo._Sequence;
		int characterSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
		int classCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
		string name = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name;
		Vector3 position = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position;
		Vector3 direction = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.forward;
		int vipLevel = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel;
		string guildName = string.Empty;
		int guildEmblemCode = 0;

        SetEquipedCostumes ();
        SetEquipedItems ();

		if (SingletonBase<GuildManager>.Instance._guildManagement.IsJoinGuild ()) {
			guildName = SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo ()._name;
			guildEmblemCode = SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo ()._emblemCode;
		}

		// Levels[0] and Levels[1] go in the level and paragon-level slots, the same order
		// NotifyHeroInfo reads them.
		_C2CProxy.HeroInfo ( _channelGroupID,
							_rmiReliable,
							userSeq,
							characterSeq,
							SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value,
							SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[1]._Value,
							classCode,
							name,
							position,
							direction,
							_heroEquipedItems,
							_heroEquipedCostumes,
							_heroVisibleCostumes,
							vipLevel,
							_heroEquipedItemsEnchant,
							guildName,
							guildEmblemCode );
    }

    public void RequestHeroChangeState ( Vector3 position, Vector3 direction, ObjectState state )
    {
        if ( !_IsConnected )
            return;

        // The state enum goes out as an int; NotifyHeroChangeState casts it back.
        _C2CProxy.HeroChangeState( _channelGroupID, _rmiReliable, position, direction, (int)state );
    }

    public void RequestHeroChangeEquipedItem ( int itemCode )
    {
        if ( !_IsConnected )
            return;

        _C2CProxy.HeroChangeEquipedItem( _channelGroupID, _rmiReliable, itemCode );
    }

    public void RequestHeroChangeEquipedCostume ()
    {
        if ( !_IsConnected )
            return;

        // Costume lists are re-read so the send reflects the current equipment.
        SetEquipedCostumes ();

        _C2CProxy.HeroChangeEquipedCostume( _channelGroupID, _rmiReliable, _heroEquipedCostumes, _heroVisibleCostumes );
    }

    public void RequestHeroChangeVisibleCostume ()
    {
        if ( !_IsConnected )
            return;

        SetEquipedCostumes();

        _C2CProxy.HeroChangeVisibleCostume( _channelGroupID, _rmiReliable, _heroVisibleCostumes );
    }

    public void RequestHeroChangeName ( string name )
    {
        if ( !_IsConnected )
            return;

        _C2CProxy.HeroChangeName( _channelGroupID, _rmiReliable, name );
    }

    public void RequestHeroChangeGuild ( string name, int emblemCode )
    {
        if ( !_IsConnected )
            return;
        // A null guild name sends nothing; an empty string is still sent.
        if ( name == null )
            return;

        _C2CProxy.HeroChangeGuild( _channelGroupID, _rmiReliable, name, emblemCode );
    }

    public void RequestHeroLevelUp ( int _levelNormal, int _levelParagon )
    {
        if ( !_IsConnected )
            return;

        _C2CProxy.HeroLevelUp( _channelGroupID, _rmiReliable, _levelNormal, _levelParagon );
    }

    public void RequestHeroDash ()
    {
        if ( !_IsConnected )
            return;

        _C2CProxy.HeroDash( _channelGroupID, _rmiReliable );
    }


    /// <summary>
    /// Sent straight to the target's host rather than the group, so the target must be in the
    /// cache. FindHostID gives 0 for an unknown name, and 0 is never cached, so the lookup fails
    /// and nothing is sent.
    /// </summary>
    public void RequestPVP( string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode,int senderHS, int senderCharSeq, string ip, ushort port, int uid )
    {
        if ( !_IsConnected )
            return;

        HostID hostID = FindHostID( targetName );
        HostInfo hostInfo;
        if ( !_hostIDInfos.TryGetValue( hostID, out hostInfo ) || hostInfo == null )
            return;

        _C2CProxy.RequestPVP( hostInfo._HostID, _rmiReliable, targetName, senderName, senderLevel, senderParagonLevel ,senderClassCode, senderHS,senderCharSeq, ip, port, uid );
    }

    /// <summary>
    /// Broadcast to the whole group; receivers act only if targetName is their own hero. Nothing is
    /// sent outside a channel or with an empty name.
    /// </summary>
    public void RequestCancelPVP ( string targetName, string senderName )
    {
        if ( !_IsConnected )
            return;

		if (String.IsNullOrEmpty (targetName))
			return;
		if (String.IsNullOrEmpty (senderName))
			return;
		if (_channelGroupID == (HostID)0)
			return;

        _C2CProxy.CancelPVP (_channelGroupID, _rmiReliable, targetName, senderName);

    }

    /// <summary>
    /// Group broadcast; NotifyDenyPVP on the other side filters by target name.
    /// </summary>
    public void RequestDenyPVP ( string targetName, string senderName )
    {
        if ( !_IsConnected )
            return;

        _C2CProxy.DenyPVP( _channelGroupID, _rmiReliable, targetName, senderName );
    }

    /// <summary>
    /// Group broadcast; the type arrives as the popup text code in NotifyFailedPVP.
    /// </summary>
    public void RequestFailedPVP ( string targetName, string senderName, int type)
    {
        if ( !_IsConnected )
            return;

        _C2CProxy.FailedPVP( _channelGroupID, _rmiReliable, targetName, senderName, type );
    }

    public void RequestFishingJoin ( int charSeq, int rodCode )
    {
        if ( !_IsConnected )
            return;

        // Fishing requests carry the current channel number, which is set only by a successful
        // join or change.
        _C2SProxy.RequestFishingJoin( HostID.HostID_Server, _rmiReliable, _Channel, charSeq, rodCode );
    }

    public void RequestFishingExit ( int pos )
    {
        if ( !_IsConnected )
            return;

        _C2SProxy.RequestFishingExit( HostID.HostID_Server, _rmiReliable, _Channel, pos );
    }

    /// <summary>
    /// The local angler list is cleared before the scene check, so it is emptied even when no
    /// request is sent. There is no connection check here.
    /// </summary>
    public void RequestAnglerList ()
    {
        SingletonGameObjectBase<FishingManager>.Instance.AnglerListClear();

        if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage )
            return;
        
        _C2SProxy.RequestAnglerList( HostID.HostID_Server, _rmiReliable, _Channel );
    }

    //파티 초대 요청
    public void RequestPartyFriendInvite(FriendInfo friendInfo, int stageCode)
    {
        if ( !_IsConnected )
            return;

        // Sends this hero's name, sequence, class and both levels with the stage; the invited
        // player receives it as NotifyPartyFriendInvite.
        _C2SProxy.RequestPartyFriendInvite ( HostID.HostID_Server, _rmiReliable, friendInfo._CharSeq, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
                                            SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel(LevelType.Normal),
                                            SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel(LevelType.Paragon), stageCode);
    }

    public void RequestPartyFriendInviteResponse ( int targetCharSeq, PartyInviteRecvContext.PartyInviteResponse response )
    {
        if ( !_IsConnected )
            return;

        // The response enum goes out as an int and is cast back in
        // NotifyPartyFriendInviteResponse.
        _C2SProxy.RequestPartyFriendInviteResponse ( HostID.HostID_Server, _rmiReliable, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, targetCharSeq, (int)response );
    }

    //---------------------------------------------------------------------------
    // RMI stub 함수 정의
    //---------------------------------------------------------------------------

    private bool NotifyRegisterInfo(
        HostID hostID,
        Nettention.Proud.RmiContext rmi,
        HostID registerHostID
        ,string serverVersion,
        int errType)
    {
        // Stores this client's host id. A nonzero errType raises the MAC-address error flag, which
        // stops Update and Connect. Otherwise the channel is joined if not joined yet. Clearing
        // the latch lets a later disconnect trigger a new retry.
        _myHostID = registerHostID;
        NetworkManager .instance ._is_mac_address_err = errType != 0;
        NetworkManager .instance ._disconnectNetClient = NetworkManager .instance ._is_mac_address_err;
        if ( _IsConnected && !_IsJoinedChannel )
        {
            RequestJoinChannel();
        }

        _isDisconnectCatch = false;

        return true;
    }

    private bool NotifyJoinChannel(
        HostID hostID,
        Nettention.Proud.RmiContext rmi,
        int channel,
        HostID groupID,
        int error)
    {
        // 1 means joined: store the channel and group, drop old puppets and the host cache, then
        // announce the hero and fetch anglers. -1 shows a warning. -2 registers again, which leads
        // back through NotifyRegisterInfo to a new join. Other values are ignored.
        switch ( error )
        {
            case 1:
                SetChannel( channel );
                _channelGroupID = groupID;

                SingletonGameObjectBase<ChannelActManager>.Instance.Clear();
                _hostIDInfos.Clear();

                RequestHeroInfo();
                RequestAnglerList ();
                break;

            case -1:
                UISystemFadeOutPopUp.Warning ( 920263206 );
                break;

            case -2: //reconnect
                int characterSeq = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Sequence;
                string characterName = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name;
                if ( characterSeq > 0 && !string.IsNullOrEmpty ( characterName ) )
                {
                    RequestRegisterInfo ( characterSeq, characterName );
                }
                break;
        }

        return true;
    }

    private bool NotifyChangeChannel(
        HostID hostID,
        Nettention.Proud.RmiContext rmi,
        int channel,
        HostID groupdID,
        int error)
    {
        // The received flag is raised for every result so StartChangeChannel always advances. Only
        // 1 marks success, stores the new group and resets puppets and cache. 0 and -1 leave
        // success false, so the next candidate is tried. -2 re-registers as in NotifyJoinChannel.
        _IsReceivedNotifyChangeChannel = true;
        _IsChangeChannel = false;

        switch ( error )
        {
            case 1:
                _IsChangeChannel = true;

                SetChannel( channel );
                _channelGroupID = groupdID;

                SingletonGameObjectBase<ChannelActManager>.Instance.Clear();
                _hostIDInfos.Clear();

                RequestHeroInfo();
                RequestAnglerList ();
                break;

            case 0 :// "이전 채널 퇴장에 실패하였습니다."
                break;
            case -1 :// "채널 참여에 실패하였습니다."
                break;

            case -2:
                int characterSeq = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Sequence;
                string characterName = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name;
                if ( characterSeq > 0 && !string.IsNullOrEmpty ( characterName ) )
                {
                    RequestRegisterInfo ( characterSeq, characterName );
                }
                break;
        }

        return true;
    }

    private bool NotifySecretResult(
        HostID hostID,
        Nettention.Proud.RmiContext rmi,
        HostID toHostID,
        string toName,
        int error )
    {
        string msg = String.Empty;

        switch ( error )
        {
            // Delivered: the receiver's host is cached with sequence 0, which keeps any sequence
            // already stored.
            case 1:
                UpdateHostInfo( toHostID, 0, toName );

                break;

            case 0:

                // Not delivered because the receiver is offline.
                ChatUtil.InsertOfflineUser( toName );

                break;
        }

        return true;
    }

    private bool NotifySecretMessage (
        HostID hostID,
        Nettention.Proud.RmiContext rmi,
        HostID fromHostID,
        string fromName,
        string msg )
    {
        // The sender is cached so a reply can address its host directly.
        UpdateHostInfo( fromHostID, 0, fromName );

        SingletonGameObjectBase<ChatManager>.Instance.ReceivedSecret ( fromName, msg, 0 );

        return true;
    }
    
    private bool NitifyAnglerList ( HostID remote, RmiContext rmiContext, List<Angler> angler )
    {
        for (int i = 0; i<angler.Count;++i)
        {
            // This hero is skipped here; its own angler is added in NotifyFishingJoin.
            if ( angler[i]._seq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq )
                continue;

            SingletonGameObjectBase<FishingManager>.Instance.AnglerAdd( angler[i] );
        }
        return true;
    }

    private bool NotifyFishingJoin ( HostID remote, RmiContext rmiContext, int charSeq, int rodCode, int posIndex )
    {
        // For this hero, the angler is added only after the fishing protocol call answers, once
        // the actor is active again. Other players are added at once.
        if ( charSeq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq )
        {
            ProtocolManager.Instance.fishingProtocol.RequestJoin( delegate( bool a)
                {
                    SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(true);

                    Angler angler = new Angler();
                    angler._seq = charSeq;
                    angler._rodCode = rodCode;
                    angler._pos = posIndex;
                    SingletonGameObjectBase<FishingManager>.Instance.AnglerAdd( angler );
                });
        }
        else
        {
            Angler angler = new Angler();
            angler._seq = charSeq;
            angler._rodCode = rodCode;
            angler._pos = posIndex;

            SingletonGameObjectBase<FishingManager>.Instance.AnglerAdd( angler );
        }

        return true;
    }

    private bool NotifyFishingExit ( HostID remote, RmiContext rmiContext, int charSeq )
    {
        SingletonGameObjectBase<FishingManager>.Instance.AnglerRemove ( charSeq );
        return true;
    }

    private bool NotifyFishingJoinFailed ( HostID remote, RmiContext rmiContext )
    {
        // Restores the hero's activity, closes the fishing log and shows a notice.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity ( true );
        SingletonGameObjectBase<FishingManager>.Instance._uiFishLog.CloseUI ();

        SystemPopupInfo info = new SystemPopupInfo ( 920877001, null, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.None, null, null );
        UISystemPopUp.Show ( info, false );

        return true;
    }

    private bool NotifyCreateGuild ( HostID hostID,
        Nettention.Proud.RmiContext rmi,
        string guildName ,
        string masterName )
    {
        // Forwards a guild-creation notice to the chat manager.
        SingletonGameObjectBase<ChatManager>.Instance.ReceivedCreateGuild (guildName, masterName);
        return true;
    }

    private bool NotifyBossRaidStatus ( HostID hostID, RmiContext rmi, int raidSeq, int raidCode, int status, int raidStartTime )
    {
        SingletonGameObjectBase<BossRaidManager>.Instance.ReceiveState ( raidSeq, raidCode, status, raidStartTime );
        return true;
    }

    private bool NotifyChannelChat(
        HostID hostID,
        Nettention.Proud.RmiContext rmi,
        string name,
        string msg)
    {
        SingletonGameObjectBase<ChatManager>.Instance.ReceivedSquare(name, msg);

        return true;
    }

    private bool NotifyHeroInfo(
        Nettention.Proud.HostID hostID,
        Nettention.Proud.RmiContext rmi,
        int userSeq,
        int characterSeq,
        int level,
        int paragonLevel,
        int classCode,
        string name,
        Vector3 position,
        Vector3 direction,
        System.Collections.Generic.List<int> equipedItems ,
        System.Collections.Generic.List<int> equipedCostumes,
        System.Collections.Generic.List<int> visibleCostumes,
		int vipLevel,
		List<int> equipedItemsEnchant,
		string guildName,
		int emblemCode)
    {
        // Ignores this hero's own broadcast and any message outside the MyVillage scene.
        if ( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq == characterSeq )
            return true;

        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.MyVillage:
                break;

            default:
                return true;
        }

        // A puppet is created only for an unseen character, and the hero info is sent back so the
        // newcomer learns about us. For example, A joins and broadcasts; B creates A and
        // broadcasts; A creates B and broadcasts; B already has A, so the exchange stops.
        if (SingletonGameObjectBase<ChannelActManager>.Instance.IsExistPuppet(characterSeq) == false)
        {
            ChannelActManager.UserData userData = new ChannelActManager.UserData();
            userData.userSeq = userSeq;
            userData.characterSeq = characterSeq;
            userData.level = level;
            userData.paragonLevel = paragonLevel;
            userData.classCode = classCode;
            userData.name = name;
            userData.position = position;
            userData.direction = direction;
            userData.equipedItems = equipedItems;
            userData.equipedCostumes = equipedCostumes;
            userData.visibleCostumes = visibleCostumes;
			userData.vipLevel = vipLevel;
			userData.equipedItemsEnchant = equipedItemsEnchant;
			userData.guildName = guildName;
			userData.emblemCode = emblemCode;
            
            SingletonGameObjectBase<ChannelActManager>.Instance.CreateUser(userData);

            RequestHeroInfo();
        }

        // The cache is updated even for known puppets, which makes later state messages from this
        // host apply.
        UpdateHostInfo( hostID, characterSeq, name );

        return true;
    }

    private bool NotifyHeroChangeState(
        HostID hostID,
        Nettention.Proud.RmiContext rmi,
        Vector3 position,
        Vector3 direction,
        int state)
    {
        // Peer updates apply only to hosts in the cache; the host id is turned into the character
        // sequence the puppet manager uses.
        if ( _hostIDInfos.ContainsKey( hostID ) )
            SingletonGameObjectBase<ChannelActManager>.Instance.RecvState( _hostIDInfos[hostID]._CharacterSeq, position, direction, (ObjectState)state );

        return true;
    }

    private bool NotifyHeroChangeEquipedItem(
        HostID hostID,
        Nettention.Proud.RmiContext rmi,
        int itemCode)
    {
        if ( _hostIDInfos.ContainsKey( hostID ) )
            SingletonGameObjectBase<ChannelActManager>.Instance.RecvChangeEquipedItem( _hostIDInfos[hostID]._CharacterSeq, itemCode );

        return true;
    }

    private bool NotifyHeroChangeEquipedCostume(
        HostID hostID,
        Nettention.Proud.RmiContext rmi,
        List <int> equipedCostumes,
        List <int> visibleCostumes)
    {
        if ( _hostIDInfos.ContainsKey( hostID ) )
            SingletonGameObjectBase<ChannelActManager>.Instance.RecvChangeEquipedCostume( _hostIDInfos[hostID]._CharacterSeq, equipedCostumes, visibleCostumes );

        return true;
    }

    private bool NotifyHeroChangeVisibleCostume(
        HostID hostID,
        Nettention.Proud.RmiContext rmi,
        List <int> visibleCostumes)
    {
        if ( _hostIDInfos.ContainsKey( hostID ) )
        {
        }

        return true;
    }

    private bool NotifyHeroChangeName(
        HostID hostID,
        Nettention.Proud.RmiContext rmi,
        string name)
    {
        if ( _hostIDInfos.ContainsKey( hostID ) )
            SingletonGameObjectBase<ChannelActManager>.Instance.RecvChangeName( _hostIDInfos[hostID]._CharacterSeq, name );

        return true;
    }
    private bool NotifyHeroChangeGuild(
        Nettention.Proud.HostID hostID,
        Nettention.Proud.RmiContext rmi,
        string name,
        int emblemCode)
    {
        if ( _hostIDInfos.ContainsKey( hostID ) )
			SingletonGameObjectBase<ChannelActManager>.Instance.RecvChangeGuild( _hostIDInfos[hostID]._CharacterSeq, name, emblemCode );

        return true;
    }

    private bool NotifyHeroLevelUp ( Nettention.Proud.HostID hostID, Nettention.Proud.RmiContext rmi, int _levelNormal, int _levelParagon )
    {
        if ( _hostIDInfos.ContainsKey( hostID ) )
            SingletonGameObjectBase<ChannelActManager>.Instance.RecvLevelUp( _hostIDInfos[hostID]._CharacterSeq, new int[] { _levelNormal, _levelParagon } );

        return true;
    }

    private bool NotifyHeroDash (
        HostID hostID,
        Nettention.Proud.RmiContext rmi )
    {
        if ( _hostIDInfos.ContainsKey( hostID ) )
            SingletonGameObjectBase<ChannelActManager>.Instance.RecvHeroDash ( _hostIDInfos[hostID]._CharacterSeq );

        return true;
    }

    /// <summary>
    /// Snapshot of a party request with a cancel flag, kept in the same shape as the PVP request
    /// queue.
    /// </summary>
    private class RequestPartyInfo
    {
        public HostID _hostID;
        public string _name;
        public int _characterSeq;
        public int _areaCode;
        public int _stageCode;
        public bool _isHardMode;
        public string _ip;
        public int _port;
        public int _uid;
        public bool _isCancel;

        public RequestPartyInfo ( HostID hostID, string name, int characterSeq, int areaCode, int stageCode, bool isHardMode, string ip, int port, int uid )
        {
            _hostID = hostID;
            _name = name;
            _characterSeq = characterSeq;
            _areaCode = areaCode;
            _stageCode = stageCode;
            _isHardMode = isHardMode;
            _ip = ip;
            _port = port;
            _uid = uid;
            _isCancel = false;
        }

        public void Cancel ()
        {
            _isCancel = true;
        }
    }

    /// <summary>
    /// Snapshot of an incoming PVP request kept until it can be shown. NotifyCancelPVP marks it
    /// cancelled if the sender withdraws first.
    /// </summary>
    private class RequestPVPInfo
    {
        public string _name;
        public int _level;
        public int _paragonLevel;
        public int _classCode;
        public int _hs;
        public int _characterSeq;
        public string _ip;
        public ushort _port;
        public int _uid;
        public bool _isCancel;

        public RequestPVPInfo( string name, int level, int paragonLevel, int classCode, int hs, int characterSeq, string ip, ushort port, int uid )
        {
            _name = name;
            _level = level;
            _paragonLevel = paragonLevel;
            _classCode = classCode;
            _hs = hs;
            _characterSeq = characterSeq;
            _ip = ip;
            _port = port;
            _uid = uid;
            _isCancel = false;
        }

        public void Cancel()
        {
            _isCancel = true;
        }
    }

    private bool NotifyPVP ( HostID hostID, RmiContext rmi, string targetName, string senderName,
        int senderLevel,
        int senderParagonLevel,
        int senderClassCode,
        int senderHS,
        int senderCharSeq,
        string ip,
        ushort port,
        int uid
        )
    {
		// When PVP is disabled or a compulsory tutorial is running, a failure is sent back at
		// once. The names are swapped so the reply is addressed to the sender.
		if ((SingletonBase<GameInfo>.Instance._userInfo._PvpEnable == 0)
            ||
            SingletonGameObjectBase< QuestManager >.Instance.IsExistProgressCompulsionTutorial ()
			)
        {
            RequestFailedPVP(senderName, targetName, 920869002);
            return true;
        }

        // Popups are blocked: show a short notice and queue the request for TrimWaitPopup.
        if ( !_isTrimPopupEnable )
        {
            UISystemFadeOutPopUp.Confirm( 920869007 );
            _waitRequestPVPs.Add ( new RequestPVPInfo ( senderName, senderLevel, senderParagonLevel, senderClassCode, senderHS, senderCharSeq, ip, port, uid ) );
            return true;
        }

        ShowRequestPVPPopup(senderName, senderLevel, senderParagonLevel, senderClassCode, senderHS, senderCharSeq, ip, port, uid);

        return true;
    }

    /// <summary>
    /// Acts only in MyVillage and only when this hero is the target. If a system popup is open and
    /// shows this sender's request, it is closed and replaced by a notice whose OK clears the lock.
    /// The queue is searched only when no system popup container exists, and only the first entry
    /// from the sender is marked.
    /// </summary>
    private bool NotifyCancelPVP ( HostID hostID, RmiContext rmi, string targetName, string senderName )
    {
        if ( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage )
            return true;

        if ( String.Compare( targetName, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name ) != 0 )
            return true;

        if ( SingletonGameObjectBase < UIControlManager >.Instance.IsExistUIContainer(UISystemPopUp.GetDefaultName()) )
        {
            UISystemPopUp popup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UISystemPopUp.GetDefaultName() ) as UISystemPopUp;
            if ( popup._SystemPopupInfo as OtherPlayerRequestPopupInfo != null )
            {
                OtherPlayerRequestPopupInfo info = popup._SystemPopupInfo as OtherPlayerRequestPopupInfo;
                if ( info._name.Equals( senderName ) )
                {
                    popup.Close();
                     UISystemPopUp.Show( new SystemPopupInfo( 920802006, () =>
                {
                    _requestPopupTrimLock = false;
                }, UISystemPopUp.ButtonTextCode.OK ), false );
                }
            }
        }
        else
        {
            for ( int i = 0; i < _waitRequestPVPs.Count; ++i )
            {
                if ( _waitRequestPVPs[i]._name.Equals( senderName ) )
                {
                    _waitRequestPVPs[i].Cancel();
                    return true;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Only the target reacts: it shows a notice, closes the PVP wait room if it is open and
    /// releases the PVP network manager.
    /// </summary>
    private bool NotifyDenyPVP ( HostID hostID, RmiContext rmi, string targetName, string senderName )
    {
        if ( string.Compare( targetName, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name ) != 0 )
            return true;

        UISystemPopUp.Show( new SystemPopupInfo ( 920869004, null, UISystemPopUp.ButtonTextCode.OK ), false );

        string pvpWaitUIName = UIModePvpWaitRoom.GetDefaultName();

        if ( SingletonGameObjectBase < UIControlManager >.Instance.IsExistUIContainer ( pvpWaitUIName ) )
        {
            SingletonGameObjectBase < UIControlManager >.Instance.GetUIContainerBase ( pvpWaitUIName ).Close ();
            SingletonGameObjectBase<PVPNetManager>.ReleaseInstance();
        }

        return true;
    }


    public bool NotifyFailedPVP ( HostID hostID, RmiContext rmi, string targetName, string senderName, int type )
    {
        if ( string.Compare( targetName, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name ) != 0 )
            return true;

        // The type from the sender is the popup text code. Pressing OK closes any wait room,
        // releases the PVP manager and clears the popup lock.
        SystemPopupInfo info = new SystemPopupInfo ( type, () =>
        {
            string pvpWaitUIName = UIModePvpWaitRoom.GetDefaultName ();

            if ( SingletonGameObjectBase < UIControlManager >.Instance.IsExistUIContainer ( pvpWaitUIName ) )
            {
                SingletonGameObjectBase < UIControlManager >.Instance.GetUIContainerBase ( pvpWaitUIName ).Close ();
                SingletonGameObjectBase<PVPNetManager>.ReleaseInstance();
            }
            _requestPopupTrimLock = false;
        }, UISystemPopUp.ButtonTextCode.OK );

        UISystemPopUp.Show( info, false );

        return true;
    }

    public bool NotifyPartyFriendInvite ( HostID hostID, RmiContext rmi, string sendCharName, int sendCharSeq, int sendCharClassCode,int sendCharNormalLevel,int sendCharParagonLevel, int stageCode )
    {
        // Stores the invite in the party context, which shows it from TrimWaitPopup.
        _partyInviteRecvContext.OnRecvPartyInvite ( sendCharName, sendCharSeq, sendCharClassCode, sendCharNormalLevel, sendCharParagonLevel, stageCode );

        return true;
    }

    public bool NotifyPartyFriendInviteResponse ( HostID hostID, RmiContext rmi, int sendCharSeq, int response )
    {
        // The response int is cast back to the enum that RequestPartyFriendInviteResponse sent.
        _partyInviteRecvContext.OnRecvPartyInviteResponse ( sendCharSeq, (PartyInviteRecvContext.PartyInviteResponse)response );

        return true;
    }


    void OnP2PMemberJoin(HostID hostID, HostID groupHostID, int memberCount, Nettention.Proud.ByteArray customField)
    {
    }

    void OnP2PMemberLeave(HostID hostID, HostID groupHostID, int memberCount)
    {
        // Only departures from the current channel group count. Hosts not in the cache are
        // ignored; otherwise the puppet is destroyed and the entry dropped.
        if ( groupHostID == _channelGroupID )
        {
            if ( _hostIDInfos.ContainsKey( hostID ) )
            {
                int characterSeq = _hostIDInfos[hostID]._CharacterSeq;

                SingletonGameObjectBase<ChannelActManager>.Instance.DestroyPuppet( characterSeq );

                _hostIDInfos.Remove( hostID );
            }
        }
    }

    void OnError(ErrorInfo errorInfo)
    {
        // Send overflow errors are dropped; every other error is reported to the server with the
        // current address.
        if ( errorInfo.errorType == ErrorType.SendRateOverflow || errorInfo.errorType == ErrorType.SendBufferOverflow )
            return;

        string s = "OnError!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();
        ProtocolManager.Instance.userProtocol.RequestSendProudError ( ProudErrorCode .OnError, _Ip, _Port, s );
    }
    void OnWarning(ErrorInfo errorInfo)
    {
        // Send overflow warnings and one kind of direct P2P warning are dropped; the rest are
        // reported.
        if ( errorInfo.errorType == ErrorType.SendRateOverflow || errorInfo.errorType == ErrorType.SendBufferOverflow )
            return;
        if ( errorInfo.errorType == ErrorType.HackSuspect_DirectP2PConnectionWithoutConnectionRequest )
            return;

        string s = "OnWaning!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();
        ProtocolManager.Instance.userProtocol.RequestSendProudError ( ProudErrorCode .OnWarning, _Ip, _Port, s );
    }
    void OnInformation(ErrorInfo errorInfo)
    {
        // Every information event is reported with the current address.
        string s = "OnInformation!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();
        ProtocolManager.Instance.userProtocol.RequestSendProudError ( ProudErrorCode .OnInformation, _Ip, _Port, s );
    }
    void OnException(HostID remote, Exception e)
    {
        // Library exceptions are reported with the remote host and exception text.
        string s = "OnException!! remote : " + remote.ToString() + "  message : " + e.ToString();
        ProtocolManager.Instance.userProtocol.RequestSendProudError ( ProudErrorCode .OnException, _Ip, _Port, s );
    }

    void OnLeaveServer ( ErrorInfo errorInfo )
    {
        string s = "OnLeaveServer!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();
    }

    private void UpdateHostInfo( HostID hostID, int characterSeq, string characterName )
    {
        // Host id 0 is never cached, which keeps the 0 that lookups return for unknown names from
        // matching anything.
        if ( hostID == (HostID)0 )
            return;

        if ( _hostIDInfos.ContainsKey( hostID ) )
        {
            // The sequence is updated only when positive, so whisper traffic passing 0 keeps a
            // known value. For example, after HeroInfo stores (h, 42, "A"), a secret message from
            // h keeps 42.
            if ( characterSeq > 0)
            {
                _hostIDInfos[hostID]._CharacterSeq = characterSeq;
            }

            if ( _hostIDInfos[hostID]._CharacterName != characterName )
            {
                _hostIDInfos[hostID]._CharacterName = characterName;
            }
        }
        else
        {
            // Unknown host: add a new entry, with sequence 0 when only a whisper revealed it.
            HostInfo hostInfo = new HostInfo( hostID, characterSeq, characterName );
            _hostIDInfos.Add( hostInfo._HostID, hostInfo );
        }
    }

    /// <summary>
    /// Same scan as FindHostIDByCharacterName: first host whose name matches, or 0.
    /// </summary>
    public HostID FindHostID ( string charName )
    {
        HostID hostID = (HostID)0;

        IEnumerator <HostInfo> info = _hostIDInfos.Values.GetEnumerator();
        while ( info.MoveNext () )
        {
            if ( info.Current._CharacterName == charName )
                return info.Current._HostID;
        }

        return hostID;
    }
}
