namespace UIConstants
{
    /// <summary>
    /// A 3x3 grid in row order, so index = row * 3 + column; for example Middle_Right = 1 * 3 + 2 =
    /// 5. None is 9.
    /// </summary>
    public enum Anchor
    {
        Upper_Left,
        Upper_Center,
        Upper_Right,

        Middle_Left,
        Middle_Center,
        Middle_Right,

        Lower_Left,
        Lower_Center,
        Lower_Right,

        None
    }

    /// <summary>
    /// Values are explicit; the small values 0..3 and the large codes are matched by value only, so
    /// do not reorder or renumber them.
    /// </summary>
    public enum TitleUI
    {
        None = 0,
        UICommonMode = 1, //공용 팝업
        UIGuildManagement = 2,
        UIChangeGuildInfo = 3,
        UIEmployeeInfo = 920205101,
        UIPostBox = 920262001,
        UIFriendManagement = 920221001,
        UIDecoShop = 920204102,
        UIPuppetInfo = 920501101,
        UIAchieve = 920227001,
        UIQuest = 920229001,
        UIEquipEvolve = 920246001,
        UIEquipLevelUp = 920252001,
        UIPartyWaitRoom = 920228201,
        UIOtherPlayerCharactersInfo = 920268001,
        UISkillRune = 920201002,
        UISkillMain = 920250001,
        UICashShop = 920254001,
        UIRuneCompose = 920266005,
        UIAreaSelect = 920202001,
        UICharacterState = 920248001,
        UIRuneInven = 920266001,
        UIRuneCreateShop = 920266901,
        UIItemOptionChange = 920245001,
        UIStagePrepare = 920202201,
        UIWorldmap = 920202002,
        UIPetInfo = 920259101,
        UIVip = 920264001,
        UIInfinity = 920234001,
        UIPvp = 920236001,
        UIBossRelay = 920235001,
        UIModePvpWaitRoom = 920236101,
        UIFriend = 920215001,
        UIEquipDecompose = 920209002,
        UIEquipAlchemy = 920209101,
        UIDailyMission = 920227201,
        UIGuildInfoManagement = 920275001,
        UIGuild = 920275301,
        UIBossRaid = 920278001,
        UIRaidList = 920278601,
        UIEquipCraft = 920278701,
        UICostume = 920281001,
        UITrainingAssignment = 920282001,
        UIEquipEnchant = 920244001,
        UIAsyncPvp = 920291001,
        UIEquipExtract = 920293001,
        UIEquipTransfer = 920292001,
        UIDailyDungeon = 920299117,
        UIDailyShop = 920242001,
        UIStatueRankingInfo = 920257401,
        UIHeroEvent = 920238006,
        UIModList = 920238012,
        UIEventPackage = 920205001,
    }

    public enum RewardDirectionState
    {
        FadeIn,
        Wait,
        FadeOut,
        End
    }

    /// <summary>
    /// Values follow declaration order: None 0, World 1, HUD 2, Win1 3 up to Win10 12. Inserting a
    /// layer shifts every later one.
    /// </summary>
    public enum UILayer
    {
        None,
        World,
        HUD,
        Win1, //일반
        Win2, //서브
        Win3, //보스,바벨탑
        Win4, //메일,친구,업적
        Win5, //장비,룬조합,룬강화,스킬,스텟
        Win6,
        Win7,
        Win8, //채팅
        Win9, //재화상점,구인
        Win10, //탭
    }

