/// <summary>
/// Facts about the data tables.
/// </summary>
public static class DataTableInfo
{
	/// <summary>
	/// Table numbers, for OBTARIX.DataTable.GetCodes(int).
	/// </summary>
	public enum DataTableIndex
	{
		/// <summary>Equipment crafting recipes (craft_able, cha_class_code, item0_code...): the item-craft category.</summary>
		ITEM_EQUIP = (int)Constants.CodeTableCategory.ItemCraft,
	}
}
