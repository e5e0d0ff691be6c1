/*
 * Keeps one character's items, grouped by category and then by serial, and answers lookups,
 * equipment swaps and sales against that store. AddItem is the single insertion path: SetItemList,
 * AddItems and SwapEquip all go through it. AddItem also runs any callbacks queued in _cmd for the
 * added item's code, and it announces new items to ItemManager when _seq is the hero's. Lookups by
 * serial or code scan the categories and stop at the first match. ClearInven empties both stores
 * and then calls the ClearInvenChild hook for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Constants;


public class Inventory {

	/// <summary>
	/// Callback run when an item with the registered code is added. Returning true removes it from
	/// the queue, and returning false keeps it for the next add.
	/// </summary>
	public delegate bool ChangeInvenData(ItemBase item);

	//아이템 인벤토리는 유저 시퀀스로 구분됨. 내캐릭이면 전역으로부터 옴.
	private int _seq;

	/// <summary>
	/// Category to serial to item. Serial lookups that span categories stop at the first category
	/// holding the serial.
	/// </summary>
	protected Dictionary<InventoryCategory, Dictionary<string, ItemBase>> _inven = new Dictionary<InventoryCategory, Dictionary<string, ItemBase>>();
	/// <summary>
	/// Pending callbacks per item code, consumed by execute.
	/// </summary>
	private Dictionary<int, List<ChangeInvenData>> _cmd = new Dictionary<int, List<ChangeInvenData>>();

	public Inventory(int seq)
	{
		_seq = seq;
	}

	/// <summary>
	/// Creates the list on first use. Registering the same delegate twice stores it twice, and both
	/// copies run.
	/// </summary>
	public void AddCmd(int itemCode, ChangeInvenData cmd)
	{
		if (_cmd.ContainsKey(itemCode) == false) {
			_cmd.Add(itemCode, new List<ChangeInvenData>());
		}

		List<ChangeInvenData> cmdList;
		if (_cmd.TryGetValue(itemCode, out cmdList) == false) {
			return;
		}

		cmdList.Add(cmd);
	}

	

	public bool IsExistItem(string serial)
	{
		foreach (var pair in _inven) {
			if (pair.Value.ContainsKey(serial) == true) {
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Scans worn gear as well as the bag, so an equipped copy also counts as owned.
	/// </summary>
	public bool IsExistItemByCode(int itemCode)
	{
		foreach (var pair in _inven) {
			foreach (var itemPair in pair.Value) {
				if (itemPair.Value._ItemCode == itemCode) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// An existing serial is replaced in place. Only a new serial triggers the new-item notice for
	/// the hero, but execute runs in both cases.
	/// </summary>
	public virtual void AddItem(InventoryCategory cat, ItemBase item)
	{
		if (item == null)
			return;

		// 카테고리 없으면 만들어주기
		if (_inven.ContainsKey(cat) == false) {
			_inven.Add(cat, new Dictionary<string, ItemBase>());
		}

		if (_inven[cat].ContainsKey(item._ItemSerialCode) == true) {
            _inven[cat][item._ItemSerialCode] = item;

        } else {
			_inven[cat].Add(item._ItemSerialCode, item);

			// localhero only
			if (_seq == CharacterManager.Instance._HeroSeq) {
				// 새로 획득한 아이템에 넣고
				ItemManager.Instance.AddNewItem(cat, item);
			}

		}

		// 이벤트에 등록되어 있는 명령어가 있으면 수행함
		execute(item);

    }

	/// <summary>
	/// Logs the item's name, serial, code and amount when its amount is zero or below, and does
	/// nothing otherwise.
	/// </summary>
	private void CheckErr(ItemBase item)
	{
		if (item._Amount > 0)
            return;

		string str = string.Format("count zero : name = {0}, serial = {1} code = {2}, count = {3}",
			item._ItemTableInfo.ItemName, item._ItemSerialCode, item._ItemCode, item._Amount);
		Debug.LogError(str);

    }

  //  단지 DB로부터 받은 정보의 갱신을 위한 함수
  public void ChangeItemInfo(InventoryCategory cat, ItemBase item)
  {
	  // Only replaces an entry that already exists; an unknown category or serial is ignored. A
	  // change to worn gear also refreshes the character's equipment display.
	  if (item == null)
		  return;

		if (_inven.ContainsKey(cat) == false)
			return;

		if (_inven[cat].ContainsKey(item._ItemSerialCode) == false)
			return;

		_inven[cat][item._ItemSerialCode] = item;

		// 장비 정보가 바뀌면 시퀀스가 일치하는 캐릭에 정보 변경을 알려야 한다. 
		if (cat == InventoryCategory.CharacterEquip) {
	  		 RefreshHeroEquipment();
		}
			

	}

	public void ChangeAmount(string serial, int amount)
	{
        // Updates only the first category holding the serial, then stops.
        foreach (var pair in _inven) {
            if (pair.Value.ContainsKey(serial) == false)
                continue;

            pair.Value[serial].SetAmount(amount);
            break;
        }
    }

	public void ChangeAmount(InventoryCategory cat, string serial, int amount)
	{
		if (serial == String.Empty)
			return;

		if (_inven.ContainsKey(cat) == false)
			return;

		if (_inven[cat].ContainsKey(serial) == false)
			return;

		_inven[cat][serial].SetAmount(amount);
	}

	/// <summary>
	/// Removes the serial from the first category that holds it; other categories are left alone.
	/// </summary>
	public virtual void DelItem(string serial)
	{
        foreach (var pair in _inven) {
			if (pair.Value.ContainsKey(serial) == false)
				continue;

			pair.Value.Remove(serial);

			break;
		}

	}

	/// <summary>
	/// Moves dest from worn gear back to the bag and src from the bag to worn gear. If src is
	/// missing, the method returns without changing anything.
	/// </summary>
	public void SwapEquip(string destSerial, string srcSerial)
	{
		EquipmentItem destEquip = null;
		EquipmentItem srcEquip = null;

		if (_inven.ContainsKey(InventoryCategory.CharacterEquip) == false)
			return;

		// Checked before worn gear is touched, so a missing src leaves the current equipment in
		// place.
		if (_inven.ContainsKey(InventoryCategory.Equip) == false || _inven[InventoryCategory.Equip].ContainsKey(srcSerial) == false)
			return;

		// If nothing is worn under destSerial, src is simply put on and nothing returns to the
		// bag.
		if (_inven[InventoryCategory.CharacterEquip].ContainsKey(destSerial) == true) {
			destEquip = _inven[InventoryCategory.CharacterEquip][destSerial] as EquipmentItem;
			_inven[InventoryCategory.CharacterEquip].Remove(destSerial);
			destEquip._ofWearing = 0;
		}

		if (_inven.ContainsKey(InventoryCategory.Equip) == false)
			return;

		// src가 없다면 종료
		if (_inven[InventoryCategory.Equip].ContainsKey(srcSerial) == false)
			return;

		srcEquip = _inven[InventoryCategory.Equip][srcSerial] as EquipmentItem;
		_inven[InventoryCategory.Equip].Remove(srcSerial);
		srcEquip._ofWearing = 1;

		// 추가한다.
		AddItem(InventoryCategory.CharacterEquip, srcEquip);

		// 뺀건 인벤에 넣어준다.
		if (destEquip != null)
			AddItem(InventoryCategory.Equip, destEquip);

		ItemManager.Instance.SetupOption();

		RefreshHeroEquipment();

		// The request sends only the code of the item now worn.
		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestHeroChangeEquipedItem(srcEquip._ItemCode);
	}

    public List<ItemBase> GetItemList()
	{
		// 원본 딕셔너리가 노출되지 않도록 새 리스트에 담는다.
		List<ItemBase> retList = new List<ItemBase>();
		foreach (var pair in _inven) {
			foreach (var itemPair in pair.Value) {
				retList.Add(itemPair.Value);
			}
		}

		return retList;
	}

	public List<ItemBase> GetItemList(InventoryCategory cat)
	{
		List<ItemBase> tempList = new List<ItemBase>();
		if (_inven.ContainsKey(cat) == false) {
			return tempList;
		}

		foreach (var item in _inven[cat]) {
			tempList.Add(item.Value);
		}

		return tempList;
	}

    public int GetItemTotalCount()
    {
        int count = 0;

        foreach (var pair in _inven)
        {
            count += pair.Value.Count;
        }
        return count;
    }

	public virtual int GetItemCount(InventoryCategory cat = InventoryCategory.None)
	{
		if (_inven.ContainsKey(cat) == false)
			return 0;

		return _inven[cat].Count;
	}

	public virtual AddAbleInvenState GetAddAbleInvenState(int itemCount, InventoryCategory cat = InventoryCategory.None)
	{
		return AddAbleInvenState.Enough;
	}

	/// <summary>
	/// The base version returns the category's current item count. CharacterInventory replaces it
	/// with open slots minus held items.
	/// </summary>
	public virtual int GetRemainItemSlotCount(InventoryCategory cat = InventoryCategory.None)
	{
		if (_inven.ContainsKey(cat) == false)
			return 0;

        return _inven[cat].Count;
	}

	public ItemBase FindItem(InventoryCategory cat, int itemCode)
	{
		if (_inven.ContainsKey(cat) == false)
			return null;

		foreach (var pair in _inven[cat]) {
			if (pair.Value._ItemCode == itemCode)
				return pair.Value;
		}

		return null;
	}

	public ItemBase GetItem(string serial)
	{
		foreach (var pair in _inven) {
			if (pair.Value.ContainsKey(serial) == true)
				return pair.Value[serial];
		}
		return null;
	}

	/// <summary>
	/// When several items share a code, which one is returned depends on dictionary enumeration
	/// order.
	/// </summary>
	public ItemBase FindItem(int itemCode)
	{
        foreach (var pair in _inven)
        {
            foreach (var itemPair in pair.Value)
            {
                if (itemPair.Value._ItemCode == itemCode)
                {
                    return itemPair.Value;
                }
                    
            }
        }
		return null;
	}

	public List<ItemBase> FindItems(int itemCode)
	{
		List<ItemBase> retList = new List<ItemBase>();
		foreach (var pair in _inven) {
			foreach (var itemPair in pair.Value) {
				if (itemPair.Value._ItemCode == itemCode)
					retList.Add(itemPair.Value);
			}
		}
		return retList;
	}

	public List<ItemBase> GetItemListFromCategory(CodeTableCategory category, int category2)
	{
		List<ItemBase> retList = new List<ItemBase>();
		int itemCategory2;
		CodeTableCategory itemCategory;
		foreach (var pair in _inven) {
			foreach (var itemPair in pair.Value) {
				// 1차카테고리 조회
				itemCategory = Constans.GetCategory(itemPair.Value._ItemCode);
				if (category != itemCategory)
					continue;

				// 2차카테고리 전달안됌.
				if (category2 == 0) {
					retList.Add(itemPair.Value);
					continue;
				}
				// 2차카테고리 조회
				itemCategory2 = Constans.GetCategory2(itemPair.Value._ItemCode);
				// 2차카테고리 일치
				if (category2 == itemCategory2) {
					retList.Add(itemPair.Value);
				}
			}
		}
		return retList;

	}

	public void ClearTabItemList(InventoryCategory cat)
	{
		if (_inven.ContainsKey(cat) == false)
			return;

		// The key stays, so the category still exists but holds zero items.
		_inven[cat].Clear();
		
	}

	
	/// <summary>
	/// Searches only bag equipment (Equip), not worn gear.
	/// </summary>
	public List<EquipmentItem> FindPartsList(EquipmentParts partsNum)
	{
		List<EquipmentItem> retList = new List<EquipmentItem>();
		if (_inven.ContainsKey(InventoryCategory.Equip) == false)
			return retList;

		
		EquipmentItem equip = null;
		foreach (var pair in _inven[InventoryCategory.Equip]) {

			equip = pair.Value as EquipmentItem;
			if (equip == null)
				continue;

			// 같은 파츠번호
			if (equip._EquipedParts == partsNum) {
				retList.Add(equip);
			}
		}
		
		return retList;
	}

	public void SetItemList(InventoryCategory cat, List<ItemBase> itemList)
	{
		if (_inven.ContainsKey(cat) == false)
		{
			_inven.Add(cat, new Dictionary<string, ItemBase>());
		}

		// After clearing, every serial is new again, so re-adding fires new-item notices for the
		// hero and runs queued callbacks for each item.
		_inven[cat].Clear();

		AddItems(cat, itemList);
	}

	public void AddItems(InventoryCategory cat, List<ItemBase> itemList)
	{
		if (_inven.ContainsKey(cat) == false){
			_inven.Add(cat, new Dictionary<string, ItemBase>());
		}

		for (int i = 0; i < itemList.Count; ++i) {
					AddItem(cat, itemList[i]);
		}
	}

	//------------------------------------- 명령어 수행 처리 ----------------------------------

	private void execute(ItemBase item)
	{
        // 해당아이템코드에 등록된 명령을 검색함
        if (_cmd.ContainsKey(item._ItemCode) == false) return;

        List<ChangeInvenData> executeList;
        if (_cmd.TryGetValue(item._ItemCode, out executeList) == false) return;

        // 명령 수행하고 true 반환되면 해당 명령을 제거함.
        for (int i = 0; i < executeList.Count; ) {
            if (executeList[i](item) == false) {
                ++i;
                continue;
            }
            executeList.RemoveAt(i);
        }

	}

	public void UseItem(string serial, Actor actor)
	{
		ItemBase item = GetItem(serial);
		if (item == null)
			return;

		item.UseItem(actor);
	}

	public void Equip(string serial)
	{
		// Items that do not implement IEquipment are ignored.
		IEquipment item = GetItem(serial) as IEquipment;
		if (item == null) {
			return;
		}

		item.Equip();
	}

	public void RefreshHeroEquipment()
	{
		// Needs a loaded character with an _ActorRoot. It refreshes the hero's status, then pushes
		// this seq's display equipment onto that character.
		if (CharacterManager.Instance.IsExistCharacter(_seq) == false) {
			return;
		}

		CharacterBase character = CharacterManager.Instance.GetCharacter(_seq);
		if (character._ActorRoot == null)
			return;
        if(CharacterManager.Instance._Hero._ActorRoot != null)
		    CharacterManager.Instance._Hero._ActorRoot._StatusRenewal.Refresh();
		character._ActorRoot._EquipmentController.SetEquipedItems(ItemManager.Instance.GetCharacterDisplayEquips(_seq));
	}

	/// <summary>
	/// Collects bag equipment from the Equip category and skips entries that are not EquipmentItem.
	/// </summary>
	public List<EquipmentItem> GetEquipedItemArrayList()
	{
		List<EquipmentItem> retList = new List<EquipmentItem>();
		EquipmentItem equip = null;
		if (_inven.ContainsKey(InventoryCategory.Equip) == false)
			return retList;

		foreach (var pair in _inven[InventoryCategory.Equip]) {
			equip = pair.Value as EquipmentItem;
			if (equip == null)
				continue;

			retList.Add(equip);
		}

		return retList;
	}


	/// <summary>
	/// 캐릭터 장비창 Dic (파츠당 하나)
	/// </summary>
	public Dictionary<EquipmentParts, EquipmentItem> GetCharacterEquipItems()
	{
		Dictionary<EquipmentParts, EquipmentItem> dic = new Dictionary<EquipmentParts, EquipmentItem>();
		if (_inven.ContainsKey(InventoryCategory.CharacterEquip) == false) {
			return dic;
		}

		EquipmentItem information = null;
		foreach (var pair in _inven[InventoryCategory.CharacterEquip]) {
			information = pair.Value as EquipmentItem;
            if (information == null)
                continue;
            // When two worn items share a part, the first one enumerated wins.
            if (dic.ContainsKey(information._EquipedParts) == true)
                continue;

			dic.Add(information._EquipedParts, information);
		}

		return dic;
	}

	public List<EquipmentItem> GetCharacterEquipItemList()
	{
		Dictionary<EquipmentParts, EquipmentItem> dic = GetCharacterEquipItems();
		return new List<EquipmentItem>(dic.Values);
	}

	public EquipmentItem GetCharacterEquipItem(EquipmentParts parts)
	{
		Dictionary<EquipmentParts, EquipmentItem> dic = GetCharacterEquipItems();
		if (dic.ContainsKey(parts) == true) {
			return dic[parts];
		}

		return null;
	}

	/// <summary>
	/// Returns the first bag item whose part matches, or null when the Equip category is missing or
	/// nothing matches.
	/// </summary>
	public EquipmentItem GetEquipParts(EquipmentParts partsNum)
	{
		if (_inven.ContainsKey(InventoryCategory.Equip) == false)
			return null;

		EquipmentItem equip = null;
		foreach (var pair in _inven[InventoryCategory.Equip]) {

			equip = pair.Value as EquipmentItem;
			if (equip._EquipedParts == partsNum) {
				return equip;
			}
		}

		return null;
	}

	public void SellItem(ItemBase item, int amount)
	{
		if (item == null)
			return;

		bool sellable = item._ItemTableInfo.SellAble;

		// Amounts above what is held, or items marked not sellable, leave everything unchanged.
		if (item._Amount < amount || sellable == false) {
			// 팔수 없는 아이템이거나 개수부족
			return;
		}

		// Deducted locally before the request is sent. Holding 5 and selling 3 leaves 2.
		item.AddAmount(-amount);

		// 프로토콜 io
		ProtocolManager.Instance.itemProtocol.RequestSellItem(item._ItemIdx,item._ItemCode, amount, null);
	}

	public void ClearInven()
	{
		// Each inner dictionary is emptied before the outer one is cleared.
		foreach (var pair in _inven)
		{
			pair.Value.Clear();
		}
		_inven.Clear();
        _cmd.Clear();
		// Subclass hook run after all items and callbacks are gone; the base does nothing.
		ClearInvenChild();
	}

	protected virtual void ClearInvenChild()
	{

	}

	/// <summary>
	/// Subclass hook; the base does nothing.
	/// </summary>
	protected virtual void RefreshInvenSlotCount()
	{

	}

}
