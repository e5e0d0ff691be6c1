/*
 * Keeps a Proud net client connected to a world chat server, joins a chat channel there and relays
 * broadcast notices to ChatManager. Awake wires the send context, connection handlers and stub
 * callbacks; SetNetClientUrl stores the address and connects. Update pumps the client only while
 * ChannelNetClient is connected and joined, and drives reconnection: a fresh disconnect triggers
 * one immediate retry, and a failed attempt waits ReConnectWaitTime seconds before the next. After
 * connecting the client registers with the server, whose reply starts the channel join; join and
 * change replies set the channel and group ID. Errors, warnings, information and exceptions are
 * reported through the user protocol.
 */
using Nettention.Proud;
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldChatNetClient : SingletonGameObjectBase<WorldChatNetClient>
{
    #region Const

    private static readonly int MaxRetryConnectCount = 10;
    /// <summary>
    /// Seconds Update waits after a failed connection before trying again.
    /// </summary>
    private static readonly float ReConnectWaitTime = 10.0f;

    #endregion

    /// <summary>
    /// Channel in use; set by join and change replies, reset to 0 by RequestLeaveChannel.
    /// </summary>
    public int _Channel { get; private set; }
    /// <summary>
    /// Channel asked for by the latest RequestChangeChannel; NotifyChangeChannel applies it because
    /// its reply does not carry the chosen number.
    /// </summary>
    public int _InputChannel { get; private set; }
    public bool _IsConnected { get; private set; }
    /// <summary>
    /// Joined means a group ID arrived from a join or change reply; HostID_None means not joined.
    /// </summary>
    public bool _IsJoinedChannel { get { return _channelGroupID != HostID.HostID_None;} }

    /// <summary>
    /// Address of the current connection; RetryConnect blanks it so Connect cannot treat the retry
    /// as the same server.
    /// </summary>
    public string _Ip { get; private set; }
    public ushort _Port { get; private set; }

    /// <summary>
    /// Address from SetNetClientUrl, kept so retries reconnect to it.
    /// </summary>
    public string _NetClientIp { get; private set; }
    public ushort _NetClientPort { get; private set; }

    /// <summary>
    /// Update does nothing until Init sets this.
    /// </summary>
    public bool _IsInit { get; private set; }

    #region Protocol

    private NetClient _netClient = new NetClient();

    internal HSWorldChatC2S.Proxy _C2SProxy = new HSWorldChatC2S.Proxy();
    internal HSWorldChatS2C.Stub _S2CStub = new HSWorldChatS2C.Stub();

    /// <summary>
    /// Reliable send context with loopback and encryption off, built in SetRMI and used for every
    /// request.
    /// </summary>
    private RmiContext _rmiReliable; 
    private Nettention.Proud.HostID _channelGroupID;

    #endregion

    #region Unity_Method

    /// <summary>
    /// Makes Setup attach handlers a single time even if called again.
    /// </summary>
    private bool _isSetProud = false;
    private int _retryConnectCount = 0;
    /// <summary>
    /// Set when a connection attempt fails; Update then counts _reconnectWaitTime down to the next
    /// retry.
    /// </summary>
    private bool _isFailedConnect = false;
    private float _reconnectWaitTime = 0;
    /// <summary>
    /// Set when Update notices a disconnect and retries; cleared only by a successful join, so one
    /// disconnect gives one immediate retry and later attempts go through the timer.
    /// </summary>
    private bool _isDisconnectCatch = false;
    /// <summary>
    /// True from Connect until OnJoinServerComplete, so Update does not start a retry while an
    /// attempt is pending.
    /// </summary>
    private bool _isConnectWait = false;

    public void Init()
    {
        _IsInit = true;
    }

    public override void Release()
    {
        base.Release();
    }

    void OnDestroy()
    {
        // The leave request goes out while the client is still connected, before it is disposed.
        RequestLeaveChannel();
        _netClient.Dispose();
    }

    void Update()
    {
        if(NetworkManager.instance._is_mac_address_err)
        {
            return;
        }

        if (!_IsInit)
            return;

        // Chat waits for the main channel connection; FrameMove is skipped too, so pending
        // callbacks stay queued until then.
        if (!SingletonGameObjectBase<ChannelNetClient>.Instance._IsConnected || !SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel)
            return;

        if (_netClient != null)
        {
            // FrameMove delivers pending callbacks such as OnJoinServerComplete and the S2C
            // notifications on this thread.
            _netClient.FrameMove();
        }

        // Trace: OnLeaveServer clears _IsConnected, and the next frame sets the catch flag and
        // retries; if that fails, the timer starts at 10 and each frame subtracts deltaTime until
        // it drops below zero, then retries again.
        if (_IsConnected == false && _isConnectWait == false && _isDisconnectCatch == false)
        {
            _isDisconnectCatch = true;
            RetryConnect();
        }
        else if (_isFailedConnect == true)
        {
            if (_IsConnected == true)
            {
                // A connection that came up during the wait cancels the pending retry.
                _isFailedConnect = false;
            }
            else
            {
                _reconnectWaitTime -= Time.deltaTime;
                if (_reconnectWaitTime < 0)
                {
                    _isFailedConnect = false;
                    RetryConnect();
                }
            }
        }
    }

    #endregion

    #region Init

    protected override void _Awake()
    {
        base._Awake();

        Setup();
    }

    /// <summary>
    /// Runs from _Awake, so handlers are attached before any Connect call.
    /// </summary>
    void Setup()
    {
        if (_isSetProud == false)
        {
            SetRMI();
            SetAttach();
        }

        _isSetProud = true;
    }

    #endregion

    public void Disconnect()
    {
        // Does nothing when not connected.
        if (_IsConnected == true)
        {
            _netClient.Disconnect();
        }
    }

    void SetRMI()
    {
        _rmiReliable = RmiContext.ReliableSend.Clone();
        _rmiReliable.enableLoopback = false;
        _rmiReliable.encryptMode = EncryptMode.None;
    }

    void SetAttach()
    {
        _netClient.JoinServerCompleteHandler = OnJoinServerComplete;
        _netClient.LeaveServerHandler = OnLeaveServer;

        _netClient.ErrorHandler = OnError;
        _netClient.WarningHandler = OnWarning;
        _netClient.InformationHandler = OnInformation;
        _netClient.ExceptionHandler = OnException;

        _S2CStub.NotifyMegaphone = NotifyMegaphone;
        _S2CStub.NotifyJackpot = NotifyJackpot;
        _S2CStub.NotifyGetItem = NotifyGetItem;
        _S2CStub.NotifyIntensify = NotifyIntensify;
        _S2CStub.NotifyGMMessage = NotifyGMMessage;
        _S2CStub.NotifyRegisterInfoComplete = NotifyRegisterInfoComplete;
        _S2CStub.NotifyChangeChannel = NotifyChangeChannel;
        _S2CStub.NotifyJoinChannel = NotifyJoinChannel;

        _netClient.AttachProxy(_C2SProxy);
        _netClient.AttachStub(_S2CStub);
    }

    public void SetNetClientUrl(string ip, ushort port)
    {
        _NetClientIp = ip;
        _NetClientPort = port;

        Connect(_NetClientIp, _NetClientPort);
    }

    /// <summary>
    /// Returns true when a connection started or the same address is already connected; false for
    /// the MAC error flag, an empty ip, port 0 or an immediate failure, which also arms the retry
    /// timer. The real outcome arrives later in OnJoinServerComplete.
    /// </summary>
    public bool Connect(string ip, ushort port)
    {
        if (NetworkManager.instance._is_mac_address_err)
        {
            return false;
        }

        if (string.IsNullOrEmpty(ip) || port == 0)
        {
            return false;
        }

        // Same address while connected and no retry underway is a no-op success; any other case
        // disconnects first, so connected to A, Connect(B) drops A and then connects to B.
        if (_IsConnected == true && _isDisconnectCatch == false)
        {
            if (ip == _Ip && port == _Port)
            {
                return true;
            }
            else
            {
                Disconnect();
            }
        }
        else
        {
            Disconnect();
        }

        _Ip = ip;
        _Port = port;

        var param = new NetConnectionParam();
        param.protocolVersion = new Nettention.Proud.Guid("{0x3ab463e2,0xbf3,0x4d2f,{0xba,0x1c,0xff,0xf9,0x77,0x66,0x4b,0xf8}}");
        param.serverPort = port;
        param.serverIP = ip;

        // Set before connecting so Update's disconnect check stays off until OnJoinServerComplete
        // clears it.
        _isConnectWait = true;

        var info = new ErrorInfo();
        if (_netClient.Connect(param, info) == false)
        {
            Debug.LogError("WorldChatNetClient.Connect -> _netClient.Connect Failed");
            _isFailedConnect = true;
            _reconnectWaitTime = ReConnectWaitTime;

            return false;
        }

        return true;
    }

    /// <summary>
    /// Clearing the address stops Connect from short-circuiting, and clearing the group ID lets
    /// registration trigger a fresh channel join.
    /// </summary>
    void RetryConnect()
    {
        _Ip = string.Empty;
        _Port = 0;
        _channelGroupID = HostID.HostID_None;

        Connect(_NetClientIp, _NetClientPort);
    }

    public void SetChannel(int channel)
    {
        // The large chat window is refreshed so it shows the new channel.
        _Channel = channel;

        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIChatLarge.GetDefaultName());
    }

    #region Callback_Method

    /// <summary>
    /// Success marks the client connected and registers it with the MAC address;
    /// NotifyRegisterInfoComplete then joins a channel. Any other result arms the retry timer.
    /// </summary>
    void OnJoinServerComplete(ErrorInfo info, ByteArray replyFromServer)
    {
        _isConnectWait = false;

        switch (info.errorType)
        {
            case ErrorType.Ok:
                {
                    _IsConnected = true;

                    _C2SProxy.RequestRegisterInfo(HostID.HostID_Server, _rmiReliable,NetworkManager.instance._mac_address);

                    // Clearing the catch flag re-enables the immediate retry for the next
                    // disconnect.
                    _isDisconnectCatch = false;
                }
                break;
            default:
                {
                    _isFailedConnect = true;
                    _reconnectWaitTime = ReConnectWaitTime;
                }
                break;
        }
    }

    #endregion

    #region C2S

    public void RequestMegaphone(string name, string msg)
    {
        if (_IsConnected)
        {
            _C2SProxy.RequestMegaphone(Nettention.Proud.HostID.HostID_Server, _rmiReliable, _Channel, name, msg);
        }
    }

    public void RequestJackpot(string name, string place, int count, int type)
    {
        if (_IsConnected)
        {
            _C2SProxy.RequestJackpot(Nettention.Proud.HostID.HostID_Server, _rmiReliable, _Channel, name, place, count, type);
        }
    }

    public void RequestGetItem(string name, string itemData, string place)
    {
        if (_IsConnected)
        {
            _C2SProxy.RequestGetItem(Nettention.Proud.HostID.HostID_Server, _rmiReliable, _Channel, name, itemData, place);
        }
    }

    public void RequestIntensify(string name, string itemData)
    {
        if (_IsConnected)
        {
            _C2SProxy.RequestIntensify(Nettention.Proud.HostID.HostID_Server, _rmiReliable, _Channel, name, itemData);
        }
    }

    /// <summary>
    /// Asks to join the chat channel numbered like ChannelNetClient's current channel.
    /// </summary>
    public void RequestJoinChannel()
    {
        if (_IsConnected)
        {
            _C2SProxy.RequestJoinChannel(Nettention.Proud.HostID.HostID_Server, _rmiReliable, SingletonGameObjectBase<ChannelNetClient>.Instance._Channel);
        }
    }

    public void RequestChangeChannel(int channelFromChatServer)
    {
        if (_IsConnected)
        {
            // Kept so the reply handler knows which channel was requested.
            _InputChannel = channelFromChatServer;
            _C2SProxy.RequestChangeChannel(Nettention.Proud.HostID.HostID_Server, _rmiReliable, channelFromChatServer);
        }
    }

    public void RequestLeaveChannel()
    {
        if (_IsConnected)
        {
            // Local channel state is cleared before the request, so _IsJoinedChannel turns false
            // at once.
            _Channel = 0;
            _channelGroupID = HostID.HostID_None;
            _C2SProxy.RequestLeaveChannel(Nettention.Proud.HostID.HostID_Server, _rmiReliable);
        }
    }

    #endregion

    #region S2C

    bool NotifyRegisterInfoComplete(Nettention.Proud.HostID hostID, Nettention.Proud.RmiContext rmi, string serverVersion, int errType)
    {
        // A nonzero errType sets the MAC error flag, which stops Update and makes Connect refuse;
        // registration still proceeds to the channel join below.
        NetworkManager.instance._is_mac_address_err = errType != 0;
        NetworkManager.instance._disconnectNetClient = NetworkManager.instance._is_mac_address_err;

        if (_IsConnected == true && _IsJoinedChannel == false)
        {
            RequestJoinChannel();
        }

        return true;
    }

    bool NotifyJoinChannel( Nettention.Proud.HostID remote, 
                            Nettention.Proud.RmiContext rmiContext, 
                            int channelFromChatServer, 
                            Nettention.Proud.HostID groupID, 
                            int error)
    {
        // Only error 0 applies the channel; other codes leave the client unjoined.
        switch (error)
        {
            case 0:
                {
                    SetChannel(channelFromChatServer);
                    ChatUtil.InsertNoticeChannel();
                    _channelGroupID = groupID;
                }
                break;
            default:
                {
                    // Do Nothing
                }
                break;
        }

        return true;
    }

    bool NotifyChangeChannel(Nettention.Proud.HostID hostID, Nettention.Proud.RmiContext rmi, List<int> channelsFromChannelServer, Nettention.Proud.HostID groupID, int error)
    {
        // 0 applies the requested channel, -1 reports a full channel, -2 reports the requested
        // number as invalid; other codes are ignored.
        switch (error)
        {
            case 0:
                {
                    SetChannel(_InputChannel);
                    ChatUtil.InsertNoticeChannel();
                    _channelGroupID = groupID;

                    // Ascending order before forwarding, so [3, 1, 2] becomes [1, 2, 3].
                    channelsFromChannelServer.Sort((int src, int des) => 
                    {
                        if (src > des)
                        {
                            return 1;
                        }
                        else if (src < des)
                        {
                            return -1;
                        }

                        return 0;
                    });

                    SingletonGameObjectBase<ChannelNetClient>.Instance.RequestChangeChannel(channelsFromChannelServer);
                }
                break;
            case -1:
                {
                    ChatUtil.InsertFullChannel();
                }
                break;
            case -2:
                {
                    ChatUtil.InsertInvalidChannel(_InputChannel.ToString());
                }
                break;
            default:
                {
                    // Do Nothing
                }
                break;
        }

        return true;
    }

    bool NotifyMegaphone(Nettention.Proud.HostID hostID, Nettention.Proud.RmiContext rmi, List<string> names, List<string> msgs)
    {
        // Notify handlers pass their lists straight to ChatManager and return true.
        SingletonGameObjectBase<ChatManager>.Instance.ReceivedMegaphone(names, msgs);

        return true;
    }

    bool NotifyJackpot(Nettention.Proud.HostID hostID, Nettention.Proud.RmiContext rmi, List<string> names, List<string> places, List<int> counts, List<int> types)
    {
        SingletonGameObjectBase<ChatManager>.Instance.ReceivedJackpot(names, places, counts, types);

        return true;
    }

    bool NotifyGetItem(Nettention.Proud.HostID hostID, Nettention.Proud.RmiContext rmi, List<string> names, List<string> itemDatas, List<string> places)
    {
        SingletonGameObjectBase<ChatManager>.Instance.ReceivedGetItem(names, itemDatas, places);

        return true;
    }

    bool NotifyIntensify(Nettention.Proud.HostID hostID, Nettention.Proud.RmiContext rmi, List<string> names, List<string> itemDatas)
    {
        SingletonGameObjectBase<ChatManager>.Instance.ReceivedIntensify(names, itemDatas);

        return true;
    }

    bool NotifyGMMessage(Nettention.Proud.HostID hostID, Nettention.Proud.RmiContext rmi, string message)
    {
        SingletonGameObjectBase<ChatManager>.Instance.ReceivedGMMessage(message);

        return true;
    }

    #endregion
    #region CallbackFunction

    void OnError(Nettention.Proud.ErrorInfo errorInfo)
    {
        string errorMessage = "OnError!! type : " + errorInfo.errorType.ToString()
                           + "  comment : " + errorInfo.ToString();
        
        // Each report carries the current chat server address.
        ProtocolManager.Instance.userProtocol.RequestSendProudError(Constants.Networks.ProudErrorCode.OnError, _Ip, _Port, errorMessage);
    }

    void OnWarning(Nettention.Proud.ErrorInfo errorInfo)
    {
        // Disconnects and bad packet formats are not reported.
        if(errorInfo.errorType == ErrorType.DisconnectFromLocal
            || errorInfo.errorType == ErrorType.DisconnectFromRemote
            || errorInfo.errorType == ErrorType.InvalidPacketFormat)
        {
            return;
        }

        string warningMessage = "OnWaning!! type : " + errorInfo.errorType.ToString()
                             + "  comment : " + errorInfo.ToString();

        ProtocolManager.Instance.userProtocol.RequestSendProudError(Constants.Networks.ProudErrorCode.OnWarning, _Ip, _Port, warningMessage);
    }

    void OnInformation(Nettention.Proud.ErrorInfo errorInfo)
    {
        string informationMessage = "OnInformation!! type : " + errorInfo.errorType.ToString()
                                 + "  comment : " + errorInfo.ToString();

        ProtocolManager.Instance.userProtocol.RequestSendProudError(Constants.Networks.ProudErrorCode.OnInformation, _Ip, _Port, informationMessage);
    }

    void OnException(Nettention.Proud.HostID remote, System.Exception e)
    {
        string exceptionMessage = "OnException!! remote : " + remote.ToString()
                               + "  message : " + e.ToString();

        ProtocolManager.Instance.userProtocol.RequestSendProudError(Constants.Networks.ProudErrorCode.OnException, _Ip, _Port, exceptionMessage);
    }

    void OnLeaveServer(ErrorInfo errorInfo)
    {
        // Clearing this is the signal Update watches to start reconnection.
        _IsConnected = false;

        string leaveServerMessage = "OnLeaveServer!! type : " + errorInfo.errorType.ToString()
                                 + "  comment : " + errorInfo.ToString();
    }
    #endregion
}
