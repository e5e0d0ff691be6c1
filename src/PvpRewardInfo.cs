/// <summary>
/// The player's PvP season standing: rank, ELO score, wins, losses and current winning streak.
/// Also sent to the other side of a match (Proud.Marshaler writes and reads its fields).
/// </summary>
public class PvpRewardInfo : ModeRewardInfo
{
	public int _CharacterSeq;
	public int _Score;
	public int _Win;
	public int _Lose;
	public int _PlayCount;
	public int _Winning;

	public PvpRewardInfo()
	{
	}

	public PvpRewardInfo(int characterSeq, int rank, int score, int win, int lose, int playCount, int allRanker, int winning, ModeGuildRewardInfo guildRewardInfo)
	{
		_CharacterSeq		= characterSeq;
		_Rank				= rank;
		_Score				= score;
		_Win				= win;
		_Lose				= lose;
		_PlayCount			= playCount;
		_AllRanker			= allRanker;
		_Winning			= winning;
		_GuildRewardInfo	= guildRewardInfo;
	}

	public override string ToString()
	{
		return string.Format("seq:{0} rank:{1}/{2} score:{3} win:{4} lose:{5} winning:{6}", _CharacterSeq, _Rank, _AllRanker, _Score, _Win, _Lose, _Winning);
	}
}
