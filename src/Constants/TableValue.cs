using System;

namespace Constants
{
	/// <summary>
	/// Reads a number from a data-table row for the table helpers (StageTable, AreaTable, ...):
	/// a row or column that is not there gives AreaTable.NotFoundData instead of the table's
	/// error popup.
	/// </summary>
	internal static class TableValue
	{
		public static int GetInt(int code, string column)
		{
			OBTARIX.DataTable table = OBTARIX.DataTable.Instance;
			if (!table.HasData(code, column))
				return AreaTable.NotFoundData;

			object value = table.GetData(code, column);
			if (value == null || value is DBNull)
				return AreaTable.NotFoundData;

			return Convert.ToInt32(value);
		}
	}
}
