using System;
using System.Collections.Generic;

/// <summary>
/// One opponent or ranker of the async PvP lists (challenge, league, friend), from a row of the
/// server. A row without a character is not valid and is left out of the lists.
/// </summary>
public class AsyncPvpInfo
{
	public enum InfoType
	{
		Challenge,
		League,
		Friend,
	}

	public InfoType	_InfoType;
	public int		_UserSeq;
	public int		_CharSeq;
	public int		_ClassCode;
	public string	_Name			= string.Empty;
	public int		_LvCode;
	public int		_ParagonLvCode;
	public int		_Exp;
	public int		_ParagonExp;
	public int		_Hs;
	public int		_BattlePoint;
	public int		_Rank;
	public int		_Vip;
	public string	_GuildName		= string.Empty;
	public int		_EmblemCode;
	public int		_Challenge;

	public bool _IsValid
	{
		get { return _CharSeq > 0 && _ClassCode > 0; }
	}

	/// <summary>
	/// Level and paragon level, from their codes.
	/// </summary>
	public int[] _Levels
	{
		get { return GameUtil.Level.GetLevels(_LvCode, _ParagonLvCode); }
	}

	public AsyncPvpInfo()
	{
	}

	public AsyncPvpInfo(InfoType type, Dictionary<string, object> data)
	{
		_InfoType = type;
		if (data == null)
			return;

		_UserSeq		= GetInt(data, Constants.Networks.ProtocolKey.UserSeq);
		_CharSeq		= GetInt(data, Constants.Networks.ProtocolKey.CharacterSeq);
		_ClassCode		= GetInt(data, "character_code");
		_LvCode			= GetInt(data, "character_level_code");
		_ParagonLvCode	= GetInt(data, "character_paragon_code");
		_Exp			= GetInt(data, "character_exp");
		_ParagonExp		= GetInt(data, "character_paragonexp");
		_Hs				= GetInt(data, "character_gs");
		_BattlePoint	= GetInt(data, "point");
		_Rank			= GetInt(data, "rank");
		_Vip			= GetInt(data, "vip_code") % 100;
		_EmblemCode		= GetInt(data, "emblem_code");
		_Challenge		= GetInt(data, "challenge");

		if (data.ContainsKey("character_name"))
			_Name = Convert.ToString(data["character_name"]);
		if (data.ContainsKey("guild_name"))
			_GuildName = Convert.ToString(data["guild_name"]);
	}

	private static int GetInt(Dictionary<string, object> data, string key)
	{
		return data.ContainsKey(key) ? Convert.ToInt32(data[key]) : 0;
	}
}
