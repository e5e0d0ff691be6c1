/// <summary>
/// The player's infinity mode season standing.
/// </summary>
public class InfinityRewardInfo : ModeRewardInfo
{
	public int _Score;

	public InfinityRewardInfo(int rank, int score, int allRanker)
	{
		_Rank		= rank;
		_Score		= score;
		_AllRanker	= allRanker;
	}
}
