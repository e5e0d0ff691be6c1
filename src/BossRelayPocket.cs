/// <summary>
/// A reward pouch dropped in the boss relay: its reward code (the name), its grade (_Level: the
/// pouch kind) and its level within the grade (_Index), and the item inside.
/// </summary>
public class BossRelayPocket
{
	public int			_PocketCode	{ get; private set; }
	public int			_Level		{ get; private set; }
	public int			_Index		{ get; private set; }
	public TempItemInfo	_Item		{ get; private set; }

	public BossRelayPocket(int pocketCode, int grade, int level, TempItemInfo item)
	{
		_PocketCode	= pocketCode;
		_Level		= grade;
		_Index		= level;
		_Item		= item;
	}
}
