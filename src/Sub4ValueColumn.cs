/// <summary>
/// Columns of the formula table's value rows (category 80), as GameDefines reads them.
/// </summary>
public enum Sub4ValueColumn
{
	value,
}
