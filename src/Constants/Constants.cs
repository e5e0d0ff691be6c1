using UnityEngine;
using System.Linq;
using BuildingConstants;

namespace Constants
{
	/// <summary>
	/// Enumerates the types of NavMesh layers.
	/// </summary>
	public enum NavMeshLayers 
	{
		None = -1,
		custom_1 = 3,
		custom_2 = 4,
		custom_3 = 5,
		custom_4 = 6,
		custom_5 = 7,
		custom_6 = 8,
		custom_7 = 9,
		custom_8 = 10,
		custom_9 = 11,
		custom_10 = 12,
		custom_11 = 13,
		custom_12 = 14,
		custom_13 = 15,
		custom_14 = 16,
		custom_15 = 17,
		/// <summary>
		/// Sets every bit except the sign bit, so the value stays a positive int.
		/// </summary>
		Everything = 0x7fffffff,

		/// <summary>
		/// Monster and Player share the same mask, covering bits 0 to 3 and 5 to 9, so both leave
		/// out bit 4.
		/// </summary>
		Monster = ( 1 << 0 ) | ( 1 << 1 ) | ( 1 << 2 ) | ( 1 << 3 ) | ( 1 << 5 ) | ( 1 << 6 ) | ( 1 << 7 ) | ( 1 << 8 ) | ( 1 << 9 ),
		Player = ( 1 << 0 ) | ( 1 << 1 ) | ( 1 << 2 ) | ( 1 << 3 ) | ( 1 << 5 ) | ( 1 << 6 ) | ( 1 << 7 ) | ( 1 << 8 ) | ( 1 << 9 ),
	}

	/// <summary>
	/// 크리쳐의 타입을 나타낸다. stagetable SizeType컬럼참조
	/// </summary>
	public enum ActorSizeType
	{
		Undefined = -1,
		Small = 1,			// 작은 몬스터 보스 (코볼트,노움,래트,스톤웜 등)
		Medium = 2,			// 중간 몬스터 보스 (스톤메이지, 몽고,에버웜 등)
		Large = 3,			// 큰 몬스터 보스 (레드아이, 버섯, 비글러, 엘리쟈 등)
		SuperLarge = 4,		// 마스터 쿼터뷰에서 유독 크게 적용되는 적들 (얼음거인, 화염거인, 바실리스크 등 )
		/// <summary>
		/// Max shares the value 4 with SuperLarge, so a switch on this enum cannot list both.
		/// </summary>
		Max = 4
	}

	/// <summary>
	/// 관심사(aggressivity)별 몬스터 분류
	/// </summary>
	public enum MonsterSortType
	{
		None = 0,
		Normal = 1,			// 일반 몬스터 : 1 mark
		Elite = 2,			// 엘리트 몬스터 : 2 mark
		SubBoss = 3,		// 축소보스 몬스터 : 3 mark
		Boss = 4,			// 보스 몬스터 : 4 mark
		BossR = 5,			// 보스(강) 몬스터 : 5 mark
		BossF = 6,			// 보스(최강) 몬스터 : 6 mark
	}

	/// <summary>
	/// Enumerates the types of ObjectState. 오브젝트의 상태(행동)
	/// </summary>
	public enum ObjectState
	{
		None = -1,
		CommonStart = 0,
		CommonMove = 1,
		CommonEnd = 2,
		CommonIdle = 3,
		CommonDamaged = 4,
		CommonDie = 5,
		CommonAttack = 6,
		CommonAttackDelay = 7,
		CommonReadyOrder = 8,


		BuildingDummy = 9,
		BuildingConstruction = 10,
		BuildingActive = 11,
		BuildingUpgrading = 12,

