using System;

/// <summary>
/// A row of the achievement table (52): its text, what it counts (the check type), the goal and
/// its reward. Codes hold the category: code / 10000 - 52000 (0 daily, 2 to 4 the achievement
/// tabs).
/// </summary>
public class AchievementTableInfo
{
	public const int TableCode = 52;

	public int _TableCode { get; private set; }

	public AchievementTableInfo(int tableCode)
	{
		_TableCode = tableCode;
	}

	public AchieveCategoryType _Category
	{
		get { return (AchieveCategoryType)(_TableCode / 10000 - TableCode * 1000); }
	}

	public string _Name
	{
		get { return LocalizationUtil.GetName(GetInt("text_code")); }
	}

	public string _Description
	{
		get { return LocalizationUtil.GetMent(GetInt("text_code")); }
	}

	public int _AchieveCheckType
	{
		get { return GetInt("achieve_type"); }
	}

	public int _CompleteValue
	{
		get { return GetInt("complete_value"); }
	}

	public int _RewardItem
	{
		get { return GetInt("reward_item"); }
	}

	public int GetRewardCount()
	{
		return GetInt("reward_count");
	}

	/// <summary>
	/// What the reward is: "gem", "gold", "herocoin", "stamina", "token", "joker" or "item".
	/// </summary>
	public string GetRewardType()
	{
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		return table.HasData(_TableCode, "reward_type") ? Convert.ToString(table.GetData(_TableCode, "reward_type")) : string.Empty;
	}

	private int GetInt(string columnName)
	{
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		return table.HasData(_TableCode, columnName) ? Convert.ToInt32(table.GetData(_TableCode, columnName)) : 0;
	}
}
