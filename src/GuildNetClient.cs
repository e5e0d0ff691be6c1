/*
 * Keeps one guild-server connection alive and relays guild chat and expulsion messages to a peer
 * group. Setup runs once on awake and wires the RMI contexts, stubs and library callbacks. After
 * Init, Update pumps received messages every frame and drives reconnection. A successful join
 * sends the registration request for the stored guild sequence, and the server's reply supplies
 * the peer group id that chat and deny messages use, followed by a login chat. Connection state is
 * shared through three flags: a join still pending, a caught disconnect, and a failed join
 * counting down to a retry.
 */
using UnityEngine;
using System;
using Nettention.Proud;

///< 길드 서버 통신
public class GuildNetClient : SingletonGameObjectBase<GuildNetClient>
{
    /// <summary>
    /// Owns the connection; handlers and stubs only run while Update calls FrameMove on it.
    /// </summary>
    private NetClient               _netClient      = new NetClient();
    private RmiContext _rmiReliable;
    /// <summary>
    /// Same reliable, unencrypted settings as _rmiReliable but with loopback on, so chat and deny
    /// sent to the group are also delivered back to this client.
    /// </summary>
    private RmiContext _rmiReliableLoopback;
    internal HSGuildC2S.Proxy _C2SProxy = new HSGuildC2S.Proxy();
    internal HSGuildS2C.Stub  _S2CStub = new HSGuildS2C.Stub();

    internal HSGuildC2C.Proxy _C2CProxy = new HSGuildC2C.Proxy();
    internal HSGuildC2C.Stub  _C2CStub = new HSGuildC2C.Stub();

    private int _retryConnectCount = 0;
    private const int MaxRetryConnectCount = 10;
    /// <summary>
    /// Set when a join fails; Update then counts _reconnectWaitTime down from ReConnectWaitTime
    /// seconds before calling Connect again.
    /// </summary>
    private bool _isFailedConnect = false;
    private float _reconnectWaitTime = 0.0f;
    private const float ReConnectWaitTime = 10.0f;

    /// <summary>
    /// Set when Update first sees the connection missing, so RetryConnect runs once per outage;
    /// cleared by a successful join or by the registration reply.
    /// </summary>
    private bool _isDisconnectCatch = false;
    /// <summary>
    /// True from a Connect call until its join result arrives, so a pending connection is not
    /// mistaken for a disconnect.
    /// </summary>
    private bool _isConnectWait = false;

    public string _Ip { get; private set; }
    public ushort _Port { get; private set; }
    public HostID _P2PGroupID { get; protected set; }
    /// <summary>
    /// Asked of the client on every read rather than cached.
    /// </summary>
    public bool _IsConnected { get { return _netClient.HasServerConnection(); } }
    /// <summary>
    /// Update does nothing until Init sets this, so no message pump or reconnect happens before it.
    /// </summary>
    public bool _IsInit { get; private set; }

    #region 개인 정보
    public enum eMsgType
    {
        Normal = 0,
        Join = 1,
        Login = 2,
        LogOut = 3, //접속종료
        Leave = 4,  //탈퇴
        Deny = 5,   //추방
        Promote = 6, //진급
    }

    struct GuildUserInfo
    {
        public GuildUserInfo(int grade, string name)
        {
            _grade = grade;
            _name = name;
        }
        public string _name;
        public int _grade;
    }
    /// <summary>
    /// Grade and name used for the login and logout chat and for dropping our own login echo.
    /// </summary>
    GuildUserInfo _myInfo;
    #endregion

    public GuildNetClient()
    {
        return;
    }

    ///< 통신 성공 확인 끝나면 Release
    public void Init()
    {
        _IsInit = true;
    }

    /// <summary>
    /// Registration after a join is sent only when this is positive, so a value of zero skips it.
    /// </summary>
    int _guildSeq = 0;
    /// <summary>
    /// Checked at the end of every Update and releases the instance; it also makes OnDestroy skip
    /// the logout chat.
    /// </summary>
    bool _reserveSelfDestroy = false;
    public void ReserveSelfDestory()
    {
        _reserveSelfDestroy = true;
    }
   
    protected override void _Awake()
    {
        base._Awake();
        Setup();
    }

    protected void Setup()
    {
        SetRMI();
        SetAttach();
    
        _myInfo = new GuildUserInfo();
        // Stays 0 until the server's registration reply sets the real group id.
        _P2PGroupID = (HostID)0;
    }
    
