/// <summary>
/// Single data-table rows that the code reads by a fixed code (formula table, column "value").
/// </summary>
public enum DataTableKeyCode
{
	/// <summary>Gem cost of refreshing today's shop; a code of the formula table's 800406 block, which nothing else uses.</summary>
	ETCCOSTData = 800406001,
}
