/*
 * Holds game-wide state in a singleton: play, difficulty, control and auto-play modes, version and
 * user info, popup guards, pause time and the chat server address. Most methods pass work on to
 * other singletons. Currency changes go to the hero held by CharacterManager and to the gem count
 * in UserInfo, and then UIControlManager refreshes the property bar. InitTempCharacter fills
 * LobbyCharacterManager, and SetTempPlayingCharacter then reads an entry from it, selects the
 * hero, equips default items and skills, and creates the hero. The actor auto-play toggle combines
 * scene type, class lookup, data-table vision values and the global time scale.
 */
using OBTARIX;
using System;
using System.Collections.Generic;

// 게임 정보
public class GameInfo : SingletonBase<GameInfo> {
    #region Singleton

    // 싱글턴 생성자
    private  GameInfo() {
        // Both version objects and the user info are built here, so their getter-only properties
        // are non-null from construction. InitEnvirionmentSetting must come after _userInfo is
        // created.
        _versionInfo  = new VersionInfo( );
        _versionInfoStreamingAsset = new VersionInfo();
        _userInfo     = new UserInfo( );
        _userInfo.InitEnvirionmentSetting();
        // Sets the suffix that GetLocalKey appends, based on the device language.
        SetLoacalSuffix();
        
        // 팝업 체크
        _isShowQuitPopup = false;
        
        // Both popup guards start false so the first ShowQuitPopup or ShowAskReviewPopup call can
        // open its popup.
        _isShowMoveReviewPopup = false;

        // 루팅 체크
        _IsRootingDevice = false;

        // 채팅 서버 정보 초기화
        SetChatServer( string.Empty, 0 );
    }
    #endregion


    #region 변수

    // 게임 정보: 플레이 형태
    public GamePlayType   _GamePlayType;

    // 게임 정보: 게임 난이도
    public GameDifficulty _GameDifficulty;

    // 게임 정보: 조작형태
    public GameControlType _ControlTtype;

    // 오토 플레이 정보
    public AutoPlayType _autoPlayType;
    /// <summary>
    /// Auto-use flags. ToggleAutoPlay(AutoPlayType) clears both when auto play is switched to None.
    /// </summary>
    public bool         _autoUseSkill;
    public bool         _autoUsePotion;

    // 플레이 종류
    public FieldPlayType _FieldPlayType;

    // 품질 타입
    public QualityType  _QualityType = QualityType.High;

    /// <summary>
    /// Both default to the string "0" until assigned from outside.
    /// </summary>
    public string DllVersion = "0";
    public string LocalDllVersion = "0";

    // 로컬 파일 체크용
    public string _localSuffix;

    // 로그인 상태 체크
    public bool _IsLogin { get; protected set; }

    // 팝업 체크
    private bool _isShowQuitPopup;
    /// <summary>
    /// Set while the review popup is open and cleared by either of its buttons, so repeated calls
    /// don't stack popups.
    /// </summary>
    private bool _isShowMoveReviewPopup;

    // 버전정보
    public VersionInfo _versionInfoStreamingAsset { get; private set; }
    /// <summary>
    /// Setters are private and only the constructor assigns these, so every caller shares the same
    /// instances for the singleton's lifetime.
    /// </summary>
    public VersionInfo _versionInfo { get; private set; }

    // 유저 정보
    public UserInfo _userInfo { get; private set; }

    // 루팅 체크
    public bool _IsRootingDevice { get; protected set; }

    // 앱 보안
    public bool _IsUsingAppsecure;
    /// <summary>
    /// SetUsingAppsecure sets _IsReadyAppsecure to true.
    /// </summary>
    public bool _IsReadyAppsecure;

    // 보안 체크후 진행
    public bool _IsConfirmAppsecure;

    // 공지 팝업
    public bool _IsOpenNoticePopup;

    // 서버 데이터 버전.
    public string serverDataVer;

    public bool _showWarnningPopup;

    // 필드 리다이렉트 예외처리
    public int _IgnoreRedirectAction;

    // Pause 시점의 시간
    public bool _InitPauseTime { get; protected set; }
    /// <summary>
    /// _PauseTime keeps its last value when SetPauseTime(false) clears _InitPauseTime, so check the
    /// flag before relying on the time.
    /// </summary>
    public DateTime _PauseTime { get; protected set; }

    // 채팅 서버 정보
    public string _Chat_Server_Ip { get; set; }
    /// <summary>
    /// SetChatServer writes both together. The constructor clears them to an empty address and port
    /// 0.
    /// </summary>
    public int    _Chat_Server_Port { get; set; }


    /// <summary>
    /// -10 marks a value as not loaded yet. The public getters below replace it with the data-table
    /// value on first read and cache it.
    /// </summary>
    private float _increaseCriProbByFireDot   = -10;      // 화상 도트딜에 의한 치명 확률 증가율
    private float _decreaseDmgReduceByBleeding = -10;      // 출혈에 의한 피해 감소율(2차)