		ActorIdle = 13,
		ActorRun = 14,
		ActorChase = 15,
		ActorPatrol = 16,
		ActorAttack = 17,
		ActorAttackDelay = 18,
		ActorAttackAfterIdle = 19,
		ActorSkillAction = 20,
		ActorSkillAction2 = 21,
		ActorSkillAction3 = 22,
		ActorSkillAction4 = 23,
		ActorDamaged = 24,
		ActorDamageRecovery = 25,
		ActorDirection = 26,
		ActorNextAttackThink = 27,
		ActorNextActionThink = 28,
		ActorReturnPosition = 29,
		ActorPrepareCombat = 30,
		ActorMoveToPosition = 31,
		ActorMoveToAttack = 32,
		ActorMoveToTarget = 33,
		ActorFollowMove = 34,
		ActorRotateToTarget = 35,
		ActorDie = 36,
		ActorStun = 37,
		ActorSleep = 38,
		ActorKnockBack = 39,
		ActorFear = 40,
		ActorStone = 41,
		ActorWinpose = 42,
		ActorBossIntro = 43,
		ActorEndGame = 44,
		ActorSkillAction0 = 45,
		ActorStart = 46,
		ActorWantToTalk = 47,
		ActorLevelUp = 48,
		ActorTalking = 49,
		ActorRunAway = 50,
		ActorMagnet = 51,
		ActorRunAttack = 52,
		ActorKnockBackAttack = 53,
		ActorFrozen = 54,
		ActorReadyOrder = 55,
		ActorBossDirection = 56,
		ActorResurrection = 57,
		ActorRest = 58,
		ActorSkillAction5 = 59,
		ActorSkillAction6 = 60,
		ActorSkillAction7 = 61,
        ActorDetourChase = 62,

        PetStart = 63,
		PetActive = 64,
		PetEnd = 65,

		CompleteQuest = 66,

		AutoPlayerIdle = 67,
		AutoPlayerAttack = 68,
		AutoPlayerAttackDelay = 69,
		AutoPlayerAttackAfterIdle = 70,
		AutoPlayerSkillAction = 71,
		AutoPlayerDamaged = 72,
		AutoPlayerDirection = 73,
		AutoPlayerMoveToPosition = 74,
		AutoPlayerMoveToTarget = 75,
		AutoPlayerMoveToWayPoint = 76,
		AutoPlayerMoveToItem = 77,
		AutoPlayerMoveToAttack = 78,
		AutoPlayerDie = 79,
		AutoPlayerStun = 80,
		AutoPlayerSleep = 81,
		AutoPlayerKnockback = 82,
		/// <summary>
		/// Values are not in declaration order, so code must compare by value and never treat the
		/// order here as a range.
		/// </summary>
		AutoPlayerKnockbackAttack = 117,
		AutoPlayerFear = 83,
		AutoPlayerStone = 84,
		AutoPlayerEndGame = 85,
		AutoPlayerMagnet = 86,
		AutoPlayerNextActionThink = 87,
		AutoPlayerMoveToPath = 88,
		AutoPlayerWait = 89,
		AutoPlayerFrozen = 90,
		AutoPlayerResurrection = 91,
        /// <summary>
        /// AutoPlayerDetour shares 111 with ActorAwakeFromStone, so converting 111 back to a name
        /// can give either one.
        /// </summary>
        AutoPlayerDetour = 111,

		StageObjectIdle = 92,
		StageObjectStart = 121,
		StageObjectOpen = 93,
		StageObjectClose = 94,
		StageObjectDestroy = 95,
		StageObjectAttack = 96,
		StageObjectHide = 97,
		StageObjectOpenWait = 98,
		StageObjectDamaged = 99,
		StageObjectSpecialAction = 118,

		Direction1 = 100,
		Direction2 = 101,
		Direction3 = 102,
		Direction4 = 103,
		Direction5 = 104,
		Direction6 = 105,
		Direction7 = 106,
		Direction8 = 107,
		Direction9 = 108,
		Direction10 = 109,
		ActorSkillAction8 = 110,
		ActorAwakeFromStone = 111,
		ActorFish = 112,

		ActorSkillDelay = 113,
		ActorHold = 114,
		ActorSpecialAction = 115,

		ActorActionComplete = 116,

		ActorFuryStart = 119,
		ActorArmorBreak = 120,
		ActorAutoMoveToObject = 122,
		/// <summary>
		/// Last is one more than the highest value, 122, so it can size arrays indexed by state.
		/// </summary>
		Last = 123,
	}

	/// <summary>
	/// 행동상태의 유형을 나타낸다. 
	/// </summary>
	public enum DetailState{
		None = -1,
        Start,
		Loop,
		End

	}

	public enum AlertType
	{
		/// <summary>
		/// None and All are negative so they never match a positive alert table code.
		/// </summary>
		None = -10,
		All = -1,

