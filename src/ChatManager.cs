/*
 * Singleton hub for chat traffic. Outgoing text is passed through WordFilterManager and sent by
 * the world, channel or guild net client. Incoming server events are formatted through ChatUtil or
 * InsertMessage, which stores them in the three-tab ChatLogList and forwards them to the open
 * IChat UI. Player and system broadcasts are queued, and Update shows at most one of each at a
 * time; their completion callbacks clear the in-progress flags. _Awake reads the item-grade and
 * forge-level thresholds from DataTable, and these decide whether SendGetItem and SendIntensify
 * announce anything.
 */
using Chat;
using OBTARIX;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;

public class ChatManager : SingletonGameObjectBase<ChatManager>
{
    public readonly static int _MegaPhoneCode = 100210010;
    /// <summary>
    /// These two data table codes are read in _Awake to get the thresholds for item-acquisition and
    /// forge announcements.
    /// </summary>
    public readonly static int _GetItemGradeCode = 800206003;
    public readonly static int _IntensifyLevelCode = 800206004;
    public readonly static int _MegaphoneEventComparerTextCode = 920263013;

    private int _tabCount = 0;
    private bool _refreshOnOff = false;
    private float _curRefreshTime = 0.0f;
    private ChatTab _curTab = ChatTab.WorldChat;
    /// <summary>
    /// Holds the open chat UI, or null when none is open. CreateUI replaces it and DestroyUI clears
    /// it. InsertMessage and the SetNew methods forward to it only while it is non-null.
    /// </summary>
    private IChat _IChat = null;
    private ChatLogList _chatLogList = null;
    /// <summary>
    /// Each flag is true while a roll UI of that kind is on screen. It is reset by
    /// OnSystemBroadcastOver or OnPlayerBroadcastOver.
    /// </summary>
    private bool _inSystemBroadcast;
    private bool _inPlayerBroadcast;

    /// <summary>
    /// If the data table lacks the code, the value stays 0. If the value cannot be parsed, it
    /// becomes -1, which turns the matching announcement off.
    /// </summary>
    private int _getItemGrade;
    private int _intensifyLevel;
    private List<ChatInfo> _systemBroadcast;
    private Queue<ChatInfo> _playerBroadcast;

    public static bool _IsBlock { get; protected set; }
    public static Single _BlockTimeSeconds { get; protected set; }
    public ChatChecker _ChatChecker { get; protected set; }
    public Single _RefreshTime { get; protected set; }

    public bool _IsNewSecret { get; protected set; }
    public bool _IsNewGuild { get; protected set; }
    public bool _IsMegaphoneEventTarget { get; protected set; }

    public ChatLogList _ChatLogList { get { return _chatLogList; } }
    public ChatTab _CurTab { get { return _curTab; } set { _curTab = value; } }
    public List<ChatInfo> _SystemBroadcast { get { return _systemBroadcast; } }
    public Queue<ChatInfo> _PlayerBroadcast { get { return _playerBroadcast; } }
    /// <summary>
    /// 하위객체가 생성할 때마다 호출된다. (GameObject의 Awake역할)
    /// </summary>
    protected override void _Awake()
    {
        // The null check keeps an existing log, and ChatLogList.Setup also ignores any call after
        // its first.
        if (_chatLogList == null)
        {
            _chatLogList = new ChatLogList();
        }

        // ChatTab values cast to int index the per-tab lists, so any tab passed to InsertMessage
        // must be below this count.
        _tabCount = 3;
        _chatLogList.Setup(_tabCount);

        _curRefreshTime = Time.realtimeSinceStartup;
        _refreshOnOff = false;

        _IsNewSecret = false;
        _IsNewGuild = false;
        _IsMegaphoneEventTarget = true;

        _inPlayerBroadcast = false;
        _inSystemBroadcast = false;

        _systemBroadcast = new List<ChatInfo>();
        _playerBroadcast = new Queue<ChatInfo>();

        // Example: a stored value of "5" sets the threshold to 5, while "abc" sets it to -1, so
        // SendGetItem never sends.
        if (SingletonGameObjectBase<DataTable>.Instance.HasCode(_GetItemGradeCode) == true
            && SingletonGameObjectBase<DataTable>.Instance.HasData(_GetItemGradeCode, "value") == true)
        {
            if (Int32.TryParse(SingletonGameObjectBase<DataTable>.Instance.GetData(_GetItemGradeCode, "value").ToString(), out _getItemGrade) == false)
            {
                _getItemGrade = -1;
            }
        }

        if (SingletonGameObjectBase<DataTable>.Instance.HasCode(_IntensifyLevelCode) == true
            && SingletonGameObjectBase<DataTable>.Instance.HasData(_IntensifyLevelCode, "value") == true)
        {
            if (Int32.TryParse(SingletonGameObjectBase<DataTable>.Instance.GetData(_IntensifyLevelCode, "value").ToString(), out _intensifyLevel) == false)
            {
                _intensifyLevel = -1;
            }
        }
    }

