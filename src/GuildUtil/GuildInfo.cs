using System.Collections.Generic;

namespace GuildUtil
{
	/// <summary>
	/// A guild as the lists and the guild screen show it: name, emblem, master, members, hero
	/// score, ranking, whether it takes members freely (_state above 0), and its texts.
	/// </summary>
	public class GuildInfo
	{
		public int		_idx;
		public string	_name			= string.Empty;
		public int		_emblemCode;
		public string	_MasterName		= string.Empty;
		public int		_memberCount;
		public int		_gs;
		public int		_guildRank;
		public int		_state;
		public string	_description	= string.Empty;
		public string	_welcome		= string.Empty;
		public string	_notice			= string.Empty;

		public bool IsOpen()
		{
			return _state > 0;
		}

		public void ParseData(Dictionary<string, object> data)
		{
			if (data == null)
				return;

			_idx			= GuildData.GetInt(data, "guild_seq");
			_name			= GuildData.GetString(data, "guild_name");
			_emblemCode		= GuildData.GetInt(data, "emblem_code");
			_MasterName		= GuildData.GetString(data, "master_name");
			_memberCount	= GuildData.GetInt(data, "member_count");
			_gs				= GuildData.GetInt(data, "guild_gs");
			_guildRank		= GuildData.GetInt(data, "rank");
			_state			= GuildData.GetInt(data, "open");
			_description	= GuildData.GetString(data, "description");
			_welcome		= GuildData.GetString(data, "welcome");
			_notice			= GuildData.GetString(data, "notice");
		}
	}
}
