using UnityEngine;

/// <summary>
/// The open slots of one inventory category of the hero. Each row of the inventory table opens a
/// bag page of slots (its slot_count); rows of a category follow one another from its first code,
/// so the open row tells how many slots are open and whether a next page can be bought.
/// </summary>
public class InventoryInfo
{
	/// <summary>Slots of a row that names none (the bag shows 16 a page).</summary>
	public const int SlotCountPerPage = 16;

	int _baseCode;
	int _openCode;

	public int _openSlot
	{
		get {
			OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
			int slots = 0;
			for (int code = _baseCode; _baseCode > 0 && code <= _openCode; ++code)
				slots += table.HasData(code, "slot_count") ? System.Convert.ToInt32(table.GetData(code, "slot_count")) : SlotCountPerPage;
			return slots;
		}
	}

	public bool _HasNextInven
	{
		get { return _openCode > 0 && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_openCode + 1); }
	}

	/// <summary>
	/// The first row of the category: its page is open from the start.
	/// </summary>
	public void SetInvenCode(int baseCode)
	{
		_baseCode = baseCode;
		if (_openCode < baseCode)
			_openCode = baseCode;
	}

	/// <summary>
	/// The last row the player has opened (from the server).
	/// </summary>
	public void SetOpenSlotCode(int openCode)
	{
		if (_baseCode <= 0)
			_baseCode = openCode;
		_openCode = Mathf.Max(openCode, _baseCode);
	}

	/// <summary>
	/// Buys the next page for its gem price.
	/// </summary>
	public void BuyInven()
	{
		if (_HasNextInven == false)
			return;

		int nextCode = _openCode + 1;
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		int price = table.HasData(nextCode, "price_gem") ? System.Convert.ToInt32(table.GetData(nextCode, "price_gem")) : 0;
		if (price > SingletonBase<GameInfo>.Instance._userInfo._Gem._Value) {
			UISystemPopUp.ShowNotEnoughGem(UICashShop.PopupGemShop);
			return;
		}

		ProtocolManager.Instance.itemProtocol.RequestAddInven(nextCode);
	}

	/// <summary>
	/// The bag category an item goes to (its sort type).
	/// </summary>
	public static InventoryCategory GetTypeByIndex(int itemCode)
	{
		int sortType = ItemTableInfo.GetItemInfo(itemCode).SortType;
		if (sortType < (int)InventoryCategory.Equip || sortType > (int)InventoryCategory.Max)
			return InventoryCategory.None;
		return (InventoryCategory)sortType;
	}

	/// <summary>
	/// The category of an inventory row: the kind digit of its code (2201xxxxx equipment, 2202xxxxx
	/// materials, 2203xxxxx consumables, 2204xxxxx pieces).
	/// </summary>
	public static InventoryCategory GetInvenTypeByIndex(int invenCode)
	{
		switch ((invenCode / 100000) % 10) {
		case 1: return InventoryCategory.Equip;
		case 2: return InventoryCategory.Normal;
		case 3: return InventoryCategory.Consumable;
		case 4: return InventoryCategory.Piece;
		}
		return InventoryCategory.None;
	}
}