    /// <summary>
    /// 월드서버로 부터 받는 개인 방송 정보
    /// </summary>
    /// <param name="name"></param>
    /// <param name="msg"></param>
    /// <param name="level"></param>
    public void ReceivePlayerBoardcast(string name, string msg, int level = 0)
    {
        ChatInfo info = ChatInfo.CreateInfo(name, msg, level, MessageType.PlayerBroadcast);
        // Only enqueued here; Update starts a UIScreenRool whenever this queue is non-empty and no
        // player broadcast is showing.
        _PlayerBroadcast.Enqueue(info);
    }

    /// <summary>
    /// 월드서버로 부터 받는 시스템 방송 정보
    /// </summary>
    /// <param name="msg"></param>
    public void ReceiveSystemBoardcast(string msg)
    {
        ChatInfo info = ChatInfo.CreateInfo(msg, MessageType.SystemBroadcast);
        _SystemBroadcast.Add(info);
    }

    public void AddSystemBroadcast(string msg, Int32 startRemain, Int32 endRemain)
    {
        // SystemBroadCast compares the resulting _startTime and _endTime against
        // Time.realtimeSinceStartup to decide when the message shows and when it is dropped.
        ChatInfo info = ChatInfo.CreateInfo(msg, MessageType.SystemBroadcast, startRemain, endRemain);
        _SystemBroadcast.Add(info);
    }

    /// <summary>
    /// 채팅쪽 업데이트
    /// </summary>
    void Update()
    {
        // Only one player broadcast UI exists at a time. The flag is set right after creation and
        // cleared by OnPlayerBroadcastOver.
        if (_inPlayerBroadcast == false)
        {
            if (_PlayerBroadcast.Count > 0)
            {
                UIScreenRool.Create(OnPlayerBroadcastOver);

                _inPlayerBroadcast = true;
            }
        }

        SystemBroadCast();
    }

    /// <summary>
    /// Each frame, scans for the first entry whose time window contains now. That entry is moved to
    /// the end of the list and shown, so active entries take turns. Example: with [A, B] both
    /// active, A shows and the list becomes [B, A], so B shows after A's roll ends. Entries not yet
    /// started are skipped.
    /// </summary>
    private void SystemBroadCast()
    {
        if(_inSystemBroadcast == true)
        {
            return;
        }

        if (_SystemBroadcast.Count <= 0)
        {
            return;
        }

        ChatInfo startSortInfo  = null;
        ChatInfo sortInfo   = null;

        for (Int32 i = 0; i < _SystemBroadcast.Count; ++i)
        {
            sortInfo = _SystemBroadcast[i];
            
            if(sortInfo._startTime <= Time.realtimeSinceStartup && Time.realtimeSinceStartup <= sortInfo._endTime)
            {
                // Changing the list inside the loop is allowed only because the loop breaks right
                // after.
                _SystemBroadcast.Remove(sortInfo);
                _SystemBroadcast.Add(sortInfo);

                startSortInfo = sortInfo;

                break;
            }
            else if(Time.realtimeSinceStartup >= sortInfo._endTime)
            {
                // Only one expired entry is removed per call, and nothing is shown that frame;
                // other expired entries are cleaned on later frames.
                _SystemBroadcast.Remove(sortInfo);

                break;
            }
        }

        if(startSortInfo == null)
        {
            return;
        }

        // The flag set next blocks any further system roll until this one calls
        // OnSystemBroadcastOver.
        UISystemRoll.Create(startSortInfo._Message, OnSystemBroadcastOver);

        _inSystemBroadcast = true;
    }

