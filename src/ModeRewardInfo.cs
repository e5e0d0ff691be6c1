/// <summary>
/// The player's standing in a mode's season, from which the ranking rewards are read: rank among
/// all rankers and the own guild's standing. Each mode's reward info derives from it.
/// </summary>
public class ModeRewardInfo
{
	public int					_Rank;
	public int					_AllRanker;
	public ModeGuildRewardInfo	_GuildRewardInfo;
}
