using System;
using System.Collections.Generic;

namespace GuildUtil
{
	/// <summary>
	/// A line of the guild news: when, what happened (a text code) and who did it to whom.
	/// </summary>
	public class NewsInfo
	{
		public DateTime	_logDate;
		public int		_actCode;
		public string	_actName	= string.Empty;
		public string	_reactName	= string.Empty;

		public void ParseData(Dictionary<string, object> data)
		{
			_logDate	= GuildData.GetDate(data, "log_date").ToLocalTime();
			_actCode	= GuildData.GetInt(data, "act_code");
			_actName	= GuildData.GetString(data, "act_name");
			_reactName	= GuildData.GetString(data, "react_name");
		}
	}
}