		VIPDailyReward				=		240110001,
		VIPSpecialReward			=		240110002,
		NewPetBuyable				=		240110003,
		PetLevelupAble				=		240110004,
		ItemEvolutionAble			=		240110005,
		LackPotion					=		240110006,
		NewSkillLearnAble			=		240110007,
		SkillLevelupAble			=		240110008,
		ClearArchievement			=		240110009,
		FriendInvite				=		240110010,
		NewPost						=		240110011,
		FreeGachaBox				=		240110012,
		OpenColosseum				=		240110013,
		RemainModeInfinityCount		=		240110014,
		ItemAlchemyAble				=		240110015,
		ClearDailyMission			=		240110016,
		BossRelay					=		240110017,
		PetEvolution				=		240110018,
		SkillEvolution				=		240110019,
		AsyncPVP					=		240110020,
		DailyDungeon				= 		240110021,
		RuneComposite				= 		240110022,
        RuneSlotUnlock              =       240110023,
		RunePageUnlock				= 		240110024,
		ItemLevelUpAble			    = 		240110025,
	}

	/// <summary>
	/// Curreny의 타입을 나타낸다.
	/// </summary>
	public enum CurrencyItemCode
	{
		Gold = 100210001,
		Gem = 100210002,
		HeroCoin = 100210003,
		FairyPowder = 100210020,
		HighFairyPowder = 100210021,
		SyncPvPCoin = 100210022,
		ASyncPvPCoin = 100210023,
		GuildCoin = 100210024,
		FriendCoin = 100210025,
	}

	public struct IntersectInfo
	{
		public bool		_isIntersect;
		public Vector3	_crossPoint;

	}

	/// <summary>
	/// Enumerates the types of ItemGrade.
	/// </summary>
	public enum ItemGrade 
	{
		NONE = 0,
		GREEN = 1,
		BLUE = 2,
		PURPLE = 3,
		GOLD = 4,
		RED = 5,
		/// <summary>
		/// MAX is one past RED, so arrays over grades need six slots including NONE.
		/// </summary>
		MAX = 6	
	}

	/// <summary>
	/// Enumerates the types of ItemScriptType.
	/// </summary>
	public enum ItemScriptType 
	{
		EquipmentItem = 0,
		MaterialItem = 1,
		HpPotion = 2,
		MpPotion = 3,
		RandomBoxBlackMarket = 4,
		RandomBoxHeroCoin = 5,
		StaminaPotion = 6,
	}

	/// <summary>
	/// Enumerates the types of ItemPotionIndex.
	/// </summary>
	public enum ItemPotionIndex 
	{
		Hp = 1,
		Mp = 2,
	}

	/// <summary>
	/// Enumerates the types of ItemStaminaIndex.
	/// </summary>
	public enum ItemStaminaIndex 
	{
		StaminaTwenty = 1,
		StaminaFifty = 2,
	}

	/// <summary>
	/// Enumerates the types of equipment parts.
	/// </summary>
	public enum EquipmentParts 
	{
		/// <summary>
		/// The two small values are storage and unequipped markers; the rest are parts table codes.
		/// </summary>
		VillageStorage = 0,
		Unequip = 1,
		Weapon = 120000001,
		SubWeapon = 120000002,
		Helmet = 120000003,
		Armor = 120000004,
		Gloves = 120000005,
		Shoes = 120000006,
		Ring = 120000007,
		EarRing = 120000008,
		Necklace = 120000009,
		Medal = 120000010,
		Wing = 120000011
	}

	/// <summary>
	/// 몸에 착용하는(메쉬) 코스튬 파츠 타입.
	/// </summary>
	public enum HeroCostumePartsType
	{
		Weapon = 0,		// 무기(착용코스튬이 없으면 heroclass code기준.)
		Head,			// 머리(의상, hat)
		Body,			// 의상(sword, robe, bow)
		/// <summary>
		/// Count equals the number of parts, three, and ends the list for array sizes and loops.
		/// </summary>
		Count
	}

