/*
 * Holds one guild member record filled from a server dictionary by ParseData, and turns its raw
 * integer codes into enums, a VIP tier, a level and a time since login.
 */
using System;
using System.Collections.Generic;

namespace GuildUtil
{
	/// <summary>
	/// A guild member or applicant: the character, its rank in the guild, state (joined,
	/// applying, left...), levels, VIP, hero score and last login.
	/// </summary>
	public class MemberInfo
	{
		public int		_userSeq;
		public int		_characterSeq;
		public string	_name			= string.Empty;
		public int		_classCode;
		public int		_grade;
		public int		_hs;
		public int		_state;
		public int		_vipCode;
		public int		_levelCode;
		public int		_paragonLevelCode;
		public DateTime	_loginDate;

		public GradeType GetGrade()
		{
			return (GradeType)_grade;
		}

		public MemberStateType GetState()
		{
			return (MemberStateType)_state;
		}

		public int GetVIP()
		{
			// Only the last two digits count; for example, code 1205 gives 5, and a code of 0 or
			// below gives 0.
			return _vipCode > 0 ? _vipCode % 100 : 0;
		}

		public int GetLevel(LevelType levelType)
		{
			int levelCode = levelType == LevelType.Paragon ? _paragonLevelCode : _levelCode;
			// A zero or negative code gives level 0 without consulting GameUtil.Level.
			return levelCode > 0 ? GameUtil.Level.GetLevel(levelCode) : 0;
		}

		/// <summary>
		/// The time since the member last logged in.
		/// </summary>
		public TimeSpan GetLatestLoginDate()
		{
			// A default DateTime, when the date was never set, gives zero rather than a huge span.
			// Otherwise the stored date is subtracted from UtcNow as it is.
			return _loginDate == new DateTime() ? TimeSpan.Zero : DateTime.UtcNow - _loginDate;
		}

		public void ParseData(Dictionary<string, object> data)
		{
			// A null dictionary leaves every field at its previous value.
			if (data == null)
				return;

			_userSeq			= GuildData.GetInt(data, Constants.Networks.ProtocolKey.UserSeq);
			_characterSeq		= GuildData.GetInt(data, Constants.Networks.ProtocolKey.CharacterSeq);
			_name				= GuildData.GetString(data, "character_name");
			_classCode			= GuildData.GetInt(data, "character_code");
			_grade				= GuildData.GetInt(data, "grade");
			_hs					= GuildData.GetInt(data, "character_gs");
			_state				= GuildData.GetInt(data, "state");
			_vipCode			= GuildData.GetInt(data, "vip_code");
			_levelCode			= GuildData.GetInt(data, "character_level_code");
			_paragonLevelCode	= GuildData.GetInt(data, "character_paragon_code");
			_loginDate			= GuildData.GetDate(data, "login_date");
		}
	}
}