    void Update()
    {
        // Once the mac address error flag is set, which NotifyRegisterInfo does for a non-zero
        // errType, all networking stops, including the receive pump.
        if (NetworkManager.instance._is_mac_address_err)
            return;

        if (!_IsInit)
            return;

        if (_netClient != null)
            _netClient.FrameMove(); //<< Recv

        // Example: the server drops the link; the client is not connected, no join is pending and
        // nothing is caught yet, so the flag is set and one Connect goes to the last address.
        // Later frames skip this branch until a join result arrives.
        if (!_IsConnected && !_isConnectWait && !_isDisconnectCatch) //< 끊어짐
        {
            _isDisconnectCatch = true;
            //길드서버는 연결끊긴후 어차피 유지시켜야되는 서버이기때문에 유지 시도.
            RetryConnect();
        }
        else if (_isFailedConnect)
        {
            // Example: at 60 fps deltaTime is about 0.0167, so the 10-second wait spans about 600
            // frames before the next Connect.
            _reconnectWaitTime -= Time.deltaTime;
            if (_reconnectWaitTime < 0.0f)
            {
                _isFailedConnect = false;
                Connect(_Ip, _Port);
                _retryConnectCount++;
            }
        }
        
        if (_reserveSelfDestroy )
        {
            ReleaseInstance();
        }
    }
    
    void OnDestroy()
    {
        // Announces logout to the group unless the exit was a reserved self-destroy from shutdown
        // or expulsion; RequestChat sends only while connected.
        if( !_reserveSelfDestroy )
            RequestChat( (int)eMsgType.LogOut, _myInfo._grade, _myInfo._name, string.Empty);
        _netClient.Dispose();
    }

    #region Variable Init
    void SetRMI()
    {
        // The shared ReliableSend default is cloned, so changing loopback and encryption here
        // leaves the default itself unchanged.
        _rmiReliable = RmiContext.ReliableSend.Clone();
        _rmiReliable.enableLoopback = false;
        _rmiReliable.encryptMode = EncryptMode.NoEncryption;

        _rmiReliableLoopback = RmiContext.ReliableSend.Clone();
        _rmiReliableLoopback.enableLoopback = true;
        _rmiReliableLoopback.encryptMode = EncryptMode.NoEncryption;
    }

    void SetAttach()
    {
        // Incoming group RMIs and the server's registration reply are bound to handlers here.
        // Attaching the proxies and stubs below routes sends and receives through _netClient.
        _C2CStub.GuildChat = NotifyChat;
        _C2CStub.GuildDeny = NotifyDeny;

        _S2CStub.NotifyRegisterInfoComplete = NotifyRegisterInfo; 

        //Delegates
        _netClient.JoinServerCompleteHandler = OnJoinServerComplete;
        _netClient.ErrorHandler = OnError;
        _netClient.WarningHandler = OnWarning;
        _netClient.InformationHandler = OnInformation;
        _netClient.ExceptionHandler = OnException;

        //For refrect RMI functions
        _netClient.AttachProxy(_C2SProxy);
        _netClient.AttachProxy(_C2CProxy);

        _netClient.AttachStub(_S2CStub);
        _netClient.AttachStub(_C2CStub);
    }
    #endregion

    public bool Connect(string ip, ushort port)
    {
        if (NetworkManager.instance._is_mac_address_err)
            return false;

        // Invalid input is rejected before any state changes, so _Ip and _Port keep their previous
        // values.
        if (string.IsNullOrEmpty(ip) || port == 0)
            return false;

        // A healthy connection to the same address returns true without reconnecting. In every
        // other case an existing connection is dropped before the new address is stored;
        // Disconnect does nothing when not connected.
        if (_IsConnected && !_isDisconnectCatch) 
        {
            if (ip == _Ip && port == _Port) 
                return true; 

            Disconnect();
        }
        else
            Disconnect();

        _Ip = ip; _Port = port;
        
        NetConnectionParam connectionParam = new NetConnectionParam();
        // Protocol version sent with the join request; the join only succeeds when the server
        // expects the same value.
        connectionParam.protocolVersion = new Nettention.Proud.Guid("{0x3ab463e2,0xbf3,0x4d2f,{0xba,0x1c,0xff,0xf9,0x77,0x66,0x4b,0xf8}}");
        connectionParam.serverPort = port;
        connectionParam.serverIP = ip;

        // Set before the call so Update does not treat the pending join as a disconnect. The
        // return value only tells whether the attempt started; the outcome arrives in
        // OnJoinServerComplete.
        _isConnectWait = true;
        bool res = _netClient.Connect(connectionParam);
        return res;
    }
    
    public void Disconnect()
    {
        if (_IsConnected)
            _netClient.Disconnect();
    }
    
    void OnJoinServerComplete(ErrorInfo info, ByteArray replyFromServer)
    {
        _isConnectWait = false;

        switch (info.errorType)
        {
            case ErrorType.Ok:
            {
                _isDisconnectCatch = false;
                // Without a guild sequence from SetMyGuildInfo, no registration is sent and no
                // group id arrives.
                if (_guildSeq > 0)
                    RequestRegisterInfo(_guildSeq);
            }
            break;
            default:
            {
                // Any join error, whatever its type, schedules a retry after ReConnectWaitTime
                // seconds through Update.
                _isFailedConnect = true;
                _reconnectWaitTime = ReConnectWaitTime;
            }
            break;
        }
    }
    
    void RetryConnect()
    {
        Connect(_Ip, _Port);
    }

