using System;
using System.Collections.Generic;

namespace GuildUtil
{
	/// <summary>
	/// Reads the values of a guild reply.
	/// </summary>
	public static class GuildData
	{
		public static int GetInt(Dictionary<string, object> data, string key)
		{
			return data.ContainsKey(key) && data[key] != null ? Convert.ToInt32(data[key]) : 0;
		}

		public static string GetString(Dictionary<string, object> data, string key)
		{
			return data.ContainsKey(key) && data[key] != null ? Convert.ToString(data[key]) : string.Empty;
		}

		/// <summary>
		/// A server date ("yyyy-MM-dd HH:mm:ss", local time of the server) as UTC; the default date
		/// when it is missing or unreadable.
		/// </summary>
		public static DateTime GetDate(Dictionary<string, object> data, string key)
		{
			DateTime date;
			if (DateTime.TryParse(GetString(data, key), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
				return TimeZoneInfo.ConvertTimeToUtc(date);
			return new DateTime();
		}
	}
}
