/*
 * Sends a cheat request and applies the server replies that follow it. RequestCheatkey sends the
 * cheat text along with the user, server and hero identifiers. Process later routes each reply by
 * its Command number to a handler, and the handler writes stamina, currencies, items, experience
 * or a pet into the shared singleton managers. Each handler returns without changes when the reply
 * has no data field. Process runs base.Process before it dispatches, and it ignores any command
 * that matches no CHEATKEY value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Constants.Networks;

public class CheatKeyProtocol : ProtocolBase
{
    /// <summary>
    /// Request id passed to SendRequest for every cheat request. Replies are not told apart by this
    /// id but by the CHEATKEY value in their Command field.
    /// </summary>
    readonly int CHEATKEY_PROTOCOL_KEY = 999999; // 상수화

	public CheatKeyProtocol()
	{
		
	}

    public override void Process(Dictionary<string, object> receivedData)
    {
        // Base handling runs before any command-specific handler reads the reply.
        base.Process(receivedData);

        // The Command key must be present, because the dictionary indexer throws
        // KeyNotFoundException otherwise. A number outside the enum still casts but matches no
        // case below, so nothing happens.
        CHEATKEY command = (CHEATKEY)Convert.ToInt32(receivedData[ProtocolKey.Command]);
        switch (command)
        {
            case CHEATKEY.AddStamina:
                ReceiveAddStamina(receivedData);
                break;
            case CHEATKEY.AddProperty:
                ReceiveAddProperty(receivedData);
                break;
            case CHEATKEY.AddItem:
                ReceiveAddItem(receivedData);
                break;
            case CHEATKEY.AddExp:
                ReceiveAddExp(receivedData);
                break;
            case CHEATKEY.PetGacha:
                ReceivePetGacha(receivedData);
                break;
        }

    }

    public void RequestCheatkey(string cheat, Action<bool> afterEvent = null)
    {
        ProtocolData protocol = new ProtocolData(true);

        protocol.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocol.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocol.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        protocol.AddData("cheat", cheat);

        // The key returned by SendRequest links this request to afterEvent through
        // SetProcessAfterEvent. A null afterEvent is passed on as it is.
        int key = NetworkManager.instance.SendRequest(CHEATKEY_PROTOCOL_KEY, protocol, true);
        SetProcessAfterEvent(key, afterEvent);
    }

    private void ReceiveAddItem(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(ProtocolKey.DataField) == false)
        {
            return;
        }

        var convertData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
        // The whole data field goes to ItemManager, which parses the item changes from it.
        SingletonBase<ItemManager>.Instance.ParseUpdateItemData(convertData);
    }

    private void ReceiveAddExp(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(ProtocolKey.DataField) == false)
        {
            return;
        }

        var convertData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

        // The exp amount is queued for the Normal level type, then applied, and then level-up is
        // applied, all on the same hero. Level-up runs last, after the delta has been applied.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(System.Convert.ToInt32(convertData["exp"]), LevelType.Normal, true);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp(LevelType.Normal);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp(LevelType.Normal);
    }

	private void ReceiveAddStamina(Dictionary<string, object> receivedData)
	{
        if (receivedData.ContainsKey(ProtocolKey.DataField) == false)
        {
            return;
        }

        Dictionary<string, object> convertData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

        if (convertData == null)
        {
            return;
        }

        // The stamina dictionary is passed to the hero's info object as received.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.RecvStaminaInfo(convertData);
    }

    private void ReceiveAddProperty(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(ProtocolKey.DataField) == false)
        {
            return;
        }

        Dictionary<string, object> convertData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

        if (convertData == null)
        {
            return;
        }

        // Each currency key is optional and is applied only when present. For example, a reply of
        // {"gold": 500} calls only SetProperty_gold(500) and leaves every other value as it was.
        if (convertData.ContainsKey("cash"))
        {
            SingletonBase<GameInfo>.Instance._userInfo.SetGem(Convert.ToInt32(convertData["cash"]));
        }

        if (convertData.ContainsKey("total_charge_cash"))
        {
            // This value is converted to unsigned, so a negative number makes Convert.ToUInt32
            // throw OverflowException. That skips all later updates and the refresh.
            SingletonBase<GameInfo>.Instance._userInfo.SetTotalChargetCash(Convert.ToUInt32(convertData["total_charge_cash"]));
        }

        if (convertData.ContainsKey("gold"))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold(System.Convert.ToInt32(convertData["gold"]));
        }

        if (convertData.ContainsKey("hero_coin"))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_herocoin(System.Convert.ToInt32(convertData["hero_coin"]));
        }

        if (convertData.ContainsKey("fairy_powder"))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_powder(System.Convert.ToInt32(convertData["fairy_powder"]));
        }

        if (convertData.ContainsKey("luxury_fairy_powder"))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_premiumPowder(System.Convert.ToInt32(convertData["luxury_fairy_powder"]));
        }

        if (convertData.ContainsKey("sync_pvp_coin"))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_syncCoin(System.Convert.ToInt32(convertData["sync_pvp_coin"]));
        }

        if (convertData.ContainsKey("async_pvp_league_coin"))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_asyncLeagueCoin(System.Convert.ToInt32(convertData["async_pvp_league_coin"]));
        }

        if (convertData.ContainsKey("guild_coin"))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_guildCoin(System.Convert.ToInt32(convertData["guild_coin"]));
        }

        if (convertData.ContainsKey("friend_coin"))
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_friendCoin(System.Convert.ToInt32(convertData["friend_coin"]));
        }

        if (convertData.ContainsKey("vip_code"))
        {
            int vip_code = System.Convert.ToInt32(convertData["vip_code"]);
            SingletonGameObjectBase<VipBenefitInfo>.Instance.SetVipCode(vip_code);
        }

        // The property list is refreshed even when none of the keys above was present.
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    /// <summary>
    /// Unlike the other reply handlers in this class, this one is public.
    /// </summary>
    public void ReceivePetGacha(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(ProtocolKey.DataField) == false)
        {
            return;
        }

        Dictionary<string, object> convertData = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

        if (convertData == null)
        {
            return;
        }

        // The "equips" key must exist, or the indexer throws. A value that is not a dictionary
        // reaches CreatePetInfo as null.
        Dictionary<string, object> petInfoData = convertData["equips"] as Dictionary<string, object>;
        PetInfo newPetInfo = PetInfo.CreatePetInfo(petInfoData);
        if (newPetInfo == null)
        {
            return;
        }

        // The new pet is registered to the current hero through PetManager's shop path.
        SingletonGameObjectBase<PetManager>.Instance.SetPetInfoFromShop(newPetInfo, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
    }

    /// <summary>
    /// Command numbers for cheat replies, which Process compares against the reply's Command. The
    /// numbers from 990004 to 990008 have no entry.
    /// </summary>
    public enum CHEATKEY
    {
        AddStamina = 990000,
        AddProperty = 990001,
        AddItem = 990002,
        AddExp = 990003,
        PetGacha = 990009,
    }

}
