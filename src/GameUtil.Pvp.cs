using System;
using UnityEngine;

/// <summary>
/// GameUtil: PvP score of the hero and the Elo result of a match.
/// </summary>
public static partial class GameUtil
{
	/// <summary>
	/// The hero's PvP score.
	/// </summary>
	public static int GetELO()
	{
		PvpRewardInfo info = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeRewardInfo(ModeInfoManager.ModeType.Pvp) as PvpRewardInfo;
		return info == null ? SingletonBase<GameDefines>.Instance.eloBaseValue : info._Score;
	}

	/// <summary>
	/// Score of lhs after a match against rhs (resultType: 0 win, 1 lose, 2 draw), by the Elo
	/// formula with GameDefines' ranking score values: the win's and the loss's scores (a draw
	/// between them), the win's correction as the factor of a gain, the loss's of a fall.
	/// </summary>
	public static int ELOValue(PvpRewardInfo lhs, PvpRewardInfo rhs, int resultType = 0)
	{
		if (lhs == null || rhs == null)
			return lhs == null ? 0 : lhs._Score;

		GameDefines defines = SingletonBase<GameDefines>.Instance;
		double expected = 1.0 / (1.0 + Math.Pow(10.0, (rhs._Score - lhs._Score) / 400.0));
		double result = resultType == 0 ? defines.eloWinScore : (resultType == 1 ? defines.eloLoseScore : (defines.eloWinScore + defines.eloLoseScore) / 2);
		double factor = result >= expected ? defines.eloWinScoreCorrect : defines.eloLoseScoreCorrect;

		return Mathf.Max(0, lhs._Score + (int)Math.Round(factor * (result - expected)));
	}
}
