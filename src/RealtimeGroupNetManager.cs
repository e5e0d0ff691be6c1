/*
 * Adds P2P group handling on top of RealtimeNetManager, keeping a P2PInfoTransfer for the group's
 * player info. It hooks the client's error, warning, information and exception events and reports
 * each to the server through the user protocol. Member leave events go into the transfer before
 * the left player's info is handed to subclasses. The expected order is CreateInfoTransfer, which
 * reads the local host ID, then OpenInfoTransfer to send local info to the group; subclasses
 * supply SendSystemInfo and route received info to RecvSystemInfo. Until CreateInfoTransfer runs,
 * the user-info and local-info properties return null and _UserCount returns 0.
 */
using System.Collections.Generic;
using Nettention.Proud;
using Constants.Networks;

using UnityEngine;

public abstract class RealtimeGroupNetManager<T> : RealtimeNetManager<T> where T : Component, ISingletonBase
{
    private P2PInfoTransfer _infoTransfer;
    
	protected HostID _p2pGroupID;

	protected int _uid;

    protected List<P2PUserInfo> _UserInfos
    {
        get
        {
            if (_infoTransfer == null)
                return null;
            // Before OpenInfoTransfer runs, this is still null, because the transfer creates its
            // list only in Open.
            return _infoTransfer._RemoteInfos;
        }
    }
    protected P2PUserInfo _MyInfo
    {
        get
        {
            if (_infoTransfer == null)
                return null;
            return _infoTransfer._MyInfo;
        }
    }

    public int _UserCount
    {
        get
        {
            if (_UserInfos == null)
                return 0;
            return _UserInfos.Count;
        }
    }
    public List<int> _CharacterSequences
    {
        get
        {
            // Builds a new list on each access, in stored order, including players marked as left.
            List<int> seqList = new List<int>();
            for (int i = 0; i < _UserInfos.Count; ++i)
                seqList.Add(_UserInfos[i]._CharInfo._Sequence);
            return seqList;
        }
    }

	public bool Connect(string ip, ushort port, int uid, System.Action<bool> connectedCallback)
    {
		_uid = uid;

		// Stores uid, then delegates to the base Connect, which validates the address and port and
		// starts the connection.
		return Connect(ip, port, connectedCallback);
	}

	protected override void SetNetClientCallback()
	{
		// The base registration of join and leave handlers runs first; these lines add the
		// group-level handlers.
		base.SetNetClientCallback();

        _netClient.ErrorHandler				= OnError;
		_netClient.WarningHandler			= OnWarning;
		_netClient.InformationHandler		= OnInformation;
		_netClient.ExceptionHandler			= OnException;
		_netClient.P2PMemberJoinHandler 	= OnP2PMemberJoin;
		_netClient.P2PMemberLeaveHandler 	= OnP2PMemberLeave;
        _netClient.ChangeP2PRelayStateHandler = OnChangeP2PRelayState;
	}

    private void OnError(ErrorInfo err)
	{
        // Cancelled operations and failed connects are not reported.
        if (err.errorType == ErrorType.OperationCancelled || err.errorType == ErrorType.ConnectFailed)
            return;

        var logText = "OnError!! type : " + err.errorType.ToString() + "  comment : " + err.ToString();

        // Sends the log text together with the current address, port and an error code naming this
        // handler.
        ProtocolManager.Instance.userProtocol.RequestSendProudError(ProudErrorCode.OnError, _Ip, _Port, logText);
    }
    private void OnWarning(ErrorInfo err)
	{
        if (err.errorType == ErrorType.OperationCancelled || err.errorType == ErrorType.ConnectFailed)
            return;

        // One further error type, given by its numeric value, is also not reported.
        if (err.errorType == (Nettention.Proud.ErrorType)33)
            return;

        var logText = "OnWaning!! type : " + err.errorType.ToString() + "  comment : " + err.ToString();

        ProtocolManager.Instance.userProtocol.RequestSendProudError(ProudErrorCode.OnWarning, _Ip, _Port, logText);
    }
    private void OnInformation(ErrorInfo err)
	{
		var logText = "OnInformation!! type : " + err.errorType.ToString() + "  comment : " + err.ToString();

        ProtocolManager.Instance.userProtocol.RequestSendProudError(ProudErrorCode.OnInformation, _Ip, _Port, logText);
    }
    private void OnException(HostID remote, System.Exception e)
	{
        var logText = "OnException!! remote : " + remote.ToString() + "  message : " + e.ToString();

        ProtocolManager.Instance.userProtocol.RequestSendProudError(ProudErrorCode.OnException, _Ip, _Port, logText);    
	}
	protected virtual void OnP2PMemberJoin(HostID host, HostID group, int memberCount, ByteArray customField)
	{
	}
	protected virtual void OnP2PMemberLeave(HostID remote, HostID group, int memberCount)
	{
        // Leave events for the local host are ignored. For any other host, RecvLeave marks its
        // info as left and returns it, or logs and returns null when the host was never recorded;
        // that value is passed to the subclass overload.
        if (remote == this._netClient.LocalHostID)
            return;

        var info = _infoTransfer.RecvLeave(remote);
        OnP2PMemberLeave(info);
	}
    protected abstract void OnP2PMemberLeave(P2PUserInfo info);
    protected virtual void OnChangeP2PRelayState(HostID remoteHostID, ErrorType reason)
    {
    }

    protected virtual bool RecvSystemInfo(HostID remote, RmiContext rmi, P2PUserInfo info, bool response)
    {
        // Info from the local host is dropped before the transfer sees it; otherwise the result
        // says whether the info was newly stored.
        if (remote == _netClient.LocalHostID)
            return false;

        return _infoTransfer.RecvInfo(remote, info, response);
    }

    public void CreateInfoTransfer()
    {
        _infoTransfer = new P2PInfoTransfer(_netClient.LocalHostID);
    }
    public void OpenInfoTransfer(int maxCount)
    {
        // SendSystemInfo becomes the transfer's send callback, used both for the group request in
        // Open and for the per-remote responses in RecvInfo.
        _infoTransfer.Open(maxCount, _p2pGroupID, SendSystemInfo);
    }
    protected abstract void SendSystemInfo(HostID target, P2PUserInfo info, bool response);


    protected void LoadAssets(System.Action<List<P2PUserInfo>> callback)
    {
        _infoTransfer.LoadAssets(callback);
    }

    protected int FindUserInfoIndex(int charSeq)
    {
        // Both overloads search linearly and return -1 when nothing matches; entries marked as
        // left are still found.
        for (int i = 0; i < _UserInfos.Count; ++i)
        {
            if (_UserInfos[i]._CharInfo._Sequence == charSeq)
                return i;
        }
        return -1;
    }
    protected int FindUserInfoIndex(HostID remote)
    {
        for (int i = 0; i < _UserInfos.Count; ++i)
        {
            if (_UserInfos[i]._HostID == remote)
                return i;
        }
        return -1;
    }
}
