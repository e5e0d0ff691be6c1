/*
 * Game enums whose members all carry explicit numbers: animation slots, actor kinds, table
 * categories, camera modes, effect prefabs, consumable kinds, and skill and NPC codes. Because
 * every number is explicit, adding or reordering members leaves the existing values unchanged.
 * Changing a number changes what any stored or table value maps to. ActorExistType is the only
 * enum here laid out as distinct powers of two. The others are single-choice codes.
 */
namespace Constants
{
	/// <summary>
	/// The values run from 0 to 32 without gaps, 33 members in all. A member can index a 33-entry
	/// array, and a new name has to start at 33 so existing indexes keep their meaning.
	/// </summary>
	public enum ActorCommonAniName
	{
		start_001 = 0,
		end = 1,
		idle_001 = 2,
		atk_idle_001 = 3,
		walk_001 = 4,
		run_001 = 5,
		turnleft_001 = 6,
		turnright_001 = 7,
		damage_001 = 8,
		damage_left_001 = 9,
		damage_right_001 = 10,
		damage_recovery_001 = 11,
		knockback_001 = 12,
		stun_001 = 13,
		die_001 = 14,
		die_002 = 15,
		levelup_001 = 16,
		idle_002 = 17,
		run_atk_001 = 18,
		knockback_atk_001 = 19,
		roar_001 = 20,
		rest_001 = 21,
		idle_003 = 22,
		clear_001 = 23,
		clear_002 = 24,
		start_002 = 25,
		start_idle_001 = 26,
		revive_001 = 27,
		standup_001 = 28,
		fishing_start_001 = 29,
		fishing_loop_001 = 30,
		fishing_end_001 = 31,
		resdamage_001 = 32,
	}
}

namespace Constants
{
	/// <summary>
	/// Each non-zero member is one bit, for example Elite = 2 (bit 1) and Npc = 0x400 (bit 10). An
	/// OR of members such as Boss | Monster = 8 | 64 = 72 loses nothing and can be tested with
	/// &amp;. Undefined = 0 has no bits set.
	/// </summary>
	public enum ActorExistType
	{
		Undefined = 0,
		Normal = 1,
		Elite = 2,
		MediumBoss = 4,
		Boss = 8,
		AI = 16,
		Player = 32,
		Monster = 0x40,
		Trap = 0x80,
		Puppet = 0x100,
		Pet = 0x200,
		Npc = 0x400,
	}
}

namespace Constants
{
	/// <summary>
	/// Four choices, numbered 0 to 3.
	/// </summary>
	public enum AfterActionState
	{
		Only_animation = 0,
		Hold = 1,
		DisAppear = 2,
		ShippingProb = 3,
	}
}

namespace Constants
{
	/// <summary>
	/// Both members are negative, so neither equals any zero or positive number held in the same
	/// int.
	/// </summary>
	public enum ApraxicStateReplace
	{
		Immunity = - 10,
		Damaged = - 1,
	}
}

namespace Constants
{
	/// <summary>
	/// The four codes differ only in their last digit, 1 to 4.
	/// </summary>
	public enum ArcherCheckSkill
	{
		MultiShot_1 = 322103001,
		MultiShot_2 = 322103002,
		MultiShot_3 = 322103003,
		MultiShot_4 = 322103004,
	}
}

namespace Constants
{
	public enum BuffCodeType
	{
		Attack = 0,
		Skill = 1,
		KnockBackAttack = 2,
		EffectProjectile = 3,
	}
}

namespace Constants
{
	/// <summary>
	/// Numbered 0 to 16 in a row. None = 0 is the value an unassigned field of this type holds.
	/// </summary>
	public enum CameraModeState
	{
		None = 0,
		VillageFollowObject = 1,
		FieldFollowObject = 2,
		Controll = 3,
		ObjectInterection = 4,
		StatueInterection = 5,
		BuildingUpgrade = 6,
		BuildingQuickMove = 7,
		DirectionMode = 8,
		WinPose = 9,
		BossDirectionMode = 10,
		BossRelayMode = 11,
		BossRaidPlayer = 12,
		Fishing = 13,
		UINone = 14,
		UIFollowObject = 15,
		CharacterZoom = 16,
	}
}

namespace Constants
{
	/// <summary>
	/// The numbers have gaps: 15, 19, 26 and 27 have no member. Casting one of those ints gives a
	/// value with no name, and Enum.IsDefined returns false for it.
	/// </summary>
	public enum CodeTableCategory
	{
		Item = 10,
		ItemGrade = 11,
		ItemParts = 12,
		ItemRank = 13,
		EquipSet = 14,
		ItemOptionGroup = 16,
		ItemCraft = 17,
		CostumeSet = 18,
		Building = 20,
		TodayShop = 21,
		Inventory = 22,
		Attendance = 23,
		Notice = 24,
		ShopItem = 25,
		Fishing = 28,
		FishingReward = 29,
		CharacterClass = 30,
		CharacterLevel = 31,
		CharacterSkill = 32,
		Buff = 33,
		RuneSlot = 34,
		Rune = 35,
		GuildEmblem = 36,
		VIP = 39,
		Monster = 40,
		MonsterData = 41,
		MonsterSkill = 42,
		NPC = 44,
		Trap = 45,
		TrapSkill = 46,
		Pet = 47,
		PetSkill = 48,
		BubbleMent = 49,
		Quest = 50,
		Achieve = 52,
		StageMission = 55,
		StageReplayReward = 57,
		Area = 60,
		Stage = 61,
		StageClearReward = 62,
		StageObject = 63,
		StageObjectData = 64,
		StageBuff = 65,
		ModeBuff = 70,
		ModePVPGrade = 71,
		ModeInfiniteRound = 72,
		ModeBossRelayRound = 73,
		ModeBossRelayReward = 74,
		ModeDailyDungeon = 75,
		ModeBossRaidSeason = 76,
		ModeBossRaidReward = 77,
		ModeRankingReward = 78,
		ModeObejct = 79,
		Formula = 80,
		EquipEnchant = 81,
		Replacement = 82,
		Function = 83,
		Passive = 84,
		Option = 85,
		Event = 86,
		EventModule = 87,
		EventFlyingStone = 88,
		ServerList = 89,
		TextCommon = 90,
		TextItem = 91,
		TextSystem = 92,
		TextAchieve = 93,
		TextQuest = 97,
		TextQuestTerms = 98,
		TextQuestScript = 99,
	}
}

