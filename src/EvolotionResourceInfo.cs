/// <summary>
/// One material of an equipment evolution: its item code, the count needed and the held item of
/// that code (null when none is held).
/// </summary>
public class EvolotionResourceInfo
{
	public int _ItemCode;
	public int _NeedCount;
	public ItemBase _ResourceItem;

	public EvolotionResourceInfo(int itemCode, int needCount, ItemBase resourceItem)
	{
		_ItemCode = itemCode;
		_NeedCount = needCount;
		_ResourceItem = resourceItem;
	}
}
