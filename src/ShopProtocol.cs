using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Constants.Networks;

public class ShopProtocol : ProtocolBase
{
    #region Client -> Server

    public ShopProtocol() : base()
    {
    }

    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);

        Protocols.Shop protocol = (Protocols.Shop)Convert.ToInt32(receivedData[ProtocolKey.Command]);

        switch (protocol)
        {
            case Protocols.Shop.ShopItemList: RecieveShopItemList(receivedData); break;
            case Protocols.Shop.ShopItemStatusList: RecieveShopItemStatusList(receivedData); break;
            case Protocols.Shop.BuyShopItem: ReceivePurchaseShopItem(receivedData); break;
            case Protocols.Shop.CenterService: ReceiveCenterServiceToken(receivedData); break;

            // Payment Service
            case Protocols.Shop.PayShopItem: ReceivePayShopItem(receivedData); break;
        }
    }

    public void RequestShopItemList(int productType, System.Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = new ProtocolData(true);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        protocolData.AddData("product_type", productType);

        int protocolID = NetworkManager.instance.SendRequest(280000, protocolData, true);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    public void RecieveShopItemList(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
            return;

        Dictionary<string, object> recieveData = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        SingletonGameObjectBase<ProductListManager>.Instance.AddProducts(recieveData);
    }

    public void RequestShopItemStatusList(System.Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = new ProtocolData(true);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        int protocolID = NetworkManager.instance.SendRequest(280001, protocolData, true);

        UILoadingIndicator.Show(0f);
        afterEvent += HideLodingIndicator;

        SetProcessAfterEvent(protocolID, afterEvent);
    }

    public void RecieveShopItemStatusList(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
            return;

        parseGachaInfo(receivedData, Constants.Networks.ProtocolKey.DataField);
    }

    public void parseGachaInfo(Dictionary<string, object> receiveData, string field)
    {
        if (receiveData == null)
            return;

        if (receiveData.ContainsKey(field))
        {
            ArrayList gachaList = receiveData[field] as ArrayList;

            if (gachaList != null)
            {
                SingletonBase<InGamePurchaseManager>.Instance.ClearGachaTicketInfos();
                SingletonBase<InGamePurchaseManager>.Instance.SetGachaTicketInfos(gachaList);
            }
        }
    }

    public void parseAdditonGachaInfo(Dictionary<string, object> receiveData, string field)
    {
        if (receiveData == null)
            return;

        if (receiveData.ContainsKey(field))
        {
            ArrayList gachaList = receiveData[field] as ArrayList;

            if (gachaList != null)
            {
                SingletonBase<InGamePurchaseManager>.Instance.SetGachaTicketInfos(gachaList);
            }
        }
    }

    public void RequestPurchaseShopItem(int _tableCode, int isFree, int isRetry = 0, int amount = 1, System.Action<bool> afterEvent = null)
    {
        amount = Mathf.Max(1, amount);
        ProtocolData protocolData = new ProtocolData(true);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        protocolData.AddData("Gacha", _tableCode);
        protocolData.AddData("IsRetry", isRetry);
        protocolData.AddData("IsFree", isFree);
        protocolData.AddData("Amount", amount);

        int protocolID = NetworkManager.instance.SendRequest(280002, protocolData, true);

        UILoadingIndicator.Show(0f);
        afterEvent += HideLodingIndicator;

        SetProcessAfterEvent(protocolID, afterEvent);

        if (isFree > 0)
        {
            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_FreeBoxOpen, 1);
        }
    }

    public void ReceivePurchaseShopItem(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(ProtocolKey.DataField))
            return;

        var data = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

        if (data == null)
            return;

        int tableCode = data.ContainsKey("tableCode") ? Convert.ToInt32(data["tableCode"]) : 0;

        if (tableCode <= 0)
            return;

        int category2 = Constants.Constans.GetCategory2(tableCode);
        int consumeItemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableCode, "gacha_count");

        if (data.ContainsKey("vip"))
        {
            int newVipLevel = Convert.ToInt32(data["vip"]);
            int oldVipLevel = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel;

            SingletonGameObjectBase<VipBenefitInfo>.Instance.SetVipLevel(newVipLevel);

            if (newVipLevel != oldVipLevel)
            {
                UIVipSystemPopup.Create();
            }
        }

        List<Rune> runes = new List<Rune>();
        List<ItemBase> items = new List<ItemBase>();
        List<PetInfo> petInfos = new List<PetInfo>();
        int coinTicketCount = 0;

        ParseCoinData(data, ref coinTicketCount);

        if (data.ContainsKey("gold_buy_count") && !string.IsNullOrEmpty(Convert.ToString(data["gold_buy_count"])))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetGoldBuyCount(Convert.ToInt32(data["gold_buy_count"]));
        }

        if (data.ContainsKey("buy_first_shopItems") && !string.IsNullOrEmpty(Convert.ToString(data["buy_first_shopItems"])))
        {
            SingletonBase<GameInfo>.Instance._userInfo.SetFirstBuyShopItem(Convert.ToString(data["buy_first_shopItems"]));
        }

        List<int> newRunes = new List<int>();

        if (data.ContainsKey("Rune".ToLower()) && !string.IsNullOrEmpty(Convert.ToString(data["Rune".ToLower()])))
        {
            // Rune add
            if (data["Rune".ToLower()] is Dictionary<string, object>)
            {
                Dictionary<string, object> runeData = data["Rune".ToLower()] as Dictionary<string, object>;

                if (runeData != null)
                {
                    Rune newRune = SingletonBase<RuneManager>.Instance.GetParseData(runeData);
                    if (newRune != null)
                    {
                        SingletonBase<RuneManager>.Instance._RuneInventory.Add(RuneConstant.RuneInventoryType.Inventory, newRune);
                        RuneConstant.RuneRank rank = newRune.GetTableInfo().GetRankType();
                        if (rank >= RuneConstant.RuneRank.S)
                        {
                            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Rune, 1);
                        }
                        runes.Add(newRune);
                        newRunes.Add(newRune._Sequence);
                    }
                }
            }
            else if (data["Rune".ToLower()] is ArrayList)
            {
                ArrayList runeList = data["Rune".ToLower()] as ArrayList;

                if (runeList != null)
                {
                    for (int i = 0; i < runeList.Count; ++i)
                    {
                        Dictionary<string, object> runeData = runeList[i] as Dictionary<string, object>;
                        if (runeData == null)
                        {
                            Debug.LogError("Failed RuneData Miss cast Dic");
                            continue;
                        }

                        Rune newRune = SingletonBase<RuneManager>.Instance.GetParseData(runeData);
                        if (newRune != null)
                        {
                            SingletonBase<RuneManager>.Instance._RuneInventory.Add(RuneConstant.RuneInventoryType.Inventory, newRune);
                            RuneConstant.RuneRank rank = newRune.GetTableInfo().GetRankType();
                            if (rank >= RuneConstant.RuneRank.S)
                            {
                                SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Rune, 1);
                            }
                            runes.Add(newRune);
                            newRunes.Add(newRune._Sequence);
                        }
                    }
                }
            }
        }

        if (newRunes.Count > 0)
        {
            GameUtil.SetPlayerPrefsFromString("NewRunes", newRunes);
        }

        items = SingletonBase<ItemManager>.Instance.ParseChangeItemDatas(data);

        if (data.ContainsKey("pets".ToLower()) && !string.IsNullOrEmpty(Convert.ToString(data["pets".ToLower()])))
        {
            //parsing
            ArrayList petList = data["pets".ToLower()] as ArrayList;

            if (petList != null)
            {
                for (int i = 0; i < petList.Count; ++i)
                {
                    Dictionary<string, object> pet = petList[i] as Dictionary<string, object>;

                    if (pet != null)
                    {
                        PetInfo petInfo = PetInfo.CreatePetInfo(pet);

                        if (petInfo != null)
                        {
                            int heroSeq = System.Convert.ToInt32(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
                            SingletonGameObjectBase<PetManager>.Instance.SetPetInfoFromShop(petInfo, heroSeq);
                        }
                    }
                }
            }
            int petSummonCount = SingletonGameObjectBase<PetManager>.Instance.GetSummonPetCount();
            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Summon, petSummonCount, true);
        }

        if (data.ContainsKey("newpets"))
        {
            ArrayList petList = data["newpets"] as ArrayList;

            if (petList != null)
            {
                for (int i = 0; i < petList.Count; ++i)
                {
                    Dictionary<string, object> pet = petList[i] as Dictionary<string, object>;
                    if (pet != null)
                    {
                        PetInfo petInfo = PetInfo.CreatePetInfo(pet);
                        if (petInfo == null)
                            continue;

                        petInfos.Add(petInfo);
                    }
                }
            }
        }

        if (data.ContainsKey("gacha_info"))
        {
            parseAdditonGachaInfo(data, "gacha_info");
        }

        if (data.ContainsKey("gacha_count"))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetGachaCount(Convert.ToInt32(data["gacha_count"]));
        }

        // 상점 보유 마일리지
        if (data.ContainsKey("shop_equip_mileage"))
        {
            SingletonBase<InGamePurchaseManager>.Instance.SetEquipMileage(Convert.ToInt32(data["shop_equip_mileage"]));
        }

        // 상점 보유 마일리지
        if (data.ContainsKey("shop_sumon_mileage"))
        {
            SingletonBase<InGamePurchaseManager>.Instance.SetSumonMileage(Convert.ToInt32(data["shop_sumon_mileage"]));
        }

        switch (category2)
        {
            case 21:
            case 22:
                break;
            case 31:
                break;
            case 41:
                UIResultBuyRune.Create(tableCode, runes);
                break;
            case 51:
                if (consumeItemCount == 1)
                {
                    bool isPiece = Convert.ToInt32(data["IsPiece"]) > 0;
                    int sourceCode = 0;

                    if (isPiece)
                    {
                        sourceCode = Convert.ToInt32(data["source_code"]);
                    }

                    UIResultBuyOneItem.Create(tableCode, sourceCode, isPiece, items, petInfos);
                    SingletonBase<EquipChangeManager>.Instance.CanShow(items, false);
                }
                else if (consumeItemCount == 10)
                {
                    for (int i = 0; i < items.Count; ++i)
                    {
                        items[i].SetAmount(1);
                    }

                    UIResultBuyItem.Create(tableCode, items, 0, true, coinTicketCount);
                }
                break;
            case 61:
                if (consumeItemCount == 1)
                {
                    bool isPiece = Convert.ToInt32(data["IsPiece"]) > 0;
                    int sourceCode = 0;

                    if (isPiece)
                    {
                        sourceCode = Convert.ToInt32(data["source_code"]);
                    }
                    UIResultBuyOneItem.Create(tableCode, sourceCode, isPiece, items, petInfos);
                }
                else if (consumeItemCount == 10)
                {
                    List<object> resultDatas = new List<object>();

                    for (int i = 0; i < petInfos.Count; ++i)
                    {
                        petInfos[i]._petPieceCount = 1;
                        resultDatas.Add(petInfos[i]);
                    }
                    for (int i = 0; i < items.Count; ++i)
                    {
                        items[i].SetAmount(1);
                        resultDatas.Add(items[i]);
                    }

                    UIResultBuyPet.Create(tableCode, resultDatas, 0, true, coinTicketCount);
                }
                break;
            case 101:
                if (consumeItemCount == 1)
                {
                    bool isPiece = Convert.ToInt32(data["IsPiece"]) > 0;
                    int sourceCode = 0;

                    if (isPiece)
                    {
                        sourceCode = Convert.ToInt32(data["source_code"]);
                    }

                    if (items.Count > 0 || petInfos.Count > 0)
                    { 
                        UIResultBuyOneItem.Create(tableCode, sourceCode, isPiece, items, petInfos);
                    }
                }
                break;
            case 71:
                break;
            case 81:
                break;
        }

        if (data.ContainsKey("item_inven"))
        {
            ArrayList itemData = data["item_inven"] as ArrayList;
            if (itemData == null)
                return;

            Dictionary<int, int> itemCount = new Dictionary<int, int>(); // <grade, amount>
            if (itemData != null)
            {
                for (int idx = 0; idx < itemData.Count; ++idx)
                {
                    var item = itemData[idx] as Dictionary<string, object>;
                    if (item == null)
                        continue;
                    ItemBase parsedItem = SingletonBase<ItemManager>.Instance.CreateItem(item);

                    if (parsedItem._ItemTableInfo.GradeInt >= 3)
                    {
                        SingletonGameObjectBase<ChatManager>.Instance.SendGetItem(tableCode.ToString(), parsedItem as EquipmentItem);
                    }

                    if (!itemCount.ContainsKey(parsedItem._ItemTableInfo.GradeInt))
                    {
                        itemCount.Add(parsedItem._ItemTableInfo.GradeInt, 1);
                    }
                    else
                    {
                        ++itemCount[parsedItem._ItemTableInfo.GradeInt];
                    }
                }
            }
        }
    }

    private void ParseCoinData(Dictionary<string, object> data, ref int redTicketCount)
    {
        if (data == null)
            return;

        SingletonBase<ItemManager>.Instance.ParseGoldData(data);

        // 코인 티켓
        if (data.ContainsKey("red_ticket") && !string.IsNullOrEmpty(Convert.ToString(data["red_ticket"])))
        {
            int beforeRedTicket = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._RedTicket._Value;
            int afterRedTicket = Convert.ToInt32(data["red_ticket"]);
            redTicketCount = afterRedTicket - beforeRedTicket;
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_redticket(afterRedTicket);
        }

        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    #endregion

    #region GMToken

    public void RequestGMToken(System.Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = new ProtocolData(true);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        int protocolID = NetworkManager.instance.SendRequest(280003, protocolData, true);
        SetProcessAfterEvent(protocolID, afterEvent);
    }

    private void ReceiveCenterServiceToken(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
            return;

        var data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (data == null)
            return;

        if (data.ContainsKey("gm_token"))
        {
            SingletonGameObjectBase<GMCenterManager>.Instance.ParseData(data);
        }
        else
        {
            SingletonGameObjectBase<GMCenterManager>.Instance.reset();
        }
    }
    #endregion

    #region Payment

    // 결제요청
    public void RequestPayShopItem(int tableCode, string productID, string purchaseToken, 
        string receipt, string identifier, float price, System.Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = new ProtocolData(true);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        protocolData.AddData("product_id", productID);
        protocolData.AddData("order_id", purchaseToken);
        protocolData.AddData("receipt", receipt);
        protocolData.AddData("identifier", identifier);
        protocolData.AddData("shop_code", tableCode);
        protocolData.AddData("currency", SingletonGameObjectBase<BillingManager>.Instance._CurrencyCode);
        protocolData.AddData("price", price);

        // market 구분
        int market = 1;

#if UNITY_ANDROID
        market = 1;
#endif

        protocolData.AddData("market", market);

        int protocolID = NetworkManager.instance.SendRequest(281000, protocolData, true);

        afterEvent += HideLodingIndicator;
        afterEvent += delegate (bool res) { SingletonGameObjectBase<InputBlockManager>.Instance.InputBlockClose(); };

        SetProcessAfterEvent(protocolID, afterEvent);

        SingletonGameObjectBase<BillingManager>.Instance.ClearPurchaseInfo();
    }

    // 결제 요청 결과
    void ReceivePayShopItem(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(ProtocolKey.DataField))
            return;

        var data = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        if (data == null) return;

        // [Parse] property
        if (data.ContainsKey("property"))
        {
            var propertyPack = data["property"] as Dictionary<string, object>;
            if (propertyPack != null)
            {
                SingletonBase<ItemManager>.Instance.ParseGoldData(propertyPack);

                // VIP 코드
                if (propertyPack.ContainsKey("vip_code"))
                {
                    int oldVipLevel = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel;
                    SingletonBase<GameInfo>.Instance._userInfo.SetVipCode(Convert.ToUInt32(propertyPack["vip_code"]));
                    SingletonGameObjectBase<VipBenefitInfo>.Instance.SetVipCode(Convert.ToInt32(propertyPack["vip_code"]));
                    if (SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel != oldVipLevel)
                    {
                        UIVipSystemPopup.Create();
                    }
                }

                // 총 구매 캐쉬
                if (propertyPack.ContainsKey("total_charge_cash"))
                {
                    SingletonBase<GameInfo>.Instance._userInfo.SetTotalChargetCash(Convert.ToUInt32(propertyPack["total_charge_cash"]));
                }
            }
        }

        // [Parse] reward
        if (!data.ContainsKey("reward"))
            return;

        //reward
        if (!(data["reward"] is Dictionary<string, object>))
            return;
        var reward = data["reward"] as Dictionary<string, object>;
        if (reward == null)
            return;

        if (reward.ContainsKey("item"))
        {
            // 아이템 정보 획득
            var itemList = reward["item"] as Dictionary<string, object>;
            SingletonBase<ItemManager>.Instance.ParseUpdateItemData(itemList);
        }

        // [Parse] pet
        SingletonGameObjectBase<PetManager>.Instance.SetPetInfoParse(reward);

        // [Parse] rune
        SingletonBase<RuneManager>.Instance.SetRuneInfoParse(reward);
    }

    #endregion
}
