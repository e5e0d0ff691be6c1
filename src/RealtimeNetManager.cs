/*
 * Base singleton for a realtime connection through a ProudNet NetClient. Start runs
 * InitializeNetworkParameters once. That method builds three RMI send contexts, then lets this
 * class and its subclasses register client handlers, network callbacks, proxies and stubs. Connect
 * validates the address, remembers it and starts an asynchronous connect. The result arrives later
 * in OnJoinServerComplete, which runs the subclass hook and then the stored callback. Update pumps
 * the client every frame, and OnDestroy disposes it.
 */
using System;
using Nettention.Proud;

using UnityEngine;

public abstract class RealtimeNetManager<T> : SingletonGameObjectBase<T> where T : Component, ISingletonBase
{
	protected NetClient _netClient = new NetClient();
	protected RmiContext _rmiReliable;
	protected RmiContext _rmiReliableLoopback;
	protected RmiContext _rmiUnreliable;

	private Action<bool> _connectedCallback;

	private string _ip;
	private ushort _port;
	private bool _isInitializedNetworkParameters;
     
    /// <summary>
    /// Passed as the connection's protocol version; ProudNet accepts the client only when this
    /// matches the server's value.
    /// </summary>
    private readonly static Nettention.Proud.Guid _connectGuid = new Nettention.Proud.Guid("{0x3ab463e2,0xbf3,0x4d2f,{0xba,0x1c,0xff,0xf9,0x77,0x66,0x4b,0xf8}}");

    public string _Ip { get { return _ip; } }
    public ushort _Port { get { return _port;  } }

	protected bool IsInitializedNetworkParameters { get { return _isInitializedNetworkParameters; } set { } }

    public bool HasServerConnection { get { return _netClient.HasServerConnection(); } }

    protected override void _Awake()
    {
        base._Awake();
    }
    protected override void _Start()
    {
        base._Start();
		// Initialization runs at Start, and Connect also calls it if it has not run yet; the flag
		// limits it to one run.
		InitializeNetworkParameters();
    }

	protected void InitializeNetworkParameters()
	{
		// 네트워크 파라미터 설정이 끝났는지
		if (_isInitializedNetworkParameters)
			return;
		
		_isInitializedNetworkParameters = true;

		// The RMI contexts are created before the registration steps below.
		SetRmi();
		SetNetClientCallback();
		SetNetworkCallback();
		NetClientAttachProxy();
		NetClientAttachSub();
	}
    protected abstract void SetNetworkCallback();
    protected abstract void NetClientAttachProxy();
    protected abstract void NetClientAttachSub();

    private void SetRmi()
	{
		// Each context is a clone, so changing loopback or encryption here leaves the library's
		// ReliableSend and UnreliableSend presets unchanged.
		_rmiUnreliable 						= RmiContext.UnreliableSend.Clone();
		_rmiUnreliable.enableLoopback 		= false;
		_rmiUnreliable.encryptMode 			= EncryptMode.none;

		_rmiReliable 						= RmiContext.ReliableSend.Clone();
		_rmiReliable.enableLoopback 		= false;
		_rmiReliable.encryptMode 			= EncryptMode.none;

		_rmiReliableLoopback 				= RmiContext.ReliableSend.Clone();
		_rmiReliableLoopback.enableLoopback 		= false;
		_rmiReliableLoopback.encryptMode 		= EncryptMode.none;
		// Set last, so this context, unlike the other two, also delivers calls to the local host.
		_rmiReliableLoopback.enableLoopback	= true;
	}

    protected virtual void OnDestroy()
	{
	    _netClient.Dispose();
    }
    
	protected virtual void SetNetClientCallback()
	{
		_netClient.JoinServerCompleteHandler	= OnJoinServerComplete;
		_netClient.LeaveServerHandler 			= OnLeaveServer;
	}
	
	protected virtual void Update()
	{
		// FrameMove dispatches the client's queued events, so the handlers registered above run
		// here inside Update; without it, no join, leave or error callback is raised.
		_netClient.FrameMove();
	}

	public void Disconnect()
	{
        // Disconnect is skipped when there is no server connection.
        if (_netClient.HasServerConnection())
        {
            _netClient.Disconnect();
        }
    }
    
    public void SetIp(string ip)
    {
        _ip = ip;
    }
    public void SetPort(ushort port)
    {
        _port = port;
    }


	public bool Connect(Action<bool> connectedCallback = null)
	{
        return Connect(_Ip, _Port, connectedCallback);
    } 
    public bool Connect(string ip, ushort port, Action<bool> connectedCallback = null)
	{
        // 맥주소 셋팅관련해서 에러나면, 접속 불가능하게...

        if (NetworkManager.instance._is_mac_address_err == true)
        {
            // Returns false without calling the callback.
            return false;
        }


        if (!IsInitializedNetworkParameters)
            InitializeNetworkParameters();

        if (string.IsNullOrEmpty(ip))
        {
            Debug.LogError("ip is null or empty");
            return false;
        }
        if (port == 0)
        {
            Debug.LogError("port is zero");
            return false;
        }

        // An existing connection counts as success: the error is logged, the callback receives
        // true at once, and nothing reconnects.
        if (_netClient.HasServerConnection())
        {
            Debug.LogError("has server connection");
            if (connectedCallback != null)
                connectedCallback(true);
            return true;
        }

        // The address and port are stored only after validation, so _Ip and _Port hold the last
        // address actually attempted.
        _ip = ip;
        _port = port;

        // The callback is kept until the join completes and is cleared as it is called, once.
        _connectedCallback 				= connectedCallback;

        // 서버접속 시도
        var connectParam 				= new NetConnectionParam();
        connectParam.serverIP 			= _ip; // 서버주소
        connectParam.serverPort 		= _port; // 서버포트
        connectParam.protocolVersion 	= _connectGuid;

        // The return value says only whether the attempt started; the real outcome comes later
        // through OnJoinServerComplete.
        return this._netClient.Connect(connectParam);
    }
    
	private void OnJoinServerComplete(ErrorInfo info, ByteArray replyFromServer)
	{
		// Only ErrorType.Ok counts as a successful join.
		var success = info.errorType == ErrorType.Ok;

		OnJoinServerComplete(success);
		
		if (_connectedCallback != null)
		{
		    // The field is cleared before the call, so a callback that starts another Connect can
		    // store its new callback without that callback being wiped afterwards.
		    var connectedCallback = _connectedCallback;
		    _connectedCallback = null;
		    connectedCallback(success);
		}
	}
	protected abstract void OnJoinServerComplete(bool hasConnection);

    private void OnLeaveServer(ErrorInfo errorInfo)
	{
		var logText = "OnLeaveServer!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();

		// Only the subclass hook runs; the error details are not passed on.
		OnLeaveServer();
    }

	protected abstract void OnLeaveServer();

    public virtual void Shutdown()
    {
        Release();
    }
}
