/// <summary>
/// Gives typed access to one event item row by _code, reading the table on every property access.
/// GetData reuses one static instance and overwrites its _code, so earlier references follow the
/// latest code. NeedVipValue makes two lookups: need_vip_code from this row, then vip_value from
/// the row that has that code.
/// </summary>
public class EventItemDataTable
{
	public int _code;

	private static EventItemDataTable _table_info;

	public EventItemDataTable(int code)
	{
		_code = code;
	}

	public static EventItemDataTable GetData(int code)
	{
		if (_table_info == null) {
			_table_info = new EventItemDataTable(code);
		}
		else {
			_table_info._code = code;
		}

		return _table_info;
	}

	public bool HasData(string column)
	{
		return SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_code, column);
	}

	public string GetName
	{
		get {
			int name = NameCode;
			if (name > 0) {
				return LocalizationUtil.GetName(name);
			}

			return string.Empty;
		}
	}


	public int NameCode
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "name_code");
		}
	}

	public int NeedVipCode
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "need_vip_code");
		}
	}

	public int NeedVipValue
	{
		get
		{
			return GameUtil.GetTableDataToInt(NeedVipCode, "vip_value");
		}
	}

	public int CompleteCode
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "complete_code");
		}
	}

	public bool IsDailyEvent
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "daily") > 0 ? true : false;
		}
	}

	public int GetRewardCode(int index)
	{
		return GameUtil.GetTableDataToInt(_code, "reward_code" + index.ToString());
	}

	public int RewardCount
	{
		get
		{
			int count = 0;
			// Only reward_code1 and reward_code2 are checked. E.g. values 500 and 0 give a count
			// of 1. GetRewardCode(1) reads the first of these columns.
			for (int i = 0; i < 2; i++)
			{
				int rewardCode = GameUtil.GetTableDataToInt(_code, string.Format("reward_code{0}", i + 1));
				if (rewardCode != 0)
				{
					count++;
				}
			}

			return count;
		}
	}
}
