using System;
using System.Collections.Generic;

/// <summary>
/// The boss raid as the server last told it: the raid and its monster, its status and HP, the
/// play and settlement windows, revivals, the player's standings (round, season, last season)
/// with their rewards, and the ranking lists.
/// Times in seconds (_StartTime, _EndTime) count from _RecordTime (realtimeSinceStartup).
/// </summary>
public class RaidInfo
{
	public enum RankState
	{
		League,
		Friend,
		Season,
		Count
	}

	/// <summary>
	/// A raid reward: the items won, each with the rank (tier) code it was given for.
	/// </summary>
	public class RaidRewardInfo
	{
		public class RewardItem
		{
			public int _RankCode;
			public int _ItemCode;
			public int _ItemCount;
		}

		public List<RewardItem> _RewardItemList = new List<RewardItem>();
	}

	private const int RankPageSize = 20;

	public int		_RaidCode;
	public int		_MonsterCode;
	public int		_MonsterLevel;
	public int		_MonsterSeq;
	public int		_Status;
	public double	_HpPercent;
	public int		_PacketTime;
	public int		_Revival;
	public int		_RevivalLimit;
	public int		_InGameState;
	public int		_RemainDay;

	public long		_StartTime;
	public long		_EndTime;
	public float	_RecordTime;
	public DateTime	_OpenTime;
	public DateTime	_CloseTime;
	public DateTime	_SettlementStartTime;
	public DateTime	_SettlementEndTime;
	public DateTime	_availableStartTime;
	public DateTime	_availableEndTime;

	public RaidRewardInfo	_TempReward;
	public RaidRewardInfo	_RoundDamageReward;
	public RaidRewardInfo	_RoundRankReward;
	public RaidRewardInfo	_RoundClearDamageReward;
	public RaidRewardInfo	_RoundClearRankReward;
	public int				_RewardRaidCode;
	public int				_RewardRaidStatus;
	public DateTime			_RewardRaidStartTime;

	public RaidRankInfo		_RankInfo				= new RaidRankInfo();
	public RaidRankInfo		_SeasonRankInfo			= new RaidRankInfo();
	public RaidRankInfo		_LastSeasonRankInfo		= new RaidRankInfo();
	public UILastSeasonReward.SeasonReward _LastSeasonReward = new UILastSeasonReward.SeasonReward();
	public List<RaidRankerInfo> _LastSeasonRankerList	= new List<RaidRankerInfo>();
	public bool				_IsLastSeasonReward;
	public bool				_isRewardConfirm;
	public bool				_IsLastSeasonGuildReward;
	public int				_LastResult;

	public Dictionary<RankState, List<RaidRankerInfo>> _RaidRankerDic = new Dictionary<RankState, List<RaidRankerInfo>>();

	public string _SettlementStartTimeStr	{ get { return ToHourMinute(_SettlementStartTime); } }
	public string _SettlementEndTimeStr		{ get { return ToHourMinute(_SettlementEndTime); } }
	public string _availableStartTimeStr	{ get { return ToHourMinute(_availableStartTime); } }
	public string _availableEndTimeStr		{ get { return ToHourMinute(_availableEndTime); } }

	private static string ToHourMinute(DateTime time)
	{
		return string.Format("{0:D2}:{1:D2}", time.Hour, time.Minute);
	}

	public bool IsSettlementTime()
	{
		DateTime now = DateTime.Now;
		return now >= _SettlementStartTime && now <= _SettlementEndTime;
	}

	public bool IsAvailableTime()
	{
		DateTime now = DateTime.Now;
		return now >= _availableStartTime && now <= _availableEndTime;
	}

	/// <summary>
	/// Playable inside the available window and outside the settlement.
	/// </summary>
	public bool IsPlayableTime()
	{
		return !IsSettlementTime() && IsAvailableTime();
	}

	/// <summary>
	/// The rankers of one tab on a one-based page; null when the tab has no list.
	/// </summary>
	public List<RaidRankerInfo> GetRankInfoList(RankState state, int page)
	{
		List<RaidRankerInfo> list;
		if (!_RaidRankerDic.TryGetValue(state, out list) || list == null)
			return null;

		int start = Math.Max(0, page - 1) * RankPageSize;
		if (start >= list.Count)
			return new List<RaidRankerInfo>();

		return list.GetRange(start, Math.Min(RankPageSize, list.Count - start));
	}

	public void SetLastResult(int result)
	{
		_LastResult = result;
	}

	public void SetSeasonReward(bool isReward)
	{
		_IsLastSeasonReward = isReward;
	}

	public void SetSeasonGuildReward(bool isReward)
	{
		_IsLastSeasonGuildReward = isReward;
	}
}
