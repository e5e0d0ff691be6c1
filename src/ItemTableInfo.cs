/*
 * Turns an integer item code into typed values read from the shared OBTARIX.DataTable singleton,
 * one row and column per lookup. Most getters query the table again on every access and cache
 * nothing. Derived values chain lookups: from the item row to its grade row, to its class row, to
 * evolution and material rows, or to enchant rows built from a base code plus a level. Some values
 * also use localization or the current hero from CharacterManager. GetItemInfo hands out a single
 * shared instance and rewrites its code on each call, so a later call changes what an earlier
 * caller reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemTableInfo
{

    /// <summary>
    /// Base row code for the enchant table. EnchantCode adds the level to it, and EnchantLevel
    /// undoes that from the last two digits. ForgeValueByForgeLevel uses the same literal for
    /// weapon rows.
    /// </summary>
    private const int BeginEnchantTableCode = 810110001;
    /// <summary>
    /// Row whose "value" column Description multiplies by 100 and inserts into recovery
    /// consumables' text.
    /// </summary>
    private const int PotionFormulraCode = 800402401;

    /// <summary>
    /// Loop bound for the set_option1..3 columns read by PassivePieceOptionCodes.
    /// </summary>
    private const int MaxPassiveOptionCount = 3;
    /// <summary>
    /// Loop bound for the set_skill1..3 columns read by ActivePieceOptionCodes.
    /// </summary>
    private const int MaxActiveOptionCount = 3;

    /// <summary>
    /// The one instance reused by GetItemInfo; it stays null until the first call.
    /// </summary>
    private static ItemTableInfo _table_info;

    public ItemTableInfo(int itemCode)
    {
        _ItemCode = itemCode;
    }

    /// <summary>
    /// Indexed by rank value. Index 0 holds 0, which the rank getters treat as having no rank, and
    /// indices 1 to 6 hold rank row codes. GetRankCodeByRankValue is the only reader shown.
    /// </summary>
    private static readonly int[] _rankCode = new int[]{0, 130000001, 130000003, 130000006, 130000010, 130000014, 130000018};
	/// <summary>
	/// The first call creates the shared instance, and each later call only overwrites its code.
	/// For example, a = GetItemInfo(1) followed by b = GetItemInfo(2) leaves a and b as the same
	/// object with code 2. Callers that need two items at once should construct their own
	/// instances.
	/// </summary>
	public static ItemTableInfo GetItemInfo(int code)
	{
		if (_table_info == null)
		{
			_table_info = new ItemTableInfo(code);
		}
		else
		{
			_table_info._ItemCode = code;
		}

		return _table_info;
	}


	/// <summary>
	/// Every property reads the row selected by this value. It can change through GetItemInfo,
	/// ForceSetCode or a subclass.
	/// </summary>
	public int _ItemCode { get; protected set; }

    /// <summary>
    /// Retargets this instance in place without creating a new one.
    /// </summary>
    public void ForceSetCode(int itemCode) {
        _ItemCode = itemCode;
    }

    public bool HasData(string column)
	{
		return HasData(_ItemCode, column);
	}

	/// <summary>
	/// Asks the table whether the given row has the column. Guarded getters below call this before
	/// GetData so that they can return a default instead.
	/// </summary>
	public bool HasData(int code, string column)
	{
        return SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(code, column);
	}

	public int ItemNameCode
	{
		get {
			// Reads without a HasData guard, unlike ItemTypeCode.
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "name_code");
		}
	}

	public string ItemName
	{
		get {
			return LocalizationUtil.FindName(_ItemCode);
		}
	}

	public string ItemType
	{
		get {
			// A value of 0 (column absent) or any negative value yields an empty string rather
			// than a localization lookup.
			int typeNameCode = ItemTypeCode;
			
			if (typeNameCode > 0){
				return LocalizationUtil.GetMent(typeNameCode);
			}
			return string.Empty;
		}
	}

	public int ItemTypeCode
	{
		get {
			// A missing column maps to 0, which ItemType treats as having no type text.
			if (!HasData("type_name_code")) {
				return 0;
			}
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "type_name_code");
		}
	}
	
	public string Description
	{
		get {
			// Items without a description_code column return string.Empty.
			if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_ItemCode, "description_code")) {
				int descriptionCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "description_code");
				string desc = LocalizationUtil.GetMent(descriptionCode);

				// Only HealthRecovery and ManaRecovery items get a number inserted. Every other
				// UseType, including NotUsed, returns the localized text unchanged.
				switch(UseType)
				{
					case Constants.ConsumableType.HealthRecovery:
                    case Constants.ConsumableType.ManaRecovery:
					if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(PotionFormulraCode, "value"))
					{
						float value = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(PotionFormulraCode, "value");
						// Converts a fraction to a percentage. For example, 0.3 becomes
						// 30.000001f, and Convert.ToInt32 rounds that to 30 rather than
						// truncating, so "30" is inserted.
						value = value * 100f;
						int rate = System.Convert.ToInt32(value);

						desc = GameUtil.InsertName(desc, new string[1]{System.Convert.ToString(rate)});
					}
					break;
				}

				return desc;
			}
			
			return string.Empty;
		}
	}

	public int DescriptionCode2
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "description2_code");
		}
	}

	public Constants.ItemGrade Grade
	{
		get {
			return (Constants.ItemGrade)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "item_grade_code");
		}
	}

	public int MaxRankItemCode
	{
		get {
			// The rank value is read but is not used by the loop below.
			Constants.eItemRank level = (GetRank != null) ? GetRank.RankValue : default(Constants.eItemRank);

			int currentCode = _ItemCode;

			// Follows evolve_item_code links until a row holds 0 and returns the last code. For
			// example, 101→102→103→0 returns 103, and an item with no evolution returns its own
			// code. The loop ends only if every chain reaches 0.
			while (true)
			{
				int evolutionCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(currentCode, "evolve_item_code");

				if (evolutionCode == 0) {
					break;
				}

				currentCode = evolutionCode;
				continue;
			}

			return currentCode;
		}
	}
	
	public ItemRank GetRank
	{
		get {
			// Returns null when the item has no rank, so callers must check before using it. Each
			// call builds a new ItemRank.
			int rankCode = GetRankCode;
			if (rankCode <= 0) { return null; }
			return new ItemRank(rankCode);
		}
	}
	
	public int GetRankCode
	{
		get {
            int rankCode = 0;
			// A missing item_rank_code column leaves the code at 0, which GetRank,
			// MaxEvolutionGrade and CurrentEvolutionGrade all read as having no rank.
			if (HasData("item_rank_code")) {
				rankCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "item_rank_code");
			}
			return rankCode;
		}
	}

	public int GetRankCodeByRankValue(int rank_val) {
		// Out-of-range values return 0 instead of throwing. For example, rank_val 3 gives
		// 130000006, while 7 or -1 gives 0.
		if (rank_val < 0 || rank_val >= _rankCode.Length) {
            return 0;
		}
		return _rankCode[rank_val];
	}

	public int GradeInt {
		get {
			// Takes two steps: item row to grade code, then grade row to grade_type. Without a
			// grade the result is 0.
			int gradeCode = GradeCode;
			if (gradeCode <= 0){ return 0; }
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(gradeCode, "grade_type");
		}
	}

	public int GradeCode {
		get {
			if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_ItemCode, "item_grade_code")) { return 0; }
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "item_grade_code");
		}
	}
	
	public Color GradeColor(bool isHex = true)
	{
		// Passes the numeric grade type, not the grade row code, to the UI colour lookup.
		return UIConstants.UIConst.GetItemGradeColor(GradeInt, isHex);
	}
	
	public string GradeName{
        get {
            // The key is offset by the grade type. For example, GradeInt 3 reads key 920204003,
            // and an item without a grade reads 920204000.
            return LocalizationUtil.GetMent(920204000 + GradeInt);
        }
	}
		
	public Constants.HeroClassCode NeedClass
	{
		get {
			int classCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "need_cha_class_code");
			return (Constants.HeroClassCode)classCode;
		}
	}

	public int NeedClassInt
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "need_cha_class_code");
		}
	}
	
	public int NeedLevel
	{
		get {
			if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_ItemCode, "need_level")) {
				return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "need_level");
			}
			return 0;
		}
	}
	
	public bool BuyAble
	{
		get {
			return System.Convert.ToBoolean(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "buy_able"));
		}
	}

	public int PriceGold
	{
		get {
            // The price comes from a material row, not from this item. The path is item →
            // evolve_material_item1_code → that row's need_item1_code → price_gold. A missing
            // column, a non-positive material code or an unknown material row gives 0.
            if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_ItemCode, "evolve_material_item1_code")) { return 0; }
			int requireItemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "evolve_material_item1_code");
			if (requireItemCode <= 0) { return 0; }
			if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(requireItemCode)) { return 0; }
			int targetItemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(requireItemCode, "need_item1_code");
			// When the material row names no further item, its own price_gold is used instead.
			if (targetItemCode > 0) {
				return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(targetItemCode, "price_gold");
			}
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(requireItemCode, "price_gold");
		}
	}
	public int PriceGem
	{
		get {
            // Follows the same path as PriceGold but reads price_gem at the end.
            if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_ItemCode, "evolve_material_item1_code")) { return 0; }
			int requireItemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "evolve_material_item1_code");
			if (requireItemCode <= 0) { return 0; }
			if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(requireItemCode)) { return 0; }
			int targetItemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(requireItemCode, "need_item1_code");
			if (targetItemCode > 0) {
				return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(targetItemCode, "price_gem");
			}
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(requireItemCode, "price_gem");
		}
	}
	
	public string ScriptName
	{
		get {
			return (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "script_name");
		}
	}

	public Constants.ItemScriptType ScriptType
	{
		get {
			// Enum.Parse matches the text case-sensitively and throws if it is null or names no
			// ItemScriptType member, so script_name must hold an exact member name.
			Constants.ItemScriptType nowType 
				= (Constants.ItemScriptType)System.Enum.Parse( typeof(Constants.ItemScriptType), ScriptName);
			return nowType;
		}
	}
	
	public bool SellAble
	{
		get {
			return System.Convert.ToBoolean(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "sell_able"));
		}
	}
	
	public int SellPrice
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "sell_price_gold");
		}
	}
	
	public float CoolTime
	{
		get {
			return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "cooltime");
		}
	}
	
	public int BuffCode
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "buff1_code");
		}
	}
	
	public int BuffTime
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "buff1_time");
		}
	}
	
	public int BuffValue
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "buff1_value");
		}
	}
	
	public int IconPathKey
	{
		get {
            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_ItemCode, "item_img_key")) {
                return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "item_img_key");
			}
			return 0;
		}
	}
	
	public int GachaCode
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "gacha_code");
		}
	}

	/// <summary>
	/// Comes from the rank info of the item's rank row. An item without a rank gives 0, and
	/// together with CurrentEvolutionGrade this sets the step count in GetMaxEvolutionEquipCode.
	/// </summary>
	public int MaxEvolutionGrade {
		get {
			int rankCode = GetRankCode;
			if (rankCode <= 0) { return 0; }
			return ItemRank.GetRankInfo(rankCode).EvolveMax;
		}
	}
	
	/// <summary>
	/// Returns 0 for an unranked item, matching MaxEvolutionGrade so that their difference is 0.
	/// </summary>
	public int CurrentEvolutionGrade {
		get {
			int rankCode = GetRankCode;
			if (rankCode <= 0) { return 0; }
			return ItemRank.GetRankInfo(rankCode).EvolveGrade;
		}
	}
		
	public Constants.EquipmentParts EquipParts
	{
		get {
			// The raw column value is cast straight to the enum. Values with no named member pass
			// through unchanged, and EquipPartsName then returns empty for them.
			int data = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "item_parts_code");
			return (Constants.EquipmentParts)data;
		}
	}
	public string EquipPartsName
	{
		get {
			// Each part maps to its own fixed localization key. Any part not listed returns
			// string.Empty.
			switch(EquipParts)
			{
			case Constants.EquipmentParts.Weapon:
				return LocalizationUtil.GetMent(920204601);
			case Constants.EquipmentParts.SubWeapon:
				return LocalizationUtil.GetMent(920204602);
			case Constants.EquipmentParts.Helmet:
				return LocalizationUtil.GetMent(920204603);
			case Constants.EquipmentParts.Armor:
				return LocalizationUtil.GetMent(920204604);
			case Constants.EquipmentParts.Gloves:
				return LocalizationUtil.GetMent(920204605);
			case Constants.EquipmentParts.Shoes:
				return LocalizationUtil.GetMent(920204606);
			case Constants.EquipmentParts.Medal:
				return LocalizationUtil.GetMent(920204607);
			case Constants.EquipmentParts.Necklace:
				return LocalizationUtil.GetMent(920204608);
			case Constants.EquipmentParts.EarRing:
				return LocalizationUtil.GetMent(920204609);
			case Constants.EquipmentParts.Ring:
				return LocalizationUtil.GetMent(920204610);
			}
			return string.Empty;
		}
	}
	public bool IsAccessory
	{
		get {
			Constants.EquipmentParts parts = EquipParts;
			// Relies on the enum's numeric order putting every accessory part between Medal and
			// Ring inclusive. Reordering those members changes which items count as accessories.
			if (parts >= Constants.EquipmentParts.Medal && parts <= Constants.EquipmentParts.Ring)
			{
				return true;
			}
			return false;
		}
	}
	public bool IsEquipmentItem
	{
		get {
			// Only sort_type 1 counts as equipment. A missing column gives -1, which makes the
			// item count as accumulating.
			int sortT = SortType;
			if (sortT != 1) { return false; }
			return true;
		}
	}
	public int SortType
	{
		get {
			// -1 marks a missing column so that it cannot match any real sort type.
			if (!HasData("sort_type")) { return -1; }
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "sort_type");
		}
	}
	public bool IsAccumulateItem
	{
		get {
			// This is simply the negation, so items without sort_type are treated as stackable.
			return !IsEquipmentItem;
		}
	}
	
	public bool BlackBaketAble
	{
		get {
			return System.Convert.ToBoolean(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "blackmarket_able"));
		}
	}
	public int MailPrice
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "mail_price");
		}
	}

	public bool EnchantAble
	{
		get {
			return System.Convert.ToBoolean(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "enchant_able"));
		}
	}

	public bool LevelupAble
	{
		get {
			return System.Convert.ToBoolean(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "levelup_able"));
		}
	}

	public int LevelupExpValue
	{
		get {
			// Reads from the grade row, not the item row. An item without a grade passes 0 as the
			// row code.
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this.GradeCode, "levelup_exp_value");
		}
	}

	public bool ComposeAble
	{
		get {
			return System.Convert.ToBoolean(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "levelup_able"));
		}
	}
	
	public int MaxLevel
	{
		get {
			// This is the hero's current normal level, not a table value. It acts as the level cap
			// in ComposeValueByComposeLevel, so that result changes as the hero levels up.
			return SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel;
		}
	}

	public int EnchantWeaponMaxLevel
	{
		get {
			// The float in the "value" column is rounded to the nearest integer by
			// Convert.ToInt32. ForgeValueByForgeLevel clamps forge levels to this result.
			return System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800402201, "value"));
		}
	}

	public int EnchantDefenseMaxLevel
	{
		get {
			// Reads the same row and column as EnchantWeaponMaxLevel.
			return System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800402201, "value"));
		}
	}

	public ObjectStatusType StatusCode 
	{
		get
		{
			// The status code doubles as a row code, which StatusNameCode reads for its name.
			return (ObjectStatusType)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "status_buff_code");
		}
	}

	public int StatusNameCode 
	{
		get
		{
			// Takes two steps: item row to status_buff_code, then that row to name_code.
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)StatusCode, "name_code");
		}
	}

	public string StatusName 
	{
		get
		{
			return LocalizationUtil.GetName(StatusNameCode);
		}
	}

	public float StatusValue 
	{
		get
		{
			return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "status_value1");
		}
	}

	public float StatusValue2 
	{
		get
		{
			return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "status_value2");
		}
	}

	public float StatusValue3 
	{
		get
		{
			return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "status_value3");
		}
	}

    public float StatusRange
	{
		get
		{
			return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "status_range");
		}
	}

    public int StatusMax
	{
		get
		{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "status_max");
		}
	}

    public float StatusRivisionByComposeLevel
	{
		get
		{
			// Used as the exponent of the compose-level curve in ComposeValueByComposeLevel.
			return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "lvup_status_change");
		}
	}

	public float GradeOptionCorrection
	{
		get
		{
			// Reads from the grade row, like LevelupExpValue.
			return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(GradeCode, "option_correction_value");
		}
	}

	public int OptionCount
	{
		get
		{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "option_count");
		}
	}
	
	public int MaxOptionCount 
	{
		get
		{
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "option_count_max");
		}
	}

    /// <summary>
    /// 코드값이 있는 경우만 포함된, PieceOptionCode 리스트 반환. Max 3개
    /// </summary>
    public List<int> PassivePieceOptionCodes
    {
        get
        {
            // A new list is built on each access. Zero or negative codes are skipped, so later
            // codes move forward. For example, set_option1=0 and set_option2=500 give [500], and
            // GetPassiveValue(0) then reads row 500.
            List<int> codeList = new List<int>();

            for (int idx = 0; idx < MaxPassiveOptionCount; ++idx)
            {
                string key = "set_option" + (idx + 1) + "_code";
                int code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, key);

                if (0 < code)
                {
                    codeList.Add(code);
                }
            }

            return codeList;
        }
    }

    public List<int> ActivePieceOptionCodes
    {
        get
        {
            // Uses the same compaction as PassivePieceOptionCodes, applied to the set_skill
            // columns.
            List<int> codeList = new List<int>();

            for (int idx = 0; idx < MaxActiveOptionCount; ++idx)
            {
                string key = "set_skill" + (idx + 1) + "_code";
                int code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, key);
                
                if (0 < code)
                {
                    codeList.Add(code);
                }
            }

            return codeList;
        }
    }

    /// <summary>
    /// 0 : None, 1~3 : passive, 4~6 : active
    /// </summary>
    public EquipItemOption GetOption(int idx)
    {
        // idx is zero-based here: idx 0 reads option1_code. A non-positive code returns null, so
        // callers must check for it.
        string key = "option" + (idx + 1) + "_code";
        int code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, key);

        if (0 >= code)
        {
            return null;
        }

        return new EquipItemOption(code);

    }
	

	public int[] OptionGroupCodes
	{
		get {
			// Always returns five slots in a new array, including zero codes. Index i matches
			// index i of OptionGroupRates.
			int[] groupCodes = new int[5];
			for (int i=0; i<5; ++i) {
				string optionGroupStr = GameUtil.MakeString("option_group", (i+1).ToString(), "_code");
                groupCodes[i] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, optionGroupStr);
			}
			return groupCodes;
		}
	}
	
	public int[] OptionGroupRates
	{
		get {
			// Slot order matches OptionGroupCodes, so rate i belongs to group i.
			int[] groupRates = new int[5];
			for (int i=0; i<5; ++i) {
				string optionGroupRateStr = GameUtil.MakeString("option_group", (i+1).ToString(), "_rate");
                groupRates[i] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, optionGroupRateStr);
			}
			return groupRates;
		}
	}

	public int TotalOptionGroupRate
	{
		get {
			// For example, rates 10, 20, 0, 0, 70 sum to 100. Each pass rebuilds OptionGroupRates,
			// so the table is read five times.
			int totalOptionRate = 0;
			foreach(int rate in OptionGroupRates) {
				totalOptionRate += rate;
			}
			return totalOptionRate;
		}
	}

	public int DefaultOptonCode
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "default_option1_code");
		}
	}

	public int DefaultOptonCode2
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "default_option2_code");
		}
	}

	public int DefaultOptonCode3
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "default_option3_code");
		}
	}

	public int GetDefaultOptionCode(int idx)
	{
		// idx is one-based here, unlike GetOption. idx 1 reads the same column as
		// DefaultOptonCode, and idx 0 builds "default_option0_code".
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, string.Format("default_option{0}_code", idx));
	}
	
	public int OptionGroup
	{
		get {
			// Returns the same value as OptionGroupCodes[0].
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "option_group1_code");
		}
	}
	
	public int DefaultOptionMinValue
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "default_option1_value_min");
		}
	}
	
	public int DefaultOptionMaxValue
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "default_option1_value_max");
		}
	}
	
	public int ComposeMaterialExp
	{
		get {
            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_ItemCode, "compose_material_exp"))
            {
                return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "compose_material_exp");
            }
            return 0;
		}
	}
	
	public int EvolutionPrice
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "evolve_price_herocoin");
		}
	}
	
	public int[] EvolutionMaterialCodes
	{
		get {
			// Index i holds evolve_material_item(i+1)_code. Index 0 is the column that PriceGold
			// and PriceGem start from, and each count sits at the same index in
			// EvolutionMaterialCounts.
			int[] materialsCodes = new int[5];
			for (int i=0; i<5; ++i) {
                materialsCodes[i] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "evolve_material_item" + (i+1) + "_code");
			}
			return materialsCodes;
		}
	}
	
	public int[] EvolutionMaterialCounts
	{
		get {
			int[] materialsCounts = new int[5];
			for (int i=0; i<5; ++i) {
                materialsCounts[i] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "evolve_material_item" + (i+1) + "_count");
			}
			return materialsCounts;
		}
	}
	
	public int EvolutionItemCode
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "evolve_item_code");
		}
	}
	
	public int PrefabKey
	{
		get {
            return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "prefab_key");
		}
	}
	
	public int Powder
	{
		get {
			if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_ItemCode, "get_powder")) {
				return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "get_powder");
			}
			return 0;
		}
	}
	
	public int PremiumPowder
	{
		get {
			if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_ItemCode, "get_ccoin")) {
				return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ItemCode, "get_ccoin");
			}
			return 0;
		}
	}
	
	public int GetPowder(Constants.Powder powder)
	{
		// Any Powder value other than Normal or Premium yields 0.
		if (powder == Constants.Powder.Normal) {
			return Powder;
		} else if (powder == Constants.Powder.Premium) {
			return PremiumPowder;
		}
		return 0;
	}
	
	public int GetMaxEvolutionEquipCode
	{
		get {
			int itemCode = _ItemCode;
			// Takes a fixed number of evolve_item_code steps, equal to MaxEvolutionGrade minus
			// CurrentEvolutionGrade. For example, max 5 and current 2 make three hops. An unranked
			// item takes no hop and returns its own code. MaxRankItemCode, by contrast, follows
			// the chain until it reaches 0.
			for (int i=0; i<MaxEvolutionGrade-CurrentEvolutionGrade; ++i) {
				itemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "evolve_item_code");
			}
			return itemCode;
		}
	}

	public int ComposeValueByComposeLevel(int composeLevel, float optionRevisionValue)
	{
		// Levels 1 and below add nothing, which also keeps the numerator below from being zero or
		// negative.
		if (composeLevel <= 1) {
			return 0;
		} else {
			// apply = ((level−1)/(MaxLevel−1))^curve. For example, level 6, hero level 11 and
			// curve 1 give 0.5. The hero level must be above 1 for this ratio to be finite.
			float apply = Mathf.Pow((composeLevel - 1) / ((float)MaxLevel - 1), StatusRivisionByComposeLevel);
			// Scales the gap between StatusMax and StatusValue, then truncates. For example, (200
			// − 100) × 1.0 × 0.5 gives 50.
			return (int)((StatusMax - StatusValue) * optionRevisionValue * apply);
		}
	}

	public int ForgeValueByForgeLevel(int statusValue, int forgeLevel)
	{
		if (forgeLevel > 0) {
            // The part comes from GameUtil rather than from the EquipParts column.
            int partsCode = GameUtil.GetItemPartsCode(this._ItemCode);
            Constants.EquipmentParts parts = (Constants.EquipmentParts)partsCode;
			if (parts == Constants.EquipmentParts.Weapon) {
				// Clamps the forge level to the cap before building the row code, so levels above
				// the cap reuse the top row.
				int availableEnchanLevel = (forgeLevel > EnchantWeaponMaxLevel) ? EnchantWeaponMaxLevel : forgeLevel;
				// The row code is the base plus the clamped level. For example, level 3 reads row
				// 810110004; if atk_up there is 15, the rate is (15+100)×0.01 = 1.15, and a status
				// of 200 becomes 230 after rounding.
				float increaseRate = ((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(810110001 + availableEnchanLevel, "atk_up") + 100f) * 0.01f;
				return System.Convert.ToInt32(System.Convert.ToSingle(statusValue) * increaseRate);
			}else{
				int availableEnchanLevel = (forgeLevel > EnchantDefenseMaxLevel) ? EnchantDefenseMaxLevel : forgeLevel;
				// Every part other than Weapon uses the defense rows and their def_up column.
				float increaseRate = ((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(810210001 + availableEnchanLevel, "def_up") + 100f) * 0.01f;
				return System.Convert.ToInt32(System.Convert.ToSingle(statusValue) * increaseRate);
			}
		}
		// A forge level of 0 or below returns the status value unchanged.
		return statusValue;

	}


	public int ComposeExp(int currentExp, int targetLevel)
	{
		float compositeammodifier = 0f;
		return System.Convert.ToInt32(targetLevel * 100 * compositeammodifier - currentExp);
	}
	
	public int AccumulateNeedComposeExp(int currentExp, int compositLevel)
	{
		int returnValue = 0;
		// Compose levels of 1 or below need no experience, so this returns 0 without calling
		// ComposeExp.
		if (compositLevel > 1) {
			returnValue = ComposeExp(currentExp, compositLevel);
		}
		return returnValue;
	}
	
	public bool IsComposingMaterialItem
	{
		get {
			// Any positive compose_material_exp marks the item as a composing material. A missing
			// column counts as 0.
			if (ComposeMaterialExp > 0) { return true; }
			return false;
		}
	}
	
	public int GetBasicOptionValue(int composeLevel, int forgeLevel, float optionRevisionValue)
	{
		// The order matters. The base value is scaled by the revision, the compose bonus is added,
		// the sum is truncated to an int, and only then is the forge multiplier applied. For
		// example, 100×1.0 + 50 = 150, then ×1.15 gives 173 after rounding (172.5 rounds to the
		// even value).
		return ForgeValueByForgeLevel((int)(StatusValue * optionRevisionValue + ComposeValueByComposeLevel(composeLevel, optionRevisionValue)), forgeLevel);
	}
	

	public bool IsEquipable()
	{
		bool returnValue = false;

		int neededclassext = NeedClassInt;
		int myclass = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;

        int partsext = GameUtil.GetItemPartsCode(this._ItemCode);
        Constants.EquipmentParts partsInt = (Constants.EquipmentParts)partsext;
        // The part comes from GameUtil rather than the EquipParts column.
        switch (partsInt) {
        case Constants.EquipmentParts.Ring:
        case Constants.EquipmentParts.EarRing:
        case Constants.EquipmentParts.Necklace:
        case Constants.EquipmentParts.Medal:
                // Accessories can be equipped only if they are class-free (need class 0), whatever
                // the hero's class.
                if (neededclassext == 0) {
                    returnValue = true;
                }
                break;
		default:
				// Every other part needs an exact match with the hero's class code. A class-free
				// weapon or armor piece therefore fails unless the hero's class code is 0.
				if (neededclassext == myclass)
				{
					returnValue = true;
				}
				break;
		}
		return returnValue;
	}

	public bool IsWeapon()
	{
        int part = GameUtil.GetItemPartsCode(this._ItemCode);
        Constants.EquipmentParts parts = (Constants.EquipmentParts)part;
        // Weapon always counts. SubWeapon counts unless the item requires the Knight class, and
        // every other part returns false.
        if (parts == Constants.EquipmentParts.Weapon) {
            return true;
        } else if (parts == Constants.EquipmentParts.SubWeapon) {
            if (this.NeedClass == Constants.HeroClassCode.Knight) {
                // 나이트는 방패 장착 불가
                return false;
            } else {
                return true;
            }
        } else {
            return false;
        }
	}

	public int EnchantCode(int enchantLevel)
	{
		return BeginEnchantTableCode + enchantLevel; //  초기 근본 코드 810110002 (베이스 1 단계)
	}

	public int EnchantLevel(int enchantCode)
	{
		// Inverse of EnchantCode for levels 0 to 98. For example, 810110004 % 100 = 4, minus 1
		// gives 3. Codes of 0 or below give 0.
		if (enchantCode <= 0) { return 0; }
		return (enchantCode % 100) - 1;
	}

	public int[] ExtractEnchantItemCodes(int enchantCode)
	{
		// Reads four slots from the enchant row rather than the item row. Slot i matches slot i of
		// ExtractEnchantItemCount.
		int[] codes = new int[4];
		for (int i=0; i<codes.Length; ++i) {
            codes[i] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(enchantCode, "extract_enchant_item" + (i+1) + "_code");
		}
		return codes;
	}

	public int[] ExtractEnchantItemCount(int enchantCode)
	{
		int[] counts = new int[4];
		for (int i=0; i<counts.Length; ++i) {
            counts[i] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(enchantCode, "extract_enchant_item" + (i+1) + "_count");
		}
		return counts;
	}

	public float EnchantBuffValueAtk(int enchantCode)
	{
		// A code of 0 or below returns 0 without a table lookup. EnchantValue and
		// EnchantBuffValueDef use the same guard.
		if (enchantCode <= 0) { return 0; }
		return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(enchantCode, "buff_value_atk");
	}

	public int EnchantValue(int enchantCode)
	{
        if (enchantCode <= 0) { return 0; }
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(enchantCode, "enchant_value");
	}

	public float EnchantBuffValueDef(int enchantCode)
	{
		if (enchantCode <= 0) { return 0; }
		return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(enchantCode, "buff_value_def");
	}

    public BuffValueType GetPassiveValueType(int code)
	{
		// code is a row code, such as an entry from PassivePieceOptionCodes, not an index.
		return (BuffValueType)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "buff_value_type");
	}

    public float GetPassiveValue(int index)
	{
		// The index refers to the compacted list, not to the set_option column number. An index
		// past the end of the list throws ArgumentOutOfRangeException, and the list is rebuilt on
		// each call.
		int code = PassivePieceOptionCodes[index];
		return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "buff_value");
	}
    
	public int MaxEnchant()
	{
        // Weapon uses the weapon cap, and every other part, including unknown ones, uses the
        // defense cap.
        int partsInt = GameUtil.GetItemPartsCode(this._ItemCode);
        Constants.EquipmentParts parts = (Constants.EquipmentParts)partsInt;
        switch (parts) {
		case Constants.EquipmentParts.Weapon:
			return EnchantWeaponMaxLevel;
		default:
			return EnchantDefenseMaxLevel;
		} 
	}

	public int EnchantEffect(int effectIdx)
	{
		int requireItemClass = NeedClassInt;
		// Class-free items (0) and negative class codes have no enchant effect.
		if (requireItemClass <= 0) {
			return 0;
		}
		// The key is read from the class row, not the item row. For example, effectIdx 2 reads
		// enchant_effect2_key, and a missing column returns 0.
		string key = string.Format("enchant_effect{0}_key", effectIdx);
		if (!this.HasData(requireItemClass, key)) {
			return 0;
		}
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(requireItemClass, key);
	}

	public float UseValue
	{
		get {
			if (HasData("use_value")) {
				return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "use_value");
			}
			return 0;
		}
	}

	public Constants.ConsumableType UseType
	{
		get {
			// A missing column gives NotUsed, so Description leaves the text of such items
			// unchanged.
			if (HasData("use_type")) {
				return (Constants.ConsumableType)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "use_type");
			}
			return Constants.ConsumableType.NotUsed;
		}
	}
	
	public int BlackGachaRate
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "black-gacha_rate");
		}
	}

	public int AbleTime
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "able_time");
		}
	}

	public int GetItem
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "get_item");
		}
	}

	public int GetItemCount
	{
		get {
			// Prefers get_item_count, falls back to item_count, and returns 0 when neither column
			// exists.
			if (HasData("get_item_count")) {
				return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "get_item_count");
			}
			if(HasData("item_count"))
			{
				return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "item_count");
			}
			return 0;
		}
	}

	public int GetEvolveItemCode
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "evolve_item_code");
		}
	}
	
	public bool IsEvolve {
		get {
			// Any positive evolve_item_code counts. A value of 0 marks the end of the chains
			// followed by MaxRankItemCode.
			return GetEvolveItemCode > 0 ? true : false;
		}
	}

	public int GetEvolvePriceGold
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "evolve_price_gold");
		}
	}

	public int GetEvolvePriceHeroCoin
	{
		get {
			return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "evolve_price_herocoin");
		}
	}
	
	public void GetCraftMaterialItemCode(int idx, out int code, out int count)
	{
		// idx is one-based, so idx 1 reads craft_material_item1_code. There is no range check,
		// unlike DirectMoveCode.
		code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, string.Format("craft_material_item{0}_code", idx));
		count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, string.Format("craft_material_item{0}_count", idx));
	}
	
	public int CraftMaterialItemCount
	{
		get {
			int itemCode = 0;
			int ret = 3;
			// Counts leading slots with a positive code and stops at the first empty slot. For
			// example, codes 5, 0, 7 give 1, and three positive codes keep the default of 3.
			for(int i=0; i<3; ++i)
			{
				itemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, string.Format("craft_material_item{0}_code", i+1));
				if(itemCode <= 0)
				{
					ret = i;
					break;
				}
			}
			return ret;
		}
	}

	public int UpgradeStoneIndex(int upgradeLv)
	{
		// Integer division groups levels in steps of five. For example, levels 0–4 give 100220003,
		// 5–9 give 100220004, and 12 gives 100220005.
		return (upgradeLv / 5) + 100220003;
	}

	/// <summary>
	/// 이동과 관련된 1~5 코드
	/// </summary>
	/// <param name="idx"></param>
	/// <returns></returns>
	public int DirectMoveCode(int idx)
	{
		// Only 1 to 5 build a column name. Any other idx returns 0 without a table lookup.
		if(idx <= 0 || idx > 5)
		{
			return 0;
		}
		return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, string.Format("direct_move{0}_code", idx));
	}
    
	public float LevelCurveCorrection
	{
		get {
	        // Read from a fixed row, so the result is the same for every item.
	        return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505102, "value");
		}
	}
	

	public int ExtractItemCount
	{
		get {
			int gradeCode = GradeCode;
			// Reads from the grade row. Items without a grade return 0.
			if (gradeCode <= 0){ return 0; }
            return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(gradeCode, "extract_item_count");
		}
	}

    //분해, 합성 등에서 필요한 상위베이스아이템
    public int OriginItemCode
    {
        get
        {
            // A missing column gives 0, which callers can treat as having no base item.
            if (!this.HasData("original_item_code"))
            {
                return 0;
            }
            return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "original_item_code");
        }
    }

    //분해시 획득하는 상위분해품
    public int ExtractPieceItemCode
    {
        get
        {
            // A missing column gives 0, so extraction yields no piece item.
            if (!this.HasData("extract_piece_item_code"))
            {
                return 0;
            }
            return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "extract_piece_item_code");
        }
    }

    //분해시 획득하는 상위분해품의 갯수
    public int ExtractPieceItemCount
    {
        get
        {
            // Defaults to 0 when absent, matching ExtractPieceItemCode.
            if (!this.HasData("extract_piece_item_count"))
            {
                return 0;
            }
            return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "extract_piece_item_count");
        }
    }

    //분해 가능여부
    public bool IsExtractAble
    {
        get
        {
            if (!this.HasData("extract_able"))
            {
                return false;
            }
            // The value is unboxed as int first, and any nonzero value means true. A missing
            // column means false.
            return System.Convert.ToBoolean((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "extract_able"));
        }
    }

    //승급 가능여부
    public bool IsTransferAble
    {
        get
        {
            if (!this.HasData("transfer_able"))
            {
                return false;
            }
            // Same read as IsExtractAble: nonzero means true, absent means false.
            return System.Convert.ToBoolean((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ItemCode, "transfer_able"));
        }
    }

    //승급 필요 갯수
    public int TransferItemCount
    {
        get
        {
            int gradeCode = GradeCode;
            // The count comes from the grade row, so every item of the same grade shares it. Items
            // without a grade return 0.
            if (gradeCode <= 0) { return 0; }
            return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(gradeCode, "transfer_item_count");
        }
    }
}
