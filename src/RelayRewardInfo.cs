/// <summary>
/// The player's boss relay season standing in one league.
/// </summary>
public class RelayRewardInfo : ModeRewardInfo
{
	public int _LeagueType;
	public int _Score;

	public RelayRewardInfo(int leagueType, int rank, int score, int allRanker, ModeGuildRewardInfo guildRewardInfo)
	{
		_LeagueType			= leagueType;
		_Rank				= rank;
		_Score				= score;
		_AllRanker			= allRanker;
		_GuildRewardInfo	= guildRewardInfo;
	}
}
