/// <summary>
/// Names of the equipment option table's values.
/// </summary>
public static class EquipItemTableInfo
{
	public static class E_ValueType
	{
		public const int CONSTANT = EquipItemOption.BUFF_VALUE_TYPE._CONSTANT;
		public const int PERCENT = EquipItemOption.BUFF_VALUE_TYPE._PERCENT;
	}
}
