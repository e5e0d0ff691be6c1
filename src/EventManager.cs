/*
 * Holds the client's package and event lists and sends the related server requests. ParseData
 * routes each server entry into the package or event container by the group its event code has in
 * the event table, then rebuilds both containers' arrays. Single updates are routed the same way,
 * and package updates also refresh the package UI. The remaining helpers work out stage stamina
 * costs after a stamina event, choose the purchase path for an event product, and check whether
 * any openable box has enough keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using HS_Json;

public class EventManager : SingletonGameObjectBase<EventManager>
{
    public bool _NewEvent { get; set; }
    public bool _NewPackage { get; set; }
    public EvnetListContainer _listPackage = new EvnetListContainer();
    public EvnetListContainer _listEvent = new EvnetListContainer();

    private static System.Action<bool> cbv;
    /// <summary>
    /// Entries that are not dictionaries or lack "event_code" are skipped. Individual and Sale
    /// groups are accepted but not stored.
    /// </summary>
    public void ParseData(ArrayList Data)
    {
        for (int i = 0; i < Data.Count; i++)
        {
            Dictionary<string, object> info = Data[i] as Dictionary<string, object>;

            if (info == null) continue;
            if (info.ContainsKey("event_code") == false) continue;

            int _Code = System.Convert.ToInt32(info["event_code"]);

            switch ((eEventGroup)EventDataTable.GetData(_Code).EventGroup)
            {
                case eEventGroup.Individual:
                    break;
                case eEventGroup.Package:
                    _listPackage.ParseListData(info);
                    break;
                case eEventGroup.Event:
                    _listEvent.ParseListData(info);
                    break;
                case eEventGroup.Sale:
                    break;
            }
        }

        // array settting.
        _listPackage.RefreshListToArray();
        _listEvent.RefreshListToArray();
    }

    public void ParseUpDatePackItemData(Dictionary<string, object> data)
    {
        // Needs the "event_code" key; a missing key throws from the dictionary lookup.
        int _Code = System.Convert.ToInt32(data["event_code"]);

        switch ((eEventGroup)EventDataTable.GetData(_Code).EventGroup)
        {
            case eEventGroup.Individual:
                break;

            case eEventGroup.Package:
                _listPackage.ParseUpdateItemData(data);
                SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIEventPackage.GetDefaultName());
                break;

            case eEventGroup.Event:
                _listEvent.ParseUpdateItemData(data);
                break;

            case eEventGroup.Sale:
                break;
        }
    }

    /// <summary>
    /// Returns 0 when the stage has no stamina column. A StaminaDecrease event scales the cost and
    /// rounds down, e.g. 7 × 0.5 = 3.5 gives 3.
    /// </summary>
    public int GetcalculatedStamina(int stageCode)
    {
        if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(stageCode, Constants.StageTable.NeedStamina))
            return 0;

        int needStamina = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stageCode, Constants.StageTable.NeedStamina);

        StageEvent sEvent = SingletonGameObjectBase<StageManager>.Instance.GetStageEventInfo(stageCode);

        if (sEvent != null && sEvent.EventType == (int)StageEvent.StageEventType.StaminaDecrease)
        {
            needStamina = Mathf.FloorToInt(needStamina * sEvent.EventValue);
        }

        return needStamina;
    }

    /// <summary>
    /// Same calculation as GetcalculatedStamina, but on the stage's entry-stamina column.
    /// </summary>
    public int GetcalculatedEnterStamina(int stageCode)
    {
        if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(stageCode, Constants.StageTable.NeedEnterStamina))
            return 0;

        int needStamina = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stageCode, Constants.StageTable.NeedEnterStamina);

        StageEvent sEvent = SingletonGameObjectBase<StageManager>.Instance.GetStageEventInfo(stageCode);

        if (sEvent != null && sEvent.EventType == (int)StageEvent.StageEventType.StaminaDecrease)
        {
            needStamina = Mathf.FloorToInt(needStamina * sEvent.EventValue);
        }

        return needStamina;
    }

	/// <summary>
	/// Asks the server for the package group only, and redraws the package UI only when the request
	/// reports success.
	/// </summary>
	public void SendRefreshPackageList()
	{
        SingletonGameObjectBase<EventManager>.Instance.SendEventList((int)eEventGroup.Package, (bRes) =>
		{
            if (bRes == true)
                SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIEventPackage.GetDefaultName());
		});
	}

    public void SendEventList(int group = 0, System.Action<bool> afterEvent = null)
    {
        ProtocolManager.Instance.eventProtocol.RequestEventList(group, afterEvent);
    }

    public void SendEventReward(int EventCode, int ProductCode, System.Action<bool> afterEvent = null)
    {
        ProtocolManager.Instance.eventProtocol.RequestEventReward(EventCode, ProductCode, afterEvent);
    }

    /// <summary>
    /// When the shop table flags the product as a gem buy, sends the server purchase request at
    /// once with empty receipt fields. Otherwise runs the billing purchase first and sends its
    /// receipt to the server from the completion callback.
    /// </summary>
    public void SendBuyEvent(int ShopCode, System.Action<bool> afterEvent = null)
    {
        bool isPay = ShopItemDataTable.GetData(ShopCode).IsGemBuyProduct;

        if (isPay)
        {
            ProtocolManager.Instance.shopProtocol.RequestPayShopItem(ShopCode, string.Empty, string.Empty, string.Empty, string.Empty, 0f, afterEvent);
        }
        else
        {
            SingletonGameObjectBase<BillingManager>.Instance.PurchaseItem(ShopCode, (receiptDic) =>
            {
                SingletonGameObjectBase<BillingManager>.Instance.SendPayShopItem(ShopCode, receiptDic, afterEvent);
            });
        }
    }

    /// <summary>
    /// Returns true on the first matching box; false when there are no consumables or no box
    /// qualifies.
    /// </summary>
    public bool IsExistAvailableBox()
    {
        List<ItemBase> itemList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.Consumable, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        if (itemList != null)
        {
            int[] itemCode = new int[]
            {
                (int)ItemCode_Boxes.world_piece_common_box_1_itemCode,
                (int)ItemCode_Boxes.helpful_piece_common_box_1_itemCode,
                (int)ItemCode_Boxes.cooperative_piece_common_box_1_itemCode,
            };

            using (var e = itemList.GetEnumerator())
            {
                var listInternalBox = new List<ItemBase>();
                while (e.MoveNext())
                {
                    // Only OpenBox consumables whose first evolution material is one of the three
                    // box codes above are checked.
                    if (e.Current._ItemTableInfo.UseType != Constants.ConsumableType.OpenBox)
                        continue;
                    if (!(e.Current._ItemTableInfo.EvolutionMaterialCodes[0] == itemCode[0] ||
                        e.Current._ItemTableInfo.EvolutionMaterialCodes[0] == itemCode[1] ||
                        e.Current._ItemTableInfo.EvolutionMaterialCodes[0] == itemCode[2]))
                        continue;

                    int selectedBoxCode = e.Current._ItemTableInfo.EvolutionMaterialCodes[0];
                    // Two table hops find the key item: the box's first required item, then that
                    // item's first granted item. The key count is then compared against the box's
                    // required count.
                    int groupInvenKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(selectedBoxCode, "need_item1_code");
                    groupInvenKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(groupInvenKey, "get_item1_code");
                    int keyConsumeCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(selectedBoxCode, "need_item1_count");
                    if (SingletonBase<BoxOpenManager>.Instance.GetInvenKeyCount(groupInvenKey) >= keyConsumeCount)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
