/// <summary>
/// One row of a mode's guild ranking. The score is the mode's guild value: a total score, or the
/// winning streak in PvP.
/// </summary>
public class ModeGuildRankInfo
{
	public int		_Seq		{ get; private set; }
	public string	_Name		{ get; private set; }
	public int		_EmblemCode	{ get; private set; }
	public int		_Rank		{ get; private set; }
	public int		_Score		{ get; private set; }

	public ModeGuildRankInfo(int seq, string name, int emblemCode, int rank, int score)
	{
		_Seq		= seq;
		_Name		= name;
		_EmblemCode	= emblemCode;
		_Rank		= rank;
		_Score		= score;
	}
}
