/// <summary>
/// Expands the hero's bag: buys the next page of a category when it has one.
/// </summary>
public class InventoryExpendController
{
	CharacterInventory _inventory;

	public InventoryExpendController(CharacterInventory inventory)
	{
		_inventory = inventory;
	}

	public bool Expend(InventoryCategory category)
	{
		InventoryInfo info = _inventory.GetInvenInfo(category);
		if (info == null || info._HasNextInven == false)
			return false;

		info.BuyInven();
		return true;
	}
}
