using System.Collections;

/// <summary>
/// The top player of one PvP special ranking (most wins, losses, draws or longest winning streak),
/// from a row of the server: user seq, character seq, then the value of that ranking.
/// </summary>
public class SpecialRanker
{
	public SpecialRankType	_Type		{ get; private set; }
	public int				_UserSeq	{ get; private set; }
	public int				_CharSeq	{ get; private set; }
	public int				_Value		{ get; private set; }

	public SpecialRanker(ArrayList row, SpecialRankType type)
	{
		_Type		= type;
		_UserSeq	= System.Convert.ToInt32(row[0]);
		_CharSeq	= System.Convert.ToInt32(row[1]);
		_Value		= System.Convert.ToInt32(row[2]);
	}
}
