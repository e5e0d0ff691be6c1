/// <summary>
/// What completing a quest gives: experience, gems, gold, hero coins and an item. Load reads the
/// quest's reward columns; a server reply may fill the values instead.
/// </summary>
public class CompleteRewardData
{
	public int _Xp;
	public int _Gem;
	public int _Gold;
	public int _Coin;
	public int _ItemCode;
	public int _ItemCount;

	public void Load(int questCode)
	{
		QuestTableInfo tableInfo = new QuestTableInfo(questCode);
		_Xp			= tableInfo._XP;
		_Gem		= tableInfo._Gem;
		_Gold		= tableInfo._Gold;
		_Coin		= tableInfo._HeroCoin;
		_ItemCode	= tableInfo.GetRewardItemCode();
		_ItemCount	= tableInfo._ItemCount;
	}
}
