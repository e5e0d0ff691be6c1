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
	/// formula with eloBaseValue as its factor.
	/// </summary>
	public static int ELOValue(PvpRewardInfo lhs, PvpRewardInfo rhs, int resultType = 0)
	{
		if (lhs == null || rhs == null)
			return lhs == null ? 0 : lhs._Score;

		double expected = 1.0 / (1.0 + Math.Pow(10.0, (rhs._Score - lhs._Score) / 400.0));
		double result = resultType == 0 ? 1.0 : (resultType == 1 ? 0.0 : 0.5);

		int factor = SingletonBase<GameDefines>.Instance.eloBaseValue;
		if (factor <= 0)
			factor = 32;

		return Mathf.Max(0, (int)Math.Round(lhs._Score + factor * (result - expected)));
	}
}
