using System;
using UnityEngine;

namespace Constants
{
	/// <summary>
	/// Reads one column of a data-table row, the column named by a member of the column enum T
	/// (QuestColum, SkillColum, ...): GetTable&lt;int&gt;(code, SkillColum.need_cha_level), or by
	/// its name for numbered columns ("quest_term_code_" + index). A missing row or column gives
	/// the default of the asked type.
	/// </summary>
	public class GenericTable<T> where T : struct
	{
		public static V GetTable<V>(int code, T column)
		{
			return GetTable<V>(code, column.ToString());
		}

		public static V GetTable<V>(int code, string columnName)
		{
			if (OBTARIX.DataTable.Instance.HasData(code, columnName) == false)
				return default(V);

			object value = OBTARIX.DataTable.Instance.GetData(code, columnName);
			if (value == null || value is DBNull)
				return default(V);

			if (value is V)
				return (V)value;

			return (V)Convert.ChangeType(value, typeof(V), System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Whether the tables hold the code; logs the message when they do not.
		/// </summary>
		public static bool HasCode(int code, string notFoundMessage)
		{
			if (OBTARIX.DataTable.Instance.HasCode(code))
				return true;

			Debug.LogError(notFoundMessage);
			return false;
		}

		public V GetValue<V>(int code, T column)
		{
			return GetTable<V>(code, column);
		}
	}
}
