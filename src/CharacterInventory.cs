/*
 * Adds per-category slot limits on top of the base item store. The constructor registers one
 * InventoryInfo per category, and the remaining-slot, add-state and fullness checks compare the
 * items held in _inven against each category's _openSlot. SetInvenCode assigns a code to each of
 * those same entries. ClearInvenChild runs at the end of the base ClearInven and rebuilds the
 * expand controller for this inventory.
 */
using System;
using System.Collections.Generic;
using Constants;
using UnityEngine;


public class CharacterInventory : Inventory
{
    /// <summary>
    /// Slot info per category. Only the keys added by the constructor exist, so lookups for any
    /// other key, None included, fall back to null, 0 or NoMoreInven.
    /// </summary>
    private Dictionary<InventoryCategory, InventoryInfo> _InvenInfo;

	public InventoryExpendController _InventoryExpendController; // 슬롯 확장 컨트롤러

	public CharacterInventory(int seq) : base(seq)
	{
		_InvenInfo = new Dictionary<InventoryCategory, InventoryInfo>();
		// The key is one past the loop value, so None itself never gets an entry. The loop stops
		// once the integer value reaches 4.
		for (InventoryCategory index = InventoryCategory.None; (int)index < 4; ++index) {
            _InvenInfo.Add(index + 1, new InventoryInfo());
        }

		_InventoryExpendController = new InventoryExpendController(this);
    }

	public InventoryInfo GetInvenInfo(InventoryCategory t)
	{
		if (_InvenInfo.ContainsKey(t) == false)
			return null;

		return _InvenInfo[t];
	}

	public void SetInvenCode()
	{
        int[] codeList = new int[] { 220110001, 220410001, 220210001, 220310001 };

        InventoryInfo info;
		for (InventoryCategory index = InventoryCategory.None; (int)index < 4; ++index) {
		    info = GetInvenInfo(index + 1);
            if (info == null)
                continue;
		    // The array position follows the loop value while the key is one past it, so the first
		    // code in codeList goes to the category right after None.
		    info.SetInvenCode(codeList[(int) index]);
		}

	}

	public override void AddItem(InventoryCategory cat, ItemBase item)
	{
        base.AddItem(cat, item);
	}

	public override void DelItem(string itemSerial)
	{
		base.DelItem(itemSerial);
	}


	public override int GetRemainItemSlotCount(InventoryCategory cat = InventoryCategory.None)
	{
		if (_InvenInfo.ContainsKey(cat) == false)
			return 0;

		// Open slots minus held items. For example, 30 open slots and 28 held items leave 2.
		return _InvenInfo[cat]._openSlot - GetItemCount(cat);
	}

	public override AddAbleInvenState GetAddAbleInvenState(int itemCount, InventoryCategory cat = InventoryCategory.None)
	{
		if (_InvenInfo.ContainsKey(cat) == false)
			return AddAbleInvenState.NoMoreInven;

		// Example: 2 remaining slots and 3 incoming items give RequireMoreInven when _HasNextInven
		// is set, and NoMoreInven otherwise.
		if (GetRemainItemSlotCount(cat) < itemCount) {
			if (_InvenInfo[cat]._HasNextInven == false)
				return AddAbleInvenState.NoMoreInven;
			return AddAbleInvenState.RequireMoreInven;
		}

		return AddAbleInvenState.Enough;
	}

    /// <summary>
    /// 인벤토리가 다 찼는가?(올려보내려는 아이템 리스트를 받는다.)
    /// </summary>
    public bool IsInvenFull(List<int> items)
    {
        if (items == null || items.Count <= 0)
            return false;

        // One counter of newly needed slots per sort type 1 to 4, indexed by sortType - 1.
        int[] newSlots = new int[4];

        int sortType = 0;
        int newCount = 0;
        InventoryCategory inventoryCategory;


        for (int i = 0; i < items.Count; i++)
        {
            sortType = ItemTableInfo.GetItemInfo(items[i]).SortType;
            inventoryCategory = (InventoryCategory) sortType;

            // A category with no item dictionary yet is skipped before its sort type is even
            // checked.
            if (!_inven.ContainsKey(inventoryCategory))
                continue;

            if (sortType <= 0)
            {
                Debug.LogError("err : sortType == 0");
                return false;
            }

            if (sortType == 1)
            {
                newSlots[sortType - 1] += 1; //소모성 아이템은 무조건 새로운 슬롯을 차지 한다.
            }
            else if (IsExistItemByCode(items[i]) == false)
            {
                // IsExistItemByCode looks only at what is already held in every category, so two
                // unowned items with the same code in the list each add a slot.
                newSlots[sortType - 1] += 1;
                //슬롯이 무조건 새로운 슬롯을 필요로함 (이미 소유중이라면 새로운 슬롯 필요없음.)
            }

            // The check runs after every item and returns at the first category that overflows.
            // E.g. 9 held, 10 open and two new codes give 10, then 11, and 11 returns true.
            newCount = _inven[inventoryCategory].Count + newSlots[sortType - 1];
            if (_InvenInfo[inventoryCategory]._openSlot < newCount)
            {
                // 슬롯 + 새로운 아이템 >인벤 열림보다 많아진다면 넘지말아야 하니까 인벤이 풀이라고 리턴을 돌려준다
                return true;
            }
             
        }

        return false;
    }

    public bool IsInvenFull(int itemCode)
    {
        // Codes of zero or below report not full without any table lookup.
        if (itemCode <= 0)
            return false;

        int newItem = 0;

        int sortType = 0;
        int newCount = 0;
        InventoryCategory inventoryCategory;

        sortType = ItemTableInfo.GetItemInfo(itemCode).SortType;

        if (sortType <= 0)
        {
            Debug.LogError("err : sortType == 0");
            return false;
        }

        // Same rule as the list version: sort type 1 always needs a fresh slot, other types only
        // when no item with this code is held.
        if (sortType == 1)
        {
            newItem += 1;
        }
        else if (IsExistItemByCode(itemCode) == false)
        {
            newItem += 1;
        }

        inventoryCategory = (InventoryCategory)sortType;
        // As in the list version, a category with no items yet never counts as full.
        if (!_inven.ContainsKey(inventoryCategory))
            return false;
        newCount = _inven[inventoryCategory].Count + newItem;
        if (_InvenInfo[inventoryCategory]._openSlot < newCount)
        {
            // 슬롯 + 새로운 아이템 >인벤 열림보다 많아진다면 넘지말아야 하니까 인벤이 풀이라고 리턴을 돌려준다
            return true;
        }

        return false;
    }

    protected override void ClearInvenChild()
	{
		// Called last by ClearInven, so the fresh controller is bound to the already emptied
		// inventory.
		_InventoryExpendController = new InventoryExpendController(this);
	}
}
