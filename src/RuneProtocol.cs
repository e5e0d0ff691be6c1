/*
 * Builds the client side of the rune network exchanges: request methods send inventory, page
 * purchase, compose, equip, unequip, buy and scroll requests, and Process routes each server reply
 * to a handler that updates RuneManager, GameInfo, achievements and the UI. Every request sends
 * the user sequence, server ID and current hero sequence, shows the loading indicator, and adds
 * HideLodingIndicator to the caller's callback before handing it to SetProcessAfterEvent. The
 * equip, unequip and buy requests share one command code, as do the two compose variants, so the
 * requester first records a pending type in a field. Process reads that field to pick the handler,
 * then resets it to None. Error also resets the pending fields.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RuneProtocol : ProtocolBase
{
    public enum RunePageOrInvenInfoType
    {
        Page = 0,
        Inven,
        None,
    }

    /// <summary>
    /// Pending kind of the shared EquipOrUnEquipOrBuy command. The matching request method sets it
    /// before sending, and Process uses it to choose the reply handler. Only SetBuySwitch can set
    /// CheatBuy.
    /// </summary>
    public enum RuneEquipOrUnEquipOrBuyType
    {
        Equip = 0,
        UnEquip,
        Buy,
        CheatBuy,
        None,
    }

    /// <summary>
    /// Pending kind of the shared Combine command. RequestCombine sets Compose and
    /// RequestDesignCombine sets DesignCompose, so Process can tell the two replies apart.
    /// </summary>
    public enum RuneComposeType
    {
        Compose = 0,
        DesignCompose,
        None,
    }

    private RunePageOrInvenInfoType _runePageOrInvenInfoType = RunePageOrInvenInfoType.None;
    /// <summary>
    /// Both pending fields hold one value each. If two requests on the same shared command go out
    /// before a reply arrives, the later request's type routes every reply that follows.
    /// </summary>
    private RuneEquipOrUnEquipOrBuyType _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.None;
    private RuneComposeType _runeComposeType = RuneComposeType.None;

    /// <summary>
    /// After the base error handling, all pending types go back to None. A later reply is then not
    /// sent to the handler of a request that failed.
    /// </summary>
    public override void Error(Dictionary<string, object> receivedData)
    {
        base.Error(receivedData);

        _runePageOrInvenInfoType = RunePageOrInvenInfoType.None;
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.None;
        _runeComposeType = RuneComposeType.None;
    }

	/// <summary>
	/// Replies without a command key are ignored. A command value that matches no case falls
	/// through to default and is ignored as well.
	/// </summary>
	public override void Process(Dictionary<string, object> receivedData)
	{
		base.Process(receivedData);

        if(receivedData.ContainsKey(Constants.Networks.ProtocolKey.Command) == true)
        {
            // The command arrives boxed in the dictionary. It is converted to int first and then
            // cast to the Rune protocol enum.
            Constants.Networks.Protocols.Rune command = (Constants.Networks.Protocols.Rune)Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);

            switch(command)
            {
                case Constants.Networks.Protocols.Rune.InformRunes :
                    ReceivedInformRunes(receivedData);
                    break;

                // The server uses one command for equip, unequip and buy, so the reply is routed
                // by the type recorded when the request was sent. If that type is None, no handler
                // runs.
                case Constants.Networks.Protocols.Rune.EquipOrUnEquipOrBuy :
                    switch(_runeEquipOrUnEquipOrBuyType)
                    {
                        case RuneEquipOrUnEquipOrBuyType.Equip :
                            ReceivedEquip(receivedData);
                            break;

                        case RuneEquipOrUnEquipOrBuyType.UnEquip :
                            ReceivedUnEquip(receivedData);
                            break;

                        case RuneEquipOrUnEquipOrBuyType.Buy :
                            ReceivedBuy(receivedData);
                            break;

                        case RuneEquipOrUnEquipOrBuyType.CheatBuy :
                            ReceivedCheatBuy(receivedData);
                            break;
                    }
                    
                    // The handlers already clear this field themselves. Clearing it here too
                    // covers the case where no inner case matched.
                    _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.None;
                    break;

                case Constants.Networks.Protocols.Rune.RunePageBuy :
                    ReceivedPageBuy(receivedData);
                    break;

                // Compose and design compose replies share this command and are routed by
                // _runeComposeType. The field is then cleared, whether or not a handler ran.
                case Constants.Networks.Protocols.Rune.Combine :
                    switch(_runeComposeType)
                    {
                        case RuneComposeType.Compose:
                            ReceivedCombine(receivedData);
                            break;

                        case RuneComposeType.DesignCompose:
                            ReceivedDesignCombine(receivedData);
                            break;
                    }
                    _runeComposeType = RuneComposeType.None;
                    break;

                case Constants.Networks.Protocols.Rune.CreateDesign:
                    ReceivedCreateDesign(receivedData);
                    break;

                default :
                    break;
            }
        }
	}

    /// <summary>
    /// Lets outside code choose the pending type directly. It is the only way, here, to route a
    /// reply to ReceivedCheatBuy.
    /// </summary>
    public void SetBuySwitch(RuneEquipOrUnEquipOrBuyType runeType)
    {
        _runeEquipOrUnEquipOrBuyType = runeType;
    }

    /// <summary>
    /// Asks for the full rune list. ReceivedInformRunes rebuilds the local inventories from the
    /// reply.
    /// </summary>
    public void RequestInformRunes(System.Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = new ProtocolData();

        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        UILoadingIndicator.Show();
        // When afterEvent is null, += leaves a delegate holding only HideLodingIndicator, so the
        // indicator is still hidden. Combined delegates run in the order they were added, so the
        // caller's callback runs before the indicator hides.
        afterEvent += HideLodingIndicator;

        var sendSequence = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Rune.InformRunes,
                                                        protocolData, true);


        // The send sequence returned by SendRequest and the combined callback go to
        // SetProcessAfterEvent in the base class.
        SetProcessAfterEvent(sendSequence, afterEvent);
    }

    /// <summary>
    /// Requests the purchase of rune page targetPage. ReceivedPageBuy applies the new hero coin
    /// balance and the unlocked-page string.
    /// </summary>
    public void RequestRunePageBuy(int targetPage, System.Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = new ProtocolData();

        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        protocolData.AddData("page", targetPage);

        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;

        var sendSequence = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Rune.RunePageBuy,
                                                        protocolData, true);


        SetProcessAfterEvent(sendSequence, afterEvent);
    }

    /// <summary>
    /// The pending compose type is set before anything is sent, so the reply will be routed to
    /// ReceivedCombine.
    /// </summary>
    public void RequestCombine(List<int> runeOrDeisnSeqList, System.Action<bool> afterEvent = null)
    {
        _runeComposeType = RuneComposeType.Compose;


        ProtocolData protocolData = new ProtocolData();

        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        // design_by 0 marks a plain compose. RequestDesignCombine sends 1 instead.
        protocolData.AddData("design_by", 0);
        // Keys are 1-based and follow list order. For example, the list [11, 42] sends idx_1=11
        // and idx_2=42. An empty list sends no idx keys.
        for (int i = 0; i < runeOrDeisnSeqList.Count; i++)
        {
            protocolData.AddData(string.Format("idx_{0}", i + 1), runeOrDeisnSeqList[i]);
        }

        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;

        var sendSequence = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Rune.Combine,
                                                        protocolData, true);


        SetProcessAfterEvent(sendSequence, afterEvent);

        // The quest event is raised as soon as the request is sent, not when the reply arrives. It
        // is raised only when QuestManager reports a RuneCompose event.
        if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.RuneCompose) == true)
        {
            SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, new RuneComposeEvent(runeOrDeisnSeqList));
        }
    }

    /// <summary>
    /// Design compose works on a single rune. The three design item slots come from RuneManager's
    /// current design selection.
    /// </summary>
    public void RequestDesignCombine(int runeIdx, System.Action<bool> afterEvent = null)
    {
        _runeComposeType = RuneComposeType.DesignCompose;


        ProtocolData protocolData = new ProtocolData();

        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        protocolData.AddData("design_by", 1);

        // A slot's item index is sent only when its key is present and its value is non-null.
        // Missing slots are left out of the request, and a null dictionary sends none of them.
        var designerItems = SingletonBase<RuneManager>.Instance.GetAllRuneDesign();
        if(null != designerItems)
        {
            if(designerItems.ContainsKey(RuneConstant.RuneDesignType.DesignAdvancement) && designerItems[RuneConstant.RuneDesignType.DesignAdvancement] != null)
            {
                protocolData.AddData("design_item_rank", designerItems[RuneConstant.RuneDesignType.DesignAdvancement]._ItemIdx);
            }
            if(designerItems.ContainsKey(RuneConstant.RuneDesignType.DesignOption) && designerItems[RuneConstant.RuneDesignType.DesignOption] != null)
            {
                protocolData.AddData("design_item_option", designerItems[RuneConstant.RuneDesignType.DesignOption]._ItemIdx);
            }
            if(designerItems.ContainsKey(RuneConstant.RuneDesignType.DesignShape) && designerItems[RuneConstant.RuneDesignType.DesignShape] != null)
            {
                protocolData.AddData("design_item_shape", designerItems[RuneConstant.RuneDesignType.DesignShape]._ItemIdx);
            }
        }

        // A single rune always goes under idx_1, which matches the first key RequestCombine would
        // use.
        protocolData.AddData(string.Format("idx_{0}", 1), runeIdx);

        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;

        var sendSequence = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Rune.Combine,
                                                        protocolData, true);

        SetProcessAfterEvent(sendSequence, afterEvent);
    }

    /// <summary>
    /// The server tells equip, unequip and buy apart by their fields: equip sends rune_equip 1
    /// along with the target slot in rune_equip_place.
    /// </summary>
    public void RequestEquip(int runeIdx, int runeCode, int runeEquipPos, System.Action<bool> afterEvent = null)
    {
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.Equip;
        
        ProtocolData protocolData = new ProtocolData();

        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        protocolData.AddData("idx", runeIdx);
        protocolData.AddData("rune_code", runeCode);
        protocolData.AddData("rune_equip", 1);
        protocolData.AddData("rune_equip_place", runeEquipPos);

        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;

        var sendSequence = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Rune.EquipOrUnEquipOrBuy,
                                                        protocolData, true);

        SetProcessAfterEvent(sendSequence, afterEvent);
    }

    /// <summary>
    /// Same payload shape as RequestEquip, but with rune_equip 0. The reply is routed to
    /// ReceivedUnEquip.
    /// </summary>
    public void RequestUnEquip(int runeIdx, int runeCode, int runeEquipPos, System.Action<bool> afterEvent = null)
    {
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.UnEquip;
        
        ProtocolData protocolData = new ProtocolData();

        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData("idx", runeIdx);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        protocolData.AddData("rune_code", runeCode);
        protocolData.AddData("rune_equip", 0);
        protocolData.AddData("rune_equip_place", runeEquipPos);

        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;

        var sendSequence = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Rune.EquipOrUnEquipOrBuy,
                                                        protocolData, true);

        SetProcessAfterEvent(sendSequence, afterEvent);
    }

	/// <summary>
	/// Buying also uses the shared equip command. It sends idx 0, rune_equip 0 and rune_equip_place
	/// 0, and only rune_code carries the chosen table entry.
	/// </summary>
	public void RequestBuy(int runeTableCode, System.Action<bool> afterEvent = null)
    {
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.Buy;


        ProtocolData protocolData = new ProtocolData ();

        protocolData.AddData ( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData ( Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData("idx", 0);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        protocolData.AddData("rune_code", runeTableCode);
        protocolData.AddData("rune_equip", 0);
        protocolData.AddData("rune_equip_place", 0);

        UILoadingIndicator.Show();
        afterEvent += HideLodingIndicator;

        var sendSequence = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Rune.EquipOrUnEquipOrBuy,
                                                        protocolData, true);

        SetProcessAfterEvent(sendSequence, afterEvent);
	}

	/// <summary>
	/// Sends item_code with the common identity fields. Unlike the other requests it sets no
	/// pending type, so its reply does not depend on the routing fields.
	/// </summary>
	public void RequestCreateScroll(int itemCode, System.Action<bool> afterEvent = null)
	{
		ProtocolData protocolData = new ProtocolData();

		protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		protocolData.AddData("item_code", itemCode);

		UILoadingIndicator.Show();
		afterEvent += HideLodingIndicator;

		var sendSequence = NetworkManager.instance.SendRequest(150005,
														protocolData, true);

		SetProcessAfterEvent(sendSequence, afterEvent);
	}

    /// <summary>
    /// Both local inventories are cleared first, before the payload is checked. A reply carrying
    /// DataField but no usable rune list therefore leaves the player with empty rune inventories.
    /// </summary>
    private void ReceivedInformRunes(Dictionary<string, object> receivedData)
    {
        if(receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) == true)
        {
            SingletonBase<RuneManager>.Instance.ClearUnEquipRune();
            SingletonBase<RuneManager>.Instance.ClearEquipRune();

            var data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (null == data) return;
            // The runes key is read without a ContainsKey check, so the payload must carry it. An
            // empty list returns before the first-packet flag is set.
            var runeDatas = data["runes"] as ArrayList;
            if (null == runeDatas || runeDatas.Count<=0) return;
            // The first-packet flag is set to true for the whole rebuild loop and back to false
            // after it. RuneManager can then tell bulk loading apart from single updates.
            SingletonBase<RuneManager>.Instance.SetFirstRunePacket(true);
            for (int i = 0; i < runeDatas.Count; i++)
            {
                var runeData = runeDatas[i] as Dictionary<string, object>;
                if (null == runeData) continue;

                int characterSeq = Convert.ToInt32(runeData[Constants.Networks.ProtocolKey.CharacterSeq]);

                Rune rune = SingletonBase<RuneManager>.Instance.GetParseData(runeData);
                if (null == rune) continue;

                // The rune's _Equip value decides where it goes. Inventory runes are added to the
                // player's own inventory whatever their character sequence, while EquipInventory
                // runes are split by owner.
                RuneConstant.RuneInventoryType inventoryType = (RuneConstant.RuneInventoryType)rune._Equip;
                switch (inventoryType)
                {
                    case RuneConstant.RuneInventoryType.Inventory:
                        SingletonBase<RuneManager>.Instance._RuneInventory.Add(RuneConstant.RuneInventoryType.Inventory, rune);
                        break;
                    case RuneConstant.RuneInventoryType.EquipInventory:
						int pageNo = SingletonBase<RuneManager>.Instance.GetRunePageNumber(rune._Pos);
                        // Runes equipped by the current hero go to the player's equip inventory.
                        // Runes of any other character go into a per-character RuneInventory, at
                        // the page the rune reports.
                        if (characterSeq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
                        {
							SingletonBase<RuneManager>.Instance._RuneInventory.Add(RuneConstant.RuneInventoryType.EquipInventory, rune);
						}
						else
						{
							// A RuneInventory is created the first time a character sequence
							// appears, so later runes for that character join the same inventory.
							if (!SingletonBase<RuneManager>.Instance._otherPlayerRuneInventory.ContainsKey(characterSeq))
							{
								SingletonBase<RuneManager>.Instance._otherPlayerRuneInventory.Add(characterSeq, new RuneInventory());
							}
							SingletonBase<RuneManager>.Instance._otherPlayerRuneInventory[characterSeq].Equip(rune.GetEquippedPage(), rune);
						}
                        break;
                }
            }
            // If parsing throws during the loop, this reset is never reached.
            SingletonBase<RuneManager>.Instance.SetFirstRunePacket(false);
        }
    }

    /// <summary>
    /// Applies the equip reply. Hero coin and cash update only when their keys are present, and the
    /// changed runes are then equipped into the current rune page.
    /// </summary>
    private void ReceivedEquip(Dictionary<string, object> receivedData)
    {
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.None;

        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) == true)
        {
            var data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (null == data) return;

            if (data.ContainsKey("hero_coin") == true)
            {
                SingletonBase<GameInfo>.Instance.SetHeroCoin(Convert.ToInt32(data["hero_coin"]));
            }

            if (data.ContainsKey("cash") == true)
            {
                SingletonBase<GameInfo>.Instance._userInfo.SetGem(Convert.ToInt32(data["cash"]));
            }

            // "Rune".ToLower() yields the key "rune". It is read with the indexer, so the key must
            // be present. An empty list returns early, which also skips the status, UI and score
            // refresh below.
            var runeDatas = data["Rune".ToLower()] as ArrayList;
            if (null == runeDatas || runeDatas.Count <= 0) return;
            for (int i = 0; i < runeDatas.Count; i++)
            {
                var runeData = runeDatas[i] as Dictionary<string, object>;
                if (null == runeData) continue;

                int characterSeq = Convert.ToInt32(runeData[Constants.Networks.ProtocolKey.CharacterSeq]);

                Rune rune = SingletonBase<RuneManager>.Instance.GetParseData(runeData);
                if (null == rune) continue;

                RuneConstant.RuneInventoryType inventoryType = (RuneConstant.RuneInventoryType)rune._Equip;
                switch (inventoryType)
                {
                    case RuneConstant.RuneInventoryType.Inventory:
                        // For the hero, both an Inventory-state rune and an EquipInventory-state
                        // rune are equipped into _CurrentRunePage, not into a page taken from the
                        // rune itself.
                        SingletonBase<RuneManager>.Instance._RuneInventory.Equip(SingletonBase<RuneManager>.Instance._CurrentRunePage, rune);
                        break;
                    case RuneConstant.RuneInventoryType.EquipInventory:
						int pageNo = SingletonBase<RuneManager>.Instance.GetRunePageNumber(rune._Pos);
						if (characterSeq == SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
						{
							SingletonBase<RuneManager>.Instance._RuneInventory.Equip(SingletonBase<RuneManager>.Instance._CurrentRunePage, rune);
						}
						else
						{
							if (!SingletonBase<RuneManager>.Instance._otherPlayerRuneInventory.ContainsKey(characterSeq))
							{
								SingletonBase<RuneManager>.Instance._otherPlayerRuneInventory.Add(characterSeq, new RuneInventory());
							}
							SingletonBase<RuneManager>.Instance._otherPlayerRuneInventory[characterSeq].Equip(rune.GetEquippedPage(), rune);
						}
                        break;
                }
            }

            // Stats are recomputed before the rune inventory and character state windows refresh,
            // so those windows show the new values. CheckHs then refreshes the hero's Gs.
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh();
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIRuneInven.GetDefaultName());
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
			CheckHs();
        }
    }

    /// <summary>
    /// Every parsed rune is unequipped from the current page, whatever its character sequence. The
    /// rune inventory popup is then closed.
    /// </summary>
    private void ReceivedUnEquip(Dictionary<string, object> receivedData)
    {
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.None;

        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) == true)
        {
            var data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (null == data) return;

            if (data.ContainsKey("hero_coin") == true)
            {
                SingletonBase<GameInfo>.Instance.SetHeroCoin(Convert.ToInt32(data["hero_coin"]));
            }

            if (data.ContainsKey("cash") == true)
            {
                SingletonBase<GameInfo>.Instance._userInfo.SetGem(Convert.ToInt32(data["cash"]));
            }

            var runeDatas = data["Rune".ToLower()] as ArrayList;
            if (null == runeDatas || runeDatas.Count <= 0) return;
            for (int i = 0; i < runeDatas.Count; i++)
            {
                var runeData = runeDatas[i] as Dictionary<string, object>;
                if (null == runeData) continue;

                Rune rune = SingletonBase<RuneManager>.Instance.GetParseData(runeData);
                if (null == rune) continue;

                // Unlike the equip handler, this does not check the rune's _Equip state or its
                // owner.
                SingletonBase<RuneManager>.Instance._RuneInventory.UnEquip(SingletonBase<RuneManager>.Instance._CurrentRunePage, rune);
            }

            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh();
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIRuneInven.GetDefaultName());
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
            SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIRuneInvenPopup.GetDefaultName());
            CheckHs();
        }
    }

	/// <summary>
	/// Adds bought runes to the inventory. The rune key may hold a single dictionary or an
	/// ArrayList of dictionaries, and both shapes are handled.
	/// </summary>
	private void ReceivedBuy(Dictionary<string, object> receivedData)
	{
        _runeEquipOrUnEquipOrBuyType = RuneEquipOrUnEquipOrBuyType.None;

        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) == true)
		{
			var data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
			if (null == data) return;

            // A reply without a rune key returns here, before the hero coin, cash and SetMoney
            // updates further down.
            if (data.ContainsKey("Rune".ToLower()) == false) return;

            List<int> newRuneList = new List<int>();

            // The single-dictionary form is tried first. When the cast gives null, the value is
            // read again as an ArrayList, and any entry that is not a dictionary is skipped.
            var runeData = data["Rune".ToLower()] as Dictionary<string, object>;
            if (null == runeData)
            {
                var runeDatas = data["Rune".ToLower()] as ArrayList;
                if (null != runeDatas)
                {
                    for (int i = 0; i < runeDatas.Count; i++)
                    {
                        runeData = runeDatas[i] as Dictionary<string, object>;
                        if (null != runeData)
                        {
                            Rune rune = SingletonBase<RuneManager>.Instance.GetParseData(runeData);
                            if (null != rune)
                            {
                                SingletonBase<RuneManager>.Instance._RuneInventory.Add(RuneConstant.RuneInventoryType.Inventory, rune);
                                RuneConstant.RuneRank newRank = rune.GetTableInfo().GetRankType();
                                // Relies on RuneRank being ordered by rarity: S and every
                                // higher rank count toward the acquisition achievement, one step
                                // per rune.
                                if (newRank >= RuneConstant.RuneRank.S)
                                {
                                    SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Rune, 1);
                                }
                                newRuneList.Add(rune._Sequence);
                            }
                        }
                    }
                }
            }
            else
            {
                Rune rune = SingletonBase<RuneManager>.Instance.GetParseData(runeData);
                if (null != rune)
                {
                    SingletonBase<RuneManager>.Instance._RuneInventory.Add(RuneConstant.RuneInventoryType.Inventory, rune);
                    RuneConstant.RuneRank newRank = rune.GetTableInfo().GetRankType();
                    if (newRank >= RuneConstant.RuneRank.S)
                    {
                        SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Rune, 1);
                    }
                    newRuneList.Add(rune._Sequence);
                }
            }

            if (data.ContainsKey("hero_coin") == true)
            {
                SingletonBase<GameInfo>.Instance.SetHeroCoin(Convert.ToInt32(data["hero_coin"]));
            }

            if (data.ContainsKey("cash") == true)
            {
                SingletonBase<GameInfo>.Instance._userInfo.SetGem(Convert.ToInt32(data["cash"]));
            }

			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIRuneInven.GetDefaultName());
            if(newRuneList.Count > 0)
            {
                // Sequences of the runes just added are stored under NewRunes through GameUtil.
                // Nothing is written when no rune was parsed.
                GameUtil.SetPlayerPrefsFromString("NewRunes", newRuneList);
            }
		}
        // This runs outside the DataField check, so it also runs when DataField is absent. The
        // earlier early returns inside that block skip it.
        SingletonBase<GameInfo>.Instance.SetMoney(receivedData);
	}

    /// <summary>
    /// Applies a page purchase. rune_inven_unlocked is converted to a string and passed to
    /// RuneManager, which reads the page unlock state from it.
    /// </summary>
    private void ReceivedPageBuy(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) == true)
        {
            var data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (null == data) return;

            if (data.ContainsKey("hero_coin") == true)
            {
                SingletonBase<GameInfo>.Instance.SetHeroCoin(Convert.ToInt32(data["hero_coin"]));
            }

            if (data.ContainsKey("rune_inven_unlocked") == true)
            {
                SingletonBase<RuneManager>.Instance.SetRunePageUnLocked(Convert.ToString(data["rune_inven_unlocked"]));
            }
        }
    }

    /// <summary>
    /// Handles a plain compose reply. The resulting rune is recorded as the compose result and
    /// added to the inventory. The compose achievement rises by one, and the acquisition
    /// achievement rises by one more when the rank is S or higher.
    /// </summary>
    private void ReceivedCombine(Dictionary<string, object> receivedData)
    {
        _runeComposeType = RuneComposeType.None;

        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) == true)
        {
            var data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (null == data) return;

            // The gold value is applied through the int overload of SetMoney, and only when the
            // key is present.
            if (data.ContainsKey("gold") == true)
            {
                SingletonBase<GameInfo>.Instance.SetMoney(Convert.ToInt32(data["gold"]));
            }

            var runeData = data["Rune".ToLower()] as Dictionary<string, object>;
            // A missing or non-dictionary rune value returns here, after gold has been updated but
            // before any inventory or achievement change.
            if (null == runeData) return;
            List<int> newRuneList = new List<int>();

            Rune rune = SingletonBase<RuneManager>.Instance.GetParseData(runeData);
            if (null == rune) return;
            SingletonBase<RuneManager>.Instance.SetComposeResultRune(rune);
            SingletonBase<RuneManager>.Instance._RuneInventory.Add(RuneConstant.RuneInventoryType.Inventory, rune);
            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_ComposeRune, 1);
            RuneConstant.RuneRank newRank = rune.GetTableInfo().GetRankType();
            if(newRank >= RuneConstant.RuneRank.S)
            {
                SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Rune, 1);
            }
            newRuneList.Add(rune._Sequence);

            if(newRuneList.Count > 0)
            {
                GameUtil.SetPlayerPrefsFromString("NewRunes", newRuneList);
            }
        }
    }

    /// <summary>
    /// Same flow as ReceivedCombine. It then passes the payload to ItemManager to update item data
    /// and calls SetMoney with the whole reply.
    /// </summary>
    private void ReceivedDesignCombine(Dictionary<string, object> receivedData)
    {
        _runeComposeType = RuneComposeType.None;

        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) == true)
        {
            var data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (null == data) return;

            if (data.ContainsKey("gold") == true)
            {
                SingletonBase<GameInfo>.Instance.SetMoney(Convert.ToInt32(data["gold"]));
            }

            var runeData = data["Rune".ToLower()] as Dictionary<string, object>;
            if (null == runeData) return;
            List<int> newRuneList = new List<int>();

            Rune rune = SingletonBase<RuneManager>.Instance.GetParseData(runeData);
            if (null == rune) return;
            SingletonBase<RuneManager>.Instance.SetComposeResultRune(rune);
            SingletonBase<RuneManager>.Instance._RuneInventory.Add(RuneConstant.RuneInventoryType.Inventory, rune);
            SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_ComposeRune, 1);
            RuneConstant.RuneRank newRank = rune.GetTableInfo().GetRankType();
            if(newRank >= RuneConstant.RuneRank.S)
            {
                SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Rune, 1);
            }
            newRuneList.Add(rune._Sequence);
            if(newRuneList.Count > 0)
            {
                GameUtil.SetPlayerPrefsFromString("NewRunes", newRuneList);
            }
            // Item data is updated only after the rune has been parsed. A null rune returns
            // earlier and skips this call.
            SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
        }
        // Outside the DataField block, as in ReceivedBuy. It therefore also runs when DataField is
        // absent, but is skipped by the early returns inside the block.
        SingletonBase<GameInfo>.Instance.SetMoney(receivedData);
    }

    /// <summary>
    /// Passes the reply payload on to ItemManager.ParseUpdateItemData. When DataField is absent or
    /// not a dictionary, nothing is changed.
    /// </summary>
    private void ReceivedCreateDesign(Dictionary<string, object> receivedData)
    {
        if (receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) == true)
        {
            var data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
            if (null == data) return;

            SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
        }
    }

    private void ReceivedCheatBuy(Dictionary<string, object> receivedData)
    {
    }

    /// <summary>
    /// Called after equip and unequip replies, once stats and UI have refreshed. It asks the
    /// current hero to recompute its Gs through RefreshGs.
    /// </summary>
    private void CheckHs()
    {
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
    }
}
