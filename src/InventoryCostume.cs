using System.Collections.Generic;
using Constants;

/// <summary>
/// A character's costumes: those owned and those worn (filed as the bag and the worn gear of an
/// inventory), each with whether it is shown.
/// </summary>
public class InventoryCostume : Inventory
{
	public enum eCategory
	{
		Costumes,
		CostumeEquips
	}

	public InventoryCostume(int seq) : base(seq) { }

	static InventoryCategory ToCategory(eCategory category)
	{
		return category == eCategory.CostumeEquips ? InventoryCategory.CharacterEquip : InventoryCategory.Equip;
	}

	public void AddItem(eCategory category, ItemBase item)
	{
		AddItem(ToCategory(category), item);
	}

	public List<EquipmentItem> GetItemList(eCategory category)
	{
		return GetItemList(ToCategory(category)).ConvertAll(x => x as EquipmentItem).FindAll(x => x != null);
	}

	/// <summary>
	/// Every costume owned (worn or not), by part.
	/// </summary>
	public Dictionary<EquipmentParts, List<EquipmentItem>> GetItemListByParts()
	{
		Dictionary<EquipmentParts, List<EquipmentItem>> dic = new Dictionary<EquipmentParts, List<EquipmentItem>>();
		List<ItemBase> items = GetItemList();
		for (int i = 0; i < items.Count; ++i) {
			EquipmentItem item = items[i] as EquipmentItem;
			if (item == null)
				continue;

			List<EquipmentItem> list;
			if (dic.TryGetValue(item._EquipedParts, out list) == false) {
				list = new List<EquipmentItem>();
				dic.Add(item._EquipedParts, list);
			}
			list.Add(item);
		}
		return dic;
	}

	/// <summary>
	/// Takes a worn costume off, back among those owned.
	/// </summary>
	public void UnEquip(string serial)
	{
		EquipmentItem item = GetItem(serial) as EquipmentItem;
		if (item == null || item.IsEquiped == false)
			return;

		DelItem(serial);
		item._ofWearing = 0;
		AddItem(eCategory.Costumes, item);
	}

	public ItemBase ChangeVisibleInfo(string serial, bool visible)
	{
		EquipmentItem item = GetItem(serial) as EquipmentItem;
		if (item != null)
			item._visible = visible;
		return item;
	}
}
