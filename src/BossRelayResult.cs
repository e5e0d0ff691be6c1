using System.Collections.Generic;

/// <summary>
/// The end of a boss relay run: the run's score and the season total with it, monsters killed,
/// the experience gained and the pouches won.
/// </summary>
public class BossRelayResult
{
	public int						_Score				{ get; private set; }
	public int						_TotalScore			{ get; private set; }
	public int						_MonsterKillCount	{ get; private set; }
	public int						_RewardExp			{ get; private set; }
	public List<BossRelayPocket>	_Pockets			{ get; private set; }

	public BossRelayResult(int score, int totalScore, int monsterKillCount, int rewardExp, List<BossRelayPocket> pockets)
	{
		_Score				= score;
		_TotalScore			= totalScore;
		_MonsterKillCount	= monsterKillCount;
		_RewardExp			= rewardExp;
		_Pockets			= pockets;
	}
}
