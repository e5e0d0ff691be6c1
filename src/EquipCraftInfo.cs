/// <summary>
/// One equipment recipe: the recipe row, the equipment it makes and the materials it takes.
/// </summary>
public class EquipCraftInfo
{
	public int _CraftCode;
	public int _EquipCode;
	public NeedItemInfo[] _NeedItems;

	public EquipCraftInfo(int craftCode, int equipCode, NeedItemInfo[] needItems)
	{
		_CraftCode = craftCode;
		_EquipCode = equipCode;
		_NeedItems = needItems;
	}
}
