/// <summary>
/// Numbers of data tables read whole through OBTARIX.DataTable.GetCodes(int): each row's slot1-3
/// columns name the shop entries of one set of today's shop.
/// </summary>
public enum DataTableType
{
	/// <summary>Sets of the first three slots: the today's-shop category table.</summary>
	PMTodayShop = (int)Constants.CodeTableCategory.TodayShop,
	/// <summary>Sets of the last three slots, in a table number that CodeTableCategory leaves free.</summary>
	BMTodayShop = 26,
}