    #region basefunction
    public void SetMyGuildInfo(int grade, int guildSeq, string name)
    {
        _myInfo._grade = grade;
        _myInfo._name = name;

        _guildSeq = guildSeq;
    }
    #endregion
    #region Send Rmi
    public void RequestRegisterInfo(int guildSeq)
    {
        if (!_IsConnected)
            return;

        // Sends the guild sequence with the mac address; the reply comes back through
        // NotifyRegisterInfo.
        _C2SProxy.RequestRegisterInfo(HostID.HostID_Server, _rmiReliable, guildSeq, NetworkManager.instance._mac_address);
    }

    public void RequestChat(int msgType, int grade, string name, string message)
    {
        if (_IsConnected)
            _C2CProxy.GuildChat(_P2PGroupID, _rmiReliableLoopback, msgType, grade, name, message );
    }

    public void RequestUserDeny(int userSeq)
    {
        if (_IsConnected)
            _C2CProxy.GuildDeny(_P2PGroupID, _rmiReliableLoopback, userSeq);
    }

    public void Shutdown()
    {
        ReserveSelfDestory();
    }
    #endregion
    #region Recv Rmi
    //server -> client
    bool NotifyRegisterInfo(HostID hostID, RmiContext rmi, HostID p2pGroupID, string serverVersion, int errType)
    {
        _P2PGroupID = p2pGroupID;
        _isDisconnectCatch = false;
        // A non-zero errType sets the mac address error, which halts Update and Connect from then
        // on, and mirrors it into the client-disconnect flag; the login chat below is still sent.
        NetworkManager.instance._is_mac_address_err = (errType != 0);
        NetworkManager.instance._disconnectNetClient = NetworkManager.instance._is_mac_address_err;
      
        GuildManager.Instance.RefreshGuildChat();
        RequestChat((int)eMsgType.Login, _myInfo._grade, _myInfo._name, string.Empty );//login

        return true;
    }

    //Receive Chat
    bool NotifyChat(HostID hostID, RmiContext rmi, int msgType, int grade, string name, string message)
    {
        //로그인때는 보내지지 않음
        if (msgType == (int)eMsgType.Login && name == _myInfo._name)
            return true;

        // The last argument is always 0 for guild chat.
        ChatManager.Instance.ReceivedGuildChat(msgType, grade, name, message, 0);
        return true;
    }

    bool NotifyDeny(HostID hostID, RmiContext rmi, int userSeq)
    {
        // Loopback delivers the deny to every member, including the sender. Only the member whose
        // user sequence matches shuts down, and that reserved self-destroy skips the logout chat.
        if (GameInfo.Instance._userInfo._Sequence == userSeq)
        {
            Shutdown();
        }
        return true;
    }
    #endregion

    #region Delegates
    void OnError(ErrorInfo errorInfo)
    {
        // Message-length errors are dropped; every other error is reported to the server with the
        // current address.
        if (errorInfo.errorType == ErrorType.TooLongMessage)
            return;

        if (errorInfo.errorType == ErrorType.TooLongFrieghtMessage)
            return;

        string msg = "OnError!! type : " + errorInfo.errorType.ToString()
            + "  comment : " + errorInfo.ToString();

        ProtocolManager.Instance.userProtocol.RequestSendProudError(
            Constants.Networks.ProudErrorCode.OnError, _Ip, _Port, msg);

    }

    void OnWarning(ErrorInfo errorInfo)
    {
        if (errorInfo.errorType == ErrorType.TooLongMessage)
            return;

        if (errorInfo.errorType == ErrorType.TooLongFrieghtMessage)
            return;

        // Small MTU warnings are also ignored here, unlike in OnError.
        if (errorInfo.errorType == ErrorType.TooSmallMTU)
            return;

        string msg = "OnWaning!! type : " + errorInfo.errorType.ToString()
                + "  comment : " + errorInfo.ToString();

        ProtocolManager.Instance.userProtocol.RequestSendProudError(
            Constants.Networks.ProudErrorCode.OnWarning, _Ip, _Port, msg);
    }

    void OnInformation(ErrorInfo errorInfo)
    {
        // Every information event is forwarded without filtering.
        string msg = "OnInformation!! type : " + errorInfo.errorType.ToString()
                + "  comment : " + errorInfo.ToString();

        ProtocolManager.Instance.userProtocol.RequestSendProudError(
            Constants.Networks.ProudErrorCode.OnInformation, _Ip, _Port, msg);
            
    }

    void OnException(HostID remote, System.Exception e)
    {
        string msg = "OnException!! remote : " + remote.ToString()
            + "  message : " + e.ToString();

        ProtocolManager.Instance.userProtocol.RequestSendProudError(
            Constants.Networks.ProudErrorCode.OnException, _Ip, _Port, msg);
    }

    void OnLeaveServer(ErrorInfo errorInfo)
    {
        string msg = "OnLeaveServer!! type : " + errorInfo.errorType.ToString()
                + "  comment : " + errorInfo.ToString();
    }
    #endregion  
}
