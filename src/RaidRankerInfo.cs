/// <summary>
/// One row of a boss raid ranking: the character, its VIP level, damage points (shortened as in
/// RaidRankInfo) and rank.
/// </summary>
public class RaidRankerInfo
{
	public int		_UserSeq		{ get; private set; }
	public int		_CharSeq		{ get; private set; }
	public int		_ClassCode		{ get; private set; }
	public string	_Name			{ get; private set; }
	public int		_Level			{ get; private set; }
	public int		_ParagonLevel	{ get; private set; }
	public int		_Vip			{ get; private set; }
	public int		_Score			{ get; private set; }
	public string	_ScoreUnit		{ get; private set; }
	public int		_Rank			{ get; private set; }
	public int		_Gs				{ get; private set; }

	public RaidRankerInfo(int userSeq, int charSeq, int classCode, string name, int level, int paragonLevel, int vip, string point, int rank, int gs)
	{
		_UserSeq		= userSeq;
		_CharSeq		= charSeq;
		_ClassCode		= classCode;
		_Name			= name;
		_Level			= level;
		_ParagonLevel	= paragonLevel;
		_Vip			= vip;
		string unit;
		_Score			= RaidRankInfo.Shorten(point, out unit);
		_ScoreUnit		= unit;
		_Rank			= rank;
		_Gs				= gs;
	}
}
