using System;
using System.Collections.Generic;

/// <summary>
/// One option of the option table (a stat an equipment item may carry): its stat, value, value
/// type (constant or percent), grade and name. Rows are read once and kept by code.
/// </summary>
public class EquipItemOption
{
	public enum eBUFF_VALUE_TYPE
	{
		_NONE = 0,
		_CONSTANT = 1,
		_PERCENT = 2
	}

	/// <summary>The value types as the table's numbers.</summary>
	public static class BUFF_VALUE_TYPE
	{
		public const int _NONE = (int)eBUFF_VALUE_TYPE._NONE;
		public const int _CONSTANT = (int)eBUFF_VALUE_TYPE._CONSTANT;
		public const int _PERCENT = (int)eBUFF_VALUE_TYPE._PERCENT;
	}

	static Dictionary<int, EquipItemOption> _cache = new Dictionary<int, EquipItemOption>();

	public int _Code { get; private set; }

	public EquipItemOption(int code)
	{
		_Code = code;
	}

	public static EquipItemOption GetOptionData(int code)
	{
		EquipItemOption option;
		if (_cache.TryGetValue(code, out option) == false) {
			option = new EquipItemOption(code);
			_cache.Add(code, option);
		}
		return option;
	}

	static object Data(int code, string column)
	{
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		return table.HasData(code, column) ? table.GetData(code, column) : null;
	}

	int IntData(string column)
	{
		object value = Data(_Code, column);
		return value == null ? 0 : Convert.ToInt32(value);
	}

	/// <summary>1: a constant, 2: a percent (stored as a fraction: 0.15 is 15%).</summary>
	public int GetBuffValueType
	{
		get { return IntData("buff_value_type"); }
	}

	public eBUFF_VALUE_TYPE BuffValueType
	{
		get { return (eBUFF_VALUE_TYPE)GetBuffValueType; }
	}

	public float Value
	{
		get {
			object value = Data(_Code, "buff_value");
			return value == null ? 0f : Convert.ToSingle(value);
		}
	}

	/// <summary>
	/// The stat the option raises: its status code, or the code itself for the base stats.
	/// </summary>
	public ObjectStatusType StatusType
	{
		get {
			int statusCode = IntData("status_code");
			return (ObjectStatusType)(statusCode > 0 ? statusCode : _Code);
		}
	}

	public int Grade
	{
		get { return IntData("grade"); }
	}

	public bool OptionChangeAble
	{
		get { return IntData("option_change_able") != 0; }
	}

	/// <summary>The option's text, with a place for its value.</summary>
	public string GetName
	{
		get { return LocalizationUtil.FindName(_Code); }
	}
}
