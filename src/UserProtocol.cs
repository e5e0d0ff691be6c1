/*
 * Builds account, login, tutorial, VIP, purchase-log and dropout requests for the server and
 * handles the replies it routes back. Most request methods fill a ProtocolData or a dictionary,
 * send it with NetworkManager.instance.SendRequest, and pass the returned protocol id with the
 * caller's afterEvent to SetProcessAfterEvent. Replies enter through Process, which reads the
 * command number and calls the matching receive method. Each receive method first checks that the
 * reply has a dictionary data field, then writes parsed values into GameInfo, ServerListManager,
 * ItemManager, VipBenefitInfo or the open UI. Login needs a set order: RequestLoginInform's reply
 * stores the account id and the server list, and RequestLogin then sends that account id with the
 * selected server.
 */
using Constants.Networks;
using static Constants.Networks.Protocols;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UserProtocol : ProtocolBase
{
    enum USER_STATE_TYPE
    {
        NORMAL      = 1,
        BLOCK_USER  = 6,
        BLOCK_CHAT  = 7,
    }

    private Action<int, string> _receivedOtherPlatform;

    public UserProtocol()
    {
    }

    /// <summary>
    /// Lets the base class handle the reply first, then casts the Command entry to the User enum
    /// and dispatches. Commands with no case here, such as ChangeOption, DropoutRequest or
    /// DropoutCancel, get no further handling in this class.
    /// </summary>
    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);

        // The Command key must be present, because the dictionary indexer throws on a missing key.
        User User = (User)System.Convert.ToInt32(receivedData[ProtocolKey.Command]);

        switch(User)
        {
            case User.UserInfo:
                ReceiveLoginInform(receivedData);
                break;

            case User.IdLinkage:
                ReceiveAccountLinkage(receivedData);
                break;

            case User.IdUnlinkage:
                ReceiveAccountUnlinkage(receivedData);
                break;

            case User.Login:
                ReceiveLogin(receivedData);
                break;

            case User.TutorialList:
                ReceiveInformTutorial(receivedData);
                break;

            case User.TutorialClear:
                ReceiveClearTutorial(receivedData);
                break;

            case User.InformVIP:
                RecvInformVIP(receivedData);
                break;
            case User.RewardSpecialVIP:
                RecvSpecialReward(receivedData);
                break;
            case User.PurchaseVIP:
                RecvDailyPurchase(receivedData);
                break;
            case User.CashLog:
                RecvCashLog(receivedData);
                break;
        }
    }

    /// <summary>
    /// 로그인 정보를 요청합니다.
    /// </summary>
    public void RequestLoginInform(string id, int platform, Action<bool> afterEvent = null)
    {
        //로그인을 요청합니다.
        ProtocolData writeData = new ProtocolData(false);

        // platform_type, uid and shop go out for every login type. user_key and token are added
        // only for Facebook, Google and GameCenter, so any other login type sends just these three
        // fields.
        writeData.AddData("platform_type", platform);
        IgaworksManager.Instance.AdBrix_FTE("AuthServerConnectSuccess");

        writeData.AddData("uid", ClientInfo.Instance.GetUUID());
        writeData.AddData("shop", ClientInfo.Instance._StoreType);

        switch(LoginManager.Instance._LoginType)
        {
            case LoginConstants.LoginType.Facebook:
            case LoginConstants.LoginType.Google:
                writeData.AddData("user_key", LoginManager.Instance._UserKey);
                writeData.AddData("token", LoginManager.Instance._AuthToken);
                break;

            case LoginConstants.LoginType.GameCenter:
                // For GameCenter, token is a nested dictionary of the verification fields rather
                // than the auth token string used by the other two login types.
                Dictionary<string, object> GameCenterToken = new Dictionary<string, object>();

                GameCenterToken.Add("certificate", LoginManager.Instance._GameCenterInfo._PublicUrl);        //인증서 주소
                GameCenterToken.Add("signature", LoginManager.Instance._GameCenterInfo._Signature);         //검증 서명
                GameCenterToken.Add("player_id", LoginManager.Instance._GameCenterInfo._PlayerID);          //사용자 ID
                GameCenterToken.Add("bundle_id", LoginManager.Instance._GameCenterInfo._BundleID);          //번들 id 
                GameCenterToken.Add("timestamp", LoginManager.Instance._GameCenterInfo._TimeStamp);        //생성시간
                GameCenterToken.Add("salt", LoginManager.Instance._GameCenterInfo._Salt);                  //서명 생성에 사용된 임의의 데이터 

                writeData.AddData("user_key", LoginManager.Instance._UserKey);
                writeData.AddData("token", GameCenterToken);
                break;
        }

        // The id returned by SendRequest is what SetProcessAfterEvent uses to attach afterEvent to
        // this request. afterEvent may be null.
        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.User.UserInfo, writeData, true);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// 로그인 정보를 수신합니다.
    /// </summary>
    public void ReceiveLoginInform(Dictionary<string, object> receivedData)
    {
        // 에러 검사
        if (!receivedData.ContainsKey(ProtocolKey.DataField))
        {
            return;
        }

        // as yields null when the data field is not a dictionary, so a malformed reply returns
        // without touching any state.
        Dictionary<string, object> dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        IgaworksManager.Instance.AdBrix_FTE("AuthServerLoginSuccess");

        // 넷이즈 아이디
        if (dataField.ContainsKey(ProtocolKey.ZenvalorID))
        {
            // The same value is stored both as the account ID and under ZenvalorID. RequestLogin
            // reads the account ID back later.
            string accountId            = System.Convert.ToString(dataField[ProtocolKey.ZenvalorID]);

            SingletonBase<GameInfo>.Instance._userInfo.SetAccountID(accountId);
            SingletonBase<GameInfo>.Instance._userInfo.SetZenvalorID(accountId);
        }

        // The link an account waiting to be deleted is given: the dropout cancel carries it (as UserInfo.ParseData takes the login's).
        if (dataField.ContainsKey(ProtocolData.LinkField))
        {
            // Written only when the field is present. A reply without it keeps the value already
            // held by NetworkManager.
            NetworkManager.instance.C = System.Convert.ToInt32(dataField[ProtocolData.LinkField]);
        }

        if (dataField.ContainsKey("delete_time"))
        {
            int deleteTime = System.Convert.ToInt32(dataField["delete_time"]);

            // A nonzero delete_time sets the dropout flag, shows the dropout popup and returns, so
            // the server list and last login server are not read from that reply. Zero, or a
            // missing key, clears the flag and parsing goes on.
            if (deleteTime != 0)
            {
                //유저 탈퇴 진행중
                SingletonBase<GameInfo>.Instance._userInfo.SetDropoutUser(true);
                SingletonGameObjectBase<LoginManager>.Instance.ShowDropoutPopup();

                return;
            }
            else
            {
                //탈퇴 진행 아님
                SingletonBase<GameInfo>.Instance._userInfo.SetDropoutUser(false);
            }
        }
        else
        {
            SingletonBase<GameInfo>.Instance._userInfo.SetDropoutUser(false);
        }

        //서버리스트 정보
        if (dataField.ContainsKey("server_list"))
        {
            ArrayList serverList = dataField["server_list"] as ArrayList;
            // A null or empty list returns at once. The old server list is kept, and
            // last_login_server is not read for this reply.
            if (serverList == null || serverList.Count == 0)
            {
                return;
            }

            int arrayCount = serverList.Count;
            // The list is cleared only after it is known to have entries, then rebuilt in the
            // order the reply gives.
            SingletonBase<ServerListManager>.Instance.ClearServerList();
            for (int index = 0; index < arrayCount; index++)
            {
                // Each entry must be a dictionary holding server_config_idx, server_state,
                // recommend and reg_date, because the indexers throw on a missing key.
                var listInfo = serverList[index] as Dictionary<string, object>;

                int idx = System.Convert.ToInt32(listInfo["server_config_idx"]);
                int serverState = System.Convert.ToInt32(listInfo["server_state"]);
                int recommend = System.Convert.ToInt32(listInfo["recommend"]);
                // Only exactly 1 counts as recommended. For example, 0 and 2 both give false.
                bool isRecommend = recommend == 1 ? true : false;
                // Convert.ToDateTime parses a string value with the current culture's date rules.
                DateTime registerDate = System.Convert.ToDateTime(listInfo["reg_date"]);

                ServerInfo serverInfo = new ServerInfo(idx, serverState, isRecommend, registerDate);
                SingletonBase<ServerListManager>.Instance.AddServerList(serverInfo);
            }
        }

        //마지막 서버정보
        if (dataField.ContainsKey("last_login_server"))
        {
            // Reached only when the server-list step did not return early: either the key is
            // absent, or the list has at least one entry.
            SingletonBase<ServerListManager>.Instance._LastLoginServer = System.Convert.ToInt32(dataField["last_login_server"]);
        }
    }

    /// <summary>
    /// 계정 정보 연동 요청
    /// </summary>
    public void RequestAccountLinkage(int platform, Action<bool> afterEvent = null)
    {
        ProtocolData writeData = new ProtocolData(false);

        // Unlike RequestLoginInform, no shop entry is sent here.
        writeData.AddData("platform_type", platform);
        writeData.AddData("uid", ClientInfo.Instance.GetUUID());

        // GameCenter sends the literal user_key "GameCenter" with the nested verification token.
        // Every other login type falls to default and sends the stored user key and auth token.
        switch (LoginManager.Instance._LoginType)
        {
            case LoginConstants.LoginType.GameCenter:
                Dictionary<string, object> GameCenterToken = new Dictionary<string, object>();

                GameCenterToken.Add("certificate", LoginManager.Instance._GameCenterInfo._PublicUrl);        //인증서 주소
                GameCenterToken.Add("signature", LoginManager.Instance._GameCenterInfo._Signature);         //검증 서명
                GameCenterToken.Add("player_id", LoginManager.Instance._GameCenterInfo._PlayerID);          //사용자 ID
                GameCenterToken.Add("bundle_id", LoginManager.Instance._GameCenterInfo._BundleID);          //번들 id 
                GameCenterToken.Add("timestamp", LoginManager.Instance._GameCenterInfo._TimeStamp);        //생성시간
                GameCenterToken.Add("salt", LoginManager.Instance._GameCenterInfo._Salt);                  //서명 생성에 사용된 임의의 데이터 

                writeData.AddData("user_key", "GameCenter");
                writeData.AddData("token", GameCenterToken);
                break;

            default:
                writeData.AddData("user_key", LoginManager.Instance._UserKey);
                writeData.AddData("token", LoginManager.Instance._AuthToken);
                break;
        }

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.User.IdLinkage, writeData, true);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// 계정 정보 연동을 수신합니다.
    /// </summary>
    public void ReceiveAccountLinkage(Dictionary<string, object> receivedData)
    {
        // 에러 검사
        if (!receivedData.ContainsKey(ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }
    }


    /// <summary>
    /// 계정 연동 해제 요청
    /// </summary>
    public void RequestAccountUnlinkage(Action<bool> afterEvent = null)
    {
        ProtocolData writeData = new ProtocolData(false);

        // Sends the stored key and token whatever the login type, with no platform or GameCenter
        // branch.
        writeData.AddData("uid", ClientInfo.Instance.GetUUID());
        writeData.AddData("user_key", LoginManager.Instance._UserKey);
        writeData.AddData("token", LoginManager.Instance._AuthToken);

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.User.IdUnlinkage, writeData, true);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// 계정 연동 해제
    /// </summary>
    public void ReceiveAccountUnlinkage(Dictionary<string, object> receivedData)
    {
        // 에러 검사
        if (!receivedData.ContainsKey(ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }
    }


    /// <summary>
    /// 로그인 요청
    /// </summary>
    public void RequestLogin(string id, Action<bool> afterEvent = null)
    {
        //로그인을 요청합니다.
        ProtocolData writeData = new ProtocolData(false);

        // The server id is the config index of the server currently chosen in ServerListManager.
        // _curSelectInfo is dereferenced, so a server must be selected before calling.
        writeData.AddData(ProtocolKey.ZenvalorID, id);
        writeData.AddData(ProtocolKey.ServerID, SingletonBase<ServerListManager>.Instance._curSelectInfo._serverConfigIdx);

        writeData.AddData("device_type", SystemInfo.deviceModel);
        writeData.AddData("device_os", SystemInfo.operatingSystem);
        writeData.AddData("app_ver", ClientInfo.Instance._Version);

        // network is left out entirely when the device reports neither LAN nor carrier-data
        // reachability.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            writeData.AddData("network", "WIFI");
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            writeData.AddData("network", "2G/3G/4G");
        }

        // dev_token is added only when the client holds a non-empty one.
        if (false == string.IsNullOrEmpty(ClientInfo.Instance._DevToken))
        {
            writeData.AddData("dev_token", ClientInfo.Instance._DevToken);
        }

        // This is the value ReceiveLoginInform stored. A null or missing id becomes an empty
        // string, so account_id is always present in the request.
        string accountId = SingletonBase<GameInfo>.Instance._userInfo._AccountID;
        if (string.IsNullOrEmpty(accountId))
        {
            accountId = string.Empty;
        }
        writeData.AddData("account_id", accountId);
        writeData.AddData("language", LocalizationUtil.Language);

        int protocolId = NetworkManager.instance.SendRequest((int)Protocols.User.Login, writeData, true);

        // The indicator is shown after the request is sent. Delegate combination keeps the
        // caller's callback first and appends the hide. If afterEvent was null, the hide becomes
        // the whole callback.
        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;

        SetProcessAfterEvent(protocolId, afterEvent);
    }

    /// <summary>
    /// 로그인
    /// </summary>
    public void ReceiveLogin(Dictionary<string, object> receivedData)
    {
        // 에러 검사
        if (!receivedData.ContainsKey(ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        // 푸시알림이 등록되어있는 경우 => 푸시 알림 서버에 등록 요청!
        SingletonBase<PushAlertManager>.Instance.SetPushAlert(PushAlertManager.eALERT_TYPE.LOGIN);

        //맥어드레스
        if (dataField.ContainsKey("mac_address"))
        {
            // Written only when present, otherwise the previous value stays on NetworkManager.
            NetworkManager.instance._mac_address = System.Convert.ToString(dataField["mac_address"]);
        }

        //더미 유저 처리, sequence 0이면 슬롯이 비어있는 캐릭터이다.
        SingletonBase<LobbyCharacterManager>.Instance.SetCharacterSlotCode(220810001);

        // 유저 정보
        if (dataField.ContainsKey("user"))
        {
            // as yields null if user is not a dictionary, and that null is what ParseData
            // receives.
            SingletonBase<GameInfo>.Instance._userInfo.ParseData(dataField["user"] as Dictionary<string, object>);
        }

        // 넷이즈 서버 정보
        if (dataField.ContainsKey("zenvalor_chat_server"))
        {
            Dictionary<string, object> chatData = dataField["zenvalor_chat_server"] as Dictionary<string, object>;
            // A chat entry that is present but not a dictionary returns here, so SetLogin(true) at
            // the end is not reached for that reply.
            if( chatData == null )
            {
                return;
            }

            // The chat server is set only when both ip and port exist. If either is missing, login
            // still completes with the previous chat server.
            if( chatData.ContainsKey("ip") && chatData.ContainsKey("port"))
            {
                SingletonBase<GameInfo>.Instance.SetChatServer(System.Convert.ToString(chatData["ip"]), System.Convert.ToInt32(chatData["port"]));
            }
        }

        // 유저가 준비 상태에 진입했다는 것을 알립니다.
        SingletonBase<GameInfo>.Instance.SetLogin(true);
    }

    /// <summary>
    /// 튜토리얼 리스트를 요청합니다.
    /// </summary>
    public void RequestTutorialList(Action<bool> afterEvent = null)
    {
        // The in-game requests build ProtocolData with true, not the false used by the login
        // requests, and carry the user sequence, the server id and the hero sequence.
        ProtocolData writeData = new ProtocolData(true);

        writeData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        writeData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        writeData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.User.TutorialList, writeData, true);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// 튜토리얼 리스트를 수신합니다.
    /// </summary>
    void ReceiveInformTutorial(Dictionary<string, object> receivedData)
    {
        // 에러 검사
        if (!receivedData.ContainsKey(ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        // A missing or non-list tutorials entry returns before the quest, item and UI updates
        // below, so none of them run.
        if (!dataField.ContainsKey("tutorials"))
        {
            return;
        }

        ArrayList tutoriArray = dataField["tutorials"] as ArrayList;
        if (tutoriArray == null)
        {
            return;
        }

        //튜토리얼 처리
        SingletonGameObjectBase<QuestManager>.Instance.ReceiveInformTutorial(tutoriArray);

        //아이템 갱신
        SingletonBase<ItemManager>.Instance.ParseUpdateItemData(dataField);

        //재화 갱신
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());

        /// Task 갱신
        /// 전 레벨로 진행 된 Quest의 경우 보상을 받았으므로 Task 리스트를 다시갱신
        var villageMenu = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVillageMenu.GetDefaultName()) as UIVillageMenu;
        // The village menu is looked up by name and cast. If it is not open, is not a
        // UIVillageMenu or has no task panel, nothing is refreshed.
        if (villageMenu != null && villageMenu._uiTaskInfo != null)
        {
            villageMenu._uiTaskInfo.Refresh();
        }
    }

    /// <summary>
    /// 튜토리얼 완료 요청
    /// </summary>
    public void RequestTutorialClear(int tutorial, Action<bool> afterEvent = null)
    {
        ProtocolData writeData = new ProtocolData(true);

        writeData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        writeData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        writeData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        writeData.AddData("tutorial", tutorial);

        // Here the indicator is shown before sending. HideLodingIndicator is appended after the
        // caller's callback, so it runs whenever afterEvent is invoked.
        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;

        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.User.TutorialClear, writeData, true);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    /// 튜토리얼 완료 수신
    /// </summary>
    void ReceiveClearTutorial(Dictionary<string, object> receivedData)
    {
        // 에러 검사
        if (!receivedData.ContainsKey(ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        //퀘스트 보상 처리
        TutorialRewardProtocol tutorialReward = new TutorialRewardProtocol();
        // The reward is parsed from the whole data field. It is handed to QuestManager only after
        // items and the currency UI have been updated.
        tutorialReward.ParseData(dataField);

        //아이템 갱신
        SingletonBase<ItemManager>.Instance.ParseUpdateItemData(dataField);

        //재화 갱신
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());

        //UI 갱신
        SingletonGameObjectBase<QuestManager>.Instance.ReceiveReward(tutorialReward);

        /// Task 갱신
        /// 전 레벨로 진행 된 Quest의 경우 보상을 받았으므로 Task 리스트를 다시갱신
        var villageMenu = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVillageMenu.GetDefaultName()) as UIVillageMenu;
        if (villageMenu != null && villageMenu._uiTaskInfo != null)
        {
            villageMenu._uiTaskInfo.Refresh();
        }
    }

    /// <summary>
    /// 프로드에러를 전송합니다.
    /// </summary>
    public void RequestSendProudError(ProudErrorCode errorCode, string serverIP, int serverPort, string message)
    {
        // Compared with message.Length, so the limit counts UTF-16 characters, not bytes.
        const int        RequestMaxStringLength = 850;

        // 서버에서 받을수 있는 문자열 길이는 1024이다. 이것을 넘어가는 문자열에 경우 에러가 발생한다.
        if (RequestMaxStringLength < message.Length)
        {
            // Long messages are cut into 850-character pieces, each sent through this public
            // overload with its own code. Example: 2000 characters give pieces of 850, 850 and 300
            // with codes c, c+1 and c+2. Each piece is at most 850, so it takes the else branch.
            while (0 < message.Length)
            {
                int        messageLength = (message.Length > RequestMaxStringLength) ? RequestMaxStringLength : message.Length;
                string     currentMessage = message.Substring(0, messageLength);

                message = message.Substring(messageLength, message.Length - messageLength);
                // errorCode++ passes the current code, then advances the local copy, so the next
                // piece carries the following enum value.
                RequestSendProudError(errorCode++, serverIP, serverPort, currentMessage);
            }
        }
        else
        {
            // Short messages go straight to the int overload with the code unchanged.
            RequestSendProudError((int)errorCode, serverIP, serverPort, message);
        }
    }

    /// <summary>
    /// Replaces every '&amp;' with a space and every backslash with '/'. It then packs the server
    /// as a two-element list [ip, port] together with the user sequence, the code and the message.
    /// </summary>
    void RequestSendProudError(int errorCode, string serverIP, int serverPort, string message)
    {
        // 문자열에서 특수문자를 제거해야합니다.
        message = message.Replace('&', ' ');
        message = message.Replace('\\', '/');

        var server = new ArrayList();
        server.Add(serverIP);
        server.Add(serverPort);

        var data = Dic(
            "Server", server
            // key
            , ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence
            // data
            , "Code", errorCode
            , "Message", message
            );
    }

    /// <summary>
    /// The options travel as a positional list in the order pvp, party, kakao, kakaoProfile, so the
    /// receiver depends on that order. This request uses a plain dictionary and the two-argument
    /// SendRequest.
    /// </summary>
    public void RequestChangeOption(int pvp, int party, int kakao, int kakaoProfile, Action<bool> afterEvent = null)
    {
        var data = new Dictionary<string, object>();
        data.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);

        var option = new ArrayList();
        option.Add(pvp);
        option.Add(party);
        option.Add(kakao);
        option.Add(kakaoProfile);

        data.Add("Option", option);

        int id = NetworkManager.instance.SendRequest((int)Protocols.User.ChangeOption, data);
        SetProcessAfterEvent(id, afterEvent);
    }
    #region VIP

    /// <summary>
    /// VIP 정보 요청
    /// </summary>
    public void ReqInformVIP(Action<bool> afterEvent = null)
    {
        var requestData = new ProtocolData(true);

        requestData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        // Carries only the standard in-game keys. The reply is handled by RecvInformVIP through
        // Process.
        int protocolId = NetworkManager.instance.SendRequest((int)Protocols.User.InformVIP, requestData, true);
        SetProcessAfterEvent(protocolId, afterEvent);
    }

    //VIP 정보 수신
    private void RecvInformVIP(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        //VIP 등급
        if (!dataField.ContainsKey("vip_code"))
        {
            return;
        }
        // vip_code is applied first. Each later step returns when its key is missing, so a reply
        // without lists leaves the rewards and the daily flag as they were. A reply without
        // vip_exp or daily leaves the daily flag unchanged.
        int vipCode = Convert.ToInt32(dataField["vip_code"]);
        SingletonGameObjectBase<VipBenefitInfo>.Instance.SetVipCode(vipCode);

        //보상 정보 갱신
        if (!dataField.ContainsKey("lists"))
        {
            return;
        }

        ArrayList rewardList = dataField["lists"] as ArrayList;
        if (rewardList == null)
        {
            return;
        }

        SingletonGameObjectBase<VipBenefitInfo>.Instance.UpdateRewardInfo(rewardList);

        //vip 포인트
        if (!dataField.ContainsKey("vip_exp"))
        {
            return;
        }

        //일일 보상 수령 여부
        if (!dataField.ContainsKey("daily"))
        {
            return;
        }

        // The flag is inverted before use: daily true passes false, and daily false passes true.
        // Convert.ToBoolean also accepts "True" and "False" strings.
        bool hasDaily = Convert.ToBoolean(dataField["daily"]);
        SingletonGameObjectBase<VipBenefitInfo>.Instance.UpdateDailyReward(!hasDaily);
    }

    /// <summary>
    /// VIP Special 보상
    /// 아이템 보상 요청 프로토콜
    /// </summary>
    public void ReqSpecialReward(int vipCode, Action<bool> afterEvent = null)
    {
        var requestData = new ProtocolData(true);

        requestData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // The requested vip_code is sent alongside the standard in-game keys.
        requestData.AddData("vip_code", vipCode);

        int protocolId = NetworkManager.instance.SendRequest((int)Protocols.User.RewardSpecialVIP, requestData, true);
        SetProcessAfterEvent(protocolId, afterEvent);
    }

    //보상 받았을 때 처리
    public void RecvSpecialReward(Dictionary<string, object> receivedData)
    {
        //해당 보상은 받았다.
        SingletonGameObjectBase<VipBenefitInfo>.Instance.UpdateRewardInfo(SingletonGameObjectBase<VipBenefitInfo>.Instance._sendRewardCode, false);

        // The reward code recorded in VipBenefitInfo was marked just above, before this check. It
        // is therefore updated even when the reply has no usable data field.
        if (!receivedData.ContainsKey(ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (dataField.ContainsKey("item"))
        {
            // Only the nested item dictionary goes to ParseUpdateItemData here. The tutorial
            // handlers pass the whole data field instead.
            Dictionary<string, object> itemField = dataField["item"] as Dictionary<string, object>;
            SingletonBase<ItemManager>.Instance.ParseUpdateItemData(itemField);
        }

        if (dataField.ContainsKey("cash"))
        {
            // cash replaces the stored gem count with the server's value rather than adding to it.
            SingletonBase<GameInfo>.Instance._userInfo.SetGem(Convert.ToInt32(dataField["cash"]));
        }

        // The VIP window is refreshed only if it is open. A container of another type makes the
        // method return quietly.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIVip.GetDefaultName()))
        {
            UIVip vip = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVip.GetDefaultName()) as UIVip;
            if (vip == null) { return; }

            vip.Refresh();
        }
    }

    /// <summary>
    /// VIP 일일 보상
    /// 구매 요청 프로토콜
    /// </summary>
    public void ReqDailyPurchase(Action<bool> afterEvent = null)
    {
        var requestData = new ProtocolData(true);

        requestData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        int protocolId = NetworkManager.instance.SendRequest((int)Protocols.User.PurchaseVIP, requestData, true);
        SetProcessAfterEvent(protocolId, afterEvent);
    }

    //보상 받았을 때 처리
    public void RecvDailyPurchase(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (dataField.ContainsKey("cash"))
        {
            SingletonBase<GameInfo>.Instance._userInfo.SetGem(Convert.ToInt32(dataField["cash"]));
        }

        //아이템 처리
        if (dataField.ContainsKey("item"))
        {
            Dictionary<string, object> itemField = dataField["item"] as Dictionary<string, object>;
            SingletonBase<ItemManager>.Instance.ParseUpdateItemData(itemField);
        }

        // The daily reward is marked as no longer available after the cash and item updates, on
        // every reply with a valid data field.
        SingletonGameObjectBase<VipBenefitInfo>.Instance.UpdateDailyReward(false);

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIVip.GetDefaultName()))
        {
            UIVip vip = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVip.GetDefaultName()) as UIVip;
            if (vip == null) { return; }

            vip.Refresh();
        }
    }

    #endregion //VIP

    #region 로그

    /// <summary>
    /// 구매 로그 요청
    /// </summary>
    public void ReqCashLog(Action<bool> afterEvent = null)
    {
        var requestData = new ProtocolData(true);

        requestData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        int protocolId = NetworkManager.instance.SendRequest((int)Protocols.User.CashLog, requestData, true);
        SetProcessAfterEvent(protocolId, afterEvent);
    }

    //구매로그 볼 때
    public void RecvCashLog(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        // Missing fields stay 0, so once the data field is valid the purchase log window is
        // created with three numbers.
        int totalCash = 0;
        int dailyCash = 0;
        int freeCash = 0;

        if (dataField.ContainsKey("total"))
        {
            totalCash = Convert.ToInt32(dataField["total"]);
        }

        if (dataField.ContainsKey("cash"))
        {
            // The reply's cash value is the one shown as the daily amount.
            dailyCash = Convert.ToInt32(dataField["cash"]);
        }

        if (dataField.ContainsKey("freecash"))
        {
            freeCash = Convert.ToInt32(dataField["freecash"]);
        }

        UIPurchaseLog.Create(totalCash, dailyCash, freeCash);
    }

    #endregion //로그

    #region 탈퇴 신청.

    /// <summary>
    /// 회원 탈퇴 신청.
    /// </summary>
    public void RequestUserDropout(Action<bool> afterEvent = null)
    {
        var requestData = new ProtocolData(true);

        requestData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        // Sends the standard in-game keys. Process has no case for this command's reply.
        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.User.DropoutRequest, requestData, true);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    /// <summary>
    ///  회원 탈퇴 신청 취소.
    /// </summary>
    public void RequestCancelUserDropout(Action<bool> afterEvent = null)
    {
        var requestData = new ProtocolData(true);

        // No fields are added here before sending.
        int protocolID = NetworkManager.instance.SendRequest((int)Protocols.User.DropoutCancel, requestData, true);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    #endregion 회원 탈퇴 신청.
}
