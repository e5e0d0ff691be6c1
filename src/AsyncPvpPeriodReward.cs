/*
 * Turns the server's dictionary for a finished async PvP period into the player's points and rank,
 * the season reward and the top rankers. Each key is read only if present, so a missing key leaves
 * zero or an empty value. A null dictionary gives a record with rank 0, which _IsValid reports as
 * invalid. Money is totalled by SumCount, items are added by code, and a ranker is kept only when
 * AsyncPvpInfo reports it valid.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A finished async PvP period (the week or the last season): the player's points and rank, the
/// reward it earned and the top rankers. Valid when the player placed (rank above 0).
/// </summary>
public class AsyncPvpPeriodReward
{
	public int								_Point			{ get; private set; }
	public int								_Rank			{ get; private set; }
	public UILastSeasonReward.SeasonReward	_SeasonReward	{ get; private set; }
	public List<AsyncPvpInfo>				_RankerList		{ get; private set; }

	public bool _IsValid
	{
		get { return _Rank > 0; }
	}

	public AsyncPvpPeriodReward(Dictionary<string, object> data)
	{
		// Both members are made before the null check, so callers never see them null.
		_SeasonReward	= new UILastSeasonReward.SeasonReward();
		_RankerList		= new List<AsyncPvpInfo>();
		if (data == null)
			return;

		if (data.ContainsKey("point"))
			_Point = Convert.ToInt32(data["point"]);
		if (data.ContainsKey("rank"))
			_Rank = Convert.ToInt32(data["rank"]);

		// The as cast makes a reward of any other type count as absent.
		Dictionary<string, object> reward = data.ContainsKey("reward") ? data["reward"] as Dictionary<string, object> : null;
		if (reward != null)
		{
			_SeasonReward.SetMoney(SumCount(reward, "cash"), SumCount(reward, "gold"), SumCount(reward, "hero_coin"), SumCount(reward, "fairy_powder"));

			ArrayList items = reward.ContainsKey("item") ? reward["item"] as ArrayList : null;
			if (items != null)
			{
				foreach (object entry in items)
				{
					Dictionary<string, object> item = entry as Dictionary<string, object>;
					// Entries without a code are skipped, and an item without a count is added
					// with count 0.
					if (item != null && item.ContainsKey("code"))
						_SeasonReward.AddItem(Convert.ToInt32(item["code"]), item.ContainsKey("count") ? Convert.ToInt32(item["count"]) : 0);
				}
			}
		}

		ArrayList rankers = data.ContainsKey("ranker") ? data["ranker"] as ArrayList : null;
		if (rankers != null)
		{
			foreach (object entry in rankers)
			{
				AsyncPvpInfo ranker = new AsyncPvpInfo(AsyncPvpInfo.InfoType.League, entry as Dictionary<string, object>);
				if (ranker._IsValid)
					_RankerList.Add(ranker);
			}
		}
	}

	/// <summary>
	/// A money reward comes as a list of { count } entries.
	/// </summary>
	private static int SumCount(Dictionary<string, object> reward, string key)
	{
		ArrayList list = reward.ContainsKey(key) ? reward[key] as ArrayList : null;
		int total = 0;
		if (list == null)
			return total;

		// For example, the list [{count:100},{count:50}] sums to 150; entries without a count add
		// nothing.
		foreach (object entry in list)
		{
			Dictionary<string, object> money = entry as Dictionary<string, object>;
			if (money != null && money.ContainsKey("count"))
				total += Convert.ToInt32(money["count"]);
		}
		return total;
	}
}