	/// <summary>
	/// 모델 파츠 타입. heroclasstable "_Model_Prefab_" 참조.
	/// </summary>
	public enum HeroPartsModelType
	{
		Body = 0,
		Head,
		RightWeapon,
		LeftWeapon,
		RightWeaponEffect,
		LeftWeaponEffect,
		Wing,
		FishRod,
		SubObject,
		Count
	}

	/// <summary>
	/// Enumerates the types of ModeType.
	/// </summary>
	public enum ModeType
	{
		all			= 0,
		pvp_async	= 1,
		pvp_sync	= 2,
		/// <summary>
		/// pvp groups the sync and async variants, so code testing for PVP in general uses this
		/// value.
		/// </summary>
		pvp			= 3,		// PVP 유형에서 Sync와 Async 형태에 대한 Mode구분자.
		infinity	= 4,
		relay		= 5,
		dailyDungeon= 6,
	}

	/// <summary>
	/// 모드별 UI 타입.
	/// </summary>
	public enum ModeUIType
	{
		ModeInfinity	= 0,
		ModeBossRelay	= 1,
	}

	/// <summary>
	/// Enumerates the types of HeroClassCode.
	/// </summary>
	public enum HeroClassCode 
	{
		None = 0,
		Knight = 300000001,
		Archer = 300000002,
		Wizard = 300000003,
		Hammerlin = 300000004,
		Assassin = 300000005,
	}

	/// <summary>
	/// 몬스터 스킬 인디케이터 타입.
	/// </summary>
	public enum MonsterSkillIndicatorType
	{
		OwnerBase = 0,	
		TargetOwnerBase, 	
		SelfOwnerBase,		
		SelfTargetOwnerBase,	
		PositionBase,
	}

	/// <summary>
	/// Enumerates the types of HeroClass.
	/// </summary>
	public enum HeroClass 
	{
		Knight = 0,
		Archer,
		Wizard,
		Hammerlin,
		Assassin,
		/// <summary>
		/// Count is five; positions run in the same order as HeroClassCode, Knight first, so they
		/// convert by offset from 300000001.
		/// </summary>
		Count
	}

	public enum Powder
	{
		Normal, 
		Premium,
		Max
	}

	/// <summary>
	/// Enumerates the types of RewardItemSize.
	/// </summary>
	public enum RewardItemSize 
	{
		Small = 0,
		Normal = 1
	}

	//퀘스트 100% 및 3% 라는 기획에 정책한 소팅 타입입니다.
//만약 이 구조가 바뀌게된다면 Quest Table에 정보에 sort 하는 column을 하나 만들어 사용해야합니다.
	public enum QuestSortType
	{
		Tutorial,
		Main,
		Sub,
		Chapter,
	}

	public enum QuestColum
	{
		name_code,
		description_code,
		showui,
		quest_owner,
		need_Lv,
		sort_type,
		delete_character,
		give_npc_code,
		give_script_code,
		direct_move,
		complete_scene,
		confirm_npc_code,
		confirm_script_code,
		help_npc_code,
		help_npc_popup_ment,
		help_npc_bubble_ment,
		transform_x,
		transform_y,
		transform_z,
		rotation_y,
		operator_type,
		party_able,
		auto_give,
		quest_complete_type_1,
		quest_term_code_1,
		first_complete_code_1,
		second_complete_code_1,
		get_item_rate_1,
		complete_value_1,
		quest_complete_type_2,
		quest_term_code_2,
		first_complete_code_2,
		second_complete_code_2,
		get_item_rate_2,
		complete_value_2,
		quest_complete_type_3,
		quest_term_code_3,
		first_complete_code_3,
		second_complete_code_3,
		get_item_rate_3,
		complete_value_3,
		get_xp,
		get_gem,
		get_gold,
		get_coin,
		get_item_count,
		get_item,
		get_item_knight,
		get_item_archer,
		get_item_wizard,
		get_item_hammerlin,
		get_item_assassin,
		next_quest_1,
		next_quest_2,
		next_quest_3,
		next_quest_4,
		npc_icon,
		prefab_key,
	}

	public enum AchieveColum
	{
		text_code,
		achieve_type,
		sort_order,
		achieve_check_type,
		complete_code,
		complete_value,
		use_able,
		need_level,
		start,
		keep,
		reward_gold,
		reward_herocoin,
		reward_gem,
		reward_stamina,
		reward_item_code,
		reward_item_count,
		next_achieve1_code,
		next_achieve2_code,
		next_achieve3_code,
		icon_name_nor,
		icon_name_dis,
	}
}

