/*
 * Routes server traffic for the game's ranked and dungeon modes to the managers and UI that hold
 * their state: infinity, boss relay, boss raid, synchronous and asynchronous PvP, daily dungeon,
 * and lookups of other players or AI opponents. Each Request method fills a ProtocolData with the
 * caller's identifiers, sends it through NetworkManager under a numeric request id, and registers
 * the optional callback with SetProcessAfterEvent against the returned send index. When a reply
 * arrives, Process (or Error on failure) turns its Command value into a Mode enum and dispatches
 * to the matching Receive method. That method reads the DataField dictionary and writes into
 * shared singletons such as ModeInfinityManager, BossRaidManager, AsyncPvpManager and the static
 * PVPSystem. Most handlers read optional keys through ContainsKey and default to zero, but some
 * index required keys directly, and several return early on a malformed block, which skips every
 * step after it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Declares no fields of its own. Handlers keep nothing between calls: every parsed value goes into
/// a shared singleton or static, so one instance can serve all mode requests and replies.
/// </summary>
public class ModeProtocol : ProtocolBase
{
    public ModeProtocol()
    {
        // empty
    }

    /// <summary>
    /// Handles a failed reply. The base handler runs first, then the command is decoded the same
    /// way as in Process. Only PVPResult and InformAsyncPvps get extra cleanup here; every other
    /// failed command ends after the base call with no mode-specific effect.
    /// </summary>
    public override void Error(Dictionary<string, object> receivedData)
    {
        base.Error(receivedData);

        // Convert.ToInt32 accepts whatever boxed numeric type the parser produced, or a digit
        // string, before the cast to the enum. A number outside the enum still casts without error
        // and simply matches no case below.
        Constants.Networks.Protocols.Mode command = (Constants.Networks.Protocols.Mode)System.Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);
        switch (command)
        {
            case Constants.Networks.Protocols.Mode.PVPResult:
                // A failed PvP result still completes the result screen's tween, so the screen
                // ends its animation even though no result values were delivered.
                PVPResultError();
                break;
            case Constants.Networks.Protocols.Mode.InformAsyncPvps:
                // A failed async PvP info request closes the async PvP container by its default
                // name; nothing in AsyncPvpManager is reset here.
                SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIAsyncPvp.GetDefaultName());
                break;
        }
    }

    /// <summary>
    /// Looks up the PvP result container by its default name. The as-cast yields null when the
    /// container is missing or of another type, and then the method does nothing.
    /// </summary>
    private void PVPResultError()
    {
        UIModeResultPvp uiModeResultPvp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(
            UIModeResultPvp.GetDefaultName()) as UIModeResultPvp;
        if (uiModeResultPvp != null)
        {
            uiModeResultPvp.CompleteResultHotween();
        }
    }

    /// <summary>
    /// Handles a successful reply. base.Process runs first, before any mode handler reads the data.
    /// A command without a case in this switch is ignored after the base call, so adding a new
    /// request also needs a case here to route its reply.
    /// </summary>
    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);

        Constants.Networks.Protocols.Mode command = (Constants.Networks.Protocols.Mode)System.Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);
        switch (command)
        {
            case Constants.Networks.Protocols.Mode.InformInfinites:
                ReceiveInformInfinites(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.InformBossRelays:
                ReceiveInformBossRelays(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.StartInfinite:
                ReceiveStartInfinite(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.StartBossRelay:
                ReceiveStartBossRelay(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.ResultInfinite:
                ReceiveResultInfinite(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.ResultBossRelay:
                ReceiveResultBossRelay(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.InformPVP:
                ReceiveInformPVP(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.PVPResult:
                ReceivePVPResult(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.PVPMatched:
                ReceivePVPMatched(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.PVPLeave:
                ReceivePVPLeave(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.InformPVPUser:
                ReceiveInformPVPUser(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.InformAsyncPvps:
                ReceiveInformAsyncPvps(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.ResultAsyncPvp:
                ReceiveResultAsyncPvp(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.JoinAsyncPvp:
                ReceiveJoinAsyncPvp(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.PurchaseJoinAsyncPvp:
                ReceivePurchaseJoinAsyncPvp(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.RenewAsyncPvp:
                ReceiveRenewAsyncPvp(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.PurchaseRenewAsyncPvp:
                ReceivePurchaseRenewAsyncPvp(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.PurchaseInfinityTicket:
                ReceivedPurchaseInfinityTicket(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.InformRandomAIPlayer:
                ReceiveInformRandomAIPlayer(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.InformOterhPlayerList:
                ReceiveInformOtherPlayerList(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.InformRaids:
                ReceiveInformRaids(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.RaidResult:
                ReceiveRaidResult(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.StartRaid:
                ReceiveStartRaid(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.RaidAttack:
                ReceivedRaidAttack(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.RaidRevival:
                ReceivedRaidRevival(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.InformModeTicket:
                ReceiveInformModeTicket(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.InformFriendlyPVP:
                ReceiveInformFriendlyPVP(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.InformRaid:
                ReceiveInformRaid(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.InformDailyDungeon:
                ReceiveDailyDungeonInfo(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.StartDailyDungeon:
                ReceiveStartDailyDungeon(receivedData);
                break;
            case Constants.Networks.Protocols.Mode.ResultDailyDungeon:
                ReceiveResultDailyDungeon(receivedData);
                break;
        }
    }

    /// <summary>
    /// Maps the server's numeric guild list type to a ModeType: 1 Infinity, 2 Pvp, 3 BossRelay, 4
    /// Raid. Any other number logs an error and still returns Raid, so an unknown list type is
    /// stored under the Raid mode.
    /// </summary>
    private ModeInfoManager.ModeType InformGuildListTypeToModeType(int listType)
    {
        switch (listType)
        {
            case 1: return ModeInfoManager.ModeType.Infinity;
            case 2: return ModeInfoManager.ModeType.Pvp;
            case 3: return ModeInfoManager.ModeType.BossRelay;
            case 4: return ModeInfoManager.ModeType.Raid;
        }

        Debug.LogError("not exist listType");
        return ModeInfoManager.ModeType.Raid;
    }

    /// <summary>
    /// Inverse of InformGuildListTypeToModeType for the four mapped modes, e.g. Pvp gives 2, and 2
    /// maps back to Pvp. Any other mode, including None, yields 0, which the forward mapping logs
    /// as an error and treats as Raid.
    /// </summary>
    private int InformGuildModeTypeToListType(ModeInfoManager.ModeType modeType)
    {
        switch (modeType)
        {
            case ModeInfoManager.ModeType.Infinity: return 1;
            case ModeInfoManager.ModeType.Pvp: return 2;
            case ModeInfoManager.ModeType.BossRelay: return 3;
            case ModeInfoManager.ModeType.Raid: return 4;
        }

        return 0;
    }

    /// <summary>
    /// 다른 유저의 리더보드 캐릭터 정보 요청.
    /// </summary>
    /// <param name="characterSeq"></param>
    /// <param name="afterEvent"></param>
    public void RequestOtherPlayerList(int characterSeq, System.Action<bool> afterEvent = null)
    {
        // Asks for a given character's leaderboard details. Unlike most requests here, the
        // CharacterSeq key carries the looked-up character passed by the caller, not the hero's
        // seq.
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, characterSeq);
        // The send index returned here is the key SetProcessAfterEvent uses to store the callback,
        // so the registration below must use this exact value.
        int sentIndex = NetworkManager.instance.SendRequest(161100, requestData, true);
        // The loading indicator is shown right after the send call; it is hidden by the handler
        // attached to the callback, not by the reply handler itself.
        UILoadingIndicator.Show(0.0f);
        // event sub
        afterEvent += HideLodingIndicator;
        // afterEvent was combined with HideLodingIndicator just above. Combining with a null
        // delegate yields only the hide handler, so even a caller that passes no callback gets the
        // indicator removed when the callback fires.
        SetProcessAfterEvent(sentIndex, afterEvent);
    }

    /// <summary>
    /// Builds the other-player view from one reply: VIP level, representative character,
    /// per-character summaries and guild info. It relies on OtherPlayerManager._SearchNickInfo
    /// already naming the searched user and character, because that pair decides which window is
    /// created and whose equipment is shown. The DataField is checked for both presence and type
    /// before anything is read.
    /// </summary>
    private void ReceiveInformOtherPlayerList(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        OtherCharacterInfo[] charactersParseData = null;
        int representCharSeq = 0;
        // The VIP level stays 0 when the reply has no user block or the block has no vip_code; the
        // representative seq likewise stays 0.
        int targetVIPLevel = 0;

        if (dataField.ContainsKey("user"))
        {
            Dictionary<string, object> userData = dataField["user"] as Dictionary<string, object>;
            if (userData != null)
            {
                if (userData.ContainsKey("vip_code"))
                    targetVIPLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(System.Convert.ToInt32(userData["vip_code"]), "vip_value");
                if (userData.ContainsKey("represent_character"))
                    representCharSeq = System.Convert.ToInt32(userData["represent_character"]);
            }
        }

        if (dataField.ContainsKey("characters"))
        {
            // Also rebuilds the searched character's equipment and costumes in ItemManager and
            // CostumeManager as a side effect. The equipment window below reads those items back,
            // so this call must run before the loop at the end of the method.
            charactersParseData = ParseCharactersInfo(dataField);
        }

        // Created even without a guild block, so the character window always receives a GuildInfo
        // object; without guild data it keeps its default contents.
        GuildUtil.GuildInfo guildInfo = new GuildUtil.GuildInfo();
        if (dataField.ContainsKey("guild"))
        {
            Dictionary<string, object> guild = dataField["guild"] as Dictionary<string, object>;
            if (guild != null)
            {
                guildInfo.ParseData(guild);
            }
        }

        // Nothing is shown when characters was missing or not an array. An array whose entries
        // were all skipped still has its full length, so it passes this check with null slots.
        if (charactersParseData == null || charactersParseData.Length <= 0)
        {
            return;
        }

        // The HUD is hidden in every scene except MyVillage; in MyVillage its visibility is left
        // as it is.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(false);
        }

        UIOtherPlayerCharactersInfo otherPlayerCharactersInfo = null;
        // An already open window is reused and refilled, so a second lookup replaces its data
        // instead of stacking a new window. Only a newly created window takes the search user and
        // character seqs and the guild info.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIOtherPlayerCharactersInfo.GetDefaultName()))
        {
            otherPlayerCharactersInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIOtherPlayerCharactersInfo>(UIOtherPlayerCharactersInfo.GetDefaultName());
        }
        else
        {
            otherPlayerCharactersInfo = UIOtherPlayerCharactersInfo.Create(
                SingletonBase<OtherPlayerManager>.Instance._SearchNickInfo._userSeq,
                SingletonBase<OtherPlayerManager>.Instance._SearchNickInfo._charSeq,
                guildInfo);
        }

        // These setters run after either branch, so a reused window receives the new
        // representative seq, VIP level and character list just like a new one.
        otherPlayerCharactersInfo.SetRepresentCharSeq(representCharSeq);
        otherPlayerCharactersInfo.SetVip(targetVIPLevel);
        otherPlayerCharactersInfo.SetOtherCharacterInfos(charactersParseData);

        UIOtherPlayerEquipInfo otherEquipInfo = null;
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIOtherPlayerEquipInfo.GetDefaultName()))
        {
            otherEquipInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIOtherPlayerEquipInfo>(UIOtherPlayerEquipInfo.GetDefaultName());
        }
        else
        {
            otherEquipInfo = UIOtherPlayerEquipInfo.Create();
        }

        // Only the character whose seq matches the searched one fills the equipment window. If
        // none matches, SetInfo is never called and the window keeps whatever it held. A null slot
        // in the array would fail on the _CharacterSeq read.
        for (int i = 0; i < charactersParseData.Length; ++i)
        {
            if (SingletonBase<OtherPlayerManager>.Instance._SearchNickInfo._charSeq == charactersParseData[i]._CharacterSeq)
            {
                otherEquipInfo.SetInfo(charactersParseData[i], targetVIPLevel);
                // GetCharacterEquipItems returns the items ParseCharactersInfo added under this
                // seq after clearing that character's earlier inventory.
                otherEquipInfo.SetEquipItems(SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(charactersParseData[i]._CharacterSeq));
            }
        }
    }

    /// <summary>
    /// Turns the characters array into OtherCharacterInfo entries at the same indexes. For the
    /// searched character only, and never for the hero, it also rebuilds the equipment and costume
    /// inventories. It returns null when characters is not an ArrayList.
    /// </summary>
    private OtherCharacterInfo[] ParseCharactersInfo(Dictionary<string, object> recevieData)
    {
        ArrayList characterArray = recevieData["characters"] as ArrayList;
        if (characterArray == null)
        {
            return null;
        }

        // Declared outside the loop, so an entry missing one of these keys carries over the value
        // read for the previous entry; the name, by contrast, resets to empty on each pass.
        int characterSeq = 0;
        int groupPower = 0;
        int characterCode = 0;

        // Sized to the full input, so entries skipped by the checks below leave null slots at
        // their index rather than shortening the array.
        OtherCharacterInfo[] otherCharacterInfos = new OtherCharacterInfo[characterArray.Count];
        Dictionary<string, object> charactersData;
        Dictionary<string, object> characterData;
        for (int charactersIndex = 0, coutCharacters = characterArray.Count; charactersIndex < coutCharacters; ++charactersIndex)
        {
            charactersData = characterArray[charactersIndex] as Dictionary<string, object>;
            if (charactersData == null)
            {
                continue;
            }

            if (!charactersData.ContainsKey("character"))
            {
                continue;
            }

            characterData = charactersData["character"] as Dictionary<string, object>;
            if (characterData == null)
            {
                continue;
            }

            if (characterData.ContainsKey(Constants.Networks.ProtocolKey.CharacterSeq))
            {
                characterSeq = System.Convert.ToInt32(characterData[Constants.Networks.ProtocolKey.CharacterSeq]);
            }
            if (characterData.ContainsKey("character_code"))
            {
                characterCode = System.Convert.ToInt32(characterData["character_code"]);
            }

            string characterName = string.Empty;
            if (characterData.ContainsKey("character_name"))
            {
                characterName = System.Convert.ToString(characterData["character_name"]);
            }

            // GetLevels reads the level fields straight from the character dictionary; the
            // returned array goes whole to OtherCharacterInfo.
            int[] characterLevels = GameUtil.Level.GetLevels(characterData);
            if (characterData.ContainsKey("character_gs"))
            {
                groupPower = System.Convert.ToInt32(characterData["character_gs"]);
            }

            // The summary is stored before any of the inventory checks below, so every well-formed
            // entry gets a summary even when it has no equipment.
            otherCharacterInfos[charactersIndex] = new OtherCharacterInfo(characterSeq, characterCode, characterName, characterLevels, groupPower);

            // hero
            if (characterSeq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
            {
                // The hero's own inventory is never cleared or refilled from this data, even if
                // the hero appears in the list.
                continue;
            }

            // equip
            if (!charactersData.ContainsKey("equip"))
            {
                continue;
            }

            // Only the searched character gets items rebuilt; the other characters in the list
            // keep summaries only.
            if (SingletonBase<OtherPlayerManager>.Instance._SearchNickInfo._charSeq != characterSeq)
            {
                continue;
            }

            ArrayList equipArray = charactersData["equip"] as ArrayList;
            if (equipArray == null)
            {
                continue;
            }

            // Both inventories for this seq are cleared before adding, so repeated lookups replace
            // items instead of accumulating them.
            SingletonBase<ItemManager>.Instance.RemoveInven(characterSeq);
            SingletonBase<CostumeManager>.Instance.RemoveInventory(characterSeq);
            for (int equipIndex = 0, countEquip = equipArray.Count; equipIndex < countEquip; ++equipIndex)
            {
                Dictionary<string, object> equipData = equipArray[equipIndex] as Dictionary<string, object>;
                if (equipData == null)
                {
                    continue;
                }

                // Items are added in the CharacterEquip category under the other character's seq,
                // kept apart from the hero's inventory.
                SingletonBase<ItemManager>.Instance.CreateAndAddItem(characterSeq, equipData, InventoryCategory.CharacterEquip);
            }

            // costume
            if (!charactersData.ContainsKey("costume"))
            {
                // Without a costume array the loop moves on before RefreshHeroEquipment, so that
                // refresh runs only when costume data was present.
                continue;
            }

            ArrayList costumeArray = charactersData["costume"] as ArrayList;
            if (costumeArray == null)
            {
                continue;
            }

            for (int costumeIndex = 0, countCostume = costumeArray.Count; costumeIndex < countCostume; ++costumeIndex)
            {
                Dictionary<string, object> costumeData = costumeArray[costumeIndex] as Dictionary<string, object>;
                if (costumeData == null)
                {
                    continue;
                }

                SingletonBase<CostumeManager>.Instance.AddItem(characterSeq, costumeData);
            }

            // Runs after both equipment and costumes are loaded, so the refresh sees the complete
            // set for this seq.
            SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(characterSeq);
        }

        return otherCharacterInfos;
    }

    /// <summary>
    /// Opens a guild-type last-season reward window and fills it from positional arrays for the
    /// given mode. Each section is filled only when its keys are present, and the window is created
    /// even if none of them are.
    /// </summary>
    private void ReceivedLastSeasonGuild(ModeInfoManager.ModeType modeType, Dictionary<string, object> receivedData)
    {
        UILastSeasonReward uiSeasonReward = UILastSeasonReward.Create(UILastSeasonReward.RewardType.Guild);

        if (receivedData.ContainsKey("State"))
        {
            int state = System.Convert.ToInt32(receivedData["State"]);
            // Any nonzero State reads as attended and 0 as not attended, through
            // Convert.ToBoolean.
            uiSeasonReward.SetAttend(System.Convert.ToBoolean(state));
        }

        if (receivedData.ContainsKey("Rank") && receivedData.ContainsKey("Score"))
        {
            int rank = System.Convert.ToInt32(receivedData["Rank"]);
            int score = System.Convert.ToInt32(receivedData["Score"]);

            uiSeasonReward.SetMyInfo(modeType, rank, score);
        }

        if (receivedData.ContainsKey("RewardMoney") && receivedData.ContainsKey("RewardItem"))
        {
            UILastSeasonReward.SeasonReward seasonReward = new UILastSeasonReward.SeasonReward();

            ArrayList coinArray = receivedData["RewardMoney"] as ArrayList;
            // RewardMoney must hold exactly four amounts, passed to SetMoney in array order; any
            // other length leaves the money unset while the item part below still runs.
            if (coinArray != null && coinArray.Count == 4)
            {
                seasonReward.SetMoney(
                    System.Convert.ToInt32(coinArray[0]),
                    System.Convert.ToInt32(coinArray[1]),
                    System.Convert.ToInt32(coinArray[2]),
                    System.Convert.ToInt32(coinArray[3]));
            }

            ArrayList itemArray = receivedData["RewardItem"] as ArrayList;
            // RewardItem is a single item given as [code, count]; only a two-element array is
            // used.
            if (itemArray != null && itemArray.Count == 2)
            {
                seasonReward.AddItem(
                    System.Convert.ToInt32(itemArray[0]),
                    System.Convert.ToInt32(itemArray[1]));
            }

            uiSeasonReward.SetReward(seasonReward);
        }

        if (receivedData.ContainsKey("Ranking"))
        {
            List<ModeGuildRankInfo> guildRankerList = new List<ModeGuildRankInfo>();

            ArrayList arr = receivedData["Ranking"] as ArrayList;
            if (arr != null)
            {
                for (int i = 0; i < arr.Count; ++i)
                {
                    // Each ranking row is a five-element array in fixed order: guild seq, name,
                    // emblem code, rank, score. For example [12, "A", 3, 1, 9000] becomes guild 12
                    // at rank 1 with 9000 points.
                    ArrayList arrRanker = arr[i] as ArrayList;
                    int guildSeq = System.Convert.ToInt32(arrRanker[0]);
                    string guildName = arrRanker[1].ToString();
                    int emblemCode = System.Convert.ToInt32(arrRanker[2]);
                    int rank = System.Convert.ToInt32(arrRanker[3]);
                    int score = System.Convert.ToInt32(arrRanker[4]);

                    guildRankerList.Add(new ModeGuildRankInfo(guildSeq, guildName, emblemCode, rank, score));
                }
            }

            uiSeasonReward.SetGuildRanker(guildRankerList);
        }
    }

    /// <summary>
    /// Requests infinity rankings, tickets and season data for the current hero. afterEvent has no
    /// default here, and no loading indicator is attached.
    /// </summary>
    public void RequestInformInfinites(System.Action<bool> afterEvent)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        int sentIndex = NetworkManager.instance.SendRequest(160301, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }

    /// <summary>
    /// Fills the infinity UI controller with league and friend rankings, an empty guild list, the
    /// player's own rank, the daily ticket, the start round, the days left and the last-season
    /// reward. Sections run in that order. Several malformed sections return from the whole method,
    /// so every later section is skipped for that reply.
    /// </summary>
    private void ReceiveInformInfinites(Dictionary<string, object> receivedData)
    {
        // DataField is indexed without ContainsKey, so the key must be present; a value that is
        // not a dictionary ends the handler with nothing updated.
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (dataField.ContainsKey("lists"))
        {
            Dictionary<string, object> lists = dataField["lists"] as Dictionary<string, object>;
            if (lists == null)
            {
                return;
            }

            // The nine keys every ranking row needs. ExContainsKeyList checks a row against all of
            // them, and a row missing any one is skipped rather than parsed with defaults.
            List<string> checkKeyList = new List<string>() {
            Constants.Networks.ProtocolKey.UserSeq,
            Constants.Networks.ProtocolKey.CharacterSeq,
            "character_code",
            "character_name",
            "character_level_code",
            "character_paragon_code",
            "vip_code",
            "point",
            "rank"
        };

            #region total
            if (lists.ContainsKey("total"))
            {
                ArrayList total = lists["total"] as ArrayList;
                if (total == null)
                {
                    // A total value that is not an array ends the handler here, before the friend
                    // list, own rank and season data are set.
                    return;
                }

                List<ModeRankInfo> leagueRankInfoList = new List<ModeRankInfo>();
                for (int totalCount = total.Count, i = 0; i < totalCount; ++i)
                {
                    Dictionary<string, object> totalInfinity = total[i] as Dictionary<string, object>;
                    if (totalInfinity == null)
                    {
                        // A row that is not a dictionary returns from the whole method, discarding
                        // the rows already collected, whereas a row lacking keys only skips that
                        // row.
                        return;
                    }

                    if (!totalInfinity.ExContainsKeyList(checkKeyList))
                    {
                        continue;
                    }

                    int userSeq = System.Convert.ToInt32(totalInfinity[Constants.Networks.ProtocolKey.UserSeq]);
                    int characterSeq = System.Convert.ToInt32(totalInfinity[Constants.Networks.ProtocolKey.CharacterSeq]);
                    int charCode = System.Convert.ToInt32(totalInfinity["character_code"]);
                    string charName = System.Convert.ToString(totalInfinity["character_name"]);
                    // Level and paragon arrive as codes and are turned into levels by
                    // GameUtil.Level.GetLevel; VIP arrives as a table key resolved through the
                    // vip_value column.
                    int charLevel = GameUtil.Level.GetLevel(System.Convert.ToInt32(totalInfinity["character_level_code"]));
                    int charParagon = GameUtil.Level.GetLevel(System.Convert.ToInt32(totalInfinity["character_paragon_code"]));
                    int vipLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(System.Convert.ToInt32(totalInfinity["vip_code"]), "vip_value");
                    int point = System.Convert.ToInt32(totalInfinity["point"]);
                    int rank = System.Convert.ToInt32(totalInfinity["rank"]);

                    leagueRankInfoList.Add(new ModeRankInfo(userSeq, characterSeq, charCode, charName, charLevel, charParagon, vipLevel, point, rank));
                }

                // Replaces the controller's league list with this reply's rows, which may be an
                // empty list.
                SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetLeagueRankInfoList(leagueRankInfoList);
            }
            #endregion

            #region friend
            if (lists.ContainsKey("friend"))
            {
                ArrayList friends = lists["friend"] as ArrayList;
                if (friends == null)
                {
                    return;
                }

                List<ModeRankInfo> friendRankInfoList = new List<ModeRankInfo>();
                for (int friendsCount = friends.Count, i = 0; i < friendsCount; ++i)
                {
                    Dictionary<string, object> friendInfinity = friends[i] as Dictionary<string, object>;
                    if (friendInfinity == null)
                    {
                        return;
                    }

                    if (!friendInfinity.ExContainsKeyList(checkKeyList))
                    {
                        continue;
                    }

                    int userSeq = System.Convert.ToInt32(friendInfinity[Constants.Networks.ProtocolKey.UserSeq]);
                    int characterSeq = System.Convert.ToInt32(friendInfinity[Constants.Networks.ProtocolKey.CharacterSeq]);
                    int charCode = System.Convert.ToInt32(friendInfinity["character_code"]);
                    string charName = System.Convert.ToString(friendInfinity["character_name"]);
                    int charLevel = GameUtil.Level.GetLevel(System.Convert.ToInt32(friendInfinity["character_level_code"]));
                    int charParagon = GameUtil.Level.GetLevel(System.Convert.ToInt32(friendInfinity["character_paragon_code"]));
                    int vipLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(System.Convert.ToInt32(friendInfinity["vip_code"]), "vip_value");
                    int point = System.Convert.ToInt32(friendInfinity["point"]);
                    int rank = System.Convert.ToInt32(friendInfinity["rank"]);

                    friendRankInfoList.Add(new ModeRankInfo(userSeq, characterSeq, charCode, charName, charLevel, charParagon, vipLevel, point, rank));
                }

                // Friend rows follow the same rules as total rows: a non-dictionary row ends the
                // method, and a row missing keys is skipped.
                SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetFriendRankInfoList(friendRankInfoList);
            }
            #endregion

            // This reply carries no guild rankings; an empty list is set each time the lists block
            // is present, clearing any earlier guild list.
            List<ModeGuildRankInfo> guildRankInfoList = new List<ModeGuildRankInfo>();
            SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetGuildRankInfoList(guildRankInfoList);
        }

        // Own score, rank and participant count each default to 0 when absent, so a reply with
        // none of them shows rank 0 of 0.
        int myTotalScore = 0;
        if (dataField.ContainsKey("point"))
            myTotalScore = System.Convert.ToInt32(dataField["point"]);

        int myRank = 0;
        if (dataField.ContainsKey("rank"))
            myRank = System.Convert.ToInt32(dataField["rank"]);

        int totalParticipant = 0;
        if (dataField.ContainsKey("participant"))
            totalParticipant = System.Convert.ToInt32(dataField["participant"]);

        // Set even when the reply had no lists block, unless an earlier section returned.
        SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetMyRankInfoList(new InfinityRewardInfo(myRank, myTotalScore, totalParticipant));

        if (dataField.ContainsKey("daily"))
        {
            Dictionary<string, object> infinityData = dataField["daily"] as Dictionary<string, object>;
            if (infinityData == null)
            {
                return;
            }

            // The daily block holds the infinity ticket state and is parsed into the hero's
            // CharacterInfo, not into the mode controller.
            CharacterInfo mainCharacterInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
            mainCharacterInfo.SetParseTicketInfo(ModeTicketInfo.TicketType.Infinity, infinityData);
        }

        if (dataField.ContainsKey("start_round"))
        {
            int startRound = System.Convert.ToInt32(dataField["start_round"]);
            // start_round is set only when present; otherwise the controller keeps its previous
            // start round.
            SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetStartRound(startRound);
        }

        if (dataField.ContainsKey("current_season"))
        {
            Dictionary<string, object> currentSeasonData = dataField["current_season"] as Dictionary<string, object>;
            if (currentSeasonData == null)
            {
                return;
            }

            // remain is read without ContainsKey, so a current_season dictionary must contain it.
            int remainDay = System.Convert.ToInt32(currentSeasonData["remain"]);

            SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetRemainDay(remainDay);
        }

        if (dataField.ContainsKey("last_season"))
        {
            Dictionary<string, object> lastSeasonData = dataField["last_season"] as Dictionary<string, object>;
            // An empty last_season dictionary means there is no reward to show, and the section is
            // skipped without returning.
            if (lastSeasonData != null && 0 < lastSeasonData.Count)
            {
                #region season ranker
                List<ModeRankInfo> seasonRankerList = new List<ModeRankInfo>();
                // ranker is indexed directly; when it is not an array the method returns and no
                // last-season reward is shown.
                ArrayList rankerArray = lastSeasonData["ranker"] as ArrayList;
                if (rankerArray == null)
                {
                    return;
                }

                // Ranker rows are not checked against checkKeyList, so each must be a dictionary
                // holding all nine fields.
                rankerArray.ExForeach((ranker) =>
                {
                    Dictionary<string, object> rankerData = ranker as Dictionary<string, object>;
                    int userSeq = System.Convert.ToInt32(rankerData[Constants.Networks.ProtocolKey.UserSeq]);
                    int characterSeq = System.Convert.ToInt32(rankerData[Constants.Networks.ProtocolKey.CharacterSeq]);
                    int charCode = System.Convert.ToInt32(rankerData["character_code"]);
                    string charName = System.Convert.ToString(rankerData["character_name"]);
                    int charLevel = GameUtil.Level.GetLevel(System.Convert.ToInt32(rankerData["character_level_code"]));
                    int charParagon = GameUtil.Level.GetLevel(System.Convert.ToInt32(rankerData["character_paragon_code"]));
                    int vipLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(System.Convert.ToInt32(rankerData["vip_code"]), "vip_value");
                    int point = System.Convert.ToInt32(rankerData["point"]);
                    int rank = System.Convert.ToInt32(rankerData["rank"]);

                    seasonRankerList.Add(new ModeRankInfo(userSeq, characterSeq, charCode, charName, charLevel, charParagon, vipLevel, point, rank));
                });
                #endregion

                #region last season info
                UIInfinityController.LastSeasonInfo lastSeasonInfo = null;
                int totalParti = 0;
                int tempRank = 0;
                int score = 0;
                if (lastSeasonData.ContainsKey("participant"))
                {
                    totalParti = System.Convert.ToInt32(lastSeasonData["participant"]);
                }
                if (lastSeasonData.ContainsKey("rank"))
                {
                    tempRank = System.Convert.ToInt32(lastSeasonData["rank"]);
                }
                if (lastSeasonData.ContainsKey("point"))
                {
                    score = System.Convert.ToInt32(lastSeasonData["point"]);
                }

                // Only rank and score go into LastSeasonInfo; both default to 0 when their keys
                // are missing.
                lastSeasonInfo = new UIInfinityController.LastSeasonInfo(tempRank, score);
                #endregion

                #region season reward
                UILastSeasonReward.SeasonReward seasonReward = new UILastSeasonReward.SeasonReward();
                if (lastSeasonData.ContainsKey("reward"))
                {
                    Dictionary<string, object> rewardData = lastSeasonData["reward"] as Dictionary<string, object>;
                    if (rewardData != null && 0 < rewardData.Count)
                    {
                        // A reward with content but no cash entry returns without calling
                        // SetLastSeasonReward, so items alone never reach the UI.
                        if(!rewardData.ContainsKey("cash"))
                        {
                            return;
                        }
                        ArrayList coinArray = rewardData["cash"] as ArrayList;
                        // cash must be an array of exactly one entry. Its count becomes the first
                        // money value and the other three stay 0, e.g. count 300 gives
                        // SetMoney(300, 0, 0, 0).
                        if (coinArray == null || coinArray.Count != 1)
                        {
                            return;
                        }

                        Dictionary<string, object> coinData = coinArray[0] as Dictionary<string, object>;
                        if (coinData == null)
                        {
                            return;
                        }

                        if (coinData.ContainsKey("count"))
                        {
                            seasonReward.SetMoney(System.Convert.ToInt32(coinData["count"]), 0, 0, 0);
                        }

                        if (rewardData.ContainsKey("item"))
                        {
                            ArrayList itemArray = rewardData["item"] as ArrayList;
                            if (itemArray == null)
                            {
                                return;
                            }

                            // The return inside the lambda skips only the current item. Code and
                            // count default to 0 when missing, so such an item is still added with
                            // those zeros.
                            itemArray.ExForeach((item) =>
                            {
                                Dictionary<string, object> itemData = item as Dictionary<string, object>;
                                if (itemData == null)
                                {
                                    return;
                                }

                                int itemCode = 0;
                                int amount = 0;
                                if (itemData.ContainsKey("code"))
                                {
                                    itemCode = System.Convert.ToInt32(itemData["code"]);
                                }
                                if (itemData.ContainsKey("count"))
                                {
                                    amount = System.Convert.ToInt32(itemData["count"]);
                                }

                                seasonReward.AddItem(itemCode, amount);
                            });
                        }
                    }
                }
                #endregion

                // Reached when every reward check above passed or when there was no usable reward
                // block, in which case an empty seasonReward is passed.
                SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.SetLastSeasonReward(lastSeasonInfo, seasonReward, seasonRankerList);
            }
        }
    }

    /// <summary>
    /// Parses a positional PvP reply, read directly from receivedData rather than a DataField, into
    /// ModeInfoManager: a ranking page, days remaining, the player's own rank row with an optional
    /// guild row, season rewards, last-season reward flags and in-game state.
    /// </summary>
    private void ReceiveInformPvps(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey("Page") && receivedData.ContainsKey("Ranker"))
        {
            #region ranker info
            ArrayList pages = receivedData["Page"] as ArrayList;
            int curPage = 0;
            int maxPage = 0;

            // Page is [current, max]; any other shape leaves both at 0, and the rankers are still
            // stored.
            if (pages != null && pages.Count == 2)
            {
                curPage = System.Convert.ToInt32(pages[0]);
                maxPage = System.Convert.ToInt32(pages[1]);
            }

            // Ranker is only checked by ContainsKey. Each row is a nine-element array in
            // ModeRankInfo constructor order, with level, paragon and VIP used as sent rather than
            // converted.
            ArrayList rankArray = receivedData["Ranker"] as ArrayList;

            List<ModeRankInfo> infinityRankInfoList = new List<ModeRankInfo>();

            for (int i = 0; i < rankArray.Count; ++i)
            {
                ArrayList arr = rankArray[i] as ArrayList;

                int userSeq = System.Convert.ToInt32(arr[0]);
                int characterSeq = System.Convert.ToInt32(arr[1]);
                int charCode = System.Convert.ToInt32(arr[2]);
                string charName = System.Convert.ToString(arr[3]);
                int charLevel = System.Convert.ToInt32(arr[4]);
                int charParagon = System.Convert.ToInt32(arr[5]);
                int vipLevel = System.Convert.ToInt32(arr[6]);
                int point = System.Convert.ToInt32(arr[7]);
                int rank = System.Convert.ToInt32(arr[8]);

                infinityRankInfoList.Add(new ModeRankInfo(userSeq, characterSeq, charCode, charName, charLevel, charParagon, vipLevel, point, rank));
            }

            SingletonGameObjectBase<ModeInfoManager>.Instance.SetModeRankInfo(ModeInfoManager.ModeType.Pvp, curPage, maxPage, infinityRankInfoList);
            #endregion
        }

        #region season info
        if (receivedData.ContainsKey("RemainDay"))
        {
            int remainDay = System.Convert.ToInt32(receivedData["RemainDay"]);

            SingletonGameObjectBase<ModeInfoManager>.Instance.SetRemainDay(ModeInfoManager.ModeType.Pvp, remainDay);
        }
        #endregion

        #region reward info
        if (receivedData.ContainsKey("Rank"))
        {
            // ranker
            ArrayList rankArray = receivedData["Rank"] as ArrayList;
            // The own-rank row must have exactly seven values: seq, rank, score, lose, win,
            // endContour, winCount. Any other length skips the reward info entirely.
            if (rankArray != null && rankArray.Count == 7)
            {
                int seq = System.Convert.ToInt32(rankArray[0]);
                int rank = System.Convert.ToInt32(rankArray[1]);
                int score = System.Convert.ToInt32(rankArray[2]);
                int lose = System.Convert.ToInt32(rankArray[3]);
                int win = System.Convert.ToInt32(rankArray[4]);
                int endContour = System.Convert.ToInt32(rankArray[5]);
                int winCount = System.Convert.ToInt32(rankArray[6]);

                ModeGuildRewardInfo modeGuildRewardInfo = null;
                if (receivedData.ContainsKey("GuildRank"))
                {
                    ArrayList guildRankArray = receivedData["GuildRank"] as ArrayList;
                    // The guild row needs at least five values. Each numeric field that fails
                    // TryParse logs and stays 0 instead of aborting, so a partly bad row still
                    // produces a ModeGuildRewardInfo.
                    if (guildRankArray != null && 4 < guildRankArray.Count)
                    {
                        int guildSeq = 0;
                        int guildRank = 0;
                        string guildName = string.Empty;
                        int guildScore = 0;
                        int guildWinningStreak = 0;

                        if (!int.TryParse(guildRankArray[0].ToString(), out guildSeq))
                        {
                            Debug.LogError("parse error ! guildRankArray[0] : " + guildRankArray[0]);
                        }

                        if (!int.TryParse(guildRankArray[1].ToString(), out guildRank))
                        {
                            Debug.LogError("parse error ! guildRankArray[1] : " + guildRankArray[1]);
                        }

                        guildName = guildRankArray[2].ToString();

                        if (!int.TryParse(guildRankArray[3].ToString(), out guildScore))
                        {
                            Debug.LogError("parse error ! guildRankArray[3] : " + guildRankArray[3]);
                        }

                        if (!int.TryParse(guildRankArray[4].ToString(), out guildWinningStreak))
                        {
                            Debug.LogError("parse error ! guildRankArray[4] : " + guildRankArray[4]);
                        }

                        modeGuildRewardInfo = new ModeGuildRewardInfo(guildSeq, guildRank, guildName, guildScore, guildWinningStreak);
                    }
                }
                // pvp info
                if (seq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
                {
                    // Stored only when the row belongs to the hero. The sixth argument is score +
                    // lose, e.g. score 12 and lose 3 pass 15. Here endContour sits in the second
                    // position and rank in the third.
                    SingletonGameObjectBase<ModeInfoManager>.Instance.SetModeRewardInfoList(
                        ModeInfoManager.ModeType.Pvp,
                        new PvpRewardInfo(seq, endContour, rank, score, lose, score + lose, winCount, win, modeGuildRewardInfo));
                }
            }
        }

        // PVP 시즌랭킹 보상 
        if (receivedData.ContainsKey("Reward"))
        {
            ArrayList rewardArray = receivedData["Reward"] as ArrayList;
            // The raw Reward array is handed over unparsed; ModeInfoManager reads it itself.
            SingletonGameObjectBase<ModeInfoManager>.Instance.SetPvpRankReward(rewardArray);
        }

        // PVP 시즌보상 참여시 전시즌 보상 변수
        if (receivedData.ContainsKey("RewardState"))
        {
            int state = System.Convert.ToInt32(receivedData["RewardState"]);
            // Only the value 1 sets the flag; 0 or any other number clears it.
            SingletonGameObjectBase<ModeInfoManager>.Instance.SetLastSeasonReward(ModeInfoManager.ModeType.Pvp, (state == 1) ? true : false);
        }

        // PVP 길드보상 참여시 전시즌 보상 변수
        if (receivedData.ContainsKey("GuildState"))
        {
            int state = System.Convert.ToInt32(receivedData["GuildState"]);
            // Same rule as RewardState: 1 means true, and every other value means false.
            SingletonGameObjectBase<ModeInfoManager>.Instance.SetLastSeasonGuildReward(ModeInfoManager.ModeType.Pvp, (state == 1) ? true : false);
        }
        #endregion

        #region in game entrance state
        if (receivedData.ContainsKey("IngameState"))
        {
            int enterState = System.Convert.ToInt32(receivedData["IngameState"]);
            // IngameState is passed through as its raw integer.
            SingletonGameObjectBase<ModeInfoManager>.Instance.SetInGameState(ModeInfoManager.ModeType.Pvp, enterState);
        }
        #endregion

        if (receivedData.ContainsKey("Ticket"))
        {
            int pvpTicket = System.Convert.ToInt32(receivedData["Ticket"]);
        }
    }

    /// <summary>
    /// 보스 레이드 랭킹 정보 얻기
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestInformBossRelays(System.Action<bool> afterEvent)
    {
        // Same shape as the infinity request, sent under its own request id, with the hero's seq
        // naming whose relay data to return.
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        int sentIndex = NetworkManager.instance.SendRequest(160401, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }

    /// <summary>
    /// Mirrors ReceiveInformInfinites for boss relay and writes to ModeBossRelayManager's
    /// controller, with two additions: each current ranking row carries a league derived from its
    /// level, and the player's own league and promotion flag are read. Early returns on malformed
    /// sections skip everything after them, as in the infinity handler.
    /// </summary>
    private void ReceiveInformBossRelays(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        #region ranker
        if (dataField.ContainsKey("lists"))
        {
            Dictionary<string, object> lists = dataField["lists"] as Dictionary<string, object>;
            if (lists == null)
            {
                return;
            }

            // The same nine required keys as the infinity lists; rows missing any are skipped.
            List<string> checkKeyList = new List<string>() {
            Constants.Networks.ProtocolKey.UserSeq,
            Constants.Networks.ProtocolKey.CharacterSeq,
            "character_code",
            "character_name",
            "character_level_code",
            "character_paragon_code",
            "vip_code",
            "point",
            "rank"
        };


            #region total
            if (lists.ContainsKey("total"))
            {
                ArrayList total = lists["total"] as ArrayList;
                if (total == null)
                {
                    return;
                }

                List<ModeRankInfo> leagueRankInfoList = new List<ModeRankInfo>();
                for (int totalCount = total.Count, i = 0; i < totalCount; ++i)
                {
                    Dictionary<string, object> totalInfinity = total[i] as Dictionary<string, object>;
                    if (totalInfinity == null)
                    {
                        // A row that is not a dictionary returns from the whole method, so neither
                        // this list nor any later section is applied.
                        return;
                    }

                    if (!totalInfinity.ExContainsKeyList(checkKeyList))
                    {
                        continue;
                    }

                    int userSeq = System.Convert.ToInt32(totalInfinity[Constants.Networks.ProtocolKey.UserSeq]);
                    int characterSeq = System.Convert.ToInt32(totalInfinity[Constants.Networks.ProtocolKey.CharacterSeq]);
                    int charCode = System.Convert.ToInt32(totalInfinity["character_code"]);
                    string charName = System.Convert.ToString(totalInfinity["character_name"]);
                    int charLevel = GameUtil.Level.GetLevel(System.Convert.ToInt32(totalInfinity["character_level_code"]));
                    int charParagon = GameUtil.Level.GetLevel(System.Convert.ToInt32(totalInfinity["character_paragon_code"]));
                    int vipLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(System.Convert.ToInt32(totalInfinity["vip_code"]), "vip_value");
                    int point = System.Convert.ToInt32(totalInfinity["point"]);
                    int rank = System.Convert.ToInt32(totalInfinity["rank"]);
                    // The league comes from the converted level through
                    // CharacterInfo.GetLeagueType, not from the server, and is passed as the tenth
                    // ModeRankInfo argument.
                    int characterLeague = (int)CharacterInfo.GetLeagueType(charLevel);
                    leagueRankInfoList.Add(new ModeRankInfo(userSeq, characterSeq, charCode, charName, charLevel, charParagon, vipLevel, point, rank, characterLeague));
                }

                SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetLeagueRankInfoList(leagueRankInfoList);
            }
            #endregion

            #region friend
            if (lists.ContainsKey("friend"))
            {
                ArrayList friends = lists["friend"] as ArrayList;
                if (friends == null)
                {
                    return;
                }

                List<ModeRankInfo> friendRankInfoList = new List<ModeRankInfo>();
                for (int friendsCount = friends.Count, i = 0; i < friendsCount; ++i)
                {
                    Dictionary<string, object> friendInfinity = friends[i] as Dictionary<string, object>;
                    if (friendInfinity == null)
                    {
                        return;
                    }

                    if (!friendInfinity.ExContainsKeyList(checkKeyList))
                    {
                        continue;
                    }

                    int userSeq = System.Convert.ToInt32(friendInfinity[Constants.Networks.ProtocolKey.UserSeq]);
                    int characterSeq = System.Convert.ToInt32(friendInfinity[Constants.Networks.ProtocolKey.CharacterSeq]);
                    int charCode = System.Convert.ToInt32(friendInfinity["character_code"]);
                    string charName = System.Convert.ToString(friendInfinity["character_name"]);
                    int charLevel = GameUtil.Level.GetLevel(System.Convert.ToInt32(friendInfinity["character_level_code"]));
                    int charParagon = GameUtil.Level.GetLevel(System.Convert.ToInt32(friendInfinity["character_paragon_code"]));
                    int vipLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(System.Convert.ToInt32(friendInfinity["vip_code"]), "vip_value");
                    int point = System.Convert.ToInt32(friendInfinity["point"]);
                    int rank = System.Convert.ToInt32(friendInfinity["rank"]);
                    int characterLeague = (int)CharacterInfo.GetLeagueType(charLevel);
                    friendRankInfoList.Add(new ModeRankInfo(userSeq, characterSeq, charCode, charName, charLevel, charParagon, vipLevel, point, rank, characterLeague));
                }

                SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetFriendRankInfoList(friendRankInfoList);
            }
            #endregion

            // Guild rankings are not part of this reply; an empty list is set whenever lists is
            // present.
            List<ModeGuildRankInfo> guildRankInfoList = new List<ModeGuildRankInfo>();
            SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetGuildRankInfoList(guildRankInfoList);
        }
        #endregion

        int myTotalScore = 0;
        if (dataField.ContainsKey("point"))
            myTotalScore = System.Convert.ToInt32(dataField["point"]);

        int myRank = 0;
        if (dataField.ContainsKey("rank"))
            myRank = System.Convert.ToInt32(dataField["rank"]);

        int totalParticipant = 0;
        if (dataField.ContainsKey("participant"))
            totalParticipant = System.Convert.ToInt32(dataField["participant"]);

        // league defaults to 0 when absent and is passed unchanged as the first RelayRewardInfo
        // value; the guild part is null.
        int leagueType = 0;
        if (dataField.ContainsKey("league"))
        {
            leagueType = System.Convert.ToInt32(dataField["league"]);
        }

        SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetMyRankInfoList(new RelayRewardInfo(leagueType, myRank, myTotalScore, totalParticipant, null));

        // The && short-circuits, so a missing advancement key yields false without indexing; only
        // the value 1 marks a promotion.
        SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetPromotionLeague(dataField.ContainsKey("advancement") && System.Convert.ToInt32(dataField["advancement"]) == 1);

        #region ticket
        if (dataField.ContainsKey("daily"))
        {
            Dictionary<string, object> relayeData = dataField["daily"] as Dictionary<string, object>;
            if (relayeData == null)
            {
                return;
            }

            CharacterInfo mainCharacterInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
            // Relay tickets share the hero's CharacterInfo with infinity tickets and are told
            // apart by TicketType.
            mainCharacterInfo.SetParseTicketInfo(ModeTicketInfo.TicketType.BossRelay, relayeData);
        }
        #endregion

        if (dataField.ContainsKey("current_season"))
        {
            Dictionary<string, object> currentSeasonData = dataField["current_season"] as Dictionary<string, object>;
            if (currentSeasonData == null)
            {
                return;
            }

            // As in the infinity handler, remain must be present once current_season is a
            // dictionary.
            int remainDay = System.Convert.ToInt32(currentSeasonData["remain"]);

            SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetRemainDay(remainDay);
        }

        if (dataField.ContainsKey("last_season"))
        {
            Dictionary<string, object> lastSeasonData = dataField["last_season"] as Dictionary<string, object>;
            if (lastSeasonData != null && 0 < lastSeasonData.Count)
            {
                #region season ranker
                List<ModeRankInfo> seasonRankerList = new List<ModeRankInfo>();
                // ranker is required once last_season has content. These rows are built without
                // the league argument used for current rankings.
                ArrayList rankerArray = lastSeasonData["ranker"] as ArrayList;
                if (rankerArray == null)
                {
                    return;
                }

                rankerArray.ExForeach((ranker) =>
                {
                    Dictionary<string, object> rankerData = ranker as Dictionary<string, object>;
                    int userSeq = System.Convert.ToInt32(rankerData[Constants.Networks.ProtocolKey.UserSeq]);
                    int characterSeq = System.Convert.ToInt32(rankerData[Constants.Networks.ProtocolKey.CharacterSeq]);
                    int charCode = System.Convert.ToInt32(rankerData["character_code"]);
                    string charName = System.Convert.ToString(rankerData["character_name"]);
                    int charLevel = GameUtil.Level.GetLevel(System.Convert.ToInt32(rankerData["character_level_code"]));
                    int charParagon = GameUtil.Level.GetLevel(System.Convert.ToInt32(rankerData["character_paragon_code"]));
                    int vipLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(System.Convert.ToInt32(rankerData["vip_code"]), "vip_value");
                    int point = System.Convert.ToInt32(rankerData["point"]);
                    int rank = System.Convert.ToInt32(rankerData["rank"]);

                    seasonRankerList.Add(new ModeRankInfo(userSeq, characterSeq, charCode, charName, charLevel, charParagon, vipLevel, point, rank));
                });
                #endregion

                #region last season info
                UIBossRelayController.LastSeasonInfo lastSeasonInfo = null;
                int totalParti = 0;
                int tempRank = 0;
                int score = 0;
                if (lastSeasonData.ContainsKey("participant"))
                {
                    totalParti = System.Convert.ToInt32(lastSeasonData["participant"]);
                }
                if (lastSeasonData.ContainsKey("rank"))
                {
                    tempRank = System.Convert.ToInt32(lastSeasonData["rank"]);
                }
                if (lastSeasonData.ContainsKey("point"))
                {
                    score = System.Convert.ToInt32(lastSeasonData["point"]);
                }

                // Only rank and score are kept for the last season; each defaults to 0.
                lastSeasonInfo = new UIBossRelayController.LastSeasonInfo(tempRank, score);
                #endregion

                #region season reward
                UILastSeasonReward.SeasonReward seasonReward = new UILastSeasonReward.SeasonReward();
                if (lastSeasonData.ContainsKey("reward"))
                {
                    Dictionary<string, object> rewardData = lastSeasonData["reward"] as Dictionary<string, object>;
                    if (rewardData != null && 0 < rewardData.Count)
                    {
                        // Same reward rules as the infinity handler: cash is required, it must
                        // hold exactly one entry, and items are optional.
                        if (!rewardData.ContainsKey("cash"))
                        {
                            return;
                        }
                        ArrayList coinArray = rewardData["cash"] as ArrayList;
                        if (coinArray == null || coinArray.Count != 1)
                        {
                            return;
                        }

                        Dictionary<string, object> coinData = coinArray[0] as Dictionary<string, object>;
                        if (coinData == null)
                        {
                            return;
                        }

                        if (coinData.ContainsKey("count"))
                        {
                            seasonReward.SetMoney(System.Convert.ToInt32(coinData["count"]), 0, 0, 0);
                        }

                        if (rewardData.ContainsKey("item"))
                        {
                            ArrayList itemArray = rewardData["item"] as ArrayList;
                            if (itemArray == null)
                            {
                                return;
                            }

                            itemArray.ExForeach((item) =>
                            {
                                Dictionary<string, object> itemData = item as Dictionary<string, object>;
                                if (itemData == null)
                                {
                                    return;
                                }

                                int itemCode = 0;
                                int amount = 0;
                                if (itemData.ContainsKey("code"))
                                {
                                    itemCode = System.Convert.ToInt32(itemData["code"]);
                                }
                                if (itemData.ContainsKey("count"))
                                {
                                    amount = System.Convert.ToInt32(itemData["count"]);
                                }

                                seasonReward.AddItem(itemCode, amount);
                            });
                        }
                    }
                }
                #endregion

                // Called with an empty seasonReward when the reward block was missing or empty.
                SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.SetLastSeasonReward(lastSeasonInfo, seasonReward, seasonRankerList);
            }
        }
    }

    /// <summary>
    /// 레이드 정보
    /// </summary>
    /// <param name="afterEvent">요청 응답 처리</param>
    public void RequestInformRaids(System.Action<bool> afterEvent = null)
    {
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // Sends the usual three identifiers; the ServerID-first order of AddData calls is the only
        // difference from the other inform requests.
        int sentIndex = NetworkManager.instance.SendRequest(160501, sendData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Adjusts the raid info and then hands the whole DataField to BossRaidManager.ParseData.
    /// </summary>
    private void ReceiveInformRaids(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        // daily에 해당하는 rate 추가
        if (dataField.ContainsKey("daily") && dataField.ContainsKey("before_raid"))
        {
            Dictionary<string, object> daily = dataField["daily"] as Dictionary<string, object>;
            Dictionary<string, object> beforeRaid = dataField["before_raid"] as Dictionary<string, object>;

            // The copy happens only when both blocks are dictionaries and both already hold a rate
            // key; otherwise daily is passed on untouched.
            if (daily != null && beforeRaid != null && daily.ContainsKey("rate") && beforeRaid.ContainsKey("rate"))
            {
                daily["rate"] = beforeRaid["rate"]; // daily에 rate값이 안들어오기 때문에 before_raid의 rate로 대입
            }
        }

        // ParseData receives the modified dictionary, so it sees before_raid's rate under daily.
        SingletonGameObjectBase<BossRaidManager>.Instance.ParseData(dataField);
    }

    /// <summary>
    /// Informs of boss raid.
    /// </summary>
    /// <param name="afterEvent">After event.</param>
    public void RequestInformRaid(System.Action<bool> afterEvent = null)
    {
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        int sentIndex = NetworkManager.instance.SendRequest(162200, sendData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Routes the single-raid reply to one of two parsers chosen by BossRaidManager._CheckState. A
    /// DataField that is not a dictionary reaches either one as null.
    /// </summary>
    private void ReceiveInformRaid(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }

        if (SingletonGameObjectBase<BossRaidManager>.Instance._CheckState)
        {
            SingletonGameObjectBase<BossRaidManager>.Instance.CheckReceiveState(receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>);
        }
        else
        {

            SingletonGameObjectBase<BossRaidManager>.Instance.ParseRaidData(receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>);
        }
    }

    /// <summary>
    /// Parses one page of guild rankings for a mode into ModeInfoManager. A missing Rank, Page or
    /// ListType, an unparsable list type or page, or a Page array not of two values logs and stops.
    /// A bad row only drops that row.
    /// </summary>
    private void ReceivedInformGuilds(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey("Rank"))
        {
            Debug.LogError("not contains key : Rank");
            return;
        }

        if (!receivedData.ContainsKey("Page"))
        {
            Debug.LogError("not contains key : Page");
            return;
        }

        if (!receivedData.ContainsKey("ListType"))
        {
            Debug.LogError("not contains key : ListType");
            return;
        }

        int listType = 0;

        // ToString followed by TryParse accepts the value whether it arrived as a number or as a
        // numeric string.
        if (!int.TryParse(receivedData["ListType"].ToString(), out listType))
        {
            Debug.LogError("parse error ! listType : " + receivedData["ListType"]);
            return;
        }

        // E.g. ListType 3 selects BossRelay; an unknown number maps to Raid after an error log.
        ModeInfoManager.ModeType modeType = InformGuildListTypeToModeType(listType);
        if (modeType == ModeInfoManager.ModeType.None)
        {
            return;
        }

        ArrayList pages = receivedData["Page"] as ArrayList;

        if (pages == null || pages.Count != 2)
        {
            Debug.LogError("pages is null or pages.count is not 2");
            return;
        }

        int curPage = 0;
        if (!int.TryParse(pages[0].ToString(), out curPage))
        {
            Debug.LogError("parse error ! curPage : " + pages[0]);
            return;
        }

        int maxPage = 0;
        if (!int.TryParse(pages[1].ToString(), out maxPage))
        {
            Debug.LogError("parse error ! maxPage : " + pages[1]);
            return;
        }

        List<ModeGuildRankInfo> list = new List<ModeGuildRankInfo>();

        ArrayList rankArray = receivedData["Rank"] as ArrayList;
        // Each row is [seq, name, emblem, rank, value], where the fifth value is a score or a
        // winning streak depending on the mode. A row whose numbers fail to parse is logged and
        // skipped.
        for (int i = 0; i < rankArray.Count; ++i)
        {
            ArrayList arr = rankArray[i] as ArrayList;

            int seq = 0;
            if (!int.TryParse(arr[0].ToString(), out seq))
            {
                Debug.LogError("parse error ! seq : " + arr[0]);
                continue;
            }

            string name = arr[1].ToString();

            int emblemCode = 0;
            if (!int.TryParse(arr[2].ToString(), out emblemCode))
            {
                Debug.LogError("parse error ! emblemCode : " + arr[2]);
                continue;
            }

            int rank = 0;
            if (!int.TryParse(arr[3].ToString(), out rank))
            {
                Debug.LogError("parse error ! rank : " + arr[3]);
                continue;
            }

            int scoreOrWinningStreak = 0;
            if (!int.TryParse(arr[4].ToString(), out scoreOrWinningStreak))
            {
                Debug.LogError("parse error ! score : " + arr[4]);
                continue;
            }

            list.Add(new ModeGuildRankInfo(seq, name, emblemCode, rank, scoreOrWinningStreak));
        }

        // Stored under the mode resolved from ListType together with the page pair, e.g. page 2 of
        // 5.
        SingletonGameObjectBase<ModeInfoManager>.Instance.SetModeGuildRankInfo(modeType, curPage, maxPage, list);
    }

    /// <summary>
    /// 이너피니티 모드 시작을 알리는 프로토콜 전송.
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestStartInfinite(System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // Unlike RequestOtherPlayerList, the indicator is shown and the hide handler attached
        // before the request is sent.
        UILoadingIndicator.Show(0.0f);
        // event sub
        afterEvent += HideLodingIndicator;
        int sentIndex = NetworkManager.instance.SendRequest(160303, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }

    private void ReceiveStartInfinite(Dictionary<string, object> receivedData)
    {
        // A successful start counts one infinity play toward achievements; nothing in the reply
        // body is read.
        SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_InfiniteBattle_play, 1, false);
    }

    /// <summary>
    /// 보스 레이드 모드 시작을 알리는 프로토콜 전송.
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestStartBossRelay(System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        UILoadingIndicator.Show(0.0f);
        // event sub
        afterEvent += HideLodingIndicator;
        int sentIndex = NetworkManager.instance.SendRequest(160403, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }

    private void ReceiveStartBossRelay(Dictionary<string, object> receivedData)
    {
        // Counts one boss relay play; nothing from the reply is stored.
        SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_BossRelayPlay, 1, false);
    }

    /// <summary>
    /// 레이드 도전 알림
    /// </summary>
    /// <param name="afterEvent">요청 응답 처리</param>
    public void RequestStartRaid(System.Action<bool> afterEvent)
    {
        // afterEvent has no default here, but the hide handler is still combined into it before
        // registration, as in the other start requests.
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        UILoadingIndicator.Show(0.0f);
        // event sub
        afterEvent += HideLodingIndicator;
        int sentIndex = NetworkManager.instance.SendRequest(160503, sendData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Stores the AI player list and the current raid state before counting the play. It then
    /// raises the boss raid quest event only when a quest is listening for it.
    /// </summary>
    private void ReceiveStartRaid(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (dataField.ContainsKey(Constants.Networks.ProtocolKey.player))
        {
            // The player array is passed as-is to SetAIData; a value that is not an array arrives
            // as null.
            SingletonGameObjectBase<BossRaidManager>.Instance.SetAIData(dataField[Constants.Networks.ProtocolKey.player] as ArrayList);
        }

        if (dataField.ContainsKey(Constants.Networks.ProtocolKey.raid))
        {
            SingletonGameObjectBase<BossRaidManager>.Instance.ParseRaidData(dataField[Constants.Networks.ProtocolKey.raid] as Dictionary<string, object>);
        }

        SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_BossRaidPlay, 1, false);

        // IsExistEvent guards the message, so no event is created or sent when no quest waits for
        // boss raid plays.
        if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.PlayBossRaid))
        {
            SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, new PlayBossRaidEvent());
        }
    }

    /// <summary>
    /// 이너피니티 결과보고
    /// </summary>
    /// <param name="round"></param>
    /// <param name="monsterCount"></param>
    /// <param name="afterEvent"></param>
    public void RequestResultInfinite(int round, int monsterCount, System.Action<bool> afterEvent = null)
    {
        // Reports the cleared round and the monster count along with the usual identifiers.
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        requestData.AddData("round", round);
        requestData.AddData("monster", monsterCount);
        int sentIndex = NetworkManager.instance.SendRequest(160302, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);

        // The quest event fires right after sending, without waiting for the reply, so quest
        // progress is recorded even when the result request later fails.
        ModeInfinityResultEvent resultEvent = new ModeInfinityResultEvent();
        SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, resultEvent);
    }

    /// <summary>
    /// Applies infinity rewards: coins are added to the hero, experience goes through the
    /// delayed-exp path, the round achievement is updated, and fight info is cleared at the end.
    /// </summary>
    private void ReceiveResultInfinite(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (dataField.ContainsKey("coin"))
        {
            int reward = System.Convert.ToInt32(dataField["coin"]);
            int herocoin = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value;
            // Adds to the current amount rather than setting it, e.g. 500 held plus 120 rewarded
            // sets 620.
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_herocoin(herocoin + reward);
        }

        // Runs whether or not coins were granted, so the displayed properties reflect the current
        // values.
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();

        if (dataField.ContainsKey("exp"))
        {
            int reward = System.Convert.ToInt32(dataField["exp"]);
            // The three calls run in order: queue the exp, apply the queued delta, then handle any
            // level-up it causes.
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(reward, LevelType.Normal);
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp(LevelType.Normal);
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp(LevelType.Normal);
        }

        int round = 0;
        if (dataField.ContainsKey("round"))
        {
            round = System.Convert.ToInt32(dataField["round"]);

            // Passes the round reached together with true, unlike the play counters, which pass 1
            // and false.
            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Limit_InfiniteBattle_Round, round, true);
        }

        int myTotalScore = 0;
        int rank = 0;
        if (dataField.ContainsKey("character"))
        {
            Dictionary<string, object> characterData = dataField["character"] as Dictionary<string, object>;
            if (characterData != null)
            {
                if (characterData.ContainsKey("point"))
                    myTotalScore = System.Convert.ToInt32(characterData["point"]);
                if (characterData.ContainsKey("rank"))
                    rank = System.Convert.ToInt32(characterData["rank"]);
            }
        }

        int point = 0;
        if (dataField.ContainsKey("point"))
            point = System.Convert.ToInt32(dataField["point"]);
        int beforeRank = 0;
        if (dataField.ContainsKey("rank"))
            beforeRank = System.Convert.ToInt32(dataField["rank"]);

        // Fight info is cleared only when DataField was a dictionary; the early return above skips
        // this step.
        SingletonGameObjectBase<FightInfoManager>.Instance.Clean();
    }

    private void ReceiveResultPvp(Dictionary<string, object> receivedData)
    {
        // Hands the whole reply to GameInfo.SetMoney with false.
        SingletonBase<GameInfo>.Instance.SetMoney(receivedData, false);
    }

    private void ReceiveResultOtherPvp(Dictionary<string, object> receivedData)
    {
    }

    /// <summary>
    /// 보스 레이드 전투 종료 알림
    /// </summary>
    /// <param name="killMonster">제거된 몬스터 수</param>
    /// <param name="hpRemainMonsterArr">처리하지 못한 몬스터 잔량 배열</param>
    /// <param name="afterEvent"></param>
    public void RequestResultBossRelay(int killMonster, ArrayList hpRemainMonsterArr, System.Action<bool> afterEvent = null)
    {
        // Sends the kill count and the caller's array of remaining monster HP under untreated; the
        // array is added exactly as given.
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        requestData.AddData("monster", killMonster);
        requestData.AddData("untreated", hpRemainMonsterArr);
        int sentIndex = NetworkManager.instance.SendRequest(160402, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Applies relay rewards and results. reward, exp, point and monster are required: each missing
    /// one logs and returns, skipping the result data, quest event and fight-info cleanup that
    /// follow. A receive or inven value of the wrong type also returns.
    /// </summary>
    private void ReceiveResultBossRelay(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (!dataField.ContainsKey("reward"))
        {
            Debug.LogError("not found key : reward");
            return;
        }

        Dictionary<string, object> reward = dataField["reward"] as Dictionary<string, object>;
        if (reward == null)
        {
            Debug.LogError("rewardPocketArr == null");
            return;
        }

        // Sums item counts per item code string across pockets, e.g. two pockets of item 7 with
        // counts 2 and 3 give "7" mapped to 5.
        Dictionary<string, int> prod_item = new Dictionary<string, int>();
        List<BossRelayPocket> pockets = new List<BossRelayPocket>();

        if (reward.ContainsKey("receive"))
        {
            ArrayList receiveArray = reward["receive"] as ArrayList;
            if (receiveArray == null)
            {
                return;
            }

            receiveArray.ExForeach((item) =>
            {
                Dictionary<string, object> pocketData = item as Dictionary<string, object>;
                if (pocketData == null)
                {
                    return;
                }

                // code, item_code and item_count are indexed directly, so every pocket dictionary
                // must carry all three.
                int pocketCode = System.Convert.ToInt32(pocketData["code"]);
                int itemCode = System.Convert.ToInt32(pocketData["item_code"]);
                int itemCount = System.Convert.ToInt32(pocketData["item_count"]);

                if (prod_item.ContainsKey(itemCode.ToString()))
                {
                    prod_item[itemCode.ToString()] += itemCount;
                }
                else
                {
                    prod_item.Add(itemCode.ToString(), itemCount);
                }

                // The pocket list keeps one entry per pocket in reply order, each built by
                // ModeBossRelayManager.SetPocket.
                pockets.Add(SingletonGameObjectBase<ModeBossRelayManager>.Instance.SetPocket(pocketCode, itemCode, itemCount));
            });
        }

        if (reward.ContainsKey("inven"))
        {
            Dictionary<string, object> inven = reward["inven"] as Dictionary<string, object>;
            if (inven == null)
            {
                return;
            }
            // Inventory changes are applied from the server's inven block rather than from the
            // pocket list.
            SingletonBase<ItemManager>.Instance.ParseUpdateItemData(inven);
        }

        if (!dataField.ContainsKey("exp"))
        {
            Debug.LogError("not found key : exp");
            return;
        }
        int delta = System.Convert.ToInt32(dataField["exp"]);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(delta, LevelType.Normal);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp(LevelType.Normal);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp(LevelType.Normal);

        if (!dataField.ContainsKey("point"))
        {
            Debug.LogError("not found key : point");
            return;
        }
        int myTotalScore = System.Convert.ToInt32(dataField["point"]);
        // The total score feeds the max-score achievement with true.
        SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_BossRelayMaxScore, myTotalScore, true);

        if (!dataField.ContainsKey("monster"))
        {
            Debug.LogError("not found key : point");
            return;
        }
        int totalKillMonsterCount = System.Convert.ToInt32(dataField["monster"]);

        // Stores score, kills, pockets and the exp delta just applied for the relay result.
        SingletonGameObjectBase<ModeBossRelayManager>.Instance.SetResultBossRelay(myTotalScore, totalKillMonsterCount, pockets, delta);

        if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.PlayBossRelay))
        {
            // Success means the relay manager's _EndType is Complete at the moment the reply is
            // processed.
            bool bossRelaySuccess = SingletonGameObjectBase<ModeBossRelayManager>.Instance._EndType == ModeBossRelayManager.EndType.Complete ? true : false;

            SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, new PlayBossRelayEvent(bossRelaySuccess));
        }

        int characterPoint = 0;
        int characterRank = 0;

        if (dataField.ContainsKey("character"))
        {
            Dictionary<string, object> characterData = dataField["character"] as Dictionary<string, object>;
            if (characterData != null)
            {
                if (characterData.ContainsKey("point"))
                    characterPoint = System.Convert.ToInt32(characterData["point"]);
                if (characterData.ContainsKey("rank"))
                    characterRank = System.Convert.ToInt32(characterData["rank"]);
            }
        }

        int point = 0;
        if (dataField.ContainsKey("point"))
            point = System.Convert.ToInt32(dataField["point"]);
        int rank = 0;
        if (dataField.ContainsKey("rank"))
            rank = System.Convert.ToInt32(dataField["rank"]);

        // Reached only when all four required keys were present.
        SingletonGameObjectBase<FightInfoManager>.Instance.Clean();
    }

    /// <summary>
    /// 공격이 완료되면 보고하는 함수
    /// </summary>
    /// <param name="damage">공격으로 받은 데미지</param>
    /// <param name="afterEvent">요청 응답 처리</param>
    public void RequestRaidResult(int damage, System.Action<bool> afterEvent = null)
    {
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // damage is sent as the caller's integer, next to the usual identifiers.
        sendData.AddData("damage", damage);
        int sentIndex = NetworkManager.instance.SendRequest(160502, sendData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Updates BossRaidManager with the final raid state, revival counts, reduced reward, exp and
    /// scores, then calls ReceiveRaidResult. Each field is optional, and the final call runs
    /// whenever DataField is a dictionary.
    /// </summary>
    private void ReceiveRaidResult(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (dataField.ContainsKey(Constants.Networks.ProtocolKey.raid))// 전체 레이드 보스 남은 hp
        {
            SingletonGameObjectBase<BossRaidManager>.Instance.ParseRaidData(dataField[Constants.Networks.ProtocolKey.raid] as Dictionary<string, object>);
        }

        if (dataField.ContainsKey("revival"))// 현재까지 부활숫자
        {
            SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._Revival = System.Convert.ToInt32(dataField["revival"]);
        }

        if (dataField.ContainsKey("revival_limit"))// 부활최대개수
        {
            SingletonGameObjectBase<BossRaidManager>.Instance._RaidInfo._RevivalLimit = System.Convert.ToInt32(dataField["revival_limit"]);
        }

        if (dataField.ContainsKey("temp_reward"))// 보상감소
        {
            SingletonGameObjectBase<BossRaidManager>.Instance.ParseTempRewardData(dataField["temp_reward"] as Dictionary<string, object>);
        }

        if (dataField.ContainsKey("exp"))
        {
            int reward = System.Convert.ToInt32(dataField["exp"]);
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(reward, LevelType.Normal);
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp(LevelType.Normal);
            SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp(LevelType.Normal);
            // The exp amount is also kept on the manager after it has been applied to the hero.
            SingletonGameObjectBase<BossRaidManager>.Instance._RewardExp = reward;
        }

        //공격결과

        if (dataField.ContainsKey("round_point"))// 이번 라운드 점수
        {
            // Points are passed as strings produced by ToString, not converted to int.
            SingletonGameObjectBase<BossRaidManager>.Instance.SetRoundPoint(dataField["round_point"].ToString(), false);
        }

        if (dataField.ContainsKey("point"))// 전체 점수
        {
            SingletonGameObjectBase<BossRaidManager>.Instance.SetPoint(dataField["point"].ToString(), false);
        }

        if (dataField.ContainsKey("rank"))
        {
            // Rank and participant are converted to int, unlike the two point values above.
            SingletonGameObjectBase<BossRaidManager>.Instance.SetRank(System.Convert.ToInt32(dataField["rank"]), false);
        }

        if (dataField.ContainsKey("participant"))
        {
            SingletonGameObjectBase<BossRaidManager>.Instance.SetParticipant(System.Convert.ToInt32(dataField["participant"]), false);
        }

        // end
        SingletonGameObjectBase<BossRaidManager>.Instance.ReceiveRaidResult();
    }

    /// <summary>
    /// Adds one special ranker when the key holds an array of at least three values; a shorter or
    /// missing array adds nothing. Dictionary.Add throws on a repeated type, which the fixed calls
    /// in ReceivedSpecialRanker never produce.
    /// </summary>
    private void SetSpecialRankder(Dictionary<string, object> receivedData, string protocolKey, SpecialRankType type, Dictionary<SpecialRankType, SpecialRanker> dic)
    {
        if (receivedData.ContainsKey(protocolKey))
        {
            ArrayList arr = receivedData[protocolKey] as ArrayList;

            if (arr == null || arr.Count < 3)
            {
                return;
            }

            dic.Add(type, new SpecialRanker(arr, type));
        }
    }

    private void ReceivedSpecialRanker(Dictionary<string, object> receivedData)
    {
        // A fresh dictionary each call, so rankers from an earlier reply never carry over.
        Dictionary<SpecialRankType, SpecialRanker> dic = new Dictionary<SpecialRankType, SpecialRanker>();

        SetSpecialRankder(receivedData, "Win", SpecialRankType.Win, dic);
        SetSpecialRankder(receivedData, "Lose", SpecialRankType.Lose, dic);
        SetSpecialRankder(receivedData, "Draw", SpecialRankType.Draw, dic);
        SetSpecialRankder(receivedData, "Winnings", SpecialRankType.Winnings, dic);

        // Passed to UIPvp even when empty, with up to four entries: Win, Lose, Draw and Winnings.
        UIPvp.CallSetSpecialRanker(dic);
    }

    /// <summary>
    /// Follows the same reward and money rules as the guild version, but opens a Normal window and
    /// lists player rankers instead of guild rows.
    /// </summary>
    private void ReceivedLastSeasonPvp(Dictionary<string, object> receivedData)
    {
        UILastSeasonReward uiSeasonReward = UILastSeasonReward.Create(UILastSeasonReward.RewardType.Normal);

        if (receivedData.ContainsKey("Rank") && receivedData.ContainsKey("Score"))
        {
            int rank = System.Convert.ToInt32(receivedData["Rank"]);
            int score = System.Convert.ToInt32(receivedData["Score"]);

            uiSeasonReward.SetMyInfo(ModeInfoManager.ModeType.Pvp, rank, score);
        }

        if (receivedData.ContainsKey("RewardMoney") && receivedData.ContainsKey("RewardItem"))
        {
            UILastSeasonReward.SeasonReward seasonReward = new UILastSeasonReward.SeasonReward();

            ArrayList coinArray = receivedData["RewardMoney"] as ArrayList;
            if (coinArray != null && coinArray.Count == 4)
            {
                seasonReward.SetMoney(
                    System.Convert.ToInt32(coinArray[0]),
                    System.Convert.ToInt32(coinArray[1]),
                    System.Convert.ToInt32(coinArray[2]),
                    System.Convert.ToInt32(coinArray[3]));
            }

            ArrayList itemArray = receivedData["RewardItem"] as ArrayList;
            if (itemArray != null && itemArray.Count == 2)
            {
                seasonReward.AddItem(
                    System.Convert.ToInt32(itemArray[0]),
                    System.Convert.ToInt32(itemArray[1]));
            }

            uiSeasonReward.SetReward(seasonReward);
        }

        if (receivedData.ContainsKey("Ranking"))
        {
            List<ModeRankInfo> rankerList = new List<ModeRankInfo>();

            ArrayList arr = receivedData["Ranking"] as ArrayList;
            if (arr != null)
            {
                for (int i = 0; i < arr.Count; ++i)
                {
                    // Rows are nine positional values. Level, paragon and VIP are used as sent,
                    // unlike the dictionary rows elsewhere, which convert codes.
                    ArrayList arrRanker = arr[i] as ArrayList;
                    int userSeq = System.Convert.ToInt32(arrRanker[0]);
                    int characterSeq = System.Convert.ToInt32(arrRanker[1]);
                    int charCode = System.Convert.ToInt32(arrRanker[2]);
                    string charName = System.Convert.ToString(arrRanker[3]);
                    int charLevel = System.Convert.ToInt32(arrRanker[4]);
                    int charParagon = System.Convert.ToInt32(arrRanker[5]);
                    int vipLevel = System.Convert.ToInt32(arrRanker[6]);
                    int point = System.Convert.ToInt32(arrRanker[7]);
                    int rank = System.Convert.ToInt32(arrRanker[8]);

                    rankerList.Add(new ModeRankInfo(userSeq, characterSeq, charCode, charName, charLevel, charParagon, vipLevel, point, rank));
                }
            }

            uiSeasonReward.SetRanker(rankerList);
        }
    }

    /// <summary>
    /// The three wrappers below only fix the mode passed to ReceivedLastSeasonGuild.
    /// </summary>
    private void ReceivedLastSeansonGuildInfinite(Dictionary<string, object> receivedData)
    {
        ReceivedLastSeasonGuild(ModeInfoManager.ModeType.Infinity, receivedData);
    }

    private void ReceivedLastSeansonGuildPvp(Dictionary<string, object> receivedData)
    {
        ReceivedLastSeasonGuild(ModeInfoManager.ModeType.Pvp, receivedData);
    }

    private void ReceivedLastSeansonGuildRelay(Dictionary<string, object> receivedData)
    {
        ReceivedLastSeasonGuild(ModeInfoManager.ModeType.BossRelay, receivedData);
    }

    /// <summary>
    /// 서버에 공격 입혔다고 알림
    /// </summary>
    /// <param name="damage">공격으로 받은 데미지</param>
    /// <param name="afterEvent">요청 응답 처리</param>
    public void RequestRaidAttack(int damage, System.Action<bool> afterEvent = null)
    {
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        sendData.AddData("damage", damage);
        // Passes false as the third SendRequest argument, where most requests here pass true.
        int sentIndex = NetworkManager.instance.SendRequest(160508, sendData, false);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Updates the raid state and the round and total points after an attack, then calls
    /// ReceiveAttack whenever DataField is a dictionary.
    /// </summary>
    private void ReceivedRaidAttack(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (dataField.ContainsKey(Constants.Networks.ProtocolKey.raid))// 전체 레이드 보스 남은 hp
        {
            SingletonGameObjectBase<BossRaidManager>.Instance.ParseRaidData(dataField[Constants.Networks.ProtocolKey.raid] as Dictionary<string, object>);
        }

        //공격결과

        if (dataField.ContainsKey("round_point"))// 이번 라운드 점수
        {
            SingletonGameObjectBase<BossRaidManager>.Instance.SetRoundPoint(dataField["round_point"].ToString(), false);
        }

        if (dataField.ContainsKey("point"))// 전체 점수
        {
            // As in the raid result, points are passed as strings.
            SingletonGameObjectBase<BossRaidManager>.Instance.SetPoint(dataField["point"].ToString(), false);
        }

        SingletonGameObjectBase<BossRaidManager>.Instance.ReceiveAttack();
    }

    /// <summary>
    /// 서버에 부활 알림
    /// </summary>
    /// <param name="afterEvent">요청 응답 처리</param>
    public void RequestRaidRevival(System.Action<bool> afterEvent = null)
    {
        ProtocolData sendData = new ProtocolData(true);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // Like the attack report, this sends false as the third SendRequest argument.
        int sentIndex = NetworkManager.instance.SendRequest(160509, sendData, false);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    private void ReceivedRaidRevival(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        // daily and raid both go through ParseRaidData in that order, so raid values are applied
        // last.
        if (dataField.ContainsKey("daily"))// 해당 레이드 보스 남은 hp
        {
            SingletonGameObjectBase<BossRaidManager>.Instance.ParseRaidData(dataField["daily"] as Dictionary<string, object>);
        }

        if (dataField.ContainsKey(Constants.Networks.ProtocolKey.raid))// 전체 레이드 보스 남은 hp
        {
            SingletonGameObjectBase<BossRaidManager>.Instance.ParseRaidData(dataField[Constants.Networks.ProtocolKey.raid] as Dictionary<string, object>);
        }

        // Gold is read from DataField itself by ItemManager.
        SingletonBase<ItemManager>.Instance.ParseGoldData(dataField);

        // ReceiveRevive runs after raid and gold updates, so it sees the new values.
        SingletonGameObjectBase<BossRaidManager>.Instance.ReceiveRevive();
    }

    /// <summary>
    /// PVP 정보 요청
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestInformPVP(System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // Adds the player's continent index under value, alongside the usual identifiers.
        requestData.AddData("value", SingletonGameObjectBase<ContinentManager>.Instance.GetMyContinentIndex());
        int sentIndex = NetworkManager.instance.SendRequest(160101, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Fills the static PVPSystem state from the sync PvP info reply: entry time, entering state,
    /// ranker lists, special rankers, the player's own record, season, promotion popup, last-season
    /// reward window and battle server address. It then mirrors the record into ModeInfoManager.
    /// Several keys are indexed without checks, so the reply must carry them.
    /// </summary>
    private void ReceiveInformPVP(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (dataField.ContainsKey("now_time"))
        {
            string timeStamp = dataField["now_time"].ToString();
            // Kept as the raw string from the reply.
            PVPSystem.enterPvpTimeStamp = timeStamp;
        }

        if (dataField.ContainsKey("daily"))
        {
            Dictionary<string, object> daily_pvp = dataField["daily"] as Dictionary<string, object>;
            if (daily_pvp != null)
            {
                // The entering state object is parsed in place from the daily block.
                PVPSystem.EnteringStateParser.Parse(PVPSystem.EnteringState, daily_pvp);
            }
        }

        if (dataField.ContainsKey("lists"))
        {
            Dictionary<string, object> lists = dataField["lists"] as Dictionary<string, object>;
            if (lists != null)
            {
                #region Total
                if (lists.ContainsKey("total"))
                {
                    // total must be an array once the key is present; each row is parsed into a
                    // new Ranker.
                    ArrayList total = lists["total"] as ArrayList;

                    var _tempRankerList = new List<PVPSystem.Info.Ranker>();

                    for (int n = 0; n < total.Count; ++n)
                    {
                        var character = total[n] as Dictionary<string, object>;

                        _tempRankerList.Add(
                                PVPSystem.RankerParser.Parse(
                                    new PVPSystem.Info.Ranker(), character));
                    }
                    // Sorted ascending by rank, e.g. ranks 3, 1, 2 become 1, 2, 3, before
                    // replacing the stored list.
                    _tempRankerList.Sort((lhs, rhs) => { return lhs._rank.CompareTo(rhs._rank); });
                    PVPSystem.RankerList = _tempRankerList;
                }
                #endregion

                #region Friends
                if (lists.ContainsKey("friend"))
                {
                    ArrayList friends = lists["friend"] as ArrayList;
                    var _tempRankerList = new List<PVPSystem.Info.Ranker>();

                    for (int n = 0; n < friends.Count; ++n)
                    {
                        var friend = friends[n] as Dictionary<string, object>;
                        _tempRankerList.Add(PVPSystem.RankerParser.Parse(new PVPSystem.Info.Ranker(), friend));
                    }
                    _tempRankerList.Sort((lhs, rhs) => { return lhs._rank.CompareTo(rhs._rank); });
                    // The friend list follows the same parse-and-sort steps as the total list.
                    PVPSystem.FriendList = _tempRankerList;
                }
                #endregion

                #region Special
                if (lists.ContainsKey("special"))
                {
                    var special = lists["special"] as Dictionary<string, object>;

                    if (special != null && special.Count > 0)
                    {
                        var _tempSpecialRankerList = new List<PVPSystem.Info.SpecialRanker>();

                        // The three keys are processed in a fixed order and each adds exactly one
                        // entry, so index 0 is victory, 1 defeat and 2 max_victory even when data
                        // is missing.
                        List<string> specialKeys = new List<string>() { "victory", "defeat", "max_victory" };
                        for (int n = 0; n < specialKeys.Count; ++n)
                        {
                            string specialKey = specialKeys[n];
                            if (!special.ContainsKey(specialKey))
                            {
                                // A missing key adds a blank SpecialRanker to keep the positions
                                // aligned.
                                _tempSpecialRankerList.Add(new PVPSystem.Info.SpecialRanker());
                            }
                            else
                            {
                                var specialRankers = special[specialKey] as ArrayList;

                                // An empty array still gets the reward code for that key, so a
                                // reward can be shown with no holder.
                                if (specialRankers.Count == 0)
                                {
                                    var specialRanker = new PVPSystem.Info.SpecialRanker();
                                    // nobody check
                                    specialRanker._rankingRewardCode = PVPSystem.RankerParser.SpecialRankType2RewardCode(specialKey);
                                    _tempSpecialRankerList.Add(specialRanker);
                                }
                                else
                                {
                                    // Only the first ranker in a key's array is used.
                                    _tempSpecialRankerList.Add(PVPSystem.RankerParser.SpecialParse(new PVPSystem.Info.SpecialRanker(),
                                    specialKey, specialRankers[0] as Dictionary<string, object>));
                                }

                            }
                        }

                        // Replaced only when special holds at least one key; otherwise the
                        // previous list remains.
                        PVPSystem.SpecialRankerList = _tempSpecialRankerList;
                    }
                }
                #endregion
            }
        }
        // From here the reply must contain character (with point), rank, victory, defeat,
        // season_play, ing_victory, mpoint, current_season (with remain), participant and
        // advancement, because these are indexed directly.
        var self = dataField["character"] as Dictionary<string, object>;

        PVPSystem.Self._elo = System.Convert.ToInt32(self["point"]);
        PVPSystem.Self._rank = System.Convert.ToInt32(dataField["rank"]);
        PVPSystem.Self._win = System.Convert.ToInt32(dataField["victory"]);
        PVPSystem.Self._lose = System.Convert.ToInt32(dataField["defeat"]);
        PVPSystem.Self._totalPlayCount = System.Convert.ToInt32(dataField["season_play"]);
        PVPSystem.Self._winnings = System.Convert.ToInt32(dataField["ing_victory"]);

        // RewardDicParse reads the grade rewards from the whole DataField.
        PVPSystem.Self._gradeRewardDic = PVPSystem.RankerParser.RewardDicParse(dataField);

        PVPSystem.Self._matchingPoint = System.Convert.ToInt32(dataField["mpoint"]);

        var season = dataField["current_season"] as Dictionary<string, object>;
        // Season values are written through pvpSeason, whose total user count is read again for
        // the ModeInfoManager record at the end.
        PVPSystem.Info.Season pvpSeason = PVPSystem.Season;
        pvpSeason._totalUserCount = System.Convert.ToInt32(dataField["participant"]);
        pvpSeason._remainDay = System.Convert.ToInt32(season["remain"]);

        // Any positive advancement opens the promotion window, with a code of 710110000 plus
        // GameUtil.ELOIndex of the new elo.
        int advacementNum = System.Convert.ToInt32(dataField["advancement"]);
        if (advacementNum > 0)
        {
            UIModePvpPromotion.Create(ModeInfoManager.ModeType.Pvp, 710110000 + GameUtil.ELOIndex(PVPSystem.Self._elo, 1));
        }

        #region last season reward
        if (dataField.ContainsKey("last_season"))
        {
            Dictionary<string, object> lastSeasonData = dataField["last_season"] as Dictionary<string, object>;
            if (lastSeasonData != null)
            {
                // The window is created for any last_season dictionary, even an empty one.
                UILastSeasonReward uiSeasonReward = UILastSeasonReward.Create(UILastSeasonReward.RewardType.Normal);

                if (lastSeasonData.ContainsKey("rank") && lastSeasonData.ContainsKey("point"))
                {
                    int rank = System.Convert.ToInt32(lastSeasonData["rank"]);
                    int score = System.Convert.ToInt32(lastSeasonData["point"]);

                    uiSeasonReward.SetMyInfo(ModeInfoManager.ModeType.Pvp, rank, score);
                }

                if (lastSeasonData.ContainsKey("reward"))
                {
                    Dictionary<string, object> seasonData = lastSeasonData["reward"] as Dictionary<string, object>;
                    if (seasonData != null)
                    {
                        UILastSeasonReward.SeasonReward seasonReward = new UILastSeasonReward.SeasonReward();
                        int cashCount = 0;
                        int coinCount = 0;
                        int irium = 0;
                        int ticket = 0;

                        // Walks the reward dictionary by position with LINQ ElementAt; each value
                        // must be an array of dictionaries. Only cash entries are read, and with
                        // several cash entries the last count wins; the other three money values
                        // stay 0.
                        for (int i = 0; i < seasonData.Count; ++i)
                        {
                            ArrayList arr = seasonData.ElementAt(i).Value as ArrayList;

                            for (int j = 0; j < arr.Count; ++j)
                            {
                                Dictionary<string, object> rewardArr = arr[j] as Dictionary<string, object>;

                                switch (seasonData.ElementAt(i).Key)
                                {
                                    case "cash":
                                        cashCount = System.Convert.ToInt32(rewardArr["count"]);
                                        break;
                                }
                            }
                        }

                        seasonReward.SetMoney(
                            cashCount, coinCount, irium, ticket);

                        uiSeasonReward.SetReward(seasonReward);
                    }
                }

                if (lastSeasonData.ContainsKey("ranker"))
                {
                    ArrayList rankArray = lastSeasonData["ranker"] as ArrayList;
                    if (rankArray != null)
                    {
                        List<ModeRankInfo> rankerList = new List<ModeRankInfo>();

                        for (int i = 0; i < rankArray.Count; ++i)
                        {
                            Dictionary<string, object> arr = rankArray[i] as Dictionary<string, object>;
                            int userSeq = System.Convert.ToInt32(arr[Constants.Networks.ProtocolKey.UserSeq]);
                            int characterSeq = System.Convert.ToInt32(arr[Constants.Networks.ProtocolKey.CharacterSeq]);
                            int charCode = System.Convert.ToInt32(arr["character_code"]);
                            string charName = System.Convert.ToString(arr["character_name"]);
                            // Level and paragon codes go through GetLevels together, giving
                            // [level, paragon].
                            int[] charLevels = GameUtil.Level.GetLevels(System.Convert.ToInt32(arr["character_level_code"]), System.Convert.ToInt32(arr["character_paragon_code"]));
                            // The VIP level here is the remainder of vip_code divided by 100, e.g.
                            // 1007 gives 7, unlike the table lookup used by the other ranking
                            // parsers.
                            int vipLevel = System.Convert.ToInt32(arr["vip_code"]) % 100;
                            int point = System.Convert.ToInt32(arr["point"]);
                            int rank = System.Convert.ToInt32(arr["rank"]);

                            rankerList.Add(new ModeRankInfo(userSeq, characterSeq, charCode, charName, charLevels[0], charLevels[1], vipLevel, point, rank));
                        }

                        uiSeasonReward.SetRanker(rankerList);
                    }
                }
            }
        }
        #endregion

        if (dataField.ContainsKey("channel"))
        {
            Dictionary<string, object> channel = dataField["channel"] as Dictionary<string, object>;
            if (channel != null)
            {
                string ip = string.Empty;
                if (channel.ContainsKey("ip"))
                {
                    // The cast requires ip to be a string; a missing key leaves an empty string.
                    ip = (string)channel["ip"];
                }
                ushort port = 0;
                if (channel.ContainsKey("port"))
                {
                    // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535.
                    port = System.Convert.ToUInt16(channel["port"]);
                }

                PVPSystem.Server._ip = ip;
                PVPSystem.Server._port = port;
            }
        }

        // Built from PVPSystem.Self as just filled: hero seq, rank, elo, wins, losses, total
        // plays, participants, winning streak, and no guild info.
        SingletonGameObjectBase<ModeInfoManager>.Instance.SetModeRewardInfoList(
            ModeInfoManager.ModeType.Pvp,
            new PvpRewardInfo(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, PVPSystem.Self._rank, PVPSystem.Self._elo, PVPSystem.Self._win, PVPSystem.Self._lose, PVPSystem.Self._totalPlayCount, pvpSeason._totalUserCount, PVPSystem.Self._winnings, null));
    }

    /// <summary>
    /// 서버에게 매칭을 요청
    /// </summary>
    /// <param name="afterEvent">요청 응답 처리</param>
    public void RequestPVPMatched(int targetSeq, System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // target_seq names the opponent to match against.
        requestData.AddData("target_seq", targetSeq);
        int sentIndex = NetworkManager.instance.SendRequest(160103, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Matching succeeded when DataField is a dictionary that contains character. On success, only
    /// the play achievement is counted. On failure, a network error popup is shown whose confirm
    /// action removes the loading scene UI, if present, and forces the Intro scene.
    /// </summary>
    private void ReceivePVPMatched(Dictionary<string, object> receivedData)
    {
        bool MatchingSuccess = false;
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (data != null)
            {
                if (data.ContainsKey("character"))
                    MatchingSuccess = true;
            }
        }

        // 동기식 pvp 미션 체크 매칭 성공
        if (MatchingSuccess)
        {
            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_SyncPvp_Play, 1, false);
        }


        if (!MatchingSuccess)
        {
            UISystemPopUp.Show(
                new SystemPopupInfo(
                        StringConstants.StringConst.NetworkError,
                        StringConstants.StringConst.NetworkError,
                        () =>
                        {
                            UICtnLoadingScene3 uiControl = GameObject.FindObjectOfType<UICtnLoadingScene3>();
                            if (uiControl != null)
                            {
                                // Destroyed with a delay argument of 0 before the scene change is
                                // requested.
                                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(uiControl.gameObject, 0);
                            }
                            SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
                        },
                        null));
        }
    }

    /// <summary>
    /// PVP 결과보고
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestPVPResult(System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        int sentIndex = NetworkManager.instance.SendRequest(160107, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Reads the sync PvP result, pushes four values to the open result screen, raises the quest
    /// event and clears fight info.
    /// </summary>
    private void ReceivePVPResult(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        string result = string.Empty;
        if (dataField.ContainsKey("result"))
        {
            // The as-cast yields null for a value that is not a string, which simply fails the win
            // check.
            result = dataField["result"] as string;
            if (result == "win")
            {
                SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_SyncPvp_Victory, 1, false);
            }
        }

        int elo = 0;
        if (dataField.ContainsKey("character"))
        {
            Dictionary<string, object> charcacterData = dataField["character"] as Dictionary<string, object>;
            if (charcacterData != null)
            {
                // character.point is read without ContainsKey; a top-level point below overrides
                // it.
                elo = System.Convert.ToInt32(charcacterData["point"]);
            }
        }

        int ads = 0;
        int irium = 0;
        int ticket = 0;

        if (dataField.ContainsKey("reward"))
        {
            Dictionary<string, object> rewardData = dataField["reward"] as Dictionary<string, object>;
            if (rewardData != null)
            {

            }
        }

        // The top-level point wins over character.point when both exist, e.g. 1500 in character
        // and 1520 at top level shows 1520.
        if (dataField.ContainsKey("point"))
        {
            elo = System.Convert.ToInt32(dataField["point"]);
        }
        if (dataField.ContainsKey("exp"))
        {
            ticket = System.Convert.ToInt32(dataField["exp"]);
        }
        if (dataField.ContainsKey("coin"))
        {
            irium = System.Convert.ToInt32(dataField["coin"]);
        }

        UIModeResultPvp uiModeResultPvp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(
            UIModeResultPvp.GetDefaultName()) as UIModeResultPvp;
        if (uiModeResultPvp != null)
        {
            // Argument order is elo, ads (always 0 here), then coin and exp, which are held in
            // variables named irium and ticket.
            uiModeResultPvp.SetPVPResultValue(elo, ads, irium, ticket);
        }

        // pvp 동기식 승기 및 패배 미션
        if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.PlaySyncPvP))
        {
            SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, new PlaySyncPvPEvent());
        }

        int characterPoint = 0;
        int rank = 0;

        if (dataField.ContainsKey("character"))
        {
            Dictionary<string, object> characterData = dataField["character"] as Dictionary<string, object>;
            if (characterData != null)
            {
                if (characterData.ContainsKey("point"))
                    characterPoint = System.Convert.ToInt32(characterData["point"]);
                if (characterData.ContainsKey("rank"))
                    rank = System.Convert.ToInt32(characterData["rank"]);
            }
        }
        if (dataField.ContainsKey("rank"))
            rank = System.Convert.ToInt32(dataField["rank"]);

        // Clean runs only when DataField was a dictionary.
        SingletonGameObjectBase<FightInfoManager>.Instance.Clean();
    }

    /// <summary>
    /// PVP Leave를 알림
    /// </summary>
    /// <param name="afterEvent">요청 응답 처리</param>
    public void RequestPVPLeave(System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        int sentIndex = NetworkManager.instance.SendRequest(160005, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    private void ReceivePVPLeave(Dictionary<string, object> receivedData)
    {
    }

    /// <summary>
    /// 유저 정보를 요청
    /// </summary>
    /// <param name="RemoteCharacterSeq">조사 할 캐릭터의 Seq</param>
    /// <param name="afterEvent">요청 응답 처리</param>
    public void RequestInformPVPUser(int RemoteCharacterSeq, System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        // CharacterSeq carries the remote character to inspect rather than the hero.
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, RemoteCharacterSeq);
        int sentIndex = NetworkManager.instance.SendRequest(161000, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Loads another player's full loadout keyed by their character seq: equipment, costumes,
    /// runes, pets and skills. The hero's seq is rejected, so the hero's own inventory is never
    /// cleared through this path.
    /// </summary>
    private void ReceiveInformPVPUser(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        int charSeq = 0;

        if (!dataField.ContainsKey("character"))
        {
            return;
        }

        Dictionary<string, object> charData = dataField["character"] as Dictionary<string, object>;
        // character must be a dictionary holding CharacterSeq once the key exists.
        charSeq = System.Convert.ToInt32(charData[Constants.Networks.ProtocolKey.CharacterSeq]);
        if (charSeq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
        {
            return;
        }

        // Both inventories for this seq are emptied first, so the reply fully replaces any earlier
        // lookup of the same character, even when equip or costume is absent.
        SingletonBase<ItemManager>.Instance.RemoveInven(charSeq);
        SingletonBase<CostumeManager>.Instance.RemoveInventory(charSeq);
        if (dataField.ContainsKey("equip"))
        {
            // Once present, equip must be an array; entries that are not dictionaries are skipped.
            ArrayList equip = dataField["equip"] as ArrayList;
            for (int equipCount = equip.Count, i = 0; i < equipCount; ++i)
            {
                Dictionary<string, object> equipInfo = equip[i] as Dictionary<string, object>;
                if (equipInfo == null)
                {
                    continue;
                }

                SingletonBase<ItemManager>.Instance.CreateAndAddItem(charSeq, equipInfo, InventoryCategory.CharacterEquip);
            }
        }

        if (dataField.ContainsKey("costume"))
        {
            ArrayList costume = dataField["costume"] as ArrayList;
            for (int costumeCount = costume.Count, i = 0; i < costumeCount; ++i)
            {
                Dictionary<string, object> costumeInfo = costume[i] as Dictionary<string, object>;
                if (costumeInfo == null)
                {
                    continue;
                }

                SingletonBase<CostumeManager>.Instance.AddItem(charSeq, costumeInfo);
            }
        }

        // Refreshes after equipment and costumes, whether or not either was present.
        SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(charSeq);

        // rune
        if (dataField.ContainsKey("runes"))
        {
            ArrayList runeArray = dataField["runes"] as ArrayList;
            if (runeArray != null)
            {
                // Other-player runes are cleared only when a new rune array arrives. Then each
                // valid rune is equipped on the page derived from its position.
                SingletonBase<RuneManager>.Instance.ClearOtherPlayerRune();

                for (int i = 0; i < runeArray.Count; i++)
                {
                    if (runeArray[i] == null)
                    {
                        continue;
                    }

                    Dictionary<string, object> receiveDataRune = runeArray[i] as Dictionary<string, object>;
                    if (receiveDataRune == null)
                    {
                        continue;
                    }

                    Rune rune = SingletonBase<RuneManager>.Instance.GetParseData(receiveDataRune);
                    if (rune == null)
                    {
                        continue;
                    }

                    // The page comes from RuneManager.GetRunePageNumber applied to the rune's
                    // _Pos.
                    int pageNumber = SingletonBase<RuneManager>.Instance.GetRunePageNumber(rune._Pos);

                    SingletonBase<RuneManager>.Instance.OtherEquip(pageNumber, rune._Sequence, rune);
                }
            }
        }

        // pet
        if (dataField.ContainsKey("pet"))
        {
            ArrayList petList = dataField["pet"] as ArrayList;

            if (petList != null)
            {
                // 펫 파싱하면서 ID 백업한다.
                var list = new List<int>();
                // CreatePetInfoList fills list with pet ids through ref while building the infos;
                // both go to SetPetList.
                List<PetInfo> petInfo = PetInfo.CreatePetInfoList(petList, ref list);

                SingletonGameObjectBase<PetManager>.Instance.SetPetList(charSeq, list, petInfo);
                // Conversion values are computed for this seq without explicit stats, unlike the
                // AI player path, which passes the reply's stats.
                SingletonGameObjectBase<PetManager>.Instance.SetPetStatConversionValuse(charSeq);
            }
        }

        // skill
        if (dataField.ContainsKey("skill"))
        {
            ArrayList skillArray = dataField["skill"] as ArrayList;
            // The skill value is passed through; when it is not an array, SetSkillList receives
            // null.
            SingletonBase<CharacterSkillManager>.Instance.SetSkillList(charSeq, skillArray);
        }
    }

    /// <summary>
    /// 비동기식 PvP 정보 요청
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestInformAsyncPvps(System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        int sentIndex = NetworkManager.instance.SendRequest(160201, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Fills AsyncPvpManager and the hero's league coin from the async PvP info reply. Each block
    /// is optional. RefreshUI runs only with a lists block, and the property list is refreshed at
    /// the end in every case, even with no DataField.
    /// </summary>
    private void ReceiveInformAsyncPvps(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataField != null)
            {
                if (dataField.ContainsKey("character"))
                {
                    Dictionary<string, object> character = dataField["character"] as Dictionary<string, object>;
                    // The coin resets to 0 when character lacks the key, overwriting any earlier
                    // value.
                    int coin = 0;

                    if (character.ContainsKey("async_pvp_league_coin"))
                    {
                        coin = System.Convert.ToInt32(character["async_pvp_league_coin"]);
                    }

                    SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_asyncLeagueCoin(coin);
                }

                if (dataField.ContainsKey("daily"))
                {
                    Dictionary<string, object> daily = dataField["daily"] as Dictionary<string, object>;
                    if (daily != null)
                    {
                        AsyncPvpDailyInfo dailyInfo = new AsyncPvpDailyInfo(daily);
                        SingletonGameObjectBase<AsyncPvpManager>.Instance.SetDailyInfo(dailyInfo);
                    }
                }

                if (dataField.ContainsKey("advancement"))
                {
                    int advancement = System.Convert.ToInt32(dataField["advancement"]);
                    // For advancement and compensation, 1 means true and any other value means
                    // false.
                    SingletonGameObjectBase<AsyncPvpManager>.Instance.SetAdvancement((advancement == 1) ? true : false);
                }

                if (dataField.ContainsKey("compensation"))
                {
                    int compensation = System.Convert.ToInt32(dataField["compensation"]);
                    SingletonGameObjectBase<AsyncPvpManager>.Instance.SetDCompensation((compensation == 1) ? true : false);
                }

                if (dataField.ContainsKey("advance"))
                {
                    // The advance and season blocks pass through unparsed; a value that is not a
                    // dictionary arrives as null.
                    SingletonGameObjectBase<AsyncPvpManager>.Instance.SetAdvanceList(dataField["advance"] as Dictionary<string, object>);
                }

                if (dataField.ContainsKey("current_season"))
                {
                    SingletonGameObjectBase<AsyncPvpManager>.Instance.SetCurSeasonInfo(dataField["current_season"] as Dictionary<string, object>);
                }

                if (dataField.ContainsKey("week_season"))
                {
                    SingletonGameObjectBase<AsyncPvpManager>.Instance.SetWeekSeasonInfo(dataField["week_season"] as Dictionary<string, object>);
                }

                if (dataField.ContainsKey("last_season"))
                {
                    SingletonGameObjectBase<AsyncPvpManager>.Instance.SetLastSeasonInfo(dataField["last_season"] as Dictionary<string, object>);
                }

                // Own stats default to 0 one by one; wpoint feeds the winnings argument.
                int totalParticipant = 0;
                if (dataField.ContainsKey("participant"))
                {
                    totalParticipant = System.Convert.ToInt32(dataField["participant"]);
                }
                int score = 0;
                if (dataField.ContainsKey("point"))
                {
                    score = System.Convert.ToInt32(dataField["point"]);
                }
                int rank = 0;
                if (dataField.ContainsKey("rank"))
                {
                    rank = System.Convert.ToInt32(dataField["rank"]);
                }
                int win = 0;
                if (dataField.ContainsKey("victory"))
                {
                    win = System.Convert.ToInt32(dataField["victory"]);
                }
                int lose = 0;
                if (dataField.ContainsKey("defeat"))
                {
                    lose = System.Convert.ToInt32(dataField["defeat"]);
                }
                int winnings = 0;
                if (dataField.ContainsKey("wpoint"))
                {
                    winnings = System.Convert.ToInt32(dataField["wpoint"]);
                }

                SingletonGameObjectBase<AsyncPvpManager>.Instance.SetMyInfo(score, rank, totalParticipant, win, lose, winnings);

                if (dataField.ContainsKey("lists"))
                {
                    Dictionary<string, object> lists = dataField["lists"] as Dictionary<string, object>;


                    if (lists != null)
                    {
                        // challenge, total and friend map to InfoType Challenge, League and
                        // Friend. Each value is cast to ArrayList, so it must be an array.
                        if (lists.ContainsKey("challenge"))
                        {
                            SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceiveAsyncPvpInfoList(
                                AsyncPvpInfo.InfoType.Challenge,
                                SingletonGameObjectBase<AsyncPvpManager>.Instance.GetListFromReceiveData(AsyncPvpInfo.InfoType.Challenge, (ArrayList)lists["challenge"]));
                        }

                        if (lists.ContainsKey("total"))
                        {
                            SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceiveAsyncPvpInfoList(
                                AsyncPvpInfo.InfoType.League,
                                SingletonGameObjectBase<AsyncPvpManager>.Instance.GetListFromReceiveData(AsyncPvpInfo.InfoType.League, (ArrayList)lists["total"]));
                        }

                        if (lists.ContainsKey("friend"))
                        {
                            SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceiveAsyncPvpInfoList(
                                AsyncPvpInfo.InfoType.Friend,
                                SingletonGameObjectBase<AsyncPvpManager>.Instance.GetListFromReceiveData(AsyncPvpInfo.InfoType.Friend, (ArrayList)lists["friend"]));
                        }
                    }


                    // Runs whenever the lists key exists, even if its value is not a dictionary.
                    SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshUI();
                }
            }
        }

        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    /// <summary>
    /// 비동기식 PvP 결과보고
    /// </summary>
    /// <param name="resultType"></param>
    /// <param name="afterEvent"></param>
    public void RequestResultAsyncPvp(AsyncPvpManager.ResultType resultType, System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // The result enum is sent as its integer value.
        requestData.AddData("result", (int)resultType);
        int sentIndex = NetworkManager.instance.SendRequest(160202, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }

    /// <summary>
    /// Collects point and rank both from character and from the top level, applies exp to the hero,
    /// then passes both pairs to AsyncPvpManager.ReceiveResult.
    /// </summary>
    private void ReceiveResultAsyncPvp(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        string result = string.Empty;
        if (dataField.ContainsKey("result"))
        {
            result = dataField["result"] as string;
            if (result == "win")
            {
                SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_AsyncPvp_Victory, 1, false);
            }
        }

        int point = 0;
        int rank = 0;
        if (dataField.ContainsKey("character"))
        {
            Dictionary<string, object> character = dataField["character"] as Dictionary<string, object>;
            if (character != null)
            {
                if (character.ContainsKey("point"))
                    point = System.Convert.ToInt32(character["point"]);
                if (character.ContainsKey("rank"))
                    rank = System.Convert.ToInt32(character["rank"]);
            }
        }
        int exp = 0;
        if (dataField.ContainsKey("exp"))
            exp = System.Convert.ToInt32(dataField["exp"]);
        int coin = 0;
        if (dataField.ContainsKey("coin"))
            coin = System.Convert.ToInt32(dataField["coin"]);
        int localpoint = 0;
        if (dataField.ContainsKey("point"))
            localpoint = System.Convert.ToInt32(dataField["point"]);
        int localRank = 0;
        if (dataField.ContainsKey("rank"))
            localRank = System.Convert.ToInt32(dataField["rank"]);

        //reward

        if (dataField.ContainsKey("reward"))
        {
            Dictionary<string, object> reward = dataField["reward"] as Dictionary<string, object>;
            if (reward != null)
            {
            }
        }
        // Exp is applied even when it is 0 or absent, with the same three-step sequence as the
        // other result handlers.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(exp, LevelType.Normal);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp(LevelType.Normal);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp(LevelType.Normal);
        // Order: result text, character point, top-level point, character rank, top-level rank,
        // coin, exp.
        SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceiveResult(result, point, localpoint, rank, localRank, coin, exp);
    }

    /// <summary>
    /// 비동기식 PvP 도전 신청
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestJoinAsyncPvp(int targetCharSeq, int challengeIndex, System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        requestData.AddData("target_seq", targetCharSeq);
        // challengeIndex is sent under challenge next to the target's seq.
        requestData.AddData("challenge", challengeIndex);
        int sentIndex = NetworkManager.instance.SendRequest(160203, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Reports the join to AsyncPvpManager before counting one async PvP play; the reply body is
    /// not read.
    /// </summary>
    private void ReceiveJoinAsyncPvp(Dictionary<string, object> receivedData)
    {
        SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceiveJoinAsyncPvp();

        // 비동기 pvp 도전 미션 체크
        SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_AsyncPvp_Play, 1, false);
    }

    /// <summary>
    /// 비동기 PvP 도전 구매
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestPurchaseJoinAsyncPvp(System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        int sentIndex = NetworkManager.instance.SendRequest(160204, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Updates the daily info and gem count from the reply, then notifies AsyncPvpManager in every
    /// case, even with no DataField.
    /// </summary>
    private void ReceivePurchaseJoinAsyncPvp(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            List<AsyncPvpInfo> infos = new List<AsyncPvpInfo>();

            if (dataField != null)
            {
                if (dataField.ContainsKey("daily"))
                {
                    Dictionary<string, object> daily = dataField["daily"] as Dictionary<string, object>;
                    if (daily != null)
                    {
                        AsyncPvpDailyInfo dailyInfo = new AsyncPvpDailyInfo(daily);
                        SingletonGameObjectBase<AsyncPvpManager>.Instance.SetDailyInfo(dailyInfo);
                    }
                }

                if (dataField.ContainsKey("character"))
                {
                    Dictionary<string, object> character = dataField["character"] as Dictionary<string, object>;
                    if (character != null && character.ContainsKey("cash"))
                    {
                        // cash replaces the gem total through SetGem rather than being added to
                        // it.
                        SingletonBase<GameInfo>.Instance._userInfo.SetGem(System.Convert.ToInt32(character["cash"]));
                    }
                }
            }
        }

        SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceivePuchaseJoinAsyncPvp();
    }

    /// <summary>
    /// 비동기식 PvP 도전 갱신 신청
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestRenewAsyncPvp(System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        int sentIndex = NetworkManager.instance.SendRequest(160205, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Refreshes the daily info and challenge list when present, then always refreshes only the
    /// challenge view.
    /// </summary>
    private void ReceiveRenewAsyncPvp(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (dataField != null)
            {
                if (dataField.ContainsKey("daily"))
                {
                    Dictionary<string, object> daily = dataField["daily"] as Dictionary<string, object>;
                    if (daily != null)
                    {
                        AsyncPvpDailyInfo dailyInfo = new AsyncPvpDailyInfo(daily);
                        SingletonGameObjectBase<AsyncPvpManager>.Instance.SetDailyInfo(dailyInfo);
                    }
                }

                if (dataField.ContainsKey("challenge"))
                {
                    SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceiveAsyncPvpInfoList(
                        AsyncPvpInfo.InfoType.Challenge,
                        SingletonGameObjectBase<AsyncPvpManager>.Instance.GetListFromReceiveData(AsyncPvpInfo.InfoType.Challenge, (ArrayList)dataField["challenge"]));

                }
            }
        }

        SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshUI(AsyncPvpInfo.InfoType.Challenge);
    }

    /// <summary>
    /// async pvp 도전 갱신 구매
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestPurchaseRenewAsyncPvp(System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        int sentIndex = NetworkManager.instance.SendRequest(160206, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Same daily and gem handling as the join purchase, ending with the renew purchase notice to
    /// AsyncPvpManager.
    /// </summary>
    private void ReceivePurchaseRenewAsyncPvp(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            List<AsyncPvpInfo> infos = new List<AsyncPvpInfo>();

            if (dataField != null)
            {
                if (dataField.ContainsKey("daily"))
                {
                    Dictionary<string, object> daily = dataField["daily"] as Dictionary<string, object>;
                    if (daily != null)
                    {
                        AsyncPvpDailyInfo dailyInfo = new AsyncPvpDailyInfo(daily);
                        SingletonGameObjectBase<AsyncPvpManager>.Instance.SetDailyInfo(dailyInfo);
                    }
                }

                if (dataField.ContainsKey("character"))
                {
                    Dictionary<string, object> character = dataField["character"] as Dictionary<string, object>;
                    if (character != null && character.ContainsKey("cash"))
                    {
                        SingletonBase<GameInfo>.Instance._userInfo.SetGem(System.Convert.ToInt32(character["cash"]));
                    }
                }
            }
        }

        SingletonGameObjectBase<AsyncPvpManager>.Instance.ReceivePurchaseRenew();
    }

    /// <summary>
    /// 컨텐츠 입장권 상태 요청
    /// </summary>
    /// <param name="modeType">추가적으로 요청할 컨텐츠 타입 - 이너피니티는 데일리 던전 기본으로 포함됩니다.</param>
    /// <param name="afterEvent"></param>
    public void RequestInformModeTicket(Constants.ModeType modeType, System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        // Builds the mode name list from enum names. pvp expands to pvp_async and pvp_sync;
        // infinity or dailyDungeon sends both infinity and dailyDungeon; pvp_async, pvp_sync and
        // relay send themselves; all and any other type send an empty list.
        ArrayList modes = new ArrayList();

        switch (modeType)
        {
            case Constants.ModeType.pvp:
                modes.Add(Constants.ModeType.pvp_async.ToString());
                modes.Add(Constants.ModeType.pvp_sync.ToString());
                break;
            case Constants.ModeType.pvp_async:
            case Constants.ModeType.pvp_sync:
            case Constants.ModeType.relay:
                modes.Add(modeType.ToString());
                break;
            case Constants.ModeType.infinity:
            case Constants.ModeType.dailyDungeon:
                modes.Add(Constants.ModeType.infinity.ToString());
                modes.Add(Constants.ModeType.dailyDungeon.ToString());
                break;
            case Constants.ModeType.all:
            default:
                break;
        }

        requestData.AddData("mode", modes);

        int sentIndex = NetworkManager.instance.SendRequest(162000, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Public, unlike the other handlers. Each block is optional. A non-dictionary infinity or
    /// relay block returns and skips every later block, while a bad pvp_async, pvp_sync or raid
    /// block is only skipped itself.
    /// </summary>
    public void ReceiveInformModeTicket(Dictionary<string, object> receivedData)
    {
        // DataField is indexed directly, so the key must be present.
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (dataField.ContainsKey("infinity"))
        {
            Dictionary<string, object> infinityData = dataField["infinity"] as Dictionary<string, object>;
            if (infinityData == null)
            {
                return;
            }

            CharacterInfo mainCharacterInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
            mainCharacterInfo.SetParseTicketInfo(ModeTicketInfo.TicketType.Infinity, infinityData);
        }

        if (dataField.ContainsKey("relay"))
        {
            Dictionary<string, object> relayData = dataField["relay"] as Dictionary<string, object>;
            if (relayData == null)
            {
                return;
            }

            CharacterInfo mainCharacterInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
            mainCharacterInfo.SetParseTicketInfo(ModeTicketInfo.TicketType.BossRelay, relayData);
        }

        if (dataField.ContainsKey("pvp_async"))
        {
            Dictionary<string, object> pvpAsyncData = dataField["pvp_async"] as Dictionary<string, object>;
            if (pvpAsyncData != null)
            {
                AsyncPvpDailyInfo asyncDailyInfo = new AsyncPvpDailyInfo(pvpAsyncData);
                SingletonGameObjectBase<AsyncPvpManager>.Instance.SetDailyInfo(asyncDailyInfo);
            }
        }

        if (dataField.ContainsKey("pvp_sync"))
        {
            Dictionary<string, object> pvpSycData = dataField["pvp_sync"] as Dictionary<string, object>;
            if (pvpSycData != null)
            {
                PVPSystem.EnteringStateParser.Parse(PVPSystem.EnteringState, pvpSycData);
            }
        }

        if (dataField.ContainsKey(Constants.Networks.ProtocolKey.raid))
        {
            Dictionary<string, object> raidData = dataField[Constants.Networks.ProtocolKey.raid] as Dictionary<string, object>;
            if (raidData != null)
            {
                SingletonGameObjectBase<BossRaidManager>.Instance.ParseRaidData(raidData);
            }
        }
    }

    /// <summary>
    /// 이너피니티 입장권 구매
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestPurchaseInfinityTicket(System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        int sentIndex = NetworkManager.instance.SendRequest(160304, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Updates only the hero's infinity ticket state from daily.
    /// </summary>
    private void ReceivedPurchaseInfinityTicket(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (dataField.ContainsKey("daily"))
        {
            Dictionary<string, object> infinityData = dataField["daily"] as Dictionary<string, object>;
            if (infinityData == null)
            {
                return;
            }

            CharacterInfo mainCharacterInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
            mainCharacterInfo.SetParseTicketInfo(ModeTicketInfo.TicketType.Infinity, infinityData);
        }
    }

    /// <summary>
    /// 보스 레이드 입장권 구매
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestPurchaseBossRelayTicket(System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = new ProtocolData(true);
        requestData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        requestData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        requestData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        int sentIndex = NetworkManager.instance.SendRequest(160404, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Whatever the local variable name says, this sets the BossRelay ticket from the daily block.
    /// </summary>
    private void ReceivedPurchaseBossRelayTicket(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (dataField.ContainsKey("daily"))
        {
            Dictionary<string, object> infinityData = dataField["daily"] as Dictionary<string, object>;
            if (infinityData == null)
            {
                return;
            }

            CharacterInfo mainCharacterInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
            mainCharacterInfo.SetParseTicketInfo(ModeTicketInfo.TicketType.BossRelay, infinityData);
        }
    }

    /// <summary>
    /// 유저 정보를 요청
    /// </summary>
    /// <param name="targetCharSeq">조사 할 캐릭터의 Seq</param>
    /// <param name="afterEvent">요청 응답 처리</param>
    public void RequestInformRandomAIPlayer(int targetCharSeq, System.Action<bool> afterEvent = null)
    {
        // GameUtil.AllocSendProtocolData supplies the base fields; only target_seq is added here.
        ProtocolData requestData = GameUtil.AllocSendProtocolData();
        requestData.AddData("target_seq", targetCharSeq);
        int sentIndex = NetworkManager.instance.SendRequest(161200, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }
    /// <summary>
    /// Loads a matched AI opponent's equipment, costumes and pets like ReceiveInformPVPUser. Then,
    /// if the stage prepare window is open, it stops the window's wait countdown and shows the
    /// opponent. Here pet is a dictionary with equips and stats, and the user block is required.
    /// </summary>
    private void ReceiveInformRandomAIPlayer(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (!dataField.ContainsKey("character"))
        {
            return;
        }

        Dictionary<string, object> charData = dataField["character"] as Dictionary<string, object>;
        int charSeq = System.Convert.ToInt32(charData[Constants.Networks.ProtocolKey.CharacterSeq]);
        if (charSeq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
        {
            return;
        }

        SingletonBase<ItemManager>.Instance.RemoveInven(charSeq);
        SingletonBase<CostumeManager>.Instance.RemoveInventory(charSeq);

        // user is indexed without a check; its vip_code is read only inside the stage prepare
        // block.
        Dictionary<string, object> userData = dataField["user"] as Dictionary<string, object>;
        if (dataField.ContainsKey("equip"))
        {
            ArrayList equip = dataField["equip"] as ArrayList;
            for (int equipCount = equip.Count, i = 0; i < equipCount; ++i)
            {
                Dictionary<string, object> equipInfo = equip[i] as Dictionary<string, object>;
                if (equipInfo == null)
                {
                    continue;
                }

                SingletonBase<ItemManager>.Instance.CreateAndAddItem(charSeq, equipInfo, InventoryCategory.CharacterEquip);
            }
        }

        if (dataField.ContainsKey("costume"))
        {
            ArrayList costume = dataField["costume"] as ArrayList;
            for (int costumeCount = costume.Count, i = 0; i < costumeCount; ++i)
            {
                Dictionary<string, object> costumeInfo = costume[i] as Dictionary<string, object>;
                if (costumeInfo == null)
                {
                    continue;
                }

                SingletonBase<CostumeManager>.Instance.AddItem(charSeq, costumeInfo);
            }
        }

        SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(charSeq);

        // pet
        if (dataField.ContainsKey("pet"))
        {
            Dictionary<string, object> petData = dataField["pet"] as Dictionary<string, object>;
            if (petData != null)
            {
                // equips is indexed directly, so a pet block must contain it.
                ArrayList petList = petData["equips"] as ArrayList;

                // 펫 파싱하면서 ID 백업한다.
                if (petList != null)
                {
                    var idList = new List<int>();
                    List<PetInfo> petInfo = PetInfo.CreatePetInfoList(petList, ref idList);

                    SingletonGameObjectBase<PetManager>.Instance.SetPetList(charSeq, idList, petInfo);
                }

                if (petData.ContainsKey("stats"))
                {
                    Dictionary<string, object> stats = petData["stats"] as Dictionary<string, object>;
                    if (stats != null)
                    {
                        int hp = System.Convert.ToInt32(stats["hp"]);
                        int mp = System.Convert.ToInt32(stats["mp"]);
                        int atk = System.Convert.ToInt32(stats["atk"]);
                        int def = System.Convert.ToInt32(stats["def"]);
                        // Explicit stat values from the reply are passed; all four keys are
                        // required once stats exists.
                        SingletonGameObjectBase<PetManager>.Instance.SetPetStatConversionValuse(charSeq, hp, mp, atk, def);
                    }
                }
            }
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIStagePrepare.GetDefaultName()))
        {
            UIStagePrepare uiStagePrepare = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStagePrepare.GetDefaultName()) as UIStagePrepare;

            // 대기 취소
            uiStagePrepare.SetWaitCountdown();

            int userSeq = System.Convert.ToInt32(charData[Constants.Networks.ProtocolKey.UserSeq]);
            string charName = (string)charData["character_name"];
            int charCode = System.Convert.ToInt32(charData["character_code"]);
            int[] charLvoELO = GameUtil.Level.GetLevels(System.Convert.ToInt32(charData["character_level_code"]), System.Convert.ToInt32(charData["character_paragon_code"]));
            // The value stored as ELO is GameUtil.GetWeaponForgeLevel for the opponent's seq,
            // computed after the equipment above has been loaded.
            int ELO = GameUtil.GetWeaponForgeLevel(charSeq);
            // The VIP level comes from GameUtil.VipCode2Level here, a third way this class turns
            // vip_code into a level.
            int charVipLevel = GameUtil.VipCode2Level(System.Convert.ToInt32(userData["vip_code"]));
            int charRank = System.Convert.ToInt32(charData["character_gs"]);

            // charLvoELO holds [level, paragon] from GetLevels, and character_gs is passed as the
            // rank value.
            uiStagePrepare.SetAIPlayer(new PartyMatchedPlayerInfo(userSeq, charSeq, charName, charCode,
                charLvoELO[0],
                charLvoELO[1], ELO, charVipLevel, charRank));
        }
    }

    public void RequestInformFriendlyPVP(System.Action<bool> afterEvent = null)
    {
        // Sends only the allocated base fields.
        ProtocolData requestData = GameUtil.AllocSendProtocolData();
        int sentIndex = NetworkManager.instance.SendRequest(162100, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }

    /// <summary>
    /// Reads the sync PvP record from a pvp_sync block; once that block is a dictionary, character
    /// and all the listed fields must exist.
    /// </summary>
    private void ReceiveInformFriendlyPVP(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }
        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        if (dataField.ContainsKey("pvp_sync"))
        {
            Dictionary<string, object> pvp_syncData = dataField["pvp_sync"] as Dictionary<string, object>;
            if (pvp_syncData != null)
            {
                Dictionary<string, object> characterData = pvp_syncData["character"] as Dictionary<string, object>;
                // Same argument order as in ReceiveInformPVP: hero seq, rank, point, victories,
                // defeats, season plays, participants, winning streak. Participants come from
                // character here.
                SingletonGameObjectBase<ModeInfoManager>.Instance.SetModeRewardInfoList(
                        ModeInfoManager.ModeType.Pvp,
                        new PvpRewardInfo(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, System.Convert.ToInt32(characterData["rank"]), System.Convert.ToInt32(characterData["point"]),
                        System.Convert.ToInt32(pvp_syncData["victory"]), System.Convert.ToInt32(pvp_syncData["defeat"]), System.Convert.ToInt32(pvp_syncData["season_play"]),
                        System.Convert.ToInt32(characterData["participant"]), System.Convert.ToInt32(pvp_syncData["ing_victory"]), null));
            }
        }
    }

    /// <summary>
    /// daily던전 정보 요청
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestDailyDungeonInform(System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = GameUtil.AllocSendProtocolData();
        int sentIndex = NetworkManager.instance.SendRequest(160601, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }

    private void ReceiveDailyDungeonInfo(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        // Hands the whole DataField to ModeDailyDungeonManager without parsing it here.
        SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.RecvDailyDungeonInfo(dataField);
    }

    /// <summary>
    /// daily던전 시작 알림
    /// </summary>
    /// <param name="afterEvent"></param>
    public void RequestStartDailyDungeon(System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = GameUtil.AllocSendProtocolData();
        // The dungeon code currently held by ModeDailyDungeonManager is sent under round, so it
        // must be set before this call.
        requestData.AddData("round", SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._currentDungeonCode);
        int sentIndex = NetworkManager.instance.SendRequest(160603, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }

    private void ReceiveStartDailyDungeon(Dictionary<string, object> receivedData)
    {
        // Raises the quest event, when one is registered, before telling the manager that the
        // start was accepted.
        if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.PlayDailyDungeon))
        {
            SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, new PlayDailyDungeonEvent());
        }

        SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.RecvDailyDungeonStart();
    }

    /// <summary>
    /// daily던전 결과 보고
    /// </summary>
    /// <param name="isSuccess">성공 유무</param>
    /// <param name="afterEvent">요청 응답 처리</param>
    public void RequestResultDailyDungeon(bool isSuccess, System.Action<bool> afterEvent = null)
    {
        ProtocolData requestData = GameUtil.AllocSendProtocolData();
        // Encodes success as 1 or 0, then counts killed monsters by their table category.
        requestData.AddData("result", isSuccess ? 1 : 0);

        int normalCount = 0;
        int eliteCount = 0;
        int bossCount = 0;

        // 몬스터 정보
        Dictionary<string, int> deadMonsterList = SingletonGameObjectBase<ObjectManager>.Instance.GetDeadMonsterList(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
        // Dead monsters under the hero's actor root come keyed by monster code string, each with a
        // kill count.
        foreach (var deadMonsterData in deadMonsterList)
        {
            string deadMonsterCode = deadMonsterData.Key;
            int monstercode = 0;
            // Non-numeric codes, special monsters and codes without a sort_type entry are left out
            // of every count.
            if (!int.TryParse(deadMonsterCode, out monstercode))
            {
                continue;
            }

            if (SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.IsSpecialMonster(monstercode))
            {
                continue;
            }

            if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(monstercode, "sort_type"))
            {
                continue;
            }

            int sortType = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(monstercode, "sort_type"));
            // Sort types 1, 2 and 4 add to normal, elite and boss; any other type is dropped. E.g.
            // {"1001": 3, "1002": 1} with sort types 1 and 4 gives normal 3, elite 0, boss 1.
            switch (sortType)
            {
                case 1:
                    normalCount += deadMonsterData.Value;
                    break;
                case 2:
                    eliteCount += deadMonsterData.Value;
                    break;
                case 4:// boss
                    bossCount += deadMonsterData.Value;
                    break;
            }
        }

        // 보고
        requestData.AddData("normal_monster_count", normalCount);
        requestData.AddData("elite_monster_count", eliteCount);
        requestData.AddData("boss_monster_count", bossCount);

        ArrayList specialMonsterHP = new ArrayList();

        // Special monsters are reported separately as HP values, copied into an ArrayList in the
        // manager's order.
        List<float> specialMonsterHPList = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.GetSpecialMonsterHPList();
        for (int i = 0; i < specialMonsterHPList.Count; ++i)
        {
            specialMonsterHP.Add(specialMonsterHPList[i]);
        }

        requestData.AddData("special_monster", specialMonsterHP);

        int sentIndex = NetworkManager.instance.SendRequest(160602, requestData, true);
        SetProcessAfterEvent(sentIndex, afterEvent);
    }

    private void ReceiveResultDailyDungeon(Dictionary<string, object> receivedData)
    {
        if (!receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField))
        {
            return;
        }

        Dictionary<string, object> dataField = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
        if (dataField == null)
        {
            return;
        }

        // Hands the result DataField straight to ModeDailyDungeonManager.
        SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.RecvDailyDungeonResult(dataField);
    }
}