    // 화상 도트딜에 의한 치명 확률 증가율
    public float _IncreaseCriProbByFireDot
    {
        get {
            if(_increaseCriProbByFireDot == -10)
            {
                // Loaded only on first access, so DataTable must be ready before this property is
                // first read. For example, a table value of 5 is fetched once, and every later
                // read returns 5 without touching the table.
                _increaseCriProbByFireDot = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(800193002, "value");
            }
            return _increaseCriProbByFireDot;
        }
    }
    
    // 출혈에 의한 피해 감소율(2차)
    public float _DecreaseDmgReduceByBleeding
    {
        get {
            if(_decreaseDmgReduceByBleeding == -10)
            {
                // Same lazy load and caching as above, from table row 800193001.
                _decreaseDmgReduceByBleeding = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(800193001, "value");
            }
            return _decreaseDmgReduceByBleeding;
        }
    }

    /// <summary>
    /// Applied to Time.timeScale when auto play is switched on for the player's hero.
    /// </summary>
    private float _autoPlaySpeed = 1.0f;
    public int _autoPlaySpeedLevel = 1;

    public int _PortalTableCode { get; set; }


    #endregion


    #region 메소드

    // 로그인 설정
    public void SetLogin( bool isLogin ) {
        _IsLogin = isLogin;
    }

    // 채팅 서버 정보 설정
    public void SetChatServer( string ip, int port ) {
        _Chat_Server_Ip   = ip;
        _Chat_Server_Port = port;
    }

    // 각종 구매 체크
    public bool IsPossiblePurchase( int gold, int gem, int heroCoin = 0 ) {
        // Without a hero the check is skipped and the purchase is allowed.
        if( SingletonGameObjectBase<CharacterManager>.Instance._Hero == null ) {
            return true;
        }

        // Fails when any one of gold, hero coin or gem is short. For example, 50 gold against a
        // cost of 100 shows the not-enough popup and returns false even if gems suffice.
        if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value < gold ||
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value < heroCoin ||
            _userInfo._Gem._Value < gem
            ) {
            UISystemPopUp.ShowNotEnoughGold(UICashShop.PopupGoldShop );
            return false;
        }