namespace Constants
{
	public enum MarketType
	{
		Android = 1,
		Apple = 2,
	}
}

namespace Constants
{
	/// <summary>
	/// AUTO와 CUSTOM으로만 나누는것
	/// </summary>
	public enum ControlType
	{
		Custom,    // 조작
		AI     // AI
	}

	public enum AlertShowType
	{
		Show,     // 보여줌
		Hide     // 숨김.
	}

	public enum DotDamagelType
	{
		None = 0,
		FireDot = 1 << 0,
		Poison = 1 << 1,
		Bleeding = 1 << 2,
		/// <summary>
		/// Sets the low 28 bits, enough to cover every defined dot flag.
		/// </summary>
		All = 0xfffffff << 0
	}

	/// <summary>
	/// 비트 연산으로 타입을 만드는 이유가 인자 하나로 처리할려다보니 어드레스를 숫자로 구분할수 있는 int형식으로 만들어서
	/// 비트연산으로 구분할수 있도록 한것입니다.
	/// </summary>
	public enum AbnormalType
	{
		None = 0,

		Stun = 1 << 0,
		Frozen = 1 << 1,
		Sleep = 1 << 2,
		Fear = 1 << 3,
		Stone = 1 << 4,
		Slow = 1 << 5,
		Slow_Ice = 1 << 6,
		Slow_Tree = 1 << 7,

		Magnet = 1 << 8,


		/// <summary>
		/// Same 28-bit mask as in DotDamagelType, covering all nine flags defined above.
		/// </summary>
		All = 0xfffffff << 0
	}

	public enum ObjectType
	{
		Undefined = 0,

		Actor = 1 << 0,
		Projectile = 1 << 1,
		Trap = 1 << 2,
		StageObject = 1 << 3,
		Building = 1 << 4,

		/// <summary>
		/// Other sits at bit 15 so new object kinds can take bits 5 to 14 below it.
		/// </summary>
		Other = 1 << 15,
		All = 0xffff << 0
	}

	public enum ObjectStatValueType
	{
		None = -1,
		Original = 0,
		Constant = 1,
		Percent = 2,
	}

	public enum ActorAvoidancePriority
	{
		P0 = 0,
		P10 = 10,
		P20 = 20,
		P30 = 30,
		P40 = 40,
		P50 = 50,
		P60 = 60,
		P70 = 70,
		P80 = 80,
		P90 = 90,
	}

	public enum ForceGroupType
	{
		None = 0,

		Player = 1 << 0,
		Npc = 1 << 1,
		Monster = 1 << 2,
		Object = 1 << 3,
		Pet = 1 << 4,
		Puppet = 1 << 5,
		DefenseObject = 1 << 6,
		/// <summary>
		/// Covers the low 16 bits, which include all seven group flags.
		/// </summary>
		All = (int)0xffff << 0

	}

	public enum ItemSortType
	{
		Equip = 1,
		Material,
		ItemPiece,
		Consumable,
		Costume,
	}


	public enum MoneyType
	{
		None = 0,
		Gem = 1,
		Gold = 2,
		HeroCoin = 3,
	}

	public enum ItemDropSortGrade
	{
		common = 0,
		rare,
		ancient,
		legendary,
		@set,
		MAX
	}

	public enum ItemDropSortParts
	{
		weapon = 0,
		subweapon,
		helmet,
		armor,
		gloves,
		shoes,
		ring,
		earring,
		necklace,
		medal,
		MAX
	}

	public enum MythReinforceInfo
	{
		MaxCount = 9999,
	}

	public enum ConsumableItemCode
	{
		Hp = 100210008,
		Mp = 100210009,

		/// <summary>
		/// Max is the number of potion codes, two, rather than a code itself.
		/// </summary>
		Max = 2
	}

	public enum ChapterIntroState
	{
		None,           // 챕터 정보 없음.
		CanWatch,       // 첫 입장 챕터로 볼 수 있는 상태.
		Watched,        // 첫 입장 챕터로 이미 본 상태.
		NoIntroChapter, // 첫 입장 챕터가 아님.
		Max,
	}

