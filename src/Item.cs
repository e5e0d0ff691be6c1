/// <summary>
/// A reward or cost entry of an event table: its kind (ActivityProtocol.RewardItemType), table
/// code and count.
/// </summary>
public class Item
{
	/// <summary>The bag categories as the table's sort types.</summary>
	public enum eType
	{
		NONE = 0,
		EQUIP = 1,
		PIECE = 2,
		OTHER = 3,
		CONSUMABLE = 4
	}

	public int type;
	public int code;
	public int count;

	/// <summary>The item code of the entry's kind and table code.</summary>
	public int GetRealCode()
	{
		return ActivityProtocol.GetItemCode(type, code);
	}

	/// <summary>How many the player holds: the hero's bags and the shared village storage.</summary>
	public int GetAllCount()
	{
		ItemManager itemManager = SingletonBase<ItemManager>.Instance;
		int realCode = GetRealCode();
		return itemManager.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, realCode)
			+ itemManager.GetInvenItemCount((int)InventoryType.VillageStorage, realCode);
	}
}
