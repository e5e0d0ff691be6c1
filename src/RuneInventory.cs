using System.Collections.Generic;
using RuneConstant;

/// <summary>
/// A character's runes: those in the inventory, grouped by rank, and those on each rune page.
/// Equipping moves a rune from the inventory to a page; unequipping moves it back.
/// </summary>
public class RuneInventory
{
	Dictionary<RuneRank, List<Rune>> _inventory = new Dictionary<RuneRank, List<Rune>>();
	Dictionary<int, List<Rune>> _equipInventory = new Dictionary<int, List<Rune>>();

	public bool IsContainsRank(RuneRank rank)
	{
		return _inventory.ContainsKey(rank);
	}

	public bool IsContainsPage(int page)
	{
		return _equipInventory.ContainsKey(page);
	}

	/// <summary>The unequipped runes of one rank (an empty list when none).</summary>
	public List<Rune> GetInventoryRuneList(RuneRank rank)
	{
		List<Rune> list;
		if (_inventory.TryGetValue(rank, out list) == false) {
			list = new List<Rune>();
			_inventory.Add(rank, list);
		}
		return list;
	}

	public List<Rune> GetInventoryRuneList()
	{
		List<Rune> list = new List<Rune>();
		foreach (var pair in _inventory)
			list.AddRange(pair.Value);
		return list;
	}

	/// <summary>The runes on one page (an empty list when none).</summary>
	public List<Rune> GetEquipInventoryRuneList(int page)
	{
		List<Rune> list;
		if (_equipInventory.TryGetValue(page, out list) == false) {
			list = new List<Rune>();
			_equipInventory.Add(page, list);
		}
		return list;
	}

	public List<Rune> GetEquipInventoryRuneList()
	{
		List<Rune> list = new List<Rune>();
		foreach (var pair in _equipInventory)
			list.AddRange(pair.Value);
		return list;
	}

	/// <summary>
	/// Adds a rune to the inventory or to the page of its slot; a rune of the same sequence there
	/// is replaced.
	/// </summary>
	public void Add(RuneInventoryType type, Rune rune)
	{
		if (rune == null)
			return;

		List<Rune> list = type == RuneInventoryType.EquipInventory
			? GetEquipInventoryRuneList(rune.GetEquippedPage())
			: GetInventoryRuneList(rune.GetTableInfo().GetRankType());
		int index = list.FindIndex(x => x._Sequence == rune._Sequence);
		if (index >= 0)
			list[index] = rune;
		else
			list.Add(rune);
	}

	public void Remove(RuneInventoryType type, Rune rune)
	{
		if (rune == null)
			return;

		if (type == RuneInventoryType.EquipInventory) {
			foreach (var pair in _equipInventory)
				pair.Value.RemoveAll(x => x._Sequence == rune._Sequence);
		} else {
			foreach (var pair in _inventory)
				pair.Value.RemoveAll(x => x._Sequence == rune._Sequence);
		}
	}

	public void Release(RuneInventoryType type)
	{
		if (type == RuneInventoryType.EquipInventory)
			_equipInventory.Clear();
		else
			_inventory.Clear();
	}

	/// <summary>
	/// Puts a rune on a page (its _Pos is its slot there): it leaves the inventory.
	/// </summary>
	public void Equip(int page, Rune rune)
	{
		if (rune == null)
			return;

		Remove(RuneInventoryType.Inventory, rune);
		Remove(RuneInventoryType.EquipInventory, rune);
		rune._Equip = (int)RuneConstantType.EQUIP;
		List<Rune> list = GetEquipInventoryRuneList(page);
		list.RemoveAll(x => x._Pos == rune._Pos);
		list.Add(rune);
	}

	/// <summary>
	/// Takes a rune off a page back into the inventory.
	/// </summary>
	public void UnEquip(int page, Rune rune)
	{
		if (rune == null)
			return;

		GetEquipInventoryRuneList(page).RemoveAll(x => x._Sequence == rune._Sequence);
		rune._Equip = (int)RuneConstantType.NONE;
		rune._Pos = -1;
		Add(RuneInventoryType.Inventory, rune);
	}
}