        return true;
    }
    


    // 보유 캐릭터 정보 생성
    public void InitTempCharacter() {
        // Clearing first means repeated calls rebuild the same five lobby entries instead of
        // adding duplicates.
        SingletonBase<LobbyCharacterManager>.Instance.ClearCharacterList();

        // Each of the five blocks below builds one class entry and passes it to
        // LobbyCharacterManager. Each entry has sequence 1 to 5, level slot 0 set to 1, slot 1 at
        // 0, and four starting equipment codes. The local variable gets a new object each time so
        // earlier entries are not overwritten.
        Constants.LobbyCharacterInfo lobbyCharacterInfo;
        lobbyCharacterInfo = new Constants.LobbyCharacterInfo();
        lobbyCharacterInfo._Sequence = 1;
        lobbyCharacterInfo._HeroClassCode = 300000001;
        lobbyCharacterInfo._Levels = new int[2];

        for(int i = 0; i < lobbyCharacterInfo._Levels.Length; ++i) {
            lobbyCharacterInfo._Levels[i] = 0;
        }

        lobbyCharacterInfo._Levels[0] = 1;
        lobbyCharacterInfo._Name = "Knight";
        lobbyCharacterInfo._EquipItemList = new List<int>();
        lobbyCharacterInfo._EquipItemList.Add(101010001);
        lobbyCharacterInfo._EquipItemList.Add(101020001);
        lobbyCharacterInfo._EquipItemList.Add(101030001);
        lobbyCharacterInfo._EquipItemList.Add(101040001);
        SingletonBase<LobbyCharacterManager>.Instance.AddLobbyCharacter(lobbyCharacterInfo);

        lobbyCharacterInfo = new Constants.LobbyCharacterInfo();
        lobbyCharacterInfo._Sequence = 2;
        lobbyCharacterInfo._HeroClassCode = 300000002;
        lobbyCharacterInfo._Levels = new int[2];

        for(int i = 0; i < lobbyCharacterInfo._Levels.Length; ++i) {
            lobbyCharacterInfo._Levels[i] = 0;
        }

        lobbyCharacterInfo._Levels[0] = 1;
        lobbyCharacterInfo._Name = "Archer";
        lobbyCharacterInfo._EquipItemList = new List<int>();
        lobbyCharacterInfo._EquipItemList.Add(102010001);
        lobbyCharacterInfo._EquipItemList.Add(102020001);
        lobbyCharacterInfo._EquipItemList.Add(102030001);
        lobbyCharacterInfo._EquipItemList.Add(102040001);
        SingletonBase<LobbyCharacterManager>.Instance.AddLobbyCharacter(lobbyCharacterInfo);

        lobbyCharacterInfo = new Constants.LobbyCharacterInfo();
        lobbyCharacterInfo._Sequence = 3;
        lobbyCharacterInfo._HeroClassCode = 300000003;
        lobbyCharacterInfo._Levels = new int[2];

        for(int i = 0; i < lobbyCharacterInfo._Levels.Length; ++i) {
            lobbyCharacterInfo._Levels[i] = 0;
        }

        lobbyCharacterInfo._Levels[0] = 1;
        lobbyCharacterInfo._Name = "Wizard";
        lobbyCharacterInfo._EquipItemList = new List<int>();
        lobbyCharacterInfo._EquipItemList.Add(103010001);
        lobbyCharacterInfo._EquipItemList.Add(103020001);
        lobbyCharacterInfo._EquipItemList.Add(103030001);
        lobbyCharacterInfo._EquipItemList.Add(103040001);
        SingletonBase<LobbyCharacterManager>.Instance.AddLobbyCharacter(lobbyCharacterInfo);

        lobbyCharacterInfo = new Constants.LobbyCharacterInfo();
        lobbyCharacterInfo._Sequence = 4;
        lobbyCharacterInfo._HeroClassCode = 300000004;
        lobbyCharacterInfo._Levels = new int[2];

        for(int i = 0; i < lobbyCharacterInfo._Levels.Length; ++i) {
            lobbyCharacterInfo._Levels[i] = 0;
        }

        lobbyCharacterInfo._Levels[0] = 1;
        lobbyCharacterInfo._Name = "Hammerlin";
        lobbyCharacterInfo._EquipItemList = new List<int>();
        lobbyCharacterInfo._EquipItemList.Add(104010001);
        lobbyCharacterInfo._EquipItemList.Add(104020001);
        lobbyCharacterInfo._EquipItemList.Add(104030001);
        lobbyCharacterInfo._EquipItemList.Add(104040001);
        SingletonBase<LobbyCharacterManager>.Instance.AddLobbyCharacter(lobbyCharacterInfo);

        lobbyCharacterInfo = new Constants.LobbyCharacterInfo();
        lobbyCharacterInfo._Sequence = 5;
        lobbyCharacterInfo._HeroClassCode = 300000005;
        lobbyCharacterInfo._Levels = new int[2];

        for(int i = 0; i < lobbyCharacterInfo._Levels.Length; ++i) {
            lobbyCharacterInfo._Levels[i] = 0;
        }

        lobbyCharacterInfo._Levels[0] = 1;
        lobbyCharacterInfo._Name = "Assassin";
        lobbyCharacterInfo._EquipItemList = new List<int>();
        lobbyCharacterInfo._EquipItemList.Add(105010001);
        lobbyCharacterInfo._EquipItemList.Add(105020001);
        lobbyCharacterInfo._EquipItemList.Add(105030001);
        lobbyCharacterInfo._EquipItemList.Add(105040001);
        SingletonBase<LobbyCharacterManager>.Instance.AddLobbyCharacter(lobbyCharacterInfo);
    }

    // 보유 캐릭터 플레이용 캐릭터 정보 생성
    public void SetTempPlayingCharacter( int seq, int[] itemCodes = null, int[] skillCodes = null ) {
        CharacterInfo heroInfo = new CharacterInfo();
        // Looks up the lobby entry by seq, so InitTempCharacter (or anything else that fills
        // LobbyCharacterManager) must already have added this seq.
        heroInfo._Sequence        = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacter(seq)._Sequence;
        heroInfo._CharacterClassCode  = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacter(seq)._HeroClassCode;
        heroInfo._Levels = new Constants.ProtectedIntVal[2];

        for(int i = 0; i < heroInfo._Levels.Length; ++i) {
            heroInfo._Levels[i] = new Constants.ProtectedIntVal();
        }

        heroInfo._Levels[0]._Value    = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacter(seq)._Levels[0];
        heroInfo._Levels[1]._Value    = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacter(seq)._Levels[1];
        heroInfo._Name                = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacter(seq)._Name;

        heroInfo._Gold = new Constants.ProtectedIntVal();
        // Temporary characters start with 300000 gold. Every other currency below gets a fresh
        // ProtectedIntVal with its default value.
        heroInfo._Gold._Value = 300000;

        heroInfo._RedTicket             = new Constants.ProtectedIntVal();
        heroInfo._Powder                = new Constants.ProtectedIntVal();
        heroInfo._PremiumPowder         = new Constants.ProtectedIntVal();
        heroInfo._AsyncLeagueCoin       = new Constants.ProtectedIntVal();
        heroInfo._SyncCoin              = new Constants.ProtectedIntVal();
        heroInfo._StealCoin             = new Constants.ProtectedIntVal();
        heroInfo._GuildCoin             = new Constants.ProtectedIntVal();
        heroInfo._FriendCoin            = new Constants.ProtectedIntVal();
        heroInfo._Daily_gold_buy_count  = new Constants.ProtectedIntVal();
        heroInfo._Gacha_Count           = new Constants.ProtectedIntVal();

        heroInfo._Gs                    = new Constants.ProtectedIntVal();

        // 히어로 선택
        SingletonGameObjectBase<CharacterManager>.Instance.SetHeroSeq( heroInfo._Sequence );

        // 장비 임시 장착
        InitItems( heroInfo._CharacterClassCode, itemCodes );

        // 스킬 임시 장착
        Dictionary<int, CharacterSkill> tempSkillList = new Dictionary<int, CharacterSkill>();

        CharacterSkill skill;

        // Caller-supplied skills are added in array order at level 1, all equipped, with positions
        // 1, 2, 3 and so on. They are keyed by each skill's _Sequence.
        if( skillCodes != null ) {
            for( int i = 0; i < skillCodes.Length; ++i ) {
                skill = new CharacterSkill( i + 1, skillCodes[i], 1, i + 1 );
                skill.SetEquip( true );
                tempSkillList.Add( skill._Sequence, skill );
            }
        } else {
            int seqPos;
            int[] skillCode = null;
            int[] skillLevel = null;

            // Without explicit skills, a class-specific set of five default skills at level 1 is
            // used. A class outside the five cases leaves skillCode null, and the hero gets an
            // empty skill list.
            switch( ( Constants.HeroClassCode ) heroInfo._CharacterClassCode ) {
                case Constants.HeroClassCode.Knight:
                    skillCode  = new int[] { 321100001, 321106001, 321105001, 321104001, 321107001 };
                    skillLevel = new int[] { 1, 1, 1, 1, 1 };
                    break;
                case Constants.HeroClassCode.Archer:
                    skillCode  = new int[] { 322100001, 322100001, 322104001, 322105001, 322106001 };
                    skillLevel = new int[] { 1, 1, 1, 1, 1 };
                    break;
                case Constants.HeroClassCode.Wizard:
                    skillCode  = new int[] { 323100001, 323100001, 323101001, 323103001, 323107001 };
                    skillLevel = new int[] { 1, 1, 1, 1, 1 };
                    break;
                case Constants.HeroClassCode.Hammerlin:
                    skillCode = new int[] { 324100001, 324100001, 324101001, 324103001, 324107001 };
                    skillLevel = new int[] { 1, 1, 1, 1, 1 };
                    break;
                case Constants.HeroClassCode.Assassin:
                    skillCode = new int[] { 325100001, 325100001, 325101001, 325103001, 325107001 };
                    skillLevel = new int[] { 1, 1, 1, 1, 1 };
                    break;
            }

            if( skillCode != null ) {
                // The fixed count of 5 matches the length of every default array above.
                for( int k = 0; k < 5; ++k ) {
                    seqPos = k + 1;
                    skill = new CharacterSkill( seqPos, skillCode[k], skillLevel[k], seqPos );
                    skill.SetEquip( true );
                    tempSkillList.Add( skill._Sequence, skill );
                }
            }
        }
        // CreateHero runs after SetHeroSeq and InitItems, both of which work from the selected
        // hero sequence.
        SingletonGameObjectBase<CharacterManager>.Instance.CreateHero( heroInfo );
        // The skill list is registered under the same sequence used to create the hero.
        SingletonBase<CharacterSkillManager>.Instance.SetSkillList( heroInfo._Sequence, tempSkillList );
    }

    // 아이템 초기화
    public void InitItems( int classCode, int[] itemCodes ) {
        // The inventory is looked up by the currently selected hero sequence, which
        // SetTempPlayingCharacter sets before calling here.
        CharacterInventory inventory = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );

        if( inventory != null ) {
            inventory.SetInvenCode( );
        }

        EquipmentItem item = null;

        // There are six slots, but each class fills only the first four. An unmatched class leaves
        // all zeros, so no item is created.
        int[] itemCode = new int[6];

        switch( ( Constants.HeroClassCode ) classCode ) {
            case Constants.HeroClassCode.Knight:
                itemCode[0] = 101010001;
                itemCode[1] = 101020001; // 방패
                itemCode[2] = 101030001;
                itemCode[3] = 101040001;
                break;
            case Constants.HeroClassCode.Archer:
                itemCode[0] = 102010001;
                itemCode[1] = 102020001;
                itemCode[2] = 102030001;
                itemCode[3] = 102040001;
                break;
            case Constants.HeroClassCode.Wizard:
                itemCode[0] = 103010001;
                itemCode[1] = 103020001; // 매지컬
                itemCode[2] = 103030001;
                itemCode[3] = 103040001;
                break;
            case Constants.HeroClassCode.Hammerlin:
                itemCode[0] = 104010001;
                itemCode[1] = 104020001;
                itemCode[2] = 104030001;
                itemCode[3] = 104040001;
                break;
            case Constants.HeroClassCode.Assassin:
                itemCode[0] = 105010001;
                itemCode[1] = 105020001; // 매지컬
                itemCode[2] = 105030001;
                itemCode[3] = 105040001;
                break;
        }

        // 무기
        if( 0 < itemCode[0] ) {
            // Creates the weapon only when that part is still empty, so calling again once
            // equipment exists adds nothing. The sub-weapon, helmet and armor blocks below follow
            // the same rule.
            if( SingletonBase<ItemManager>.Instance.GetEquipParts( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, Constants.EquipmentParts.Weapon ) == null ) {
                TempItemInfo itemInfoOrigin = SingletonBase<ItemManager>.Instance.GetRandomItemInfo( "testItemt_0", itemCode[0], itemCode[0], 1, true );
                item = SingletonBase<ItemManager>.Instance.CreateItem( itemInfoOrigin ) as EquipmentItem;
                SingletonBase<ItemManager>.Instance.AddItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, item, InventoryCategory.CharacterEquip );
            }
        }

        // 방패
        if( 0 < itemCode[1] ) {
            if( SingletonBase<ItemManager>.Instance.GetEquipParts( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, Constants.EquipmentParts.SubWeapon ) == null ) {
                TempItemInfo itemInfoOrigin = SingletonBase<ItemManager>.Instance.GetRandomItemInfo( "testItemt_1", itemCode[1], itemCode[1], 1, true );
                item = SingletonBase<ItemManager>.Instance.CreateItem( itemInfoOrigin ) as EquipmentItem;
                SingletonBase<ItemManager>.Instance.AddItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, item, InventoryCategory.CharacterEquip );
            }
        }

        // 투구
        if( 0 < itemCode[2] ) {
            if( SingletonBase<ItemManager>.Instance.GetEquipParts( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, Constants.EquipmentParts.Helmet ) == null ) {
                TempItemInfo itemInfoOrigin = SingletonBase<ItemManager>.Instance.GetRandomItemInfo( "testItemt_2", itemCode[2], itemCode[2], 1, true );
                item = SingletonBase<ItemManager>.Instance.CreateItem( itemInfoOrigin ) as EquipmentItem;
                SingletonBase<ItemManager>.Instance.AddItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, item, InventoryCategory.CharacterEquip );
            }
        }

        // 갑옷
        if( 0 < itemCode[3] ) {
            if( SingletonBase<ItemManager>.Instance.GetEquipParts( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, Constants.EquipmentParts.Armor ) == null ) {
                TempItemInfo itemInfoOrigin = SingletonBase<ItemManager>.Instance.GetRandomItemInfo( "testItemt_3", itemCode[3], itemCode[3], 1, true );
                item = SingletonBase<ItemManager>.Instance.CreateItem( itemInfoOrigin ) as EquipmentItem;
                SingletonBase<ItemManager>.Instance.AddItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, item, InventoryCategory.CharacterEquip );
            }
        }

        // Refreshes once, after all parts have been added.
        SingletonBase<ItemManager>.Instance.RefreshHeroEquipment( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
    }

    // 지역별 키값 뒤에 붙을 문자 설정
    private void SetLoacalSuffix() {
        // Only Korean sets a suffix. For any other language _localSuffix stays null.
        UnityEngine.SystemLanguage lang = UnityEngine.Application.systemLanguage;

        switch( lang ) {
            // 한국어
            case UnityEngine.SystemLanguage.Korean:
                _localSuffix = "_kr";
                break;
        }

    }

    // 로컬 키 문자 붙이기
    public string GetLocalKey( string text ) {
        // Concatenating null leaves the text unchanged. So "Title" becomes "Title_kr" on a Korean
        // device and stays "Title" elsewhere.
        return text + _localSuffix;
    }

    // 조작 방식 변경
    public void ChangePlayerControlType() {
        // Toggles between the two control types and leaves any other value as is. The skill bar
        // and hero below are updated in either case.
        if( _ControlTtype == GameControlType.MoveController )
	    {
            _ControlTtype = GameControlType.ScreenTouch;
	    } else if (_ControlTtype == GameControlType.ScreenTouch)
	    {
            _ControlTtype = GameControlType.MoveController;
	    }

        if (SingletonGameObjectBase<InputController>.Instance.SkillBar == null)
	    {
            // Fetches the skill bar from the UI container on first use and stores it on
            // InputController.
            SingletonGameObjectBase<InputController>.Instance.SkillBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase("UISkillBar") as UISkillBar;
	    }
		
	    if(SingletonGameObjectBase<InputController>.Instance.SkillBar != null)
	    {
            if (_ControlTtype == GameControlType.MoveController)
            {
                // Skill slot 1 is fully opaque with the move controller and drawn at 0.7 alpha
                // with screen touch.
                SingletonGameObjectBase<InputController>.Instance.SkillBar.SetSkillColor(1, new UnityEngine.Color(1f, 1f, 1f, 1f));
            } else if (_ControlTtype == GameControlType.ScreenTouch)
            {
                SingletonGameObjectBase<InputController>.Instance.SkillBar.SetSkillColor(1, new UnityEngine.Color(1f, 1f, 1f, 0.7f));
            }
        }        
		
		if(SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
	    {
            // The hero's actor is switched after _ControlTtype already holds the new value.
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangePlayerControlType();
	    }
    }

    // 재화 설정: int값 배열로 받을 때
    public void SetMoney( Dictionary<string, object> receivedDic, bool bInit = false ) {
        if( receivedDic == null ) {
            return;
        }

        // Expects "money" to be an ArrayList ordered gem, gold, hero coin, powder, premium powder.
        // Any missing trailing entry keeps the current value. For example, [100, 5000] sets gem
        // 100 and gold 5000 and keeps the other three. A missing key, a non-ArrayList value or an
        // empty list changes nothing.
        if( receivedDic.ContainsKey( "money" ) ) {
            System.Collections.ArrayList arrayList = receivedDic["money"] as System.Collections.ArrayList;

            if( arrayList != null ) {
                if( 0 < arrayList.Count ) {

                    int gem = _userInfo._Gem._Value;

                    if( 1 <= arrayList.Count ) {
                        gem = Convert.ToInt32(arrayList[0]);
                    }

                    int gold = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value;

                    if( 2 <= arrayList.Count ) {
                        gold = Convert.ToInt32(arrayList[1]);
                    }

                    int heroCoin = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value;

                    if( 3 <= arrayList.Count ) {
                        heroCoin = Convert.ToInt32(arrayList[2]);
                    }

                    int powder = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value;

                    if( 4 <= arrayList.Count ) {
                        powder = Convert.ToInt32(arrayList[3]);
                    }

                    int premiumPowder = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._PremiumPowder._Value;

                    if( 5 <= arrayList.Count ) {
                        premiumPowder = Convert.ToInt32(arrayList[4]);
                    }

                    // Delegates so that animation, achievement tracking and refresh happen in one
                    // place.
                    SetMoney( gem, gold, heroCoin, powder, premiumPowder, bInit );
                }
            }
        }
    }

    // 재화 설정
    public void SetMoney( int gem, int gold, int heroCoin, int powder, int premiumPowder, bool bInit = false ) {

        // Without a hero only the gem count is updated.
        if( SingletonGameObjectBase<CharacterManager>.Instance._Hero != null ) {

            // The change flags compare against the old values, so this must run before SetProperty
            // overwrites them.
            SingletonGameObjectBase<UIControlManager>.Instance.PropertyAnim( _userInfo._Gem._Value != gem,
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value != gold,
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value != heroCoin,
                false,
                 SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value != powder,
                 SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._PremiumPowder._Value != premiumPowder,
               false, false );

            // 골드 획득 목표 : 초기화가 아닌 경우 획득한 값을 계산하여 골드획득 업적에 추가
            if(!bInit) {
                // Also computed before SetProperty. Current gold 1000 and new gold 1500 add 500 to
                // the gold achievement. A drop or no change adds nothing, and bInit skips this
                // step entirely.
                int receivedGoldAmount = gold - SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value;
                if(receivedGoldAmount > 0) {
                    SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo( AchieveCheckType.Achieve_GoldRate, receivedGoldAmount, false);
                }
            }


            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty( gold, heroCoin, powder, premiumPowder );
        }

        // Gems live in UserInfo, not on the hero, so they are set whether or not a hero exists.
        _userInfo.SetGem( gem );

        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    // 재화 설정: 골드
    public void SetMoney( int gold ) {
        // These single-currency setters write the value directly and refresh the bar, with no
        // animation and no achievement update.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold( gold );
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    // 재화 설정: 비취(히어로코인)
    public void SetHeroCoin( int heroCoin ) {
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_herocoin( heroCoin );
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    // 재화 설정: 파우더(강화 재료)
    public void SetPowder( int powder ) {
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_powder( powder );
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    // 골드 획득 : 캐릭터가 획득한 골드양을 추가한다.
    public void AddGold( int addValue ) {

        // 업적 : 골드 획득량 
        if(addValue > 0) {
            // Only positive amounts count toward the achievement. A negative addValue still lowers
            // gold below.
            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_GoldRate, addValue, false);
        }

        // 골드 적용
        int curGold = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value + addValue;
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold( curGold );

        // 상단바 갱신
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    // 재화 설정: 강화재료
    public void AddPowder( int powder, int premiumPowder = 0 ) {
        // 하급 재료
        int curPowder = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value + powder;
        // SetPowder refreshes the bar once, and the premium update below refreshes it again.
        SetPowder( curPowder );

        // 상급 재료
        curPowder = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._PremiumPowder._Value + premiumPowder;
        // premiumPowder defaults to 0, which leaves the premium amount unchanged.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_premiumPowder( curPowder );
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    public void ToggleAutoPlay( AutoPlayType autoPlayType ) {
        // Switching to None clears both auto-use flags even if the type was already None.
        if( autoPlayType == AutoPlayType.None ) {
            _autoUsePotion = false;
            _autoUseSkill = false;
        }

        if( _autoPlayType == autoPlayType ) {
            return;
        }

        _autoPlayType = autoPlayType;
    }

    // Actor에 대한 CharacterClassType을 받아온다.
    public int GetClassCode( Player actor ) {
        // Checks run in a fixed order and the first matching base class wins. A null actor also
        // returns 0, since every cast fails.
        if( ( actor as KnightBase ) != null ) {
            return Convert.ToInt32( Constants.HeroClassCode.Knight );
        }

        if( ( actor as ArcherBase ) != null ) {
            return Convert.ToInt32( Constants.HeroClassCode.Archer );
        }

        if( ( actor as WizardBase ) != null ) {
            return Convert.ToInt32( Constants.HeroClassCode.Wizard );
        }

        if( ( actor as HammerlinBase ) != null ) {
            return Convert.ToInt32( Constants.HeroClassCode.Hammerlin );
        }

        if( ( actor as AssassinBase ) != null ) {
            return Convert.ToInt32( Constants.HeroClassCode.Assassin );
        }

        return 0;
    }

    // 캐릭터를 자동 조작 상태로 변경한다.
    public void ToggleAutoPlay( Player actorRoot, bool onoff ) {
        // A null actor, a dead actor, a scene without auto play and an unknown class are all
        // ignored.
        if( actorRoot == null ) {
            return;
        }

        if( actorRoot._IsDie ) {
            return;
        }

        // 컨텐츠 타입별로 상태 체크
        if( !SingletonGameObjectBase<SceneManager>.Instance.IsAutoPlayScene() ) {
            return;
        }

        // 캐릭터 타입 체크
        int characterClassCode = GetClassCode( actorRoot );

        if( characterClassCode == 0 ) {
            return;
        }

        // Stays 0 when switching off, so the vision buff is cleared.
        float visionBoost = 0.0f;

        Constants.ObjectState autoPlayState = Constants.ObjectState.None;

        // 자동 조작 상태로 변경한다.
        if( onoff ) {
            // 자동 조작 루팅 경로 셋팅
            SingletonGameObjectBase<FieldPlayManager>.Instance.InitAutoPlayPathList( actorRoot );

            autoPlayState = Constants.ObjectState.AutoPlayerIdle;

            // The listed modes use a fixed 0.15 boost instead of the table-derived value.
            switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType ) {
                case SceneType.ModeInfinity:
                case SceneType.ModeBossRelay:
                case SceneType.BossRaid:
                case SceneType.AsyncPvp:
                    // 무한 대전, 보스 이어하기, 보스 레이드는 시야 15%만 보정한다.
                    visionBoost = 0.15f;
                    break;
                default:
                    // Example: a class vision of 10 halves to 5. Times a table value of 30 that
                    // gives 150, scaled by 0.01 to a boost of 1.5.
                    float visionReal   = (float)SingletonGameObjectBase<DataTable>.Instance.GetData( characterClassCode, "vision" ) * 0.5f;
                    float visionTarget = visionReal * (float)SingletonGameObjectBase<DataTable>.Instance.GetData( 800192009, "value" );
                    visionBoost = visionTarget * 0.01f;
                    break;
            }

        } else {
            // 수동 조작 변경시 타겟 리셋
            actorRoot._TargetObject = null;

            // The player's own hero returns to ActorIdle. Any other actor goes to AutoPlayerWait.
            if( actorRoot == SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot ) {
                autoPlayState = Constants.ObjectState.ActorIdle;
            }
            else {
                autoPlayState = Constants.ObjectState.AutoPlayerWait;
            }
        }

        // 자동 사용할 스킬 확률 초기화
        actorRoot.ResetAutoUseSkillRate();

        // 시야 보정값 설정
        actorRoot.SetStatusBuffValue( ObjectStatusType.Buff_Vision, visionBoost );

        // 모드 조작 변경
        if( actorRoot == SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot ) {
            // Only the player's hero changes the global mode and time scale. Turning auto on
            // records one auto-battle use and sets the time scale to _autoPlaySpeed. Turning it
            // off restores a scale of 1.
            if( onoff ) {
                SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.AddUseAutoBattle();

                _autoPlayType = AutoPlayType.Auto;
                UnityEngine.Time.timeScale = _autoPlaySpeed;
            } else {
                _autoPlayType = AutoPlayType.None;
                UnityEngine.Time.timeScale = 1.0f;
            }

            // 공격 방식 변경
            actorRoot.SetAbsoluteAttack( 0 );
        }

        // 대전 씬인 경우
        if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp ) {
            // Async PvP forces the state directly. Other scenes go through OperationChangeAuto.
            actorRoot.ChangeState( autoPlayState, true );
        }
        else {
            actorRoot.OperationChangeAuto( autoPlayState );
        }
    }

    #endregion

    // 게임 종료 팝업 표시
    public void ShowQuitPopup() {
        // 중복 팝업 체크
        if( _isShowQuitPopup ) {
            return;
        }

        // The guard is set before showing and cleared by the cancel callback, so repeated requests
        // open only one popup.
        _isShowQuitPopup = true;

        SystemPopupInfo info = new SystemPopupInfo( StringConstants.StringConst.SystemPopup.ApplicationQuitTitle, StringConstants.StringConst.SystemPopup.ApplicationQuit, SetQuit, () => _isShowQuitPopup = false, StringConstants.StringConst.Quit, StringConstants.StringConst.Cancel );

        UISystemPopUp.Show( info, true );
    }

    // 필드 강제 사냥 튜토리얼 시작
    public void ShowProgressCompulsionTutorialPopup()
    {
        // Shares the quit popup's guard, so while either popup is open the other is not shown. The
        // OK callback clears it.
        if (_isShowQuitPopup)
		{
            return;
		}

        _isShowQuitPopup = true;

        SystemPopupInfo info = new SystemPopupInfo( 920890026, () => _isShowQuitPopup = false, UISystemPopUp.ButtonTextCode.OK);

        UISystemPopUp.Show(info, true);
    }

    // 게임 종료
    public void SetQuit() {
        UnityEngine.Application.Quit( );
    }

    // 앱보안 상태 체크
    public void SetUsingAppsecure( bool isUsing ) {
        _IsReadyAppsecure = true;
    }

    // 도입부 완료 후 리뷰 팝업 출력
    public void ShowAskReviewPopup() {
        // 검수 결과 확인
        if( _versionInfo._checkInspectionThings == 1 ) {
            // Returns early when the inspection flag is 1.
            return;
        }

        // 모든 스테이지 클리어 상태면 종료
        if( _userInfo._ShopState >= 99 ) {
            // A shop state of 99 or more counts as all stages cleared, so there is no prompt.
            return;
        }

        if( SingletonGameObjectBase<CharacterManager>.Instance._Hero == null ) {
            return;
        }

        if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._RecentLevelType != LevelType.Normal ) {
            return;
        }

        // 중복 팝업 체크
        if( _isShowMoveReviewPopup ) {
            return;
        }

        int reviewStateLine = 0;

        // Picks a hero level threshold from the shop state: below 5 gives 5, below 10 gives 10,
        // below 20 gives 20, otherwise 99. For example, state 7 requires a normal level of at
        // least 10.
        if( _userInfo._ShopState < 5 ) {
            reviewStateLine = 5;
        } else if( _userInfo._ShopState < 10 ) {
            reviewStateLine = 10;
        } else if( _userInfo._ShopState < 20 ) {
            reviewStateLine = 20;
        } else {
            reviewStateLine = 99;
        }

        if( SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel >= reviewStateLine ) {
            _isShowMoveReviewPopup = true;

            // Confirm sends 1 and cancel sends 0 to the review request. Both clear the guard so a
            // later call can prompt again.
            SystemPopupInfo info = new SystemPopupInfo( 920817101, () => {
                ProtocolManager.Instance.purchaseProtocol.RequestMoveReviewPage( 1 );
                _isShowMoveReviewPopup = false;
            }, () => {
                ProtocolManager.Instance.purchaseProtocol.RequestMoveReviewPage( 0 );
                _isShowMoveReviewPopup = false;
            }, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel );

            UISystemPopUp.Show(info, false);
        }
    }

    // 계정 연동하였는지 여부
    public void LinkAccount( Action successEvent = null, Action failEvent = null ) {
    }

    // 플레이 모드 체크
    public bool IsMonsterOrderMaster() {

        // 파티 플레이 중이다.
        if( _FieldPlayType == FieldPlayType.Party ) {
            // 파티 운영방식이 몬스터 순서 정하기 이다.
            if( SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster ) {
                // In party play only the network master returns true. Any other play type returns
                // true at the end.
                return true;
            }

            return false;
        }

        return true;
    }

    // 루팅 상태 체크
    public void SetRootingDevice( bool isRooting ) {
        _IsRootingDevice = isRooting;
    }

    // 언제 Pause 되었는지 체크
    public void SetPauseTime( bool bSet = true ) {
        if( bSet ) {
            _InitPauseTime = true;
            // Records local wall-clock time.
            _PauseTime = DateTime.Now;
        } else {
            _InitPauseTime = false;
        }
    }

    // Pause 된 시점의 시간 받아오기
    public DateTime GetPauseTime( ) {
        // Returns the last recorded time even after the flag has been cleared.
        return _PauseTime;
    }


    /// <summary>
    /// Handheld 진동 실행
    /// </summary>
    public void Vibrate() {
        if (_userInfo != null)
        {
            // Vibrates only when the stage-clear vibration setting is above 0.
            if (_userInfo._StageClearVibrate > 0)
            {
                UnityEngine.Handheld.Vibrate();
            }
        }
    }
}