    void OnSystemBroadcastOver()
    {
        _inSystemBroadcast = false;
    }

    void OnPlayerBroadcastOver()
    {
        _inPlayerBroadcast = false;
    }

    /// <summary>
    /// 자동 새로고침
    /// </summary>
    /// <param name="isOn"></param>
    public void RefreshOn(bool isOn)
    {
        _refreshOnOff = isOn;
    }

    /// <summary>
    /// 채팅 UI 종료
    /// </summary>
    public void DestroyUI()
    {
        if (_IChat != null)
            _IChat.Destroy();

        // Clearing the reference means later InsertMessage calls only write to the log.
        _IChat = null;
    }

    /// <summary>
    /// 채팅 이력 정리
    /// </summary>
    /// <param name="destroy">UI도 종료할지 여부</param>
    /// <param name="logClear">이력을 모두 지울지 여부</param>
    public void Clear(bool destroy, bool logClear = false)
    {
        if (destroy == true)
        {
            DestroyUI();
        }
        // logClear defaults to false, so Enter and CreateUI drop the UI but keep the chat history.
        if (logClear == true)
        {
            _chatLogList.Clear();
        }
    }

    /// <summary>
    /// 월드로 이동시
    /// 채팅창을 초기화 한다.
    /// </summary>
    /// <param name="scene"></param>
    public void Enter(SceneType scene)
    {
        // Closes the chat UI but keeps the log, and resets the current tab to world chat.
        Clear(true);
        _curTab = ChatTab.WorldChat;
    }

    /// <summary>
    /// 채팅창에 들어가는 공지 메시지들은 모든 탭에 들어가는 것이기 때문에
    /// 먼저 게임 내 에서 로컬로만 넣고 채팅창이 종료될 때 초기화 한다.
    /// </summary>
    public void InsertDefaultMessage()
    {
        ChatUtil.InsertNoticeBlock();
        ChatUtil.InsertNoticeBlock2();
        ChatUtil.InsertNoticeSecret();
        ChatUtil.InsertNotifyGuild();
    }

    /// <summary>
    /// 설정된 사이즈로 새로운 채팅 UI를 띄운다.
    /// </summary>
    /// <param name="size"></param>
    /// <returns></returns>
    public IChat CreateUI(ChatSize size = ChatSize.Small, bool destroy = true)
    {
        // With destroy false the old UI is not destroyed, yet _IChat is overwritten, so only the
        // new UI receives InsertChat. With destroy true, a size other than Small or Large returns
        // null.
        Clear(destroy);

        switch (size)
        {
            case ChatSize.Small:
                _IChat = UIChatSmall.Create() as IChat;
                break;
            case ChatSize.Large:
                _IChat = UIChatLarge.Create() as IChat;
                break;
        }

        return _IChat;
    }

    /// <summary>
    /// 설정된 사이즈 타입으로 세로운 채팅 UI로 변경한다.
    /// </summary>
    /// <param name="size"></param>
    /// <param name="destroy"></param>
    /// <returns></returns>
    public IChat ChangeSize(ChatSize size, bool destroy = true)
    {
        return CreateUI(size, destroy);
    }

