/*
 * Works out which key item opens a box and how many keys it needs, then either asks the server to
 * open the box or shows the key popup. The lookup chains three data-table reads: the box's first
 * evolution material code gives need_item1_code, that code's get_item1_code is the key item, and
 * the material's need_item1_count is the key count. UseBox and CanOpenBox store the box, key code
 * and count in shared fields. GetNeedKey, GetNeedKeyCount, GetInvenKeyCount() and the box getters
 * then report on that last lookup, so one of those two must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxOpenManager : SingletonBase<BoxOpenManager>
{
	private int _needItem;
	private int _needCount;
	private ItemBase _selectBox;

	/// <summary>
	/// Passing null reuses the box from the previous call. EvolutionMaterialCodes must have at
	/// least one entry. _needItem has to be set before the no-argument GetInvenKeyCount call,
	/// because that call reads it. Example: with 2 keys needed and 1 held, the popup opens with
	/// true and no request is sent.
	/// </summary>
	public void UseBox(ItemBase item = null)
	{
		if (item != null)
		{
			_selectBox = item;
		}

		if (_selectBox == null)
		{
			return;
		}

		int[] materialCodes = _selectBox._ItemTableInfo.EvolutionMaterialCodes;
		int itemTableInfoUseNeedItemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(materialCodes[0], "need_item1_code");
		_needItem = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemTableInfoUseNeedItemCode, "get_item1_code");
		_needCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(materialCodes[0], "need_item1_count");
		int invenKeyCount = GetInvenKeyCount();
		if (invenKeyCount < _needCount)
		{
			UIOpenBoxKeyBuyPopup.Create(true); //둘중하나는 상자 오픈 버튼
			return;
		}

		ProtocolManager.Instance.itemProtocol.RequestUseBoxOpen(_selectBox._ItemCode, null);
	}

	/// <summary>
	/// Shares the same lookup as UseBox but inverts the outcome: it shows the popup, with false,
	/// only when enough keys are held, and does nothing when keys are short.
	/// </summary>
	private void CreateOpenBoxPopup(ItemBase item = null)
	{
		if (item != null)
		{
			_selectBox = item;
		}

		if (_selectBox == null)
		{
			return;
		}

		int[] materialCodes = _selectBox._ItemTableInfo.EvolutionMaterialCodes;
		int itemTableInfoUseNeedItemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(materialCodes[0], "need_item1_code");
		_needItem = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemTableInfoUseNeedItemCode, "get_item1_code");
		_needCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(materialCodes[0], "need_item1_count");

		int invenKeyCount = GetInvenKeyCount();
		if (invenKeyCount < _needCount)
		{
			return;
		}

		UIOpenBoxKeyBuyPopup.Create(false); //둘중하나는 상자 오픈 버튼
	}

	/// <summary>
	/// Only OpenBox-type consumables whose key count is met are candidates. The key code found for
	/// each box is passed explicitly, so the shared _needItem is not used during the scan.
	/// </summary>
	public void CanOpenBox()
	{
		List<ItemBase> consumableItems = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.Consumable, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		if(consumableItems == null)
		{
			return;
		}

		int[] materialCodes = new int[5];

		List<ItemBase>.Enumerator iter = consumableItems.GetEnumerator();
		List<ItemBase> boxs = new List<ItemBase>();
		while(iter.MoveNext())
		{
			if(iter.Current._ItemTableInfo.UseType != Constants.ConsumableType.OpenBox)
			{
				continue;
			}

			materialCodes = iter.Current._ItemTableInfo.EvolutionMaterialCodes;
			int itemTableInfoUseNeedItemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(materialCodes[0], "need_item1_code");
			itemTableInfoUseNeedItemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemTableInfoUseNeedItemCode, "get_item1_code");
			int needItemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(materialCodes[0], "need_item1_count");

			int openBoxKeyCount = GetInvenKeyCount(itemTableInfoUseNeedItemCode);
			if(openBoxKeyCount < needItemCount)
			{
				continue;
			}

			boxs.Add(iter.Current);
		}

		if(boxs.Count <= 0)
		{
			return;
		}

		// Sorts by item code, highest first, so the popup offers the box with the largest code;
		// e.g. codes 5001 and 5003 give 5003.
		boxs.Sort((ItemBase x, ItemBase y) => { return y._ItemCode.CompareTo(x._ItemCode); });
		CreateOpenBoxPopup(boxs[0]);
	}

	public int GetNeedKey() { return _needItem; }
	public int GetNeedKeyCount() { return _needCount; }
	/// <summary>
	/// Returns 0 when no box has been selected yet.
	/// </summary>
	public int CurBoxCode() 
	{
		if(_selectBox == null)
		{
			return 0;
		}

		return _selectBox._ItemCode; 
	}

	public ItemBase GetBox()
	{
		return _selectBox;
	}

	/// <summary>
	/// Reads the current stack from the inventory by serial code rather than from the cached
	/// ItemBase, so the amount reflects consumption since selection. Returns 0 if no box is
	/// selected or the item is gone.
	/// </summary>
	public int GetBoxCount()
	{
		if (_selectBox == null)
		{
			return 0;
		}

		ItemBase item = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _selectBox._ItemSerialCode);
		if(item == null)
		{
			return 0;
		}

		return item._Amount;
	}

	/// <summary>
	/// A value of 0 or below means "use the last looked-up key item". Every inventory stack of that
	/// code is summed, so two stacks of 3 and 2 give 5.
	/// </summary>
	public int GetInvenKeyCount(int needItemIdx = 0)
	{
		if (needItemIdx <= 0)
		{
			needItemIdx = _needItem;
		}

		List<ItemBase> findItem = SingletonBase<ItemManager>.Instance.FindItems(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, needItemIdx);
		int amount = 0;
		foreach (ItemBase item in findItem)
		{
			amount += item._Amount;
		}

		return amount;
	}
}
