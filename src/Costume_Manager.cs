/*
 * Keeps each character's costume inventory in a dictionary keyed by character sequence number,
 * plus a separate table of costume sale data. Server payloads arrive as string-keyed dictionaries
 * and are turned into EquipmentItem objects. Each item is filed under the equipped or the owned
 * category of the character's InventoryCostume, which is created the first time an item is added
 * for that character. Hero-only operations resolve the character through
 * CharacterManager._HeroSeq. After a batch change, ItemManager refreshes that character's
 * equipment.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One row of sale info built by SetPurcharseData and stored there under _itemCode.
/// </summary>
public class CostumePurcharseData
{
    public int _itemCode;
    public int _classCode;
    public bool _isSale;
}

public class CostumeManager : SingletonBase<CostumeManager>
{
    //해당 인덱스의 Inventory
    public Dictionary<int, InventoryCostume> _inventorys = new Dictionary<int, InventoryCostume>();
	//코스툼 판매 정보 데이터
	public Dictionary<int, CostumePurcharseData> _dicCostumePurcharseData = new Dictionary<int, CostumePurcharseData>();
    /// <summary>
    /// Returns null when this character has no inventory yet, rather than throwing from the
    /// indexer.
    /// </summary>
    public InventoryCostume GetInventory(int charSeq)
    {
        if (false == _inventorys.ContainsKey(charSeq))
            return null;

        return _inventorys[charSeq];
    }

    public bool IsExistInventory(int charSeq)
    {
        return _inventorys.ContainsKey(charSeq);
    }

    /// <summary>
    /// Null means no inventory exists for the character; otherwise the inventory builds the
    /// part-to-item map itself.
    /// </summary>
    public Dictionary<Constants.EquipmentParts, EquipmentItem> GetCharacterEquipCostumes(int charSeq)
    {
        if (false == _inventorys.ContainsKey(charSeq))
            return null;

        return _inventorys[charSeq].GetCharacterEquipItems();
    }

    /// <summary>
    /// Returns only the items filed under CostumeEquips, the category that AddItem picks when
    /// IsEquiped is true.
    /// </summary>
    public List<EquipmentItem> GetCharacterEquipCostumeList(int charSeq)
    {
        if (false == _inventorys.ContainsKey(charSeq))
            return null;

        return _inventorys[charSeq].GetItemList(InventoryCostume.eCategory.CostumeEquips);
    }

    /// <summary>
    /// Both a missing hero inventory and an item that is not an EquipmentItem give null, because
    /// the "as" cast yields null.
    /// </summary>
    public EquipmentItem GetItem(string serial)
    {        
		int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
        if (false == _inventorys.ContainsKey(heroSeq))
        {
            return null;
        }

        return _inventorys[heroSeq].GetItem(serial) as EquipmentItem;
    }

    public EquipmentItem FindItem(int itemCode)
    {
		int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
		if (false == _inventorys.ContainsKey(heroSeq))
        {
            return null;
        }

        return _inventorys[heroSeq].FindItem(itemCode) as EquipmentItem;
    }

    /// <summary>
    /// Does nothing at all when the hero has no inventory, so callers get no signal that the swap
    /// was skipped.
    /// </summary>
    public void SwapEquip(string destSerial, string srcSerial)
    {
		int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
		if (false == _inventorys.ContainsKey(heroSeq))
        {
            return;
        }

        _inventorys[heroSeq].SwapEquip(destSerial, srcSerial);
    }

    public void UnEquip(string serial)
    {
		int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
		if (false == _inventorys.ContainsKey(heroSeq))
        {
            return;
        }

        _inventorys[heroSeq].UnEquip(serial);
    }

    /// <summary>
    /// Each element of the "costume" array goes to AddItem; an element that is not a dictionary
    /// becomes null there and is skipped. RefreshHeroEquipment runs once after the whole batch,
    /// even for an empty list.
    /// </summary>
    public void ParseUpdateCostumeData(int charSeq, Dictionary<string, object> data)
    {
        if (data == null)
            return;

        if (data.ContainsKey("costume") == false)
            return;

        ArrayList infoList = data["costume"] as ArrayList;
        if (infoList == null)
            return;

        int max = infoList.Count;
        for (int i = 0; i < max; ++i)
            AddItem(charSeq, infoList[i] as Dictionary<string, object>);

        SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(charSeq);
    }


    /// <summary>
    /// Shared by every caller because it is static; GetTempItemSeq only ever decrements it.
    /// </summary>
    static public int _tempItemSeqCount = 0;
    /// <summary>
    /// Missing keys in itemData throw KeyNotFoundException inside CreateItem. An empty serial_code
    /// makes CreateItem return null, so nothing is added.
    /// </summary>
    public ItemBase AddItem(int charSeq, Dictionary<string, object> itemData)
    {
        if (itemData == null)
            return null;

        EquipmentItem newItem = CreateItem(itemData);
        if (newItem == null)
            return null;

        InventoryCostume.eCategory category = (newItem.IsEquiped) ? InventoryCostume.eCategory.CostumeEquips : InventoryCostume.eCategory.Costumes;
        if (false == _inventorys.ContainsKey(charSeq))
        {
            _inventorys.Add(charSeq, new InventoryCostume(charSeq));
        }

        _inventorys[charSeq].AddItem(category, newItem);
        return newItem;
    }

    public ItemBase AddUserItem(int charSeq, int itemCode, int visible)
    {
        // Builds a client-side item with index and sequence 0, a generated "Temp" serial, count 1
        // and the final wearing argument set to 1. Any nonzero visible value becomes true.
        EquipmentItem newItem = CreateItem(0, 0, GetTempItemSeq(), itemCode, 1, Convert.ToBoolean(visible), 0, 0, 0, 1);

        InventoryCostume.eCategory category = (newItem.IsEquiped) ? InventoryCostume.eCategory.CostumeEquips : InventoryCostume.eCategory.Costumes;
        if (false == _inventorys.ContainsKey(charSeq))
        {
            _inventorys.Add(charSeq, new InventoryCostume(charSeq));
        }

        _inventorys[charSeq].AddItem(category, newItem);
        return newItem;
    }

    /// <summary>
    /// Empties the inventory but keeps its dictionary entry, unlike RemoveInventory, which also
    /// drops the key.
    /// </summary>
    public void ClearInventory(int charSeq)
    {
        if (false == IsExistInventory(charSeq))
            return;

        _inventorys[charSeq].ClearInven();
    }

    public void RemoveInventory(int charSeq)
    {
        if (false == _inventorys.ContainsKey(charSeq))
            return;

        _inventorys[charSeq].ClearInven();
        _inventorys.Remove(charSeq);
    }

    public void ClearInventorys()
    {
        // Each inventory is cleared before the dictionary is emptied, so every InventoryCostume
        // gets its ClearInven call.
        var e = _inventorys.GetEnumerator();
        while (e.MoveNext())
        {
            e.Current.Value.ClearInven();
        }

        _inventorys.Clear();
    }

    /// <summary>
    /// Decrements before formatting. Starting from 0, the first call returns "Temp-1" and the next
    /// returns "Temp-2", so two temporary serials never repeat within a run.
    /// </summary>
    public string GetTempItemSeq()
    {
        _tempItemSeqCount--;
        return "Temp" + _tempItemSeqCount;
    }

    public EquipmentItem CreateItem(Dictionary<string, object> itemData)
    {
        // Every key listed here must be present, because the dictionary indexer throws on a
        // missing key.
        return CreateItem(
                            Convert.ToInt32(itemData["item_idx"]),
                            Convert.ToInt32(itemData["item_seq"]),
                            Convert.ToString(itemData["serial_code"]),
                            Convert.ToInt32(itemData["item_code"]),
                            Convert.ToInt32(itemData["item_count"]),                            
                            Convert.ToBoolean(itemData["item_visible"]),
                            Convert.ToInt32(itemData["item_option1"]),
                            Convert.ToInt32(itemData["item_option2"]),
                            Convert.ToInt32(itemData["item_option3"]),
                            Convert.ToInt32(itemData["item_equip"])
                            );
    }

    /// <summary>
    /// Only an exact empty string is rejected. The three option values are packed into one array,
    /// and the visibility flag is set after construction.
    /// </summary>
    public EquipmentItem CreateItem(int idx, int seq, string serial, int code, int amount, bool visible, int op0 = 0, int op1 = 0, int op2 = 0, int ofWearing = 0)
    {
        if (string.Empty == serial)
            return null;

        EquipmentItem newItem = new EquipmentItem(idx, seq, serial, code, amount, 0, 0, 0, new int[] { op0, op1, op2 }, 0, ofWearing);
        newItem._visible = visible;
        return newItem;
    }

    public void ChangeInfo(int charSeq, ArrayList array)
    {
        Dictionary<string, object> data = null;
        string targetSerial = string.Empty;
        bool visible = false;

        // Entries that are not dictionaries, or that lack either serial_code or item_visible, are
        // skipped without stopping the loop.
        for (int i = 0; i < array.Count; ++i)
        {
            data = array[i] as Dictionary<string, object>;
            if (data == null)
                continue;

            if (false == data.ContainsKey("serial_code"))
                continue;

            if (false == data.ContainsKey("item_visible"))
                continue;

            targetSerial = Convert.ToString(data["serial_code"]);
            visible = Convert.ToBoolean(data["item_visible"]);

            ChangeInfo(charSeq, targetSerial, visible);
        }

        // These run once after the loop, even when no entry matched, so the channel server is
        // always sent the equipped-costume request.
        SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(charSeq);
        SingletonGameObjectBase<ChannelNetClient>.Instance.RequestHeroChangeEquipedCostume();
    }

    public ItemBase ChangeInfo(int charSeq, string targetSerial, bool visible)
    {
        if (false == _inventorys.ContainsKey(charSeq))
        {
            return null;
        }

        return _inventorys[charSeq].ChangeVisibleInfo(targetSerial, visible);
    }

    /// <summary>
    /// Does nothing unless the costume UI container exists. Empty codes are skipped, and the
    /// preview model and closet are refreshed once at the end.
    /// </summary>
    public void RefreshUI(List<string> codes, bool equip = true)
    {
        if (false == SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICostume.GetDefaultName()))
            return;

        UICostume costume = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICostume.GetDefaultName()) as UICostume;
        if (costume == null)
            return;

        for (int i = 0; i < codes.Count; ++i)
        {
            if (codes[i] == string.Empty)
                continue;

            costume.RefreshSlot(codes[i], equip);
        }

        costume.RefreshPrevModel();
        costume.RefreshCloset();
    }
    
	/// <summary>
	/// The holding for the price type is checked first. On a shortfall a currency-specific popup is
	/// shown and false is returned with no request sent. A true result only means the request went
	/// out; the confirmation popup appears later, only if the server callback reports success.
	/// </summary>
	public bool SendPurcharse(int costumeSetCode, int price, int priceType)
    {
        if (price > SingletonGameObjectBase<DailyShopManager>.Instance.GetMyProperty((Constants.RewardType)priceType))
        {
            switch ((Constants.RewardType)priceType)
            {
                case Constants.RewardType.Gem:
                    UISystemPopUp.ShowNotEnoughGem(UICashShop.PopupGemShop);
                    break;

                case Constants.RewardType.PVPCoin:										
                    // Confirming the popup closes the costume UI and then tries to open the PVP
                    // content.
                    UISystemPopUp.Show(new SystemPopupInfo(920881011, () =>
					{
						UICostume base1 = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICostume.GetDefaultName()) as UICostume;
						base1.Close();
						SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PVP, null);
					}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);										
                    break;

                default:
                    UISystemPopUp.Show(new SystemPopupInfo(920881012, null, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.None, null, null), false);
                    break;
            }
            return false;
        }

        ProtocolManager.Instance.itemProtocol.RequestCostumePurchase(costumeSetCode, (bool res) =>
        {
            if(res == false)
                return;

            UISystemFadeOutPopUp.Confirm(920881007);
        });

        return true;
    }

	/// <summary>
	/// Rebuilds the sale table from scratch on each call, and entries that are not dictionaries are
	/// skipped.
	/// </summary>
	public void SetPurcharseData(ArrayList data)
    {
		if (_dicCostumePurcharseData.Count > 0)
		{
			_dicCostumePurcharseData.Clear();
		}

		int count = data.Count;
		Dictionary<string, object> obj = null;

		for (int i = 0; i < count; i++)
		{
			obj = data[i] as Dictionary<string, object>;
			if (obj == null)
				continue;

			CostumePurcharseData tempPurcharseData = new CostumePurcharseData();

			tempPurcharseData._itemCode = Convert.ToInt32(obj["costume_code"]); //코스튬 아이템 코드
			tempPurcharseData._classCode = Convert.ToInt32(obj["class"]); // 클래스 코드
			// is_sale goes through int first, so 0 gives false and any other number gives true.
			tempPurcharseData._isSale = Convert.ToBoolean(Convert.ToInt32(obj["is_sale"])); // 판매 하는지

			// A costume_code repeated within one batch makes Dictionary.Add throw
			// ArgumentException.
			_dicCostumePurcharseData.Add(tempPurcharseData._itemCode, tempPurcharseData);
		}
    }
}
