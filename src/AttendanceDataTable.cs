/*
 * Reads one attendance row of the shared data table, addressed by an integer code, exposing its
 * name, required attendance value and up to three reward codes as column lookups. GetData hands
 * out a single static instance and only rewrites its code, so every reference it returned earlier
 * follows the most recent code.
 */
using UnityEngine;

public class AttendanceDataTable
{
	public int _code = 0;
	public int TotRewardCount = 3;
	private static AttendanceDataTable _table_info = null;

	public AttendanceDataTable(int code)
	{
		_code = code;
	}

	/// <summary>
	/// Callers that need rows to stay distinct construct their own instance instead of using this
	/// shared one.
	/// </summary>
	public static AttendanceDataTable GetData(int code)
	{
		if (_table_info == null)
			_table_info = new AttendanceDataTable(code);
		else
			_table_info._code = code;
		return _table_info;
	}

	public bool HasData(string column)
	{
		return SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_code, column);
	}

	public string GetName
	{
		get {
			int code = NameCode;
			if(code > 0)
				return LocalizationUtil.GetName(code); 
			return string.Empty;
		}
	}

	public int NameCode
	{
		get { return GameUtil.GetTableDataToInt(_code, "name_code");}
	}

	public int AttendanceValue
	{
		get { return GameUtil.GetTableDataToInt(_code, "attendance_value"); }
	}

	public int RewardCount
	{
		get
		{
			int count = 0;
			// Counts reward_code1 to reward_code3 columns with a nonzero value; values 5, 0, 7
			// give 2.
			for (int i = 0; i < TotRewardCount;i++)
			{
				if (GameUtil.GetTableDataToInt(_code, string.Format("reward_code{0}", i + 1)) != 0)
					count++;
			}
			return count;
		}
	}

	public int GetRewardCode(int idx)
	{
		if (idx > RewardCount)
			return 0;

		return GameUtil.GetTableDataToInt(_code, string.Format("reward_code{0}", idx + 1));
	}
}