    /// <summary>
    /// 채팅창이 떠 있을 때 탭만 변경한다.
    /// </summary>
    /// <param name="tab"></param>
    public void ChangeTab(ChatTab tab)
    {
        // Acts only when the large chat UI exists; it does not change _curTab.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIChatLarge.GetDefaultName()) == true)
        {
            UIChatLarge large = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIChatLarge.GetDefaultName()) as UIChatLarge;
            large.SwitchTab(tab);
        }
    }

    /// <summary>
    /// 비밀대화에 새 메시지가 있는지 없는지 체크한다.
    /// </summary>
    /// <param name="isNew"></param>
    public void SetNewSecret(bool isNew)
    {
        // Stored whether or not a UI is open, and forwarded only when one is.
        _IsNewSecret = isNew;

        if (_IChat != null)
            _IChat.SetEnableNewSecret(isNew);
    }

    /// <summary>
    /// 길드대화에 새 메시지가 있는지 없는지 체크한다.
    /// </summary>
    /// <param name="isNew"></param>
    public void SetNewGuild(bool isNew)
    {
        _IsNewGuild = isNew;

        if (_IChat != null)
            _IChat.SetEnableNewGuild(isNew);
    }

    /// <summary>
    /// 특정 상황의 차단시간 설정
    /// </summary>
    /// <param name="seconds"></param>
    public void SetBlock(bool isBlock, Single seconds)
    {
        // Writes static properties, so the block state is shared by the whole process.
        _IsBlock = isBlock;
        _BlockTimeSeconds = seconds;
    }

    /// <summary>
    /// 메가폰 이벤트에 대상이 되는지?
    /// </summary>
    /// <param name="isMegaphoneEventTarget"></param>
    public void SetMegaphoneTarget(bool isMegaphoneEventTarget)
    {
        _IsMegaphoneEventTarget = isMegaphoneEventTarget;
    }

    /// <summary>
    /// 메가폰으로 채팅 보내기
    /// </summary>
    /// <param name="msg"></param>
    public bool SendChatMegaPhone(string msg)
    {
        // 메가폰 사용시 금칙어 검사
        msg = WordFilterManager.Instance.Replace(msg, CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel, COMMAND.ChatTypePool.megaPhone.ToString());
        // Sends the filtered text under the hero's name and returns true without waiting for the
        // server.
        SingletonGameObjectBase<WorldChatNetClient>.Instance.RequestMegaphone(CharacterManager.Instance._Hero._Info._Name, msg);

        return true;
    }

    /// <summary>
    /// 채널로 채팅 보내기
    /// </summary>
    /// <param name="msg"></param>
    public bool SendChatChannel(string msg, string data = null)
    {
        return true;
    }

    /// <summary>
    /// 대화하기로 채팅 보내기
    /// </summary>
    /// <param name="msg"></param>
    public bool SendChatSecret(string msg, string toName)
    {
        // A secret to oneself shows a notice and returns false. A null or empty toName sends
        // nothing but still returns true. The name match is exact and case-sensitive.
        if (toName != null && toName.Equals(CharacterManager.Instance._Hero._Info._Name) == true)
        {
            ChatUtil.InsertSecretForMe();
            return false;
        }
        else
        {
            if (string.IsNullOrEmpty(toName) == false)
            {
                // 귓속말일시 금칙어 검사
                msg = WordFilterManager.Instance.Replace(msg, CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel, COMMAND.ChatTypePool.secret.ToString());
                SingletonGameObjectBase<ChannelNetClient>.Instance.RequestSecret(toName, CharacterManager.Instance._Hero._Info._Name, msg);

                // Echoes the filtered text into the Secret tab locally, tagged with the
                // recipient's name.
                var info = ChatInfo.CreateInfo(toName, msg, MessageType.SecretMyChat);
                InsertMessage(ChatTab.Secret, info);
            }
        }

        return true;
    }

    /// <summary>
    /// 길드채팅으로 채팅 보내기
    /// </summary>
    /// <param name="msg"></param>
    public bool SendChatGuild(int msgType, int grade, string name, string message)
    {
        // 길드채팅일시 금칙어 검사
        message = WordFilterManager.Instance.Replace(message, CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel, COMMAND.ChatTypePool.guild.ToString());
        // Unlike SendChatSecret, no local copy is inserted here.
        SingletonGameObjectBase<GuildNetClient>.Instance.RequestChat(msgType, grade, name, message);

        return true;
    }

    public void SendGetItem(string place, EquipmentItem item)
    {
        // A threshold of -1 turns announcements off. Example: with a threshold of 4, a grade 3
        // item sends nothing and a grade 4 item is announced.
        if (this._getItemGrade < 0)
        {
            return;
        }

        if ((Int32)item._ItemTableInfo.Grade < this._getItemGrade)
        {
            return;
        }

        var protocolItem = new ProtocolItemInfo(item);
        var itemData     = protocolItem.GetStatusListString();

        SingletonGameObjectBase<WorldChatNetClient>.Instance.RequestGetItem(CharacterManager.Instance._Hero._Info._Name, itemData, place);
    }

    public void SendIntensify(int forgeLevel, EquipmentItem item)
    {
        if (_intensifyLevel < 0)
        {
            return;
        }

        // The check is inclusive: a forge level equal to the threshold is announced.
        if (forgeLevel < _intensifyLevel)
        {
            return;
        }

        var protocolItem = new ProtocolItemInfo(item);
        var itemData     = protocolItem.GetStatusListString();

        SingletonGameObjectBase<WorldChatNetClient>.Instance.RequestIntensify(CharacterManager.Instance._Hero._Info._Name, itemData);
    }
    
    public void ReceivedJoinChannel(int channel)
    {
        ChatUtil.InsertNoticeSquare();
    }

    public void ReceivedSquare(string name, string message)
    {
        ChatUtil.InsertSquare(name, message);
    }

	public void ReceivedMegaphone(List<string> names, List<string> messages)
	{
        // names[i] pairs with messages[i]; a length mismatch drops the whole batch.
        if (names.Count != messages.Count)
        {
            Debug.LogError("list count !=");
            return;
        }

        for (var i = 0; i < messages.Count; ++i)
        {
            ChatUtil.InsertMegaphone(names[i], messages[i]);
        }
    }

    public void ReceivedJackpot(List<string> names, List<string> places, List<int> counts, List<int> types)
    {
        // All four parallel lists must be non-null and the same length, or the whole batch is
        // dropped.
        if (names == null || places == null || counts == null || types == null)
        {
            Debug.LogError("names == null || places == null || counts == null || types == null");
            return;
        }

        if (names.Count != places.Count)
        {
            Debug.LogError("names.Count != places.Count");
            return;
        }

        if (names.Count != counts.Count)
        {
            Debug.LogError("names.Count != counts.Count");
            return;
        }

        if (names.Count != types.Count)
        {
            Debug.LogError("names.Count != types.Count");
            return;
        }

        for (var i = 0; i < names.Count; ++i)
        {
            ChatUtil.InsertJackpot(types[i], names[i], places[i], counts[i]);
        }
    }

    public void ReceivedSecret(string name, string msg, int level = 0)
    {
        // Incoming secrets go to the Secret tab and play the whisper sound.
        InsertMessage(ChatTab.Secret, ChatInfo.CreateInfo(name, msg, level, MessageType.Secret));

        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_whisper);
    }

    public void ReceivedSystemMessage(string msg)
    {
        // The system colour prefix is added here, so callers pass plain text.
        InsertMessage(ChatTab.WorldChat, ChatInfo.CreateInfo(ChatColor._System + msg, MessageType.SystemMessage));
    }

    public void ReceivedGetItem(List<string> names, List<string> itemDatas, List<string> places)
    {
        // After the length check, each entry with an empty field or an item that cannot be rebuilt
        // is skipped on its own.
        if (names.Count != itemDatas.Count || itemDatas.Count != places.Count)
        {
            Debug.LogError("list count !=");
            return;
        }

        var tempInt = 0;
        for (var i = 0; i < itemDatas.Count; ++i)
        {
            if (String.IsNullOrEmpty(names[i]) == true)
            {
                continue;
            }

            if (String.IsNullOrEmpty(itemDatas[i]) == true)
            {
                continue;
            }

            if (String.IsNullOrEmpty(places[i]) == true)
            {
                continue;
            }

            var protocolItem = new ProtocolItemInfo(itemDatas[i]);
            if (protocolItem == null)
            {
                continue;
            }

            var item = protocolItem.GetItem();
            if (item == null)
            {
                continue;
            }

            // Fills the localized template with two GameUtil.InsertName calls, first with the
            // coloured nick and then with the coloured place; their order decides which value is
            // placed first.
            var tempStr    = LocalizationUtil.GetMent(920263301);
            var name       = ChatColor._SystemUserNick + names[i] + ChatColor._System;
            tempStr        = GameUtil.InsertName(tempStr, name);
            var place      = String.Empty;
            // Numbers above 920000000 go through GetMent, other numbers through GetName, and
            // non-numeric text is used as it is. Example: "3001" goes to GetName, while "Town" is
            // shown unchanged.
            if (Int32.TryParse(places[i], out tempInt) == true)
            {
                if (tempInt > 920000000)
                {
                    place = LocalizationUtil.GetMent(tempInt);
                }
                else
                {
                    place = LocalizationUtil.GetName(tempInt);
                }
            }
            else
            {
                place = places[i];
            }
            var fix        = ChatColor._SystemStage + place + ChatColor._System;
            tempStr        = GameUtil.InsertName(tempStr, fix);

            InsertMessage(ChatTab.WorldChat, ChatInfo.CreateInfo(names[i], tempStr, MessageType.GetItem, item));
        }
    }

    public void ReceivedIntensify(List<string> names, List<string> itemDatas)
    {
        if (names.Count != itemDatas.Count)
        {
            Debug.LogError("list count !=");
            return;
        }

        // No empty-string checks here; only entries whose item cannot be rebuilt are skipped.
        for (var i = 0; i < itemDatas.Count; ++i)
        {
            var protocolItem = new ProtocolItemInfo(itemDatas[i]);

            var item         = protocolItem.GetItem();
            if (item != null)
            {
                var tempStr = LocalizationUtil.GetMent(920263302);
                var fix     = ChatColor._SystemUserNick + names[i] + ChatColor._System;
                tempStr     = GameUtil.InsertName(tempStr, fix);

                InsertMessage(ChatTab.WorldChat, ChatInfo.CreateInfo(tempStr, MessageType.Intensify, item));
            }
        }
    }

    /// <summary>
    /// 일반 관리자 메시지
    /// </summary>
    /// <param name="message"></param>
    public void ReceivedGMMessage(string message)
    {
        UIGMNotice.Create(message);
    }

    /// <summary>
    /// 길드 창설 메시지
    /// </summary>
    /// <param name="guildName"></param>
    /// <param name="masterName"></param>
    public void ReceivedCreateGuild(string guildName, string masterName)
    {
        ChatUtil.InsertCreateGuild(guildName, masterName);
    }

    /// <summary>
    /// 길드채팅메시지
    /// </summary>
    /// <param name="grade"></param>
    /// <param name="name"></param>
    public void ReceivedGuildLogin(int grade, string name)
    {
        ChatUtil.InsertGuildLogin(grade, name);
    }

    public void ReceiveGuildPromote(string name, int pgrade, int agrade)
    {
        ChatUtil.InsertGuildChange(name, agrade);
    }

    /// <summary>
    /// 길드채팅메시지
    /// </summary>
    /// <param name="grade"></param>
    /// <param name="name"></param>
    /// <param name="message"></param>
    public void ReceivedGuildChat(int msgType, int grade, string name, string message, int viplevel=0)
    {
        // The raw int is cast to the guild message enum; values matching no case are ignored.
        switch ((GuildNetClient.eMsgType)msgType)
        {
            case GuildNetClient.eMsgType.Normal:
                ChatUtil.InsertGuildChat(grade, name, message, viplevel);
                break;

            case GuildNetClient.eMsgType.Join:
                ChatUtil.InsertGuildPermit(name);
                break;

            case GuildNetClient.eMsgType.Login:
                ChatUtil.InsertGuildLogin(grade, name);
                break;

            case GuildNetClient.eMsgType.LogOut:
                ChatUtil.InsertGuildLogout(grade, name);
                break;

            case GuildNetClient.eMsgType.Leave:
                ChatUtil.InsertGuildWithdraw(name);
                break;

            case GuildNetClient.eMsgType.Deny:
                ChatUtil.InsertGuildKickout(name);
                break;
        }
    }
    
    /// <summary>
    /// 하나의 메시지를 지정된 위치에 삽입한다.
    /// 이 메소드는 관리 정보 리스트와 출력 정보 리스트에 모두 추가한다.
    /// </summary>
    /// <param name="tab"></param>
    /// <param name="info"></param>
    public void InsertMessage(ChatTab tab, ChatInfo info)
    {
        // The log always gets the message. The UI gets it only while one is open and the current
        // scene has finished loading, so messages that arrive during loading are kept only in the
        // log.
        _chatLogList.Add(tab, info);

        if (_IChat != null
            && SceneManager.Instance._IsLoadingCompleteCurrentScene == true)
        {
            _IChat.InsertChat(tab, info);
        }
    }
}