	public enum FishState
	{
		Ready,          // 낚시 준비 모션.
		Start,          // 미끼 투하 - 입질까지.
		Loop,           // 입질 - 낚아채기.
		End,            // 낚아채기 연출.
	}

    //어떤 행동을 했는지에 따라서 다르게 보일 수 있도록 시간과 행동을 정확하게 확인하기 위함을 위해서 만들어진것이다.
	public enum DropItemState
	{
		Up,
		Down,
		Wait,
		Direction,
	}
}

[System.Serializable]
public enum eFieldPlayState
{
	eNONE = 0,
	eLOADING = 1,
	ePLAY = 2,
	ePAUSE = 3,
	eDIRECTION = 4,
	eCOMPLETE = 5,
	eFAIL = 6,
	eMAINMISSION = 7,
}

public enum eItemExtractType
{
	None = 0,
	/// <summary>
	/// Each grade is its own bit so several can be picked together in one value.
	/// </summary>
	Green = 1 << 0,
	Blue = 1 << 1,
	Purple = 1 << 2,
	Gold = 1 << 3,
}

public enum enumPetRank
{
	White_0 = 0,
	Green_0 = 1,
	Green_1 = 2,
	Blue_0 = 3,
	Blue_1 = 4,
	Blue_2 = 5,
	Purple_0 = 6,
	Purple_1 = 7,
	Purple_2 = 8,
	Purple_3 = 9,
	Gold_0 = 10,
}

public enum enumPetType
{
	UnDefined = 0,
	Offensive = 1,
	Deffensive = 2,
	Assitive = 3,
	/// <summary>
	/// Count is four because it includes UnDefined.
	/// </summary>
	Count = 4
}

public enum eTIMER_END_TYPE
{
	Nothing = 0,
	Stage_Fail,
	Link_Achieve,
}

public enum eQUALIFICATION_STATE
{
	Spawn,
	Destroy,
	Open,
	Destroy_delay,
}

public enum eResultValueType
{
	EXP,
	GOLD,
	FAIRY_DUST,
	STAR_PIECE,

	MAX
}

public enum eMagicCircleAniType
{
	START,
	IDLE,
	DIE,

	MAX
}

public enum eMagicCircleEffectType
{
	START,
	IDLE,
	SPWAN,
	DESTROY,
	MAX
}

public enum eEscortNpcType
{
	TROY,
	NERIS,
	WILLIAM,
	LUNA,
	KAREN,
	ALICE,
	PAY,
	RINGRING,
	HEAVYHAMMER,
	JACKSON,
	KYLE,
	RHEA,
	PANG,
	VERONICA,

	MAX,
}

public enum eEscortNpcAutoState
{
	eIDLE,
	eFOLLOW,
	eBATTLE,
	eACTION,
}

public enum eEscortNpcActionType
{
	IDLE,
	ATTACK,
	ATTACK_IDLE,
	SPECIAL_ACTION,
	SHIPPING_MOVE,
	SHIPPING_IDLE,

	MAX
}

public enum eSALE_STATE
{
	NONE,
	SALE_ITEM,
	NEW_ITEM,
	HOT_TIME,
	TIME_LIMIT,
}

public enum eEventGroup
{
	None,
	Individual,
	Package,
	Event,
	Sale,

	Max
}


public enum eTOOLTIP_TYPE
{
	MAIN,
	SUPPORT,
	MAX,
}

/// <summary>
/// Enumerates the types of AreaCompObject Priority.
/// </summary>
public enum ePriority 
{
	None,
	Low,
	High,
}

public enum eVipRewardType
{
	DAILY,
	SPECIAL,

	MAX
}

public enum eUI_TYPE
{
	NONE,
	BAG,
	STORAGE,
	VIP,
	PET_INFO,
	OTHER_PLAYER,
	CHAT_ITEM,
	EQUIP_ALCHEMY,
	EQUIP_CRAFT,
	DROP_INFO,
	DAILY_SHOP,
	EQUIP_TRANSFER,
	DAILY_DUNGEON,		//일일던전
	EQUIP_CHANGE,		//장비교환
}

public enum eIconType
{
	eNone,
	eItem,
	ePet,
	eRune,
	eCostume,
}
