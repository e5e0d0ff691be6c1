/// <summary>
/// The own guild's standing in a mode's guild ranking: rank and guild score, and the player's
/// own part of it. The emblem is the one of the own guild when the seq is the player's guild.
/// </summary>
public class ModeGuildRewardInfo
{
	public int		_Seq		{ get; private set; }
	public int		_Rank		{ get; private set; }
	public string	_Name		{ get; private set; }
	public int		_Score		{ get; private set; }
	public int		_MyScore	{ get; private set; }

	public int _EmblemCode
	{
		get
		{
			GuildUtil.GuildInfo myGuild = SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo();
			return (myGuild != null && myGuild._idx == _Seq) ? myGuild._emblemCode : 0;
		}
	}

	public ModeGuildRewardInfo(int seq, int rank, string name, int score, int myScore)
	{
		_Seq		= seq;
		_Rank		= rank;
		_Name		= name;
		_Score		= score;
		_MyScore	= myScore;
	}
}
