using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's VIP tier and what it gives: the benefit values of each tier (VIP table rows,
/// code DEF_VIP_CODE + level), the daily offer and the one-time special reward of each tier
/// reached, the gems bought so far, and the day's free revivals and stamina charges used.
/// </summary>
public class VipBenefitInfo : SingletonGameObjectBase<VipBenefitInfo>
{
	public readonly int DEF_VIP_CODE = 390010000;
	/// <summary>
	/// Benefit descriptions are this text code plus the BenefitType value.
	/// </summary>
	public readonly int DEF_MENT_CODE = 920264200;

	private const int RewardItemSlotCount = 4;

	/// <summary>
	/// The VIP table column of each benefit; the buffs are fractions, the others counts.
	/// </summary>
	private static readonly Dictionary<BenefitType, string> BenefitColumns = new Dictionary<BenefitType, string>
	{
		{ BenefitType.XP_BUFF,					"xp_buff" },
		{ BenefitType.GOLD_BUFF,				"gold_buff" },
		{ BenefitType.ITEM_DROP_BUFF,			"item_drop_buff" },
		{ BenefitType.ENCHANT_BUFF,				"enchant_buff" },
		{ BenefitType.LIMIT_BUY_GOLD,			"limit_buy_gold" },
		{ BenefitType.DUNGEON_SKIP_REFRESH,		"dungeon_skip_refresh" },
		{ BenefitType.DUNGEON_TICKET_REFRESH,	"dungeon_ticket_refresh" },
		{ BenefitType.DUNGEON_SKIP_MAX,			"dungeon_skip_max" },
		{ BenefitType.USE_POTION,				"use_potion" },
		{ BenefitType.STAMINA_CHARGE,			"stamina_charge" },
		{ BenefitType.FREE_REVIVAL,				"free_revival" },
		{ BenefitType.TODAY_SHOP_REFRESH_COUNT,	"today_shop_refresh_count" },
		{ BenefitType.PVP_COUNT,				"pvp_count" },
		{ BenefitType.ASYNC_COUNT_REFRESH,		"async_count_refresh" },
		{ BenefitType.ASYNC_LIST_REFRESH,		"async_list_refresh" },
		{ BenefitType.INFINITE_COUNT_REFRESH,	"infinite_count_refresh" },
		{ BenefitType.BOSSRELAY_COUNT_REFRESH,	"bossrelay_count_refresh" },
		{ BenefitType.RAID_REVIVAL,				"raid_revival" },
	};

	private HashSet<int> _takenSpecialRewards = new HashSet<int>();
	private bool _isDailyRewardAble;

	public int _VipLevel				{ get; private set; }
	public int _Vipcode					{ get; private set; }
	public int _BuyGemCount;
	public int _FreeReviveCount;
	public int _ChargeStaminaCount		{ get; private set; }
	/// <summary>
	/// The tier whose special reward was last asked for.
	/// </summary>
	public int _sendRewardCode;

	public void SetVipCode(int vipCode)
	{
		_Vipcode	= vipCode;
		_VipLevel	= vipCode > 0 ? vipCode % 100 : 0;
	}

	public void SetVipLevel(int vipLevel)
	{
		_VipLevel	= vipLevel;
		_Vipcode	= GetVipCode(vipLevel);
	}

	public int GetVipCode()
	{
		return GetVipCode(_VipLevel);
	}

	public int GetVipCode(int vipLevel)
	{
		return DEF_VIP_CODE + vipLevel;
	}

	/// <summary>
	/// One benefit of the player's tier: a float for the buffs, an int for the others.
	/// </summary>
	public object GetBenefitValue(BenefitType benefitType)
	{
		object value = ReadBenefit(GetVipCode(), benefitType);
		return value ?? (IsBuff(benefitType) ? (object)0f : (object)0);
	}

	/// <summary>
	/// The benefits a tier gives (the ones it has a value for).
	/// </summary>
	public Dictionary<BenefitType, object> GetBenefitValue(int vipLevel)
	{
		Dictionary<BenefitType, object> values = new Dictionary<BenefitType, object>();
		foreach (BenefitType benefitType in BenefitColumns.Keys)
		{
			object value = ReadBenefit(GetVipCode(vipLevel), benefitType);
			if (value != null && Convert.ToSingle(value) != 0f)
				values.Add(benefitType, value);
		}
		return values;
	}

	private static bool IsBuff(BenefitType benefitType)
	{
		return benefitType <= BenefitType.ENCHANT_BUFF;
	}

	private object ReadBenefit(int vipCode, BenefitType benefitType)
	{
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		string column;
		if (!BenefitColumns.TryGetValue(benefitType, out column) || !table.HasData(vipCode, column))
			return null;

		object data = table.GetData(vipCode, column);
		return IsBuff(benefitType) ? (object)Convert.ToSingle(data) : (object)Convert.ToInt32(data);
	}

	/// <summary>
	/// The daily offer can be bought (not yet bought today).
	/// </summary>
	public bool GetDailyRewardState()
	{
		return _isDailyRewardAble;
	}

	public void UpdateDailyReward(bool isAble)
	{
		_isDailyRewardAble = isAble;
	}

	/// <summary>
	/// The special reward of a tier can be taken: the tier is reached and its reward not taken.
	/// </summary>
	public bool GetRewardState(int vipLevel)
	{
		return vipLevel <= _VipLevel && !_takenSpecialRewards.Contains(GetVipCode(vipLevel));
	}

	/// <summary>
	/// The tiers (VIP codes) whose special reward was taken, as the server lists them.
	/// </summary>
	public void UpdateRewardInfo(ArrayList takenRewards)
	{
		_takenSpecialRewards.Clear();
		foreach (object vipCode in takenRewards)
			_takenSpecialRewards.Add(Convert.ToInt32(vipCode));
	}

	public void UpdateRewardInfo(int vipCode, bool isAble)
	{
		if (isAble)
			_takenSpecialRewards.Remove(vipCode);
		else
			_takenSpecialRewards.Add(vipCode);
	}

	public void UpdateChargeStaminaCount(int chargeStaminaCount)
	{
		_ChargeStaminaCount = chargeStaminaCount;
	}

	/// <summary>
	/// The hero's bags have room for the items of a tier's daily offer or special reward.
	/// </summary>
	public bool CheckInven(int vipCode, eVipRewardType rewardType)
	{
		string prefix = rewardType == eVipRewardType.DAILY ? "daily_buy_item" : "special_reward_item";
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		CharacterInventory inven = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		if (inven == null)
			return true;

		Dictionary<InventoryCategory, int> needSlots = new Dictionary<InventoryCategory, int>();
		for (int i = 1; i <= RewardItemSlotCount; i++)
		{
			string codeColumn = string.Format("{0}{1}_code", prefix, i);
			int itemCode = table.HasData(vipCode, codeColumn) ? Convert.ToInt32(table.GetData(vipCode, codeColumn)) : 0;
			if (itemCode <= 0)
				continue;

			ItemTableInfo info = ItemTableInfo.GetItemInfo(itemCode);
			InventoryCategory category = (InventoryCategory)info.SortType;
			if (category <= InventoryCategory.None || category > InventoryCategory.Max)
				continue;

			if (info.IsAccumulateItem && inven.IsExistItemByCode(itemCode))
				continue;

			int need;
			needSlots.TryGetValue(category, out need);
			needSlots[category] = need + 1;
		}

		foreach (KeyValuePair<InventoryCategory, int> pair in needSlots)
		{
			if (inven.GetRemainItemSlotCount(pair.Key) < pair.Value)
				return false;
		}
		return true;
	}
}
