using System;
using UnityEngine;

namespace Constants
{
	/// <summary>
	/// Typed access to data table rows whose columns are named by an enum (SkillColum, QuestColum):
	/// the enum member's name is the column name (or a column is named directly). Usable through its
	/// statics or an instance.
	/// </summary>
	public class GenericTable<TColumn> where TColumn : struct
	{
		public T GetValue<T>(int code, TColumn column)
		{
			return GetTable<T>(code, column);
		}

		/// <summary>
		/// The column's value converted to T; default(T) when the row or column is missing.
		/// </summary>
		public static T GetTable<T>(int code, TColumn column)
		{
			return GetTable<T>(code, column.ToString());
		}

		/// <summary>
		/// The same for a column given by its name, for numbered columns ("quest_term_code_" + index).
		/// </summary>
		public static T GetTable<T>(int code, string columnName)
		{
			if (OBTARIX.DataTable.Instance.HasData(code, columnName) == false)
				return default(T);

			object value = OBTARIX.DataTable.Instance.GetData(code, columnName);
			if (value == null || value is DBNull)
				return default(T);

			if (value is T)
				return (T)value;

			return (T)Convert.ChangeType(value, typeof(T));
		}

		/// <summary>
		/// Whether the table has the code; when it does not, errorLog is logged.
		/// </summary>
		public static bool HasCode(int code, string errorLog)
		{
			if (OBTARIX.DataTable.Instance.HasCode(code))
				return true;

			Debug.LogError(errorLog);
			return false;
		}
	}
}