    /// <summary>
    /// Values are explicit and not contiguous (454503, 454517 and 454521 are unused), so a cue
    /// cannot be found from its position.
    /// </summary>
    public enum UISound
    {
        button_arrow        = 454500,  //버튼 _ 방향
        button_basic        = 454501,  //버튼 _ 기본
        button_dungeonenter = 454502,  //버튼 _ 던전입장
        button_quest        = 454504,  //버튼 _ 퀘스트
        button_return       = 454505,  //버튼 _ 취소
        effect_array        = 454506,  //화면 _ 진열
        effect_bad          = 454507,  //화면 _ 안좋은
        effect_box          = 454508,  //화면 _ 상자
        effect_buff         = 454509,  //화면 _ 버프
        effect_building     = 454510,  //화면 _ 건물
        effect_call         = 454511,  //화면 _ 소집
        effect_caution      = 454512,  //화면 _ 주의
        effect_clear        = 454513,  //화면 _ 클리어
        effect_coinbuy      = 454514,  //화면 _ 코인구매
        effect_count        = 454515,  //화면 _ 카운트
        effect_death        = 454516,  //화면 _ 실패
        effect_end          = 454518,  //화면 _ 완료알림
        effect_enter        = 454519,  //화면 _ 입장
        effect_fail         = 454520,  //화면 _ 실패
        effect_feverstart   = 454522,
        effect_gembuy       = 454523,  //화면 _ 재화구매
        effect_goldbuy      = 454524,  //화면 _ 골드구매
        effect_good         = 454525,  //화면 _ 좋은
        effect_grade        = 454526,  //화면 _ 뽑기
        effect_ing          = 454527,  //화면 _ 진행 (3코인Loop)
        effect_legend       = 454528,  //화면 _ 전설(RareBox 전설)
        effect_lvup         = 454529,  //화면 _ 아이템레벨업
        effect_normal       = 454530,  //화면 _ 일반(RareBox 신화)
        effect_potion       = 454531,  //화면 _ 포션획득
        effect_questcomplete= 454532,  //화면 _ 퀘스트완료
        effect_randombox    = 454533,  //화면 _ 랜덤박스열기
        effect_regist       = 454534,  //화면 _ 신청
        effect_result       = 454535,  //화면 _ 결과
        effect_score        = 454536,  //화면 _ 점수
        effect_sell         = 454537,  //화면 _ 판매
        effect_send         = 454538,  //화면 _ 배달
        effect_skill        = 454539,  //화면 _ 진화
        effect_start        = 454540, //화면 _ 시작
        effect_state        = 454541,  //화면 _ 영웅상태 (NormalHit)
        effect_success      = 454542,  //화면 _ 승리
        effect_summon       = 454543,  //화면 _ 소환
        effect_warning      = 454544,  //화면 _ 경고
        effect_whisper      = 454545,  //화면 _ 귓속말
        select_basic        = 454546,  //선택 _ 기본
        select_item         = 454547,  //선택 _ 아이템
        select_stage        = 454548,  //선택 _ 스테이지
        effect_vip          = 454549,  //화면 _ VIP
        effect_compose      = 454550,  //화면 _ 코인 합성
        effect_revive       = 454551,  //화면 _ 부활
        effect_dungeonroulette = 454552,  //화면 _ 장비강화
        effect_dungeonroulette_second = 454553,  //화면 _ 장비강화2
        effect_intro        = 454554,  //화면 _ 인트로
        effect_accept       = 454555,  //길드관련
        effect_zoneclear    = 454556,  //지역 완료
        effect_chapter      = 454557,  //챕터 입장
        effect_bosscall     = 454558,  //보스스테이지 입장     
        effect_trumpet      = 454559,
        effect_cardopena    = 454560,
        effect_cardopenb    = 454561,
        effect_cardshuffle  = 454562,
        effect_cardturn     = 454563,
        effect_disassemble  = 454564,
        effect_armorbreak   = 454566,  //방어력 감소 - 독종동굴
        effect_skillcritical = 454568,  //치명타 - 독종동굴
    }

    /// <summary>
    /// GRAY is 0 through RED at 5, and MAX is 6, the number of grades.
    /// </summary>
    public enum eItemGrade
    {
        // 코드와 별개로 보이는 등급 인덱스/순서를 나타냄.
        GRAY,
        GREEN,
        BLUE,
        PURPLE,
        YELLOW,
        RED,
        MAX
    }
}
