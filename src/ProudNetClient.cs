/*
 * Wraps one ProudNet NetClient that talks to a channel server and to the other clients in the same
 * P2P channel group. Setup runs in the order SetRMI, SetAttach, then Connect, and FrameMove must
 * then be called regularly so that library events and received RMIs reach the handlers. A
 * successful server join registers the character, the NotifyRegisterInfo reply triggers a channel
 * join, and NotifyJoinChannel or NotifyChangeChannel stores the group HostID that chat and PVP
 * messages are sent to. Peer messages are matched to characters through hostInfos, which
 * NotifyHeroInfo fills and leave events empty, and most changes are forwarded to scene managers
 * such as ChannelActManager and FishingManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;

public class ProudNetClient
{
    /// <summary>
    /// Per-peer record linking a ProudNet HostID to the character sequence and name that peer
    /// announced; the parameterless constructor leaves hostID zero and name null.
    /// </summary>
    private class HostInfo
    {
        public HostID hostID;
        public string name;
        public int seq;

        public HostInfo()
        {
        }

        public HostInfo(HostID hostID, int characterSeq, string characterName)
        {
            this.hostID = hostID;
            this.name = characterName;
            this.seq = characterSeq;
        }
    }

    NetClient netClient;
    /// <summary>
    /// Server endpoint taken by the constructor and read again on every Connect call.
    /// </summary>
    String ip;
    ushort port;
    /// <summary>
    /// Sent with every RequestRegisterInfo; the constructor sets it to empty and nothing in this
    /// class assigns it afterwards.
    /// </summary>
    String macAddr;
    /// <summary>
    /// Set back to false when the player confirms the popup shown by NotifyCancelPVP or
    /// NotifyFailedPVP.
    /// </summary>
    bool _requestPopupTrimLock = false;

    /// <summary>
    /// Maps each peer HostID in the current channel to its character. NotifyHeroInfo adds or
    /// refreshes entries, OnP2PMemberLeave removes one, and leaving the server or channel or
    /// joining a channel clears it; peer handlers drop messages from any HostID with no entry.
    /// </summary>
    Dictionary<HostID, HostInfo> hostInfos = new Dictionary<HostID, HostInfo>();
    /// <summary>
    /// P2P group HostID of the joined channel and the send target for channel chat and PVP failure
    /// messages; zero means no channel, which isJoinedChannel relies on.
    /// </summary>
    HostID channelGroupID;
    /// <summary>
    /// Zeroed before each Connect and set to the HostID the server reports in NotifyRegisterInfo.
    /// </summary>
    HostID myHostID;
    PartyInviteRecvContext partyInviteRecvContext = new PartyInviteRecvContext();

    /// <summary>
    /// Sender data of one incoming PVP request; Cancel only flags it, so NotifyCancelPVP can mark a
    /// queued request without removing it from the list.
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

        public RequestPVPInfo(string name, int level, int paragonLevel, int classCode, int hs, int characterSeq, string ip, ushort port, int uid)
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

    /// <summary>
    /// Searched by sender name in NotifyCancelPVP, where only the first matching request is
    /// cancelled.
    /// </summary>
    private List<RequestPVPInfo> _waitRequestPVPs = new List<RequestPVPInfo>();

    #region RMI
    /// <summary>
    /// Both contexts are built by SetRMI, so it must run before any Request method, since each of
    /// them passes one of these.
    /// </summary>
    RmiContext rmiReliable;
    /// <summary>
    /// Same as rmiReliable but with loopback on, so a chat sent to the group is also delivered to
    /// this client's own C2C stub.
    /// </summary>
    RmiContext rmiReliableLoopBack;

    /// <summary>
    /// Proxies send RMIs and stubs receive them; SetAttach registers all four with netClient, the
    /// C2C pair for peers in the channel group and the C2S proxy with the S2C stub for the server.
    /// </summary>
    internal HSChannelC2C.Proxy _C2CProxy = new HSChannelC2C.Proxy();
    internal HSChannelC2C.Stub _C2CStub = new HSChannelC2C.Stub();

    internal BraveNor.Proxy _C2SProxy = new BraveNor.Proxy();

    internal HSChannelS2C.Stub _S2CStub = new HSChannelS2C.Stub();
    #endregion

    #region public property
    /// <summary>
    /// Queried from the library on each read rather than cached; every sending Request method
    /// except RequestAnglerList checks it first and returns silently when false.
    /// </summary>
    public bool isConnected
    {
        get
        {
            return netClient.HasServerConnection();
        }
    }

    /// <summary>
    /// True once a join or change reply has stored a nonzero group; OnLeaveServer and
    /// RequestLeaveChannel set it back to false.
    /// </summary>
    public bool isJoinedChannel
    {
        get
        {
            return channelGroupID != (HostID)0;
        }
    }

    public int lastJoinedChannel
    {
        get;
        set;
    }

    /// <summary>
    /// Set by SetChannel on a successful join or change reply, zeroed by RequestLeaveChannel, and
    /// sent with RequestAnglerList.
    /// </summary>
    public int channel
    {
        get;
        set;
    }

    /// <summary>
    /// Must be set through SetCharacterInfo before the server join completes, because
    /// OnJoinServerComplete reads its seq and name.
    /// </summary>
    public CharInfo characterInfo
    {
        get;
        set;
    }
    #endregion

    #region initialize ProudNet

    /// <summary>
    /// Only creates the NetClient and stores the endpoint; nothing is sent until Connect.
    /// </summary>
    public ProudNetClient(String ip, ushort port)
    {
        netClient = new NetClient();
        this.ip = ip;
        this.port = port;
        this.macAddr = String.Empty;
    }

    /// <summary>
    /// Starts the connection attempt; its outcome arrives later through OnJoinServerComplete, so
    /// SetAttach must already have installed the handlers.
    /// </summary>
    public void Connect()
    {
        // Cleared so no HostID from an earlier session remains until the server registers this
        // client again.
        myHostID = 0;

        // ProudNet compares this protocol version GUID with the server's and refuses the join when
        // they differ, so it has to match the server build.
        string protocolVersion = "{0x3ab463e2,0xbf3,0x4d2f,{0xba,0x1c,0xff,0xf9,0x77,0x66,0x4b,0xf8}}";

        Nettention.Proud.NetConnectionParam param = new NetConnectionParam();
        param.protocolVersion = new Nettention.Proud.Guid(protocolVersion);
        param.serverIP = ip;
        param.serverPort = port;

        netClient.Connect(param);
    }

    /// <summary>
    /// Stores a new CharInfo built from info; its seq and name are what the server registration
    /// sends.
    /// </summary>
    public void SetCharacterInfo(CharInfo info)
    {
        characterInfo = new CharInfo(info);
    }

    /// <summary>
    /// Builds two reliable-send contexts from the library preset that differ only in loopback; both
    /// send without encryption.
    /// </summary>
    public void SetRMI()
    {
        rmiReliable = RmiContext.ReliableSend.Clone();
        rmiReliable.enableLoopback = false;
        rmiReliable.encryptMode = Nettention.Proud.EncryptMode.None;

        rmiReliableLoopBack = RmiContext.ReliableSend.Clone();
        rmiReliableLoopBack.enableLoopback = true;
        rmiReliableLoopBack.encryptMode = Nettention.Proud.EncryptMode.None;
    }

    /// <summary>
    /// Routes each library event and each received RMI to a method of this class, then attaches the
    /// proxies and stubs; call it once, before Connect.
    /// </summary>
    public void SetAttach()
    {
        netClient.JoinServerCompleteHandler = new NetClient.JoinServerCompleteDelegate(OnJoinServerComplete);
        netClient.LeaveServerHandler = new NetClient.LeaveServerDelegate(OnLeaveServer);
        netClient.ErrorHandler = new NetClient.ErrorInfoDelegate(OnError);
        netClient.WarningHandler = new NetClient.ErrorInfoDelegate(OnWarning);
        netClient.InformationHandler = new NetClient.ErrorInfoDelegate(OnInformation);
        netClient.ExceptionHandler = new NetClient.ExceptionDelegate(OnException);
        netClient.P2PMemberJoinHandler = new NetClient.P2PMemberJoinDelegate(OnP2PMemberJoin);
        netClient.P2PMemberLeaveHandler = new NetClient.P2PMemberLeaveDelegate(OnP2PMemberLeave);

        _S2CStub.NotifyRegisterInfo = new HSChannelS2C.Stub.NotifyRegisterInfoDelegate(NotifyRegisterInfo);
        _S2CStub.NotifySecretResult = new HSChannelS2C.Stub.NotifySecretResultDelegate(NotifySecretResult);
        _S2CStub.NotifySecretMessage = new HSChannelS2C.Stub.NotifySecretMessageDelegate(NotifySecretMessage);
        _S2CStub.NotifyChangeChannel = new HSChannelS2C.Stub.NotifyChangeChannelDelegate(NotifyChangeChannel);
        _S2CStub.NotifyJoinChannel = new HSChannelS2C.Stub.NotifyJoinChannelDelegate(NotifyJoinChannel);
        _S2CStub.NotifyBossRaidStatus = new HSChannelS2C.Stub.NotifyBossRaidStatusDelegate(NotifyBossRaidStatus);
        _S2CStub.NotifyAnglerList = new HSChannelS2C.Stub.NotifyAnglerListDelegate(NotifyAnglerList);
        _S2CStub.NotifyFishingJoin = new HSChannelS2C.Stub.NotifyFishingJoinDelegate(NotifyFishingJoin);
        _S2CStub.NotifyFishingExit = new HSChannelS2C.Stub.NotifyFishingExitDelegate(NotifyFishingExit);
        _S2CStub.NotifyFishingJoinFailed = new HSChannelS2C.Stub.NotifyFishingJoinFailedDelegate(NotifyFishingJoinFailed);
        _S2CStub.NotifyPartyFriendInvite = new HSChannelS2C.Stub.NotifyPartyFriendInviteDelegate(NotifyPartyFriendInvite);
        _S2CStub.NotifyPartyFriendInviteResponse = new HSChannelS2C.Stub.NotifyPartyFriendInviteResponseDelegate(NotifyPartyFriendInviteResponse);

        _C2CStub.ChannelChat = new HSChannelC2C.Stub.ChannelChatDelegate(NotifyChannelChat);
        _C2CStub.HeroInfo = new HSChannelC2C.Stub.HeroInfoDelegate(NotifyHeroInfo);
        _C2CStub.HeroChangeState = new HSChannelC2C.Stub.HeroChangeStateDelegate(NotifyHeroChangeState);
        _C2CStub.HeroChangeEquipedItem = new HSChannelC2C.Stub.HeroChangeEquipedItemDelegate(NotifyHeroChangeEquipedItem);
        _C2CStub.HeroChangeEquipedCostume = new HSChannelC2C.Stub.HeroChangeEquipedCostumeDelegate(NotifyHeroChangeEquipedCostume);
        _C2CStub.HeroChangeVisibleCostume = new HSChannelC2C.Stub.HeroChangeVisibleCostumeDelegate(NotifyHeroChangeVisibleCostume);
        _C2CStub.HeroLevelUp = new HSChannelC2C.Stub.HeroLevelUpDelegate(NotifyHeroLevelUp);
        _C2CStub.HeroChangeName = new HSChannelC2C.Stub.HeroChangeNameDelegate(NotifyHeroChangeName);
        _C2CStub.HeroChangeGuild = new HSChannelC2C.Stub.HeroChangeGuildDelegate(NotifyHeroChangeGuild);
        _C2CStub.HeroDash = new HSChannelC2C.Stub.HeroDashDelegate(NotifyHeroDash);

        _C2CStub.RequestPVP = new HSChannelC2C.Stub.RequestPVPDelegate(NotifyPVP);
        _C2CStub.CancelPVP = new HSChannelC2C.Stub.CancelPVPDelegate(NotifyCancelPVP);
        _C2CStub.DenyPVP = new HSChannelC2C.Stub.DenyPVPDelegate(NotifyDenyPVP);
        _C2CStub.FailedPVP = new HSChannelC2C.Stub.FailedPVPDelegate(NotifyFailedPVP);

        // Attaching ties each proxy and stub to this NetClient, so sends go out on its connection
        // and received RMIs reach the delegates set above.
        netClient.AttachProxy(_C2CProxy);
        netClient.AttachStub(_C2CStub);

        netClient.AttachProxy(_C2SProxy);
        netClient.AttachStub(_S2CStub);
    }
    #endregion

    #region public functions
    /// <summary>
    /// Call every frame: ProudNet runs the handlers and stub delegates set in SetAttach from inside
    /// this call.
    /// </summary>
    public void FrameMove()
    {
        netClient.FrameMove();
    }

    public void SetChannel(int channel)
    {
        this.channel = channel;
    }
    #endregion

    #region events

    /// <summary>
    /// Only an Ok join proceeds, by registering the character with the server; other error types
    /// stop here, and characterInfo must be non-null at this point.
    /// </summary>
    private void OnJoinServerComplete(ErrorInfo info, ByteArray replyFromServer)
    {
        Debug.LogError("OnJoinServerComplete in and info.errorType is = " + info.errorType);
        switch (info.errorType)
        {
            #region ErrorType.Ok
            case ErrorType.Ok:
                RequestRegisterInfo(characterInfo.seq, characterInfo.name);
                break;
            #endregion
        }
    }

    /// <summary>
    /// Forgets the channel group and every peer, so isJoinedChannel turns false and HostIDs from
    /// the lost session are not matched after a reconnect.
    /// </summary>
    private void OnLeaveServer(ErrorInfo errorInfo)
    {
        string message = "OnLeaveServer!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();

        channelGroupID = 0;
        hostInfos.Clear();
    }

    private void OnError(ErrorInfo errorInfo)
    {
        // FallbackMethodError and RmiException return early here, as they do in OnWarning.
        if (errorInfo.errorType == ErrorType.FallbackMethodError || errorInfo.errorType == Nettention.Proud.ErrorType.RmiException)
        {
            return;
        }

        string message = "OnError!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();
    }

    private void OnWarning(ErrorInfo errorInfo)
    {
        if (errorInfo.errorType == ErrorType.FallbackMethodError || errorInfo.errorType == Nettention.Proud.ErrorType.RmiException)
        {
            return;
        }

        /// 로깅 허용 되지 않은 cs로 파일 전송에 관한 예외처리
        if (errorInfo.errorType == Nettention.Proud.ErrorType.SocketError)
        {
            return;
        }

        string message = "OnWaning!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();
    }

    private void OnInformation(ErrorInfo errorInfo)
    {
        string message = "OnInformation!! type : " + errorInfo.errorType.ToString() + "  comment : " + errorInfo.ToString();
    }

    private void OnException(HostID remote, Exception e)
    {
        string message = "OnException!! remote : " + remote.ToString() + "  message : " + e.ToString();
    }

    private void OnP2PMemberJoin(HostID hostID, HostID groupHostID, int memberCount, ByteArray customField)
    {
    }

    /// <summary>
    /// Only departures from the joined channel group matter. For a known peer the puppet is
    /// destroyed by its character sequence and the mapping removed, so later messages from that
    /// HostID are dropped; peers that never sent NotifyHeroInfo have no entry and are skipped.
    /// </summary>
    private void OnP2PMemberLeave(HostID hostID, HostID groupHostID, int memberCount)
    {
        if (groupHostID == channelGroupID)
        {
            if (hostInfos.ContainsKey(hostID))
            {
                int charSeq = hostInfos[hostID].seq;
                SingletonGameObjectBase<ChannelActManager>.Instance.DestroyPuppet(charSeq);
                hostInfos.Remove(hostID);
            }
        }
    }

    #endregion

    #region RequestsForS2C
    /// <summary>
    /// Sends the character sequence, name and macAddr to the server; the reply arrives as
    /// NotifyRegisterInfo, which joins a channel if none is joined yet.
    /// </summary>
    public void RequestRegisterInfo(int charSeq, string charName)
    {
        Debug.LogError(isConnected);
        if (!isConnected)
        {
            return;
        }

        _C2SProxy.RequestRegisterInfo(HostID.HostID_Server, rmiReliable, charSeq, charName, this.macAddr);
    }

    /// <summary>
    /// The reply arrives as NotifyJoinChannel, which stores the channel and group on success.
    /// </summary>
    public void RequestJoinChannel()
    {
        if (!isConnected)
        {
            return;
        }

        _C2SProxy.RequestJoinChannel(HostID.HostID_Server, rmiReliable);
    }

    /// <summary>
    /// Local channel state is cleared right after sending instead of on a reply; SetAttach installs
    /// no handler for a leave reply.
    /// </summary>
    public void RequestLeaveChannel()
    {
        if (!isConnected)
        {
            return;
        }

        _C2SProxy.RequestLeaveChannel(HostID.HostID_Server, rmiReliable);
        channel = 0;

        channelGroupID = 0;
        hostInfos.Clear();
    }

    /// <summary>
    /// The channel field is not changed here; NotifyChangeChannel updates it only when the reply
    /// reports success.
    /// </summary>
    public void RequestChangeChannel(int channel)
    {
        if (!isConnected)
        {
            return;
        }

        _C2SProxy.RequestChangeChannel(HostID.HostID_Server, rmiReliable, channel);
    }

    /// <summary>
    /// Sent to the whole channel group with the loopback context, so the sender also receives its
    /// own message through NotifyChannelChat.
    /// </summary>
    public void RequestChannelChat(string name, string msg)
    {
        if (!isConnected)
        {
            return;
        }

        _C2CProxy.ChannelChat(channelGroupID, rmiReliableLoopBack, name, msg);
    }

    private void RequestHeroInfo()
    {
    }
    #endregion
    /// <summary>
    /// Clearing first lets the NotifyAnglerList reply, which adds anglers one by one, rebuild the
    /// list instead of appending duplicates.
    /// </summary>
    public void RequestAnglerList()
    {
        SingletonGameObjectBase<FishingManager>.Instance.AnglerListClear();
        _C2SProxy.RequestAnglerList(HostID.HostID_Server, rmiReliable, channel);
    }

    /// <summary>
    /// Sent to the whole channel group; each receiver's NotifyFailedPVP reacts only when targetName
    /// equals its own hero name.
    /// </summary>
    public void RequestFailedPVP(string targetName, string senderName, int type)
    {
        if (!isConnected)
        {
            return;
        }

        _C2CProxy.FailedPVP(channelGroupID, rmiReliable, targetName, senderName, type);
    }

    #region RequestsForClient Functions
    #region update functions

    /// <summary>
    /// Adds or refreshes the HostID-to-character mapping. A zero HostID is ignored; for an existing
    /// entry a characterSeq of zero or less keeps the stored seq, while the name always ends up
    /// equal to characterName. Example: {seq 7, name A} updated with (0, B) becomes {seq 7, name
    /// B}.
    /// </summary>
    private void UpdateHostInfo(HostID hostID, int characterSeq, string characterName)
    {
        if (hostID == (HostID)0) return;
        if (hostInfos.ContainsKey(hostID))
        {
            if (characterSeq > 0)
            {
                hostInfos[hostID].seq = characterSeq;
            }

            if (hostInfos[hostID].name != characterName)
            {
                hostInfos[hostID].name = characterName;
            }
        }
        else
        {
            HostInfo hostInfo = new HostInfo(hostID, characterSeq, characterName);

            hostInfos.Add(hostInfo.hostID, hostInfo);
        }
    }
    #endregion
    #endregion

    #region NotifyCalleds

    #region ServerToClient

    /// <summary>
    /// Records this client's HostID, sets NetworkManager's _is_mac_address_err to whether errorType
    /// is nonzero and copies that into _disconnectNetClient, then joins a channel if none is
    /// joined, which is how the first join follows OnJoinServerComplete.
    /// </summary>
    private bool NotifyRegisterInfo(HostID hostID, RmiContext rmi, HostID registerHostID, string serverVersion, int errorType)
    {
        myHostID = registerHostID;
        NetworkManager.instance._is_mac_address_err = (errorType != 0);
        NetworkManager.instance._disconnectNetClient = NetworkManager.instance._is_mac_address_err;

        // 참가중인 채널이 없는 경우 채널에 입장
        if (!isJoinedChannel)
        {
            RequestJoinChannel();
        }

        return true;
    }


    /// <summary>
    /// 귓속말 결과
    /// </summary>
    /// <param name="hostID"></param>
    /// <param name="rmi"></param>
    /// <param name="toHostID">귓속말을 받는 사람 HostID</param>
    /// <param name="toName">귓속말을 받는 사람 이름</param>
    /// <param name="error">오류</param>
    /// <returns></returns>
    private bool NotifySecretResult(HostID hostID, RmiContext rmi, HostID toHostID, string toName, int error)
    {
        string systemMessage = string.Empty;

        return true;
    }

    /// <summary>
    /// 귓속말 수신
    /// </summary>
    /// <param name="hostID"></param>
    /// <param name="rmi"></param>
    /// <param name="fromHostID">귓속말 보낸사람 HostID</param>
    /// <param name="fromName">귓속말 보낸사람 이름</param>
    /// <param name="msg">귓속말 내용</param>
    /// <returns></returns>
    private bool NotifySecretMessage(HostID hostID, RmiContext rmi, HostID fromHostID, string fromName, string msg)
    {
        return true;
    }

    /// <summary>
    /// error 1 means success: channel and group are stored and the angler list is requested again.
    /// error 0 reports the channel as invalid in chat, and any other value changes nothing. Unlike
    /// NotifyJoinChannel, puppets and hostInfos are kept.
    /// </summary>
    private bool NotifyChangeChannel(HostID hostID, RmiContext rmi, int channel, HostID groupID, int error)
    {
        switch (error)
        {
            case 1: //correct!
                SetChannel(channel);
                channelGroupID = groupID;

                RequestHeroInfo();

                RequestAnglerList();
                break;

            case 0:
                ChatUtil.InsertInvalidChannel(channel.ToString());
                break;

            case -1:
                break;

            case -2:
                break;
        }

        return true;
    }

    /// <summary>
    /// On error 1 the channel and group are stored, then all puppets and hostInfos are cleared so
    /// only peers of the new group get tracked, and the angler list is requested; any other value
    /// changes nothing.
    /// </summary>
    private bool NotifyJoinChannel(HostID hostID, RmiContext rmi, int channel, HostID groupID, int error)
    {
        switch (error)
        {
            case 1: //correct!
                SetChannel(channel);
                channelGroupID = groupID;

                SingletonGameObjectBase<ChannelActManager>.Instance.Clear();
                hostInfos.Clear();
                RequestHeroInfo();

                RequestAnglerList();
                break;

            case -1:
                break;

            case -2:
                break;
        }

        return true;
    }

    private bool NotifyBossRaidStatus(HostID hostID, RmiContext rmi, int raidSeq, int raidCode, int status, int raidStartTime)
    {
        SingletonGameObjectBase<BossRaidManager>.Instance.ReceiveState(raidSeq, raidCode, status, raidStartTime);

        return true;
    }

    /// <summary>
    /// Appends each received angler; because RequestAnglerList clears the list before asking, an
    /// empty reply leaves it empty.
    /// </summary>
    private bool NotifyAnglerList(HostID remote, RmiContext rmiContext, List<Angler> angler)
    {
        for (int i = 0; i < angler.Count; ++i)
        {
            SingletonGameObjectBase<FishingManager>.Instance.AnglerAdd(angler[i]);
        }

        return true;
    }

    /// <summary>
    /// For the local hero a fishing join request goes out first, and the hero's actor is re-enabled
    /// and the angler added only when that request's callback runs; other characters are added at
    /// once.
    /// </summary>
    private bool NotifyFishingJoin(HostID remote, RmiContext rmiContext, int charSeq, int rodCode, int posIndex)
    {
        Angler angler = null;
        if (charSeq == CharacterManager.Instance._HeroSeq)
        {
            //request join for fishing
            ProtocolManager.Instance.fishingProtocol.RequestJoin(
                (bool isSuccess) =>
                {
                    CharacterManager.Instance._Hero._ActorRoot.SetActivity(true);

                    angler = new Angler();
                    angler._seq = charSeq;
                    angler._rodCode = rodCode;
                    angler._pos = posIndex;
                    SingletonGameObjectBase<FishingManager>.Instance.AnglerAdd(angler);
                }
            );
        }
        else
        {
            angler = new Angler();
            angler._seq = charSeq;
            angler._rodCode = rodCode;
            angler._pos = posIndex;
            SingletonGameObjectBase<FishingManager>.Instance.AnglerAdd(angler);
        }

        return true;
    }

    private bool NotifyFishingExit(HostID remote, RmiContext rmiContext, int charSeq)
    {
        SingletonGameObjectBase<FishingManager>.Instance.AnglerRemove(charSeq);

        return true;
    }

    /// <summary>
    /// Re-enables the hero's actor, closes the fishing log UI and shows a system popup with a
    /// single OK button.
    /// </summary>
    private bool NotifyFishingJoinFailed(HostID remote, RmiContext rmiContext)
    {
        CharacterManager.Instance._Hero._ActorRoot.SetActivity(true);
        SingletonGameObjectBase<FishingManager>.Instance._uiFishLog.CloseUI();
        SystemPopupInfo popUp = new SystemPopupInfo(920877001, null, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.None, null, null);
        UISystemPopUp.Show(popUp);
        return true;
    }

    public bool NotifyPartyFriendInvite(HostID hostID, RmiContext rmi, string sendCharName, int sendCharSeq, int sendCharClassCode, int sendCharNormalLevel, int sendCharParagonLevel, int stageCode)
    {
        partyInviteRecvContext.OnRecvPartyInvite(sendCharName, sendCharSeq, sendCharClassCode, sendCharNormalLevel, sendCharParagonLevel, stageCode);
        return true;
    }

    public bool NotifyPartyFriendInviteResponse(HostID hostID, RmiContext rmi, int sendCharSeq, int response)
    {
        // The raw int response is cast to PartyInviteRecvContext.PartyInviteResponse before being
        // passed on.
        partyInviteRecvContext.OnRecvPartyInviteResponse(sendCharSeq, (PartyInviteRecvContext.PartyInviteResponse)response);
        return true;
    }


    #endregion

    #region ClientToClient
    private bool NotifyChannelChat(HostID hostID, RmiContext rmi, string name, string msg)
    {
        return true;
    }

    /// <summary>
    /// Ignores the local hero's own info and every scene except MyVillage. A puppet is created only
    /// when none exists for this character sequence, but the HostID mapping is added or refreshed
    /// on every accepted call so later peer messages can be matched.
    /// </summary>
    private bool NotifyHeroInfo(HostID hostID, RmiContext rmi, int userSeq, int characterSeq, int level, int paragonLevel, int classCode
        , string name, Vector3 position, Vector3 direction, List<int> equipedItems, List<int> equipedCostumes, List<int> visibleCostumes, int vipLevel, List<int> equipedItemsEnchant, string guildName, int emblemCode)
    {
        if (SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq == characterSeq)
            return true;
   
        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.MyVillage:
                break;
            default:
                return true;
        }

        if (false == SingletonGameObjectBase<ChannelActManager>.Instance.IsExistPuppet(characterSeq))
        {
            ChannelActManager.UserData data = new ChannelActManager.UserData();
            data.userSeq = userSeq;
            data.characterSeq = characterSeq;
            data.level = level;
            data.paragonLevel = paragonLevel;
            data.classCode = classCode;
            data.name = name;
            data.position = position;
            data.direction = direction;
            data.equipedItems = equipedItems;
            data.equipedCostumes = equipedCostumes;
            data.visibleCostumes = visibleCostumes;
            data.vipLevel = vipLevel;
            data.equipedItemsEnchant = equipedItemsEnchant;

            data.guildName = guildName;
            data.emblemCode = emblemCode;

            SingletonGameObjectBase<ChannelActManager>.Instance.CreateUser(data);

            RequestHeroInfo();
        }
        UpdateHostInfo(hostID, characterSeq, name);

        return true;
    }

    /// <summary>
    /// This and the peer handlers below share one pattern: the sender HostID is looked up in
    /// hostInfos to get the character sequence ChannelActManager keys puppets by, and messages from
    /// unmapped hosts are dropped.
    /// </summary>
    private bool NotifyHeroChangeState(HostID hostID,
        RmiContext rmi,
        Vector3 position,
        Vector3 direction,
        int state)
    {
        if (hostInfos.ContainsKey(hostID))
        {
            SingletonGameObjectBase<ChannelActManager>.Instance.RecvState(hostInfos[hostID].seq, position, direction, (Constants.ObjectState)state);
        }

        return true;
    }

    private bool NotifyHeroChangeEquipedItem(HostID hostID, RmiContext rmi, int itemCode)
    {
        if (hostInfos.ContainsKey(hostID))
        {
            SingletonGameObjectBase<ChannelActManager>.Instance.RecvChangeEquipedItem(hostInfos[hostID].seq, itemCode);
        }

        return true;
    }

    private bool NotifyHeroChangeEquipedCostume(HostID hostID, RmiContext rmi, List<int> equipedCostumes, List<int> visibleCostumes)
    {
        if (hostInfos.ContainsKey(hostID))
        {
            SingletonGameObjectBase<ChannelActManager>.Instance.RecvChangeEquipedCostume(hostInfos[hostID].seq, equipedCostumes, visibleCostumes);
        }

        return true;
    }

    private bool NotifyHeroChangeVisibleCostume(HostID hostID, RmiContext rmi, List<int> visibleCostumes)
    {
        if (hostInfos.ContainsKey(hostID))
        {
        }

        return true;
    }

    private bool NotifyHeroLevelUp(HostID hostID, RmiContext rmi, int _levelNormal, int _levelParagon)
    {
        if (hostInfos.ContainsKey(hostID))
        {
            // Index 0 holds the normal level and index 1 the paragon level.
            int[] level = new int[2];
            level[0] = _levelNormal;
            level[1] = _levelParagon;
            SingletonGameObjectBase<ChannelActManager>.Instance.RecvLevelUp(hostInfos[hostID].seq, level);
        }

        return true;
    }

    private bool NotifyHeroChangeName(HostID hostID, RmiContext rmi, string name)
    {
        if (hostInfos.ContainsKey(hostID))
        {
            SingletonGameObjectBase<ChannelActManager>.Instance.RecvChangeName(hostInfos[hostID].seq, name);
        }

        return true;
    }

    private bool NotifyHeroChangeGuild(HostID hostID, RmiContext rmi, string name, int emblemCode)
    {
        if (hostInfos.ContainsKey(hostID))
        {
            SingletonGameObjectBase<ChannelActManager>.Instance.RecvChangeGuild(hostInfos[hostID].seq, name, emblemCode);
        }

        return true;
    }

    private bool NotifyHeroDash(HostID hostID, RmiContext rmi)
    {
        if (hostInfos.ContainsKey(hostID))
        {
            SingletonGameObjectBase<ChannelActManager>.Instance.RecvHeroDash(hostInfos[hostID].seq);
        }

        return true;
    }

    /// <summary>
    /// When this user's _PvpEnable is 0, a failure is sent with the names swapped so the requester
    /// becomes targetName. Example: A asks B, so targetName is B and senderName is A; B calls
    /// RequestFailedPVP(A, B, code), and only A's NotifyFailedPVP matches its hero name and shows
    /// the popup.
    /// </summary>
    private bool NotifyPVP(HostID hostID, RmiContext rmi, string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode, int senderHS, int senderCharSeq, string ip, ushort port, int uid)
    {
        if (GameInfo.Instance._userInfo._PvpEnable == 0)
        {
            RequestFailedPVP(senderName, targetName, 920869002);
            return true;
        }

        return true;
    }

    /// <summary>
    /// Acts only in MyVillage and only when this hero is the target. If a system popup shows a
    /// request from senderName, it is closed and replaced by a notice whose OK resets
    /// _requestPopupTrimLock; if no popup is open, the first queued request from that sender is
    /// flagged instead. A popup of another type or from another sender is left alone.
    /// </summary>
    private bool NotifyCancelPVP(HostID hostID, RmiContext rmi, string targetName, string senderName)
    {
        if (SceneManager.Instance._CurrentSceneType != SceneType.MyVillage)
        {
            return true;
        }

        if (String.Compare(targetName, CharacterManager.Instance._Hero._Info._Name) != 0)
        {
            return true;
        }

        if (UIControlManager.Instance.IsExistUIContainer(UISystemPopUp.GetDefaultName()))
        {
            UISystemPopUp uiPopup = UIControlManager.Instance.GetUIContainerBase(UISystemPopUp.GetDefaultName()) as UISystemPopUp;
            if (uiPopup._SystemPopupInfo is OtherPlayerRequestPopupInfo)
            {
                OtherPlayerRequestPopupInfo popupInfo = uiPopup._SystemPopupInfo as OtherPlayerRequestPopupInfo;
                if (popupInfo._name.Equals(senderName))
                {
                    uiPopup.Close();
                    UISystemPopUp.Show(new SystemPopupInfo(920802006, () => { _requestPopupTrimLock = false; }, UISystemPopUp.ButtonTextCode.OK));
                }
            }
        }
        else
        {
            for (int i = 0; i < _waitRequestPVPs.Count; i++)
            {
                if (_waitRequestPVPs[i]._name.Equals(senderName))
                {
                    _waitRequestPVPs[i].Cancel();
                    return true;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// For the targeted hero, shows a notice and, if the PVP wait room is open, closes it and
    /// releases the PVPNetManager instance.
    /// </summary>
    private bool NotifyDenyPVP(HostID hostID, RmiContext rmi, string targetName, string senderName)
    {
        if (String.Compare(targetName, CharacterManager.Instance._Hero._Info._Name) != 0)
        {
            return true;
        }

        UISystemPopUp.Show(new SystemPopupInfo(920869004, null, UISystemPopUp.ButtonTextCode.OK));

        string defaultName = UIModePvpWaitRoom.GetDefaultName();
        if (UIControlManager.Instance.IsExistUIContainer(defaultName))
        {
            UIControlManager.Instance.GetUIContainerBase(defaultName).Close();
            PVPNetManager.ReleaseInstance();
        }

        return true;
    }

    /// <summary>
    /// type is used as the popup's message code, and the wait-room cleanup and lock reset run only
    /// when the player confirms the popup, not on receipt.
    /// </summary>
    public bool NotifyFailedPVP(HostID hostID, RmiContext rmi,  string targetName, string senderName, int type)
    {
        if (String.Compare(targetName, CharacterManager.Instance._Hero._Info._Name) != 0)
        {
            return true;
        }

        UISystemPopUp.Show(new SystemPopupInfo(type, () =>
        {
            string defaultName = UIModePvpWaitRoom.GetDefaultName();
            if (UIControlManager.Instance.IsExistUIContainer(defaultName))
            {
                UIControlManager.Instance.GetUIContainerBase(defaultName).Close();
                PVPNetManager.ReleaseInstance();
            }

            _requestPopupTrimLock = false;
        }, UISystemPopUp.ButtonTextCode.OK));

        return true;
    }
    #endregion
    #endregion
}
