using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps, per game mode, what the mode screens show between requests: the season's remaining
/// days, the in-game entrance state, the player's reward standing, the ranking pages (personal
/// and guild) and whether last season's rewards are waiting.
/// </summary>
public class ModeInfoManager : SingletonGameObjectBase<ModeInfoManager>
{
	public enum ModeType
	{
		None,
		Infinity,
		Pvp,
		BossRelay,
		Raid,
		AsyncPvp,
	}

	public class ModeInfo
	{
		public int						_RemainDay;
		public int						_InGameState;
		public List<ModeRewardInfo>		_RewardInfoList		= new List<ModeRewardInfo>();
		public List<ModeRankInfo>		_RankInfoList		= new List<ModeRankInfo>();
		public int						_RankCurPage		= 1;
		public int						_RankMaxPage		= 1;
		public List<ModeGuildRankInfo>	_GuildRankInfoList	= new List<ModeGuildRankInfo>();
		public int						_GuildRankCurPage	= 1;
		public int						_GuildRankMaxPage	= 1;
		public List<int>				_RankRewardList		= new List<int>();
		public bool						_IsLastSeasonReward;
		public bool						_IsLastSeasonGuildReward;
	}

	public Dictionary<ModeType, ModeInfo> _ModeInfoDic { get; private set; }

	/// <summary>
	/// The boss relay league the player was in before the last promotion.
	/// </summary>
	public LeagueType _LastBossRelayLeague { get; private set; }

	protected override void _Awake()
	{
		_ModeInfoDic = new Dictionary<ModeType, ModeInfo>();
	}

	public override void Release()
	{
		_ModeInfoDic.Clear();
	}

	private ModeInfo GetOrCreate(ModeType modeType)
	{
		ModeInfo info;
		if (!_ModeInfoDic.TryGetValue(modeType, out info))
		{
			info = new ModeInfo();
			_ModeInfoDic.Add(modeType, info);
		}
		return info;
	}

	public void SetRemainDay(ModeType modeType, int remainDay)
	{
		GetOrCreate(modeType)._RemainDay = remainDay;
	}

	public void SetInGameState(ModeType modeType, int inGameState)
	{
		GetOrCreate(modeType)._InGameState = inGameState;
	}

	/// <summary>
	/// The player's standing replaces the one held for the mode.
	/// </summary>
	public void SetModeRewardInfoList(ModeType modeType, ModeRewardInfo rewardInfo)
	{
		ModeInfo info = GetOrCreate(modeType);
		info._RewardInfoList.Clear();
		if (rewardInfo != null)
			info._RewardInfoList.Add(rewardInfo);
	}

	public bool IsExistModeRewardInfo(ModeType modeType)
	{
		ModeInfo info;
		return _ModeInfoDic.TryGetValue(modeType, out info) && info._RewardInfoList.Count > 0;
	}

	public ModeRewardInfo GetModeRewardInfo(ModeType modeType)
	{
		return IsExistModeRewardInfo(modeType) ? _ModeInfoDic[modeType]._RewardInfoList[0] : null;
	}

	public void SetModeRankInfo(ModeType modeType, int curPage, int maxPage, List<ModeRankInfo> rankInfoList)
	{
		ModeInfo info = GetOrCreate(modeType);
		info._RankCurPage = curPage;
		info._RankMaxPage = maxPage;
		info._RankInfoList = rankInfoList ?? new List<ModeRankInfo>();
	}

	public void SetModeGuildRankInfo(ModeType modeType, int curPage, int maxPage, List<ModeGuildRankInfo> guildRankInfoList)
	{
		ModeInfo info = GetOrCreate(modeType);
		info._GuildRankCurPage = curPage;
		info._GuildRankMaxPage = maxPage;
		info._GuildRankInfoList = guildRankInfoList ?? new List<ModeGuildRankInfo>();
	}

	public List<ModeRankInfo> GetModeRankInfoList(ModeType modeType)
	{
		return GetOrCreate(modeType)._RankInfoList;
	}

	public int GetModeRankInfoListCount(ModeType modeType)
	{
		return GetOrCreate(modeType)._RankInfoList.Count;
	}

	public List<ModeGuildRankInfo> GetModeGuildRankInfoList(ModeType modeType)
	{
		return GetOrCreate(modeType)._GuildRankInfoList;
	}

	public int GetModeGuildRankInfoListCount(ModeType modeType)
	{
		return GetOrCreate(modeType)._GuildRankInfoList.Count;
	}

	/// <summary>
	/// The tab is one-based as the ranking request takes it: 3 is the guild ranking, the others
	/// the personal ranking.
	/// </summary>
	public int GetModeRankInfoMaxPage(ModeType modeType, int tab)
	{
		ModeInfo info = GetOrCreate(modeType);
		return (tab == 3) ? info._GuildRankMaxPage : info._RankMaxPage;
	}

	/// <summary>
	/// The PvP season ranking rewards: the reward codes of the ranking tiers, in the order sent.
	/// </summary>
	public void SetPvpRankReward(ArrayList rewardArray)
	{
		ModeInfo info = GetOrCreate(ModeType.Pvp);
		info._RankRewardList.Clear();
		if (rewardArray == null)
			return;

		for (int i = 0; i < rewardArray.Count; i++)
			info._RankRewardList.Add(System.Convert.ToInt32(rewardArray[i]));
	}

	public void SetLastBossRelayLeague(LeagueType league)
	{
		_LastBossRelayLeague = league;
	}

	public void SetLastSeasonReward(ModeType modeType, bool isReward)
	{
		GetOrCreate(modeType)._IsLastSeasonReward = isReward;
	}

	public void SetLastSeasonGuildReward(ModeType modeType, bool isReward)
	{
		GetOrCreate(modeType)._IsLastSeasonGuildReward = isReward;
	}
}
