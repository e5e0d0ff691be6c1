using System.Collections.Generic;

/// <summary>
/// One row of a mode's personal ranking (league, friend, season rankers). Levels and VIP arrive
/// already converted by the protocol; the league is set only by the boss relay rows.
/// </summary>
public class ModeRankInfo
{
	public int		_userSeq;
	public int		_charSeq;
	public int		_charCode;
	public string	_name;
	public int		_level;
	public int		_paragonLevel;
	public int		_vip;
	public int		_score;
	public int		_rank;
	public int		_leagueType;

	public ModeRankInfo(int userSeq, int charSeq, int charCode, string name, int level, int paragonLevel, int vip, int score, int rank, int leagueType = 0)
	{
		_userSeq		= userSeq;
		_charSeq		= charSeq;
		_charCode		= charCode;
		_name			= name;
		_level			= level;
		_paragonLevel	= paragonLevel;
		_vip			= vip;
		_score			= score;
		_rank			= rank;
		_leagueType		= leagueType;
	}
}