namespace Constants
{
	/// <summary>
	/// Numbered 0 to 39 with no gaps, so the member count is Prop_Spawn + 1 = 40.
	/// </summary>
	public enum CommonActorEffectPrefab
	{
		HitBlink = 0,
		StunEffect = 1,
		FrozenEffect = 2,
		SleepEffect = 3,
		FearEffect = 4,
		StoneEffect = 5,
		SlowEffect = 6,
		SlowIceEffect = 7,
		SlowTreeEffect = 8,
		PoisonEffect = 9,
		Poison2Effect = 10,
		FireDotEffect = 11,
		BleedingEffect = 12,
		NormalDamage = 13,
		NorAtkHit = 14,
		CriAtkHit = 15,
		Fever = 16,
		FeverScreen = 17,
		FeverHit = 18,
		Evasion = 19,
		Monster_Spawn = 20,
		Monster_Spawn_Medium = 21,
		Monster_Spawn_Large = 22,
		EliteMonsterMarkerSmall = 23,
		EliteMonsterMarkerMedium = 24,
		EliteMonsterMarkerLarge = 25,
		VipEffect_LV1 = 26,
		VipEffect_LV2 = 27,
		ForgeEffect_BOW_LV1 = 28,
		ForgeEffect_BOW_LV2 = 29,
		ForgeEffect_BOW_LV3 = 30,
		ForgeEffect_STAFF_LV1 = 31,
		ForgeEffect_STAFF_LV2 = 32,
		ForgeEffect_STAFF_LV3 = 33,
		ForgeEffect_SWORD_LV1 = 34,
		ForgeEffect_SWORD_LV2 = 35,
		ForgeEffect_SWORD_LV3 = 36,
		Hit_HeadButt = 37,
		Revive = 38,
		Prop_Spawn = 39,
	}
}

namespace Constants
{
	public enum ComparisonType
	{
		Low = 0,
		Equal = 1,
		High = 2,
		Unequal = 3,
		Equal_High = 4,
		Equal_Low = 5,
	}
}

namespace Constants
{
	/// <summary>
	/// The codes fall in three bands: 0–8, 101–103 and 201–211, with 207 unused. A check by band
	/// must use these exact bounds.
	/// </summary>
	public enum ConsumableType
	{
		NotUsed = 0,
		StaminaCharge = 1,
		LoudSpeaker = 2,
		PlayerNameChange = 3,
		NormalRods = 4,
		IronRods = 5,
		GoldRods = 6,
		Buff = 7,
		OpenBox = 8,
		HealthRecovery = 101,
		ManaRecovery = 102,
		FishingBait = 103,
		EnchantStone = 201,
		EnchantProtect = 202,
		EnchantAssist = 203,
		EquipDisassemble = 204,
		EquipTransfer = 205,
		EquipOptionChange = 206,
		PetExpPotion = 208,
		RuneDesignAdvancement = 209,
		RuneDesignOption = 210,
		RuneDesignShape = 211,
	}
}

namespace Constants
{
	public enum InterectionEventType
	{
		OnStart = 0,
		OnKeep = 1,
		OffStart = 2,
		OffKeep = 3,
		Action = 4,
	}
}

namespace Constants
{
	/// <summary>
	/// None = 0 is the default for a field of this type.
	/// </summary>
	public enum InterectionType
	{
		None = 0,
		TalkToQuest = 1,
		Touch = 2,
		EnterBuilding = 3,
		EnterStatue = 4,
	}
}

namespace Constants
{
	/// <summary>
	/// The four codes differ only in their last digit, 1 to 4.
	/// </summary>
	public enum KnightCheckSkill
	{
		PullingHowl_1 = 321105001,
		PullingHowl_2 = 321105002,
		PullingHowl_3 = 321105003,
		PullingHowl_4 = 321105004,
	}
}

namespace Constants
{
	/// <summary>
	/// Two runs of codes: 440010001–440010014 with fourteen members, and 440020001–440020004 with
	/// four.
	/// </summary>
	public enum NpcType
	{
		Alice = 440010001,
		Troy = 440010002,
		William = 440010003,
		Luna = 440010004,
		Karen = 440010005,
		RingRing = 440010006,
		HeavyHammer = 440010007,
		Jackson = 440010008,
		Kyle = 440010009,
		Rhea = 440010010,
		Pang = 440010011,
		Berious = 440010012,
		Gregory = 440010013,
		Finish = 440010014,
		Neris = 440020001,
		Pay = 440020002,
		Veronica = 440020003,
		Mic = 440020004,
	}
}
