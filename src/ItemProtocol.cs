/*
 * Sends item, equipment, inventory and costume requests to the game server and applies the
 * matching responses to the client's managers and open screens. Each request method builds a
 * payload of user, server and hero identifiers plus its action fields, sends it through
 * NetworkManager, and passes the returned send index with an optional callback to
 * SetProcessAfterEvent. Several shop and crafting requests also show a loading indicator and
 * append HideLodingIndicator to that callback. Process reads the command id from each response and
 * routes it to one Receive handler. Most handlers first pass the data field to ItemManager's item
 * and gold parsers, then update achievements, quest events or screens. Most handlers expect a
 * dictionary under the data field; the costume equip, unequip, visibility and purchase-list
 * handlers expect a list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemProtocol : ProtocolBase
{
	#region ENUMERATION

	/// <summary>
	/// RequestBuyItems casts this value to int and sends it in the second slot of the Gacha array,
	/// so changing a number here changes what goes on the wire.
	/// </summary>
	public enum BuyType
	{
		Normal = 0,
		Post = 1, // 우편 판매
		CashGacha = 2,
		FreeGacha = 3,
		MileageGacha = 4,
	}

	/// <summary>
	/// Numbering starts at 1, so a default-initialised field of this type holds 0, which matches no
	/// named member.
	/// </summary>
	public enum DecomposeResultType
	{
		Normal = 1,
		Big = 2,
		GreatBig = 3,
	}

	/// <summary>
	/// Numbering starts at 1, so the default value 0 matches no named member.
	/// </summary>
	public enum DecomposeType
	{
		Normal = 1,
		Grade = 2,
	}

	public enum UpdateItem
	{
		ITEM_REMOVE = 0,
		ITEM_ADD = 1,
		ITEM_CHANGE_COUNT = 2,
	}

	#endregion // ENUMERATION

	#region PUBLIC METHOD

	public ItemProtocol() : base() {}

	/// <summary>
	/// 수신된 패킷을 처리함.
	/// </summary>
	/// <param name="receivedData">수신된 패킷.</param>
	public override void Process( Dictionary<string, object> receivedData )
	{
		// base.Process runs first on the same dictionary, before any item-specific handler below.
		base.Process( receivedData );

		// The command is read with Convert.ToInt32, so it may arrive as any numeric type or
		// numeric string. A missing command key throws KeyNotFoundException, and a non-numeric
		// value throws FormatException. Command ids that match no case below are ignored.
		Constants.Networks.Protocols.Item eSubProtocolID = (Constants.Networks.Protocols.Item)System.Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);
		switch( eSubProtocolID )
		{
			case Constants.Networks.Protocols.Item.InformCharacterItems:
				ReceiveInformCharacterItems(receivedData);
				break;
			case Constants.Networks.Protocols.Item.AddInven:
				ReceiveAddInven(receivedData);
				break;
			case Constants.Networks.Protocols.Item.CharacterEquipChange:
				ReceiveCharacterEquipChange(receivedData);
				break;

			// 장비 레벨업 & 장비 진화
			case Constants.Networks.Protocols.Item.EquipLevelup:
				ReceiveEquipLevelup(receivedData);
				break;
			case Constants.Networks.Protocols.Item.EquipEvolve:
				ReceiveEquipEvolve(receivedData);
				break;

			// 장비 분해 & 장비 제작
			case Constants.Networks.Protocols.Item.DecomposeItem:
				ReceiveItemDecompose(receivedData);
				break;
			case Constants.Networks.Protocols.Item.PieceProducedItem:
				ReceivePieceProducedItem(receivedData);
				break;
			// The evolve-material and alchemy commands share one handler, which parses items and
			// gold and then refreshes the character state screen.
			case Constants.Networks.Protocols.Item.EvolveMatarialCreate:
			case Constants.Networks.Protocols.Item.AlchemyItem:
				ReceiveEvolveMaterialCreate(receivedData);
				break;
			case Constants.Networks.Protocols.Item.DecomposeItemAll:
				ReceiveAllExtractEquip(receivedData);
				break;
			case Constants.Networks.Protocols.Item.Sell:
				ReceiveItemSell(receivedData);
				break;
			case Constants.Networks.Protocols.Item.Used:
				ReceiveItemUsed(receivedData);
				break;

			// 인챈트 & 옵션 변경
			case Constants.Networks.Protocols.Item.Enchant:
				ReceiveItemEnchant(receivedData);
				break;
			case Constants.Networks.Protocols.Item.Transfer:
				ReceiveItemTransfer(receivedData);
				break;
			// BuyItem responses go through the same handler as transfer-material purchases, and
			// that handler only parses item and gold changes.
			case Constants.Networks.Protocols.Item.BuyItem:
			case Constants.Networks.Protocols.Item.BuyTransferMaterial:
				ReceiveItemBuyTransferMaterial(receivedData);
				break;
			case Constants.Networks.Protocols.Item.OptionChange:
				ReceiveItemOptionChange(receivedData);
				break;
			case Constants.Networks.Protocols.Item.OptionChangeRevert:
				ReceiveItemOptionChangeRevert(receivedData);
				break;

			// 에픽 보석상자
			case Constants.Networks.Protocols.Item.BoxOpenUse:
				this.ReceiveUseBoxOpen(receivedData);
				break;
			case Constants.Networks.Protocols.Item.BoxOpenKeyBuy:
				this.ReceiveBuyBoxOpenKey(receivedData);
				break;
			case Constants.Networks.Protocols.Item.CostumePurchase:
				ReceiveCostumePurchase(receivedData);
				break;
			case Constants.Networks.Protocols.Item.CostumeEquip:
				ReceiveCostumeEquip(receivedData);
				break;
			case Constants.Networks.Protocols.Item.CostumeUnEquip:
				ReceiveCostumeUnEquip(receivedData);
				break;
			case Constants.Networks.Protocols.Item.CostumeVisible:
				ReceiveCostumeVisible(receivedData);
				break;
			case Constants.Networks.Protocols.Item.CostumeClosetList:
				ReceiveCostumeClosetList(receivedData);
				break;
			case Constants.Networks.Protocols.Item.CostumeEquipsInfo:
				ReceiveCostumeEquips(receivedData);
				break;
			case Constants.Networks.Protocols.Item.CostumeInformList:
				ReceiveCostumeInformList(receivedData);
				break;
		}
	}

	#region 패킷 수신 처리 메소드

	/// <summary>
	/// 패킷 수신 : 인벤토리 정보 (캐릭 정보, 영웅 코드, 인벤토리 ...)
	/// </summary>
	/// <param name="receivedData"></param>
	public void ReceiveInformCharacterItems( Dictionary<string, object> receivedData )
	{
		// Loads the hero's full equipment and costume inventory. A packet without a dictionary
		// data field returns here without touching any manager.
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		if( data == null ) return;

		bool isChangeEquips = false;

		// The first-inventory flag is true only around the equipment parse below and is set back
		// to false before costumes are processed. It is set even when character_inven is absent.
		SingletonBase<ItemManager>.Instance.SetFirstInvenPacket(true);

		// 장비.
		if( data.ContainsKey("character_inven") )
		{
			Dictionary<string, object> invenData = data["character_inven"] as Dictionary<string, object>;
			if( invenData != null )
			{
				List<ItemBase> itemList = SingletonBase<ItemManager>.Instance.ParseItemData(invenData);
				// Any parsed equipment marks the hero's equipment for a refresh. An empty or null
				// list leaves the flag false.
				isChangeEquips = (itemList != null && itemList.Count > 0);
			}
		}

		// 코스튬.
		SingletonBase<ItemManager>.Instance.SetFirstInvenPacket(false);

		int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
		if( data.ContainsKey("costume_inven") )
		{
			ArrayList costumeList = data["costume_inven"] as ArrayList;
			if( costumeList != null )
			{
				// Every costume entry is added to CostumeManager for the current hero. The
				// assignment in the loop can only set the flag to true, so one equipped costume is
				// enough to force a refresh even when the equipment block was empty.
				int i = 0;
				int n = costumeList.Count;
				EquipmentItem newInfo;
				while( i < n )
				{
					newInfo = SingletonBase<CostumeManager>.Instance.AddItem(heroSeq, costumeList[i] as Dictionary<string, object>) as EquipmentItem;
					if( newInfo.IsEquiped ) isChangeEquips = newInfo.IsEquiped;
					++i;
				}
			}
		}

		// The hero's equipment is rebuilt once, after both equipment and costumes are in place,
		// and only when something equipped may have changed.
		if( isChangeEquips ) SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(heroSeq);
	}

	/// <summary>
	/// 패킷 수신 : 인벤토리 구매
	/// </summary>
	/// <param name="receivedData"></param>
	private void ReceiveAddInven( Dictionary<string, object> receivedData )
	{
		// Applies an inventory slot purchase in this order: gold, then the newly opened slot code
		// on the matching inventory category, then a confirmation popup and a bag refresh.
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		SingletonBase<ItemManager>.Instance.ParseGoldData(data);

		int invenType = 0;
		if( data.ContainsKey("inven_kind") )
		{
			invenType = System.Convert.ToInt32(data["inven_kind"]);
			CharacterInventory charInven = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
			int invenCode = 0;
			// inven_code defaults to 0 when absent, and that 0 is still passed to SetOpenSlotCode.
			if( data.ContainsKey("inven_code") ) invenCode = System.Convert.ToInt32(data["inven_code"]);
			if( charInven != null )
			{
				// The received inven_kind is remapped before it is cast to InventoryCategory: 11
				// becomes 1, 21 becomes 3, 31 becomes 4 and 41 becomes 2, and any other value is
				// cast unchanged. For example, inven_kind 21 with inven_code 5 sets slot code 5 on
				// category 3.
				switch( invenType )
				{
					case 11 :
						invenType = 1;
						break;
					case 21 :
						invenType = 3;
						break;
					case 31 :
						invenType = 4;
						break;
					case 41 :
						invenType = 2;
						break;
				}
				// If no info exists for the category, the slot code is not applied.
				InventoryInfo newInfo = charInven.GetInvenInfo(( InventoryCategory )invenType);
				if( newInfo != null ) newInfo.SetOpenSlotCode(invenCode);
			}
		}

		// The popup and bag refresh run whether or not a slot was actually updated above.
		UISystemFadeOutPopUp.Confirm( 920848102, null );
		UICharacterState.CallBagRefresh(true);
	}

	/// <summary>
	/// 패킷 수신 : 영웅의 장비 변경
	/// </summary>
	/// <param name="receivedData"></param>
	private void ReceiveCharacterEquipChange( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		// A missing item_equip or item_wearing key leaves that side as an empty string, which is
		// still passed to SwapEquip.
		string itemEquip 	= string.Empty;
		string itemWearing 	= string.Empty;
		if( data.ContainsKey("item_equip") ) itemEquip = data["item_equip"].ToString();
		if( data.ContainsKey("item_wearing") ) itemWearing = data["item_wearing"].ToString();
		// The swap is applied to the hero's inventory before the bag refresh and gear score
		// recalculation, so both of those read the swapped state.
		SingletonBase<ItemManager>.Instance.GetInventory(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq).SwapEquip(itemEquip, itemWearing);
		UICharacterState.CallBagRefresh(false);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
	}
	#endregion

	#region 장비에 관련된 요청 매소드

	/// <summary>
	/// 장비 분해
	/// </summary>
	/// <param name="items">분해할 장비 시리얼 or 등급(일괄 분해일 경우).</param>
	public void RequestItemDecompose(ArrayList items, System.Action<bool> evt = null)
	{
		// Every ProtocolData request in this class starts with the same three identifiers: the
		// user sequence, the server id and the current hero's sequence. items is sent exactly as
		// the caller built it, whether it holds serials or grades.
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		sendProtocol.AddData("items", items);
		// SendRequest returns an index for this send. Passing that index with the callback to
		// SetProcessAfterEvent ties evt to this particular request, and a null evt is passed
		// through unchanged.
		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.DecomposeItem, sendProtocol);
		SetProcessAfterEvent(sendIndex, evt);
	}

	/// <summary>
	/// 패킷 수신 : 장비 분해
	/// </summary>
	/// <param name="receivedData">수신된 패킷.</param>
	private void ReceiveItemDecompose( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		// Item changes are applied first, so the inventory already reflects the removed equipment
		// when achievements and the result popup run.
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);

		// During auto play, the powder gained is added to the replay results. The hero's stored
		// values are read before ParseGoldData runs on this packet, so the gain is the received
		// total minus the stored total. For example, stored 120 and received 150 adds 30, while a
		// received value that is lower or equal adds nothing.
		if (SingletonGameObjectBase<StageReplayManager>.Instance.IsAutoPlay)
		{
			int nBeforeValue = 0;
			int nAfterValue = 0;
			if (data.ContainsKey("fairy_powder"))
			{
				CharacterInfo pCharInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
				nBeforeValue = pCharInfo._Powder._Value;
				nAfterValue = System.Convert.ToInt32(data["fairy_powder"]);
				if (nAfterValue - nBeforeValue > 0 ) SingletonGameObjectBase<StageReplayManager>.Instance.AddResultValue(eResultValueType.FAIRY_DUST, nAfterValue - nBeforeValue);
			}

			if(data.ContainsKey("luxury_fairy_powder"))
			{
				CharacterInfo pCharInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
				nBeforeValue = pCharInfo._PremiumPowder._Value;
				nAfterValue = System.Convert.ToInt32(data["luxury_fairy_powder"]);
				if (nAfterValue - nBeforeValue > 0 ) SingletonGameObjectBase<StageReplayManager>.Instance.AddResultValue(eResultValueType.STAR_PIECE, nAfterValue - nBeforeValue);
			}
		}

		// Gold and currency fields are parsed only after the auto-play differences above have been
		// taken.
		SingletonBase<ItemManager>.Instance.ParseGoldData(data);

		// Without a display dictionary nothing more happens, so the decompose achievement below is
		// skipped as well.
		if( !data.ContainsKey("display") ) return;
		Dictionary<string, object> displayData = data["display"] as Dictionary<string, object>;

		if( displayData == null ) return;

		ArrayList results = new ArrayList();

		// When the display has an items list, results becomes that same ArrayList object, so the
		// currency entries added below are appended to the packet's own list. Otherwise a fresh
		// empty list is used.
		ArrayList itemsList = displayData.ContainsKey("items") ? displayData["items"] as ArrayList : null;
		if( itemsList != null ) results = itemsList;

		if( data.ContainsKey("item_remove"))
		{
			ArrayList removeItemList = data["item_remove"] as ArrayList;
			if( removeItemList != null )
			{
				int count = 0;
				// Each non-null entry in item_remove counts as one decomposed item, so a list of
				// [a, null, b] reports 2. The count is reported even when it is 0.
				for( int i = 0, size = removeItemList.Count; i < size; ++i )
				{
					if( removeItemList[i] != null ) ++count;
				}
				SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_DecomposeItem, count);
			}
		}

		int value = 0;

		// Each positive currency amount in the display becomes a result entry with a fixed
		// item_code and the amount as item_count. Entries are appended in this order: luxury
		// powder, powder, hero coin. Zero or negative amounts add nothing.
		if( displayData.ContainsKey("luxury_fairy_powder") )
		{
			value = System.Convert.ToInt32( displayData["luxury_fairy_powder"] );
			if( value > 0 ) results.Add( new Dictionary<string, object>(){{ "item_code", 100210021 }, { "item_count", value }} );
		}
		if( displayData.ContainsKey("fairy_powder") )
		{
			value = System.Convert.ToInt32( displayData["fairy_powder"] );
			if( value > 0 ) results.Add( new Dictionary<string, object>(){{ "item_code", 100210020 }, { "item_count", value }} );
		}
		if( displayData.ContainsKey("hero_coin") )
		{
			value = System.Convert.ToInt32( displayData["hero_coin"] );
			if( value > 0 ) results.Add( new Dictionary<string, object>(){{ "item_code", 100210003 }, { "item_count", value }} );
		}
		// The result popup is shown only when the extract screen is already open; otherwise the
		// built results are dropped.
		if( !SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIEquipExtract.GetDefaultName()) ) return;
		UIEquipExtract ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIEquipExtract.GetDefaultName()) as UIEquipExtract;
		
		if( ui == null ) return;
		ui.OpenResultPopup( results );
	}

	/// <summary>
	/// 패킷 수신 : 장비 레벨업
	/// </summary>
	/// <param name="receivedData">수신된 패킷.</param>
	private void ReceiveEquipLevelup( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		// Items are updated before gold, and the quest and achievement checks below then read the
		// same data dictionary.
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
		SingletonBase<ItemManager>.Instance.ParseGoldData(data);

		// The quest event is built only when the quest manager has a listener for item level-up,
		// and it is constructed from the whole data dictionary.
		if( SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent( CommonEventType.ItemLevelUp ) )
		{
			ItemLevelUpEvent levelUp = new ItemLevelUpEvent(data);
			SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, levelUp);
		}

		// Each added inventory entry that carries item_equip reports its item_level to the
		// level-up achievement with the true flag. Entries that are not dictionaries, or that lack
		// item_equip, are skipped. Equipment entries are expected to carry item_level, since it is
		// read without a key check.
		if( data.ContainsKey("item_add") == true )
		{
			Dictionary<string, object> addTableData = data["item_add"] as Dictionary<string, object>;
			if( addTableData.ContainsKey("item_inven") == true )
			{
				ArrayList equipItemList = addTableData["item_inven"] as ArrayList;
				if( equipItemList != null )
				{
					for( int i = 0; i < equipItemList.Count; ++i )
					{
						Dictionary<string, object> equipItemData = equipItemList[i] as Dictionary<string, object>;
						if( equipItemData == null ) continue;

						if( equipItemData.ContainsKey( "item_equip" ) == false) continue;

						int level = System.Convert.ToInt32( equipItemData["item_level"] );
						SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo( AchieveCheckType.Achieve_LevelUpItem, level, true );
					}
				}
			}
		}
	}

	/// <summary>
	/// 패킷 수신 : 장비 진화
	/// </summary>
	/// <param name="receivedData">수신된 패킷.</param>
	private void ReceiveEquipEvolve( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
		SingletonBase<ItemManager>.Instance.ParseGoldData(data);

		// A missing or empty serial_code stops here, so the evolve controller, quest event and
		// achievements are all skipped for that response.
		if( !data.ContainsKey("serial_code") ) return;
		string equipSerial = data["serial_code"].ToString();

		if( equipSerial == string.Empty ) return;
		// The evolve controller is pointed at the evolved serial before quest events and
		// achievements are processed.
		SingletonBase<ItemManager>.Instance._EvolveEquipController.SetTargetEquip( equipSerial );

		if( SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent( CommonEventType.ItemEvolve ) )
		{
			ItemEvolveEvent evolve = new ItemEvolveEvent( equipSerial );
			SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, evolve);
		}

		if( data.ContainsKey("item_add") == true )
		{
			Dictionary<string, object> addTableData = data["item_add"] as Dictionary<string, object>;
			if( addTableData.ContainsKey("item_inven") == true )
			{
				ArrayList equipItemList = addTableData["item_inven"] as ArrayList;
				if( equipItemList != null )
				{
					for( int i = 0; i < equipItemList.Count; ++i )
					{
						Dictionary<string, object> equipItemData = equipItemList[i] as Dictionary<string, object>;
						if( equipItemData == null ) continue;
						if( equipItemData.ContainsKey("item_equip") == false ) continue;
						// 장비 진화 업적.
						SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_EvolveItem, 1);

						// A new item object is built from the entry only to read its rank. Each of
						// the five listed rank codes also counts toward its own grade achievement,
						// while any other rank counts only toward the general evolve achievement
						// above.
						ItemBase evolvedItem = SingletonBase<ItemManager>.Instance.CreateItem( equipItemData );
						ItemRank rank = evolvedItem._ItemTableInfo.GetRank;
						// 진화 등급별 업적
						if( rank._rankCode == 130000003 )
							SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_EvolveItem_Grade_B, 1);
						else if( rank._rankCode == 130000006 )
							SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_EvolveItem_Grade_A, 1);
						else if( rank._rankCode == 130000010 )
							SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_EvolveItem_Grade_S, 1);
						else if( rank._rankCode == 130000014 )
							SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_EvolveItem_Grade_SS, 1);
						else if( rank._rankCode == 130000018 )
							SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_EvolveItem_Grade_SSS, 1);
					}
				}
			}
		}
	}

	/// <summary>
	/// 패킷 수신 : 조각으로 장비 제작
	/// </summary>
	/// <param name="receivedData">수신된 패킷.</param>
	private void ReceivePieceProducedItem( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		if( data == null ) return;

		// The value returned by ParseUpdateItemData is handed straight to
		// EquipChangeManager.CanShow with false.
		SingletonBase<EquipChangeManager>.Instance.CanShow( SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data), false );

		if( data.ContainsKey("item_add") == true )
		{
			Dictionary<string, object> addTableData = data["item_add"] as Dictionary<string, object>;
			// Produced equipment is tallied by table grade, so three new items of grades 2, 2 and
			// 4 give {2: 2, 4: 1}. The tally is sent once after the loop whenever item_add is
			// present, even if it is empty.
			Dictionary<int, int> gradeCounts = new Dictionary<int, int>();
			if( addTableData.ContainsKey("item_inven") == true )
			{
				ArrayList equipItemList = addTableData["item_inven"] as ArrayList;
				if( equipItemList != null )
				{
					for( int i = 0; i < equipItemList.Count; ++i )
					{
						Dictionary<string, object> equipItemData = equipItemList[i] as Dictionary<string, object>;
						if( equipItemData == null ) continue;
						if( equipItemData.ContainsKey("item_equip") == false ) continue;

						ItemBase producedItem = SingletonBase<ItemManager>.Instance.CreateItem( equipItemData );
						int grade = producedItem._ItemTableInfo.GradeInt;
						if( !gradeCounts.ContainsKey(grade) ) gradeCounts.Add(grade, 1);
						else gradeCounts[grade]++;
					}
				}
			}
			SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfoAcquirementItem(gradeCounts);
		}

		// The result popup opens only for a non-empty serial_code; the item and achievement
		// updates above have already been applied either way.
		if( !data.ContainsKey("serial_code") ) return;
		string equipSerial = data["serial_code"].ToString();

		if( equipSerial == string.Empty ) return;
		UIPieceProducedItemResultPopup.Create( equipSerial );
	}

	/// <summary>
	/// 패킷 수신 : 진화 재료 생성
	/// </summary>
	/// <param name="receivedData">수신된 패킷.</param>
	private void ReceiveEvolveMaterialCreate( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
		SingletonBase<ItemManager>.Instance.ParseGoldData(data);
		// The character state screen is refreshed after item and gold parsing, so it reads the
		// updated inventory and gold.
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
	}

	/// <summary>
	/// 장비 인챈트.
	/// </summary>
	/// <param name="itemIdx">Item idx.</param>
	/// <param name="isSuccessAid">If set to <c>true</c> is success aid.</param>
	/// <param name="isFailAid">If set to <c>true</c> is fail aid.</param>
	/// <param name="isMileage">If set to <c>true</c> is mileage.</param>
	public void RequestItemEnchant(int itemIdx, bool isSuccessAid, bool isFailAid, bool isMileage, System.Action<bool> afterEvent = null)
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		sendProtocol.AddData("item_idx", itemIdx);
		// Each bool is sent as 1 or 0 under its own key. The keys are added in the order fail aid,
		// success aid, mileage, which differs from the parameter order.
		sendProtocol.AddData("use_fail_aid_item", ( isFailAid == true ) ? 1 : 0);
		sendProtocol.AddData("use_success_aid_item", ( isSuccessAid == true ) ? 1 : 0);
		sendProtocol.AddData("use_mileage", ( isMileage == true ) ? 1 : 0);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.Enchant, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 장비 강화 프로토콜 .
	/// </summary>
	/// <param name="receivedData">Received data.</param>
	private void ReceiveItemEnchant(Dictionary<string, object> receivedData)
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
		SingletonBase<ItemManager>.Instance.ParseGoldData(data);

		// Mileage is stored before the serial check, so it is updated even when the response has
		// no usable serial.
		if( data.ContainsKey("mileage") ) SingletonBase<ItemManager>.Instance._ReinforceEquipController._mileage = System.Convert.ToInt32(data["mileage"]);

		if( !data.ContainsKey("serial_code") ) return;
		string equipSerial = data["serial_code"].ToString();
		
		if( equipSerial == string.Empty ) return;
		bool isComplete = false;
		
		// Only an enchant_result of exactly 1 counts as success. A missing key or any other value
		// is treated as failure, and CompleteEnchant is called in both cases.
		if( data.ContainsKey("enchant_result") ) isComplete = ( System.Convert.ToInt32(data["enchant_result"]) == 1 ) ? true : false;
		SingletonBase<ItemManager>.Instance._ReinforceEquipController.CompleteEnchant( equipSerial, isComplete );

		// Quest events and the achievement loop below run only on success.
		if( SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent( CommonEventType.ItemEnchant ) && isComplete )
		{
			ItemEnchantEvent enchant = new ItemEnchantEvent( equipSerial );
			SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, enchant);
		}

		if( data.ContainsKey("item_add") == true && isComplete )
		{
			Dictionary<string, object> addTableData = data["item_add"] as Dictionary<string, object>;
			if( addTableData.ContainsKey("item_inven") == true )
			{
				ArrayList equipItemList = addTableData["item_inven"] as ArrayList;
				if( equipItemList != null )
				{
					for( int i = 0; i < equipItemList.Count; ++i )
					{
						Dictionary<string, object> equipItemData = equipItemList[i] as Dictionary<string, object>;
						if( equipItemData == null ) continue;
						if( equipItemData.ContainsKey("item_equip") == false ) continue;
						// 장비 강화 업적.
						SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_EnhantItem, 1);

						// Enchant level milestones use exact equality. An item reaching 10 counts
						// for the 10 milestone, while one reaching 12 gets only the general
						// enchant achievement above.
						EquipmentItem equipItem = SingletonBase<ItemManager>.Instance.CreateItem( equipItemData ) as EquipmentItem;
						// 장비 강화(5,10,15,20으로 나누어짐) 업적
						if( equipItem._EnchantLevel == 5 )
							SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_5EnchantItem, 1);
						else if( equipItem._EnchantLevel == 10 )
							SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_10EnchantItem, 1);
						else if( equipItem._EnchantLevel == 15 )
							SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_15EnchantItem, 1);
						else if( equipItem._EnchantLevel == 20 )
							SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_20EnchantItem, 1);
					}
				}
			}
		}
	}

	/// <summary>
	/// 장비 메모리 이전 & (제련 재료 장비 삭제 & 타겟 장비 변경)
	/// </summary>
	/// <param name="target_idx">Target index.</param>
	public void RequestItemTransfer(int mat_idx, int target_idx, ArrayList options, System.Action<bool> afterEvent = null)
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// Target and material item indices go under separate keys, and options is forwarded as the
		// caller's list.
		sendProtocol.AddData("target_item_idx", target_idx);
		sendProtocol.AddData("material_item_idx", mat_idx);
		sendProtocol.AddData("options", options);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.Transfer, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 패킷 수신 : 장비 메모리 이전
	/// </summary>
	/// <param name="receivedData">Received data.</param>
	private void ReceiveItemTransfer(Dictionary<string, object> receivedData)
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		// Only item and gold changes are applied; no screen or achievement is updated for a
		// transfer.
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
		SingletonBase<ItemManager>.Instance.ParseGoldData(data);
	}

	/// <summary>
	/// 장비 강화 돌 구매 .
	/// </summary>
	/// <param name="material_idx">Item idx.</param>
	public void RequestItemBuyTransferMaterial(int material_idx, System.Action<bool> afterEvent = null)
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// Only the material index is sent. The response goes to the same handler as BuyItem.
		sendProtocol.AddData("material_item_idx", material_idx);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.BuyTransferMaterial, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 패킷 수신 : 장비 강화 돌 구매.
	/// </summary>
	/// <param name="receivedData">Received data.</param>
	private void ReceiveItemBuyTransferMaterial(Dictionary<string, object> receivedData)
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
		SingletonBase<ItemManager>.Instance.ParseGoldData(data);
	}

	/// <summary>
	/// 장비 옵션 변경.
	/// </summary>
	/// <param name="targetIdx">Item idx.</param>
	public void RequestItemOptionChange(int targetIdx, bool lock1, bool lock2, bool lock3, bool lock4, bool lock5, System.Action<bool> afterEvent = null)
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		sendProtocol.AddData("item_idx", targetIdx);
		// Each of the five lock flags is sent as 1 or 0 under its numbered key. For example,
		// locking options 1 and 3 sends 1, 0, 1, 0, 0.
		sendProtocol.AddData("option1_lock", (lock1 == true) ? 1 : 0);
		sendProtocol.AddData("option2_lock", (lock2 == true) ? 1 : 0);
		sendProtocol.AddData("option3_lock", (lock3 == true) ? 1 : 0);
		sendProtocol.AddData("option4_lock", (lock4 == true) ? 1 : 0);
		sendProtocol.AddData("option5_lock", (lock5 == true) ? 1 : 0);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.OptionChange, sendProtocol);		
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 장비 옵션 원복.
	/// </summary>
	/// <param name="targetIdx">Item idx.</param>
	public void RequestItemOptionChangeRevert(int targetIdx, System.Action<bool> afterEvent = null)
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		sendProtocol.AddData("item_idx", targetIdx);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.OptionChangeRevert, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 장비 옵션 전송 .
	/// </summary>
	/// <param name="receivedData"></param>
	private void ReceiveItemOptionChange(Dictionary<string, object> receivedData)
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		// A response without item_add is dropped entirely before item and gold parsing, so none of
		// its changes are applied.
		if( data == null || !data.ContainsKey("item_add") ) return;

		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
		SingletonBase<ItemManager>.Instance.ParseGoldData(data);

		Dictionary<string, object> addTable = data["item_add"] as Dictionary<string, object>;
		if( addTable == null || !addTable.ContainsKey("item_inven") ) return;

		ArrayList invenList = addTable["item_inven"] as ArrayList;		
		if( invenList == null ) return;

		// Each inventory entry is rebuilt through CreateOptionItem, and any entry that yields an
		// EquipmentItem updates the option change screens. A non-dictionary entry ends the whole
		// method at that point, which also skips the achievement loop.
		for( int n = 0; n < invenList.Count; ++n )
		{
			Dictionary<string, object> invenData = invenList[n] as Dictionary<string, object>;
			if( invenData == null ) return;

			ItemBase newItem = SingletonBase<ItemManager>.Instance.CreateOptionItem( invenData );
			EquipmentItem newEquipment = newItem as EquipmentItem;

			if( newEquipment != null ) RefreshResultUI(newEquipment);
		}
		// Each entry carrying item_equip counts one option change achievement, so a response with
		// two equipment entries adds 2.
		if( data.ContainsKey("item_add") && addTable.ContainsKey("item_inven") && invenList != null)
		{
			for( int n = 0; n < invenList.Count; ++n )
			{
				Dictionary<string, object> invenData = invenList[n] as Dictionary<string, object>;
				if( invenData == null ) continue;

				if( invenData.ContainsKey("item_equip") == false ) continue;
				SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo( AchieveCheckType.Achieve_ChangeItemOption, 1 );
			}
		}
	}

	/// <summary>
	/// 결과 UI 갱신 코드.
	/// </summary>
	/// <param name="optionEquipmentItem">Option equipment item.</param>
	public void RefreshResultUI(EquipmentItem optionEquipmentItem)
	{
		// Null input is ignored. The result popup and the option change screen are each updated
		// only if currently open, independently of each other, so either, both or neither may be
		// refreshed.
		if(optionEquipmentItem == null ) return;

		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIItemOptionChangeResult.GetDefaultName()) )
		{
			UIItemOptionChangeResult result = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIItemOptionChangeResult.GetDefaultName()) as UIItemOptionChangeResult;
			if( result != null ) result.RefreshUI(optionEquipmentItem);
		}
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIItemOptionChange.GetDefaultName()) )
		{
			UIItemOptionChange optionChange = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIItemOptionChange.GetDefaultName()) as UIItemOptionChange;
			if( optionChange != null ) optionChange.OptionChangeComplete( optionEquipmentItem );
		}
	}

	/// <summary>
	/// 장비 옵션 원복 전송.
	/// </summary>
	/// <param name="receivedData"></param>
	private void ReceiveItemOptionChangeRevert(Dictionary<string, object> receivedData)
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		// Gold is parsed before items here, the reverse of most handlers in this class, and the
		// hero's gear score is recalculated afterwards.
		SingletonBase<ItemManager>.Instance.ParseGoldData(data);
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
	}

	/// <summary>
	/// 인벤토리 정보를 요청함.
	/// </summary>
	public void RequestInvenItems( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		// Sends only the three identifiers under the InformCharacterItems command, the same id
		// that Process routes to ReceiveInformCharacterItems.
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.InformCharacterItems, sendProtocol);
		
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 인벤토리 구매 요청.
	/// </summary>
	/// <param name="invenCode">인벤토리 종류.</param>
	public void RequestAddInven( int invenCode, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// invenCode is sent as inven_kind. ReceiveAddInven remaps the inven_kind it receives
		// before using it as a category.
		sendProtocol.AddData("inven_kind", invenCode);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.AddInven, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 영웅의 장비 변경 요청.
	/// </summary>
	/// <param name="targetIdx">Item idx.</param>
	public void RequestCharacterEquipChange( int targetIdx, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// Only the target item index is sent. The swap itself is applied later from the response's
		// item_equip and item_wearing serials.
		sendProtocol.AddData("item_idx", targetIdx);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.CharacterEquipChange, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 장비 레벨업 요청.
	/// </summary>
	/// <param name="itemIdx">Item idx.</param>
	/// <param name="composeLvType">레벨업 타입.</param>
	public void RequestEquipLevelup( int itemIdx, int composeLvType, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		sendProtocol.AddData("item_idx", itemIdx);
		// levelup_type is forwarded as a plain int alongside the item index.
		sendProtocol.AddData("levelup_type", composeLvType);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.EquipLevelup, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 장비 진화 요청.
	/// </summary>
	/// <param name="itemIdx">Item idx.</param>
	public void RequestEquipEvolve( int itemIdx, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// Only the item index is sent. ReceiveEquipEvolve later reads serial_code from the
		// response to target the evolve controller.
		sendProtocol.AddData("item_idx", itemIdx);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.EquipEvolve, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 조각으로 장비 제작 요청.
	/// </summary>
	/// <param name="itemCode">Item code.</param>
	public void RequestPieceProducedItem( int itemCode, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// The item to make is identified by item_code, not by an inventory index.
		sendProtocol.AddData("item_code", itemCode);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.PieceProducedItem, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 진화 재료 생성 요청.
	/// </summary>
	/// <param name="itemCode">Item code.</param>
	public void RequestEvolveMaterialCreate( int itemCode, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// Sent under EvolveMatarialCreate, which Process routes to the same handler as
		// AlchemyItem.
		sendProtocol.AddData("item_code", itemCode);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.EvolveMatarialCreate, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 장비 일괄 분해 요청.
	/// </summary>
	/// <param name="gradeCodes">분해할 등급 목록.</param>
	public void RequestAllExtractEquip( ArrayList gradeCodes, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// gradeCodes is forwarded as grade_codes. The results are shown through
		// UIEquipAllExtractPopUp rather than the single-decompose screen.
		sendProtocol.AddData("grade_codes", gradeCodes);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.DecomposeItemAll, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 패킷 수신 : 장비 일괄 분해
	/// </summary>
	/// <param name="receivedData">수신된 패킷.</param>
	private void ReceiveAllExtractEquip( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		// Follows the same steps as ReceiveItemDecompose, minus the auto-play tracking: apply
		// items and gold, count removed items, append positive currency amounts to the display
		// items, then show the results.
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
		SingletonBase<ItemManager>.Instance.ParseGoldData(data);

		if( !data.ContainsKey("display") ) return;
		Dictionary<string, object> displayData = data["display"] as Dictionary<string, object>;

		if( displayData == null ) return;

		ArrayList results = new ArrayList();

		// As in the single decompose handler, results refers to the display's own items list when
		// one is present, so the added currency entries land in that list.
		ArrayList itemsList = displayData.ContainsKey("items") ? displayData["items"] as ArrayList : null;
		if( itemsList != null ) results = itemsList;

		if( data.ContainsKey("item_remove"))
		{
			ArrayList removeItemList = data["item_remove"] as ArrayList;
			if( removeItemList != null )
			{
				int count = 0;
				for( int i = 0, size = removeItemList.Count; i < size; ++i )
				{
					if( removeItemList[i] != null ) ++count;
				}
				SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_DecomposeItem, count);
			}
		}

		int value = 0;

		if( displayData.ContainsKey("luxury_fairy_powder") )
		{
			value = System.Convert.ToInt32( displayData["luxury_fairy_powder"] );
			if( value > 0 ) results.Add( new Dictionary<string, object>(){{ "item_code", 100210021 }, { "item_count", value }} );
		}
		if( displayData.ContainsKey("fairy_powder") )
		{
			value = System.Convert.ToInt32( displayData["fairy_powder"] );
			if( value > 0 ) results.Add( new Dictionary<string, object>(){{ "item_code", 100210020 }, { "item_count", value }} );
		}
		if( displayData.ContainsKey("hero_coin") )
		{
			value = System.Convert.ToInt32( displayData["hero_coin"] );
			if( value > 0 ) results.Add( new Dictionary<string, object>(){{ "item_code", 100210003 }, { "item_count", value }} );
		}
		// Results are shown only if the bulk extract popup is already open.
		if( !SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIEquipAllExtractPopUp.GetDefaultName()) ) return;
		UIEquipAllExtractPopUp popup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIEquipAllExtractPopUp.GetDefaultName()) as UIEquipAllExtractPopUp;

		if( popup == null ) return;
		popup.OpenResultPopup( results );
	}

	/// <summary>
	/// 아이템 판매 요청.
	/// </summary>
	/// <param name="itemIdx">Item idx.</param>
	/// <param name="itemCode">Item code.</param>
	/// <param name="count">판매 개수.</param>
	public void RequestSellItem( int itemIdx, int itemCode, int count = 1, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// Index, code and count are all sent, and count defaults to 1.
		sendProtocol.AddData("item_idx", itemIdx);
		sendProtocol.AddData("item_code", itemCode);
		sendProtocol.AddData("item_count", count);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.Sell, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 아이템 사용 요청.
	/// </summary>
	/// <param name="itemIdx">Item idx.</param>
	/// <param name="itemCode">Item code.</param>
	/// <param name="count">사용 개수.</param>
	public void RequestUseItem( int itemIdx, int itemCode, int count = 1, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// Uses the same payload layout as RequestSellItem but is sent under the Used command.
		sendProtocol.AddData("item_idx", itemIdx);
		sendProtocol.AddData("item_code", itemCode);
		sendProtocol.AddData("item_count", count);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.Used, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 아이템 판매.
	/// </summary>
	/// <param name="receivedData"></param>
	private void ReceiveItemSell(Dictionary<string, object> receivedData)
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
		SingletonBase<ItemManager>.Instance.ParseGoldData(data);
		// 메인화면이 아닌 경우 GotoMainUI 콜 하지 말자.
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
	}

	/// <summary>
	/// 아이템 사용
	/// </summary>
	/// <param name="receivedData"></param>
	private void ReceiveItemUsed(Dictionary<string, object> receivedData)
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
		// Stamina is read from the same data after the item update. If bonus_stamina is present,
		// one stamina-use achievement is counted whatever its value.
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.RecvStaminaInfo(data);

		// 스테미나 사용 개수 주기.
		if( data.ContainsKey("bonus_stamina") == true ) SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_UseStamina, 1);
		// Outside the MyVillage scene, the character state screen is not refreshed.
		if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage ) return;
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
	}
	#endregion

	#region 확률형 무기
	/// <summary>
	/// 에픽 상자 오픈.
	/// </summary>
	/// <param name="itemCode">Item code.</param>
	public void RequestUseBoxOpen(int itemCode, System.Action<bool> afterEvent = null)
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// The box to open is identified by item_code.
		sendProtocol.AddData("item_code", itemCode);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.BoxOpenUse, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 에픽 상자 오픈.
	/// </summary>
	/// <param name="receivedData">Received data.</param>
	public void ReceiveUseBoxOpen(Dictionary<string, object> receivedData)
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		if( data == null ) return;

		// Currency changes arrive nested under property rather than at the top level. A property
		// value that is not a dictionary is skipped.
		Dictionary<string, object> property = data["property"] as Dictionary<string, object>;
		if( property != null ) SingletonBase<ItemManager>.Instance.ParseGoldData(property);

		// Without a reward key nothing else runs, including the screen refreshes below.
		if( data.ContainsKey("reward") == false ) return;

		object reward = data["reward"];
		// Only a dictionary reward is parsed. Its item block goes through ParseUpdateItemData,
		// while pet and rune information is read from the reward dictionary itself. A reward of
		// any other type skips straight to the screen refreshes.
		if( reward is Dictionary<string, object> )
		{
			Dictionary<string, object> rewardInfo = data["reward"] as Dictionary<string, object>;
			if( rewardInfo != null )
			{
				// 아이템에 대한 정보.
				if( rewardInfo.ContainsKey("item") )
				{
					Dictionary<string, object> itemInfo = rewardInfo["item"] as Dictionary<string, object>;
					SingletonBase<ItemManager>.Instance.ParseUpdateItemData(itemInfo);
				}

				// 아이템이 아닌 것에 대한 정보.
				SingletonBase<ItemManager>.Instance.SetPetInfo(rewardInfo);
				SingletonBase<ItemManager>.Instance.SetRuneInfo(rewardInfo);
			}
		}

		// The hero event screen and the character state screen are refreshed before the display
		// data for the open-box screen is examined.
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIHeroEvent.GetDefaultName() ) )
		{
			UIHeroEvent heroEvent = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIHeroEvent.GetDefaultName() ) as UIHeroEvent;
			heroEvent.Refresh();
		}
		// 메인화면이 아닌 경우 GotoMainUI 콜 하지 말자.
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());

		if( !data.ContainsKey("display") ) return;

		// Only the first display entry drives the open-box screen, and an empty list stops here.
		ArrayList equipsFromBox = SingletonBase<ItemManager>.Instance.ParseDisplayInfo(data);
		if( equipsFromBox.Count <= 0 ) return;

		Dictionary<string, object> visual = equipsFromBox[0] as Dictionary<string, object>;
		// If the open-box screen is not open, it is created with the first entry's code and count.
		// If it is already open, that screen receives the new data instead.
		if( !SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIOpenBox.GetDefaultName() ) )
			UIOpenBox.Create( System.Convert.ToInt32(visual["item_code"]), System.Convert.ToInt32(visual["item_count"]) );
		else
		{
			UIOpenBox ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIOpenBox.GetDefaultName() ) as UIOpenBox;
			if( ui == null ) return;
			ui.SetData( System.Convert.ToInt32(visual["item_code"]), System.Convert.ToInt32(visual["item_count"]) );
		}
	}

	/// <summary>
	/// 에픽 상자 키 구매.
	/// </summary>
	/// <param name="itemCode">Item code.</param>
	public void RequestBuyBoxOpenKey(int itemCode, System.Action<bool> afterEvent = null)
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// A key purchase sends the box's item code.
		sendProtocol.AddData("item_code", itemCode);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.BoxOpenKeyBuy, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 에픽 상자 키 구매 Res.
	/// </summary>
	/// <param name="receivedData">Received data.</param>
	private void ReceiveBuyBoxOpenKey(Dictionary<string, object> receivedData)
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		// Items and gold from the key purchase are applied before the character screen refresh.
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
		SingletonBase<ItemManager>.Instance.ParseGoldData(data);

		// 메인화면이 아닌 경우 GotoMainUI 콜 하지 말자.
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
	}
	#endregion

	#region 코스튬.

	/// <summary>
	/// 코스튬 구매.
	/// </summary>
	/// <param name="costumeCode">Costume code.</param>
	public void RequestCostumePurchase(int costumeCode, System.Action<bool> afterEvent = null)
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// The costume is identified by costume_code.
		sendProtocol.AddData("costume_code", costumeCode);

		int sendIndex = NetworkManager.instance.SendRequest( (int)Constants.Networks.Protocols.Item.CostumePurchase, sendProtocol );
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 코스튬 구매.
	/// </summary>
	/// <param name="receivedData"></param>
	private void ReceiveCostumePurchase(Dictionary<string, object> receivedData)
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;
		SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_Retention("BuyCostume");

		Dictionary<string, object> data = receivedData[Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;
		// Gold is parsed only when the response carries property. CostumeManager then applies the
		// costume data for the current hero from the whole data dictionary.
		if( data.ContainsKey("property") )
		{
			Dictionary<string, object> propertyInfo = data["property"] as Dictionary<string, object>;
			SingletonBase<ItemManager>.Instance.ParseGoldData(propertyInfo);
		}

		// 코스튬 인벤토리 정보 갱신.
		SingletonBase<CostumeManager>.Instance.ParseUpdateCostumeData(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, data);
	}

	/// <summary>
	/// 영웅의 코스튬 착용.
	/// </summary>
	/// <param name="itemIdx"></param>
	public void RequestCostumeEquip( int itemIdx, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq  );
		// Costume equip and unequip both send just the item index.
		sendProtocol.AddData("item_idx", itemIdx);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.CostumeEquip, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// Receive the costume equip.
	/// </summary>
	/// <param name="receivedData">Received data.</param>
	private void ReceiveCostumeEquip( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		// Here the data field is a list of swap entries, not a dictionary. Each entry's equip and
		// wearing serials are swapped in CostumeManager and both are collected, so n entries give
		// 2n serials for the final UI refresh. A key missing from an entry keeps the value from
		// the previous entry.
		ArrayList itemList = receivedData[Constants.Networks.ProtocolKey.DataField] as ArrayList;
		Dictionary<string, object> item = null;
		string itemEquip 	= string.Empty;
		string itemWearing 	= string.Empty;
		List<string> indices = new List<string >();
		
		for( int i = 0; i < itemList.Count; i++ )
		{
			item = itemList[i] as Dictionary<string, object>;
			if( item == null ) continue;
			if( item.ContainsKey("item_equip") ) itemEquip = item["item_equip"].ToString();
			if( item.ContainsKey("item_wearing") ) itemWearing = item["item_wearing"].ToString();

			SingletonBase<CostumeManager>.Instance.SwapEquip(itemEquip, itemWearing);
			indices.Add( itemEquip );
			indices.Add( itemWearing );
		}

		// After all swaps, the hero's equipment is rebuilt, the change is sent to the channel
		// server and the gear score is recalculated. Only then is the costume UI told which
		// serials changed, with true for equip.
		SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		// 채널 서버에 코스튬 전송.
		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestHeroChangeEquipedCostume();
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();

		SingletonBase<CostumeManager>.Instance.RefreshUI( indices, true );
	}

	/// <summary>
	/// 영웅의 코스튬 해제.
	/// </summary>
	/// <param name="itemIdx"></param>
	public void RequestCostumeUnEquip( int itemIdx, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq  );
		sendProtocol.AddData("item_idx", itemIdx);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.CostumeUnEquip, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// Receive the costume un equip.
	/// </summary>
	/// <param name="receivedData">Received data.</param>
	private void ReceiveCostumeUnEquip( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		// Each unequip entry removes one costume and adds its serial to the list. A missing
		// item_unequip key reuses the previous serial.
		ArrayList itemList = receivedData[Constants.Networks.ProtocolKey.DataField] as ArrayList;
		Dictionary<string, object> item = null;
		List<string> indices = new List<string>();
		string itemUnEquip 	= string.Empty;
		
		for( int i = 0; i < itemList.Count; i++ )
		{
			item = itemList[i] as Dictionary<string, object>;
			if( item == null ) continue;
			if( item.ContainsKey("item_unequip") ) itemUnEquip = item["item_unequip"].ToString();
			
			SingletonBase<CostumeManager>.Instance.UnEquip(itemUnEquip);
			indices.Add( itemUnEquip );
		}

		// The follow-up order is the same as for equip, ending with a UI refresh flagged false for
		// unequip.
		SingletonBase<ItemManager>.Instance.RefreshHeroEquipment(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		// 채널 서버에 코스튬 전송.
		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestHeroChangeEquipedCostume();
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
		SingletonBase<CostumeManager>.Instance.RefreshUI( indices, false );
	}	

	/// <summary>
	/// 코스튬 보이기 요청.
	/// </summary>
	/// <param name="list">List.</param>
	public void RequestCostumeVisible( ArrayList list, System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq  );
		// list is forwarded as visible. The response is a list that is handed to
		// CostumeManager.ChangeInfo for the current hero.
		sendProtocol.AddData("visible", list);

		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.CostumeVisible, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// Receive the costume visible.
	/// </summary>
	/// <param name="receivedData">Received data.</param>
	private void ReceiveCostumeVisible( Dictionary<string, object> receivedData )
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		// A data field that is not a list is ignored.
		ArrayList infoList = receivedData[Constants.Networks.ProtocolKey.DataField] as ArrayList;
		if( infoList == null ) return;

		SingletonBase<CostumeManager>.Instance.ChangeInfo(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, infoList);
	}

	/// <summary>
	/// Receive the costume closet list.
	/// </summary>
	/// <param name="receivedData">Received data.</param>
	private void ReceiveCostumeClosetList( Dictionary<string, object> receivedData )
	{
		
	}

	/// <summary>
	/// 영웅이 착용중인 코스튬 정보.
	/// </summary>
	/// <param name="receivedData">Received data.</param>
	private void ReceiveCostumeEquips( Dictionary<string, object> receivedData )
	{

	}

	/// <summary>
	/// 코스튬 구매 정보 요청.
	/// </summary>
	public void RequestCostumeInformList( System.Action<bool> afterEvent = null )
	{
		ProtocolData sendProtocol = new ProtocolData(true);
		sendProtocol.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendProtocol.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq  );

		// Sends only the three identifiers. ReceiveCostumeInformList passes the returned list to
		// CostumeManager.SetPurcharseData.
		int sendIndex = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Item.CostumeInformList, sendProtocol);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 전송.
	/// </summary>
	/// <param name="receivedData"></param>
	private void ReceiveCostumeInformList(Dictionary<string, object> receivedData)
	{
		if( !receivedData.ContainsKey(Constants.Networks.ProtocolKey.DataField) ) return;

		// Data that is not a list is ignored.
		ArrayList datas = receivedData[Constants.Networks.ProtocolKey.DataField] as ArrayList;
		if( datas == null ) return;
		SingletonBase<CostumeManager>.Instance.SetPurcharseData(datas);
	}

	#endregion

	#region 물건 구매, 아이템 템 목록 얼기, 제련 시 재료템 장착, 연금술로 가루 생성, 제련 시작, 모루에서 재료 넣어서 제련 시뮬

	/// <summary>
	/// 아이템 템 목록 얼기
	/// </summary>
	/// <param name="charSeq"></param>
	/// <param name="equipType"></param>
	/// <param name="afterEvent"></param>
	public void RequestInformItems(int charSeq, int equipType, int tapType, System.Action<bool> afterEvent = null)
	{
		// This group of requests sends a plain dictionary with literal command ids rather than
		// ProtocolData, and includes no server id. Here the character sequence comes from the
		// caller instead of the current hero, and TabType is left out when tapType is 0.
		Dictionary<string, object> sendData = new Dictionary<string, object>();
		sendData.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.Add(Constants.Networks.ProtocolKey.CharacterSeq, charSeq);
		if(tapType != 0)
			sendData.Add("TabType", tapType);		
		sendData.Add("EquipType", equipType);
		
		int sendIndex = NetworkManager.instance.SendRequest(4100, sendData);
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	public void RequestBuyItem( string itemSerial, int code, int amount, int[] options, int gold, int gem, int heroCoin, System.Action<bool> afterEvent = null, int seed = 0 )
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>();
		sendData.Add( Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendData.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		// One item array is built in the order serial, code, amount, then each option value;
		// options must not be null.
		ArrayList itemArray = new ArrayList();
		itemArray.Add(itemSerial);
		itemArray.Add(code);
		itemArray.Add(amount);

		for( int n = 0; n < options.Length; ++n )
		{
			itemArray.Add( options[n] );
		}
		sendData.Add("Item", itemArray);

		// The money array takes gem first, then gold, coin and powder, the same position order as
		// every MakeMoneyPaket call in this class.
		ArrayList moneyArray = MakeMoneyPaket(gem, gold, heroCoin, 0);
		sendData.Add("money", moneyArray);

		int sendIndex = NetworkManager.instance.SendRequest(4201, sendData);
		// The indicator is shown after the send, and HideLodingIndicator is appended to the
		// callback. Using += on a null delegate yields just the hide method, so the combined
		// callback is non-null even when the caller passed none.
		UILoadingIndicator.Show(0);
		afterEvent += HideLodingIndicator;
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 물건 구매
	/// </summary>
	/// <param name="itemInfoList">Temp item info.</param>
	/// <param name="gem">Gem.</param>
	/// <param name="gold">Gold.</param>
	/// <param name="coin">Coin.</param>
	/// <param name="gachaCode">Gacha code.</param>
	/// <param name="buyType">Buy type.</param>
	/// <param name="afterEvent">After event.</param>
	public void RequestBuyItems(TempItemInfo[] itemInfoList, int gem, int gold, int coin, int gachaCode, BuyType buyType, int addMileage, int boxIndex, System.Action<bool> afterEvent = null)
	{
		// Gacha holds four values in a fixed order: gacha code, buy type, added mileage, box
		// index.
		ArrayList gachaArray = new ArrayList();		
		gachaArray.Add( gachaCode );
		gachaArray.Add( (int)buyType );		// 0 : nomal, 1 : post, 2: cash gatcha
		gachaArray.Add( addMileage);
		gachaArray.Add ( boxIndex);

		Dictionary<string, object> sendData = new Dictionary<string, object>();
		sendData.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		sendData.Add("Gacha", gachaArray);

		ArrayList itemArray = new ArrayList();

		// A null item list still sends an empty Item array.
		if( itemInfoList == null ) {}
		else
		{
			for(int i = 0; i < itemInfoList.Length; ++i)
			{
				ArrayList item = new ArrayList();
				// A negative item sequence is sent as 0. For example, an entry with sequence -1,
				// code 500, amount 2 and options 7 and 8 becomes [0, 500, 2, 7, 8].
				if(itemInfoList[i]._ItemSequence < 0)
				{
					item.Add(0);
				}
				else
				{
					item.Add(itemInfoList[i]._ItemSequence);
				}
				item.Add(itemInfoList[i]._ItemCode);
				item.Add(itemInfoList[i]._Amount);

				for( int n = 0; n < itemInfoList[i]._options.Length; ++n )
				{
					item.Add( itemInfoList[i]._options[n] );
				}

				itemArray.Add( item );
			}
		}
		sendData.Add("Item", itemArray);
		// coin takes the third money slot, and powder is always 0 for purchases.
		ArrayList moneyArray = MakeMoneyPaket(gem, gold, coin, 0);
		sendData.Add("money", moneyArray);

		int sendIndex = NetworkManager.instance.SendRequest(4202, sendData);
		UILoadingIndicator.Show(0);
		afterEvent += HideLodingIndicator;
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 아이템 장착
	/// </summary>
	/// <param name="itemSerial"></param>
	/// <param name="equipType"></param>
	/// <param name="afterEvent"></param>
	public void RequestMoveItem(string itemSerial, int equipType, System.Action<bool> afterEvent = null)
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>();
		sendData.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		// item_seq is sent here as the string serial, while RequestEquipItem sends an int under
		// the same key.
		sendData.Add("item_seq", itemSerial);
		sendData.Add("EquipType", equipType);
		
		int sendIndex = NetworkManager.instance.SendRequest(4301, sendData);
		UILoadingIndicator.Show(0);
		afterEvent += HideLodingIndicator;
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 아이템, 재료 중첩 제작.
	/// </summary>
	/// <param name="itemSeq">Item seq.</param>
	/// <param name="deltaCompositGrade">Target composition grade.</param>
	/// <param name="deltaCompositExp">Target composition exp.</param>
	/// <param name="afterEvent">After event.</param>
	public void RequestComposingItem(int itemSeq, int deltaCompositGrade, int deltaCompositExp, ResourceItemInfo[] resourceList, int gold, int gem, System.Action<bool> afterEvent = null)
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>();
		sendData.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		ArrayList customeItemAarry = new ArrayList();

		// The target item array holds index, grade delta and exp delta, in that order.
		customeItemAarry.Add(itemSeq);
		customeItemAarry.Add(deltaCompositGrade);
		customeItemAarry.Add(deltaCompositExp);

		sendData.Add("Item", customeItemAarry);

		ArrayList resourceArray = new ArrayList();
		// Each resource becomes a pair of material serial and needed amount; resourceList must not
		// be null.
		for(int i = 0 ; i < resourceList.Length ; ++i)
		{
			ArrayList item = new ArrayList();
			item.Add(resourceList[i]._MaterialSerial);
			item.Add(resourceList[i]._NeedAmount);
			resourceArray.Add(item);
		}
		sendData.Add("resource", resourceArray);

		ArrayList moneyArray = MakeMoneyPaket(gem, gold, 0, 0);
		sendData.Add("money", moneyArray);

		// Unlike the other requests that use the indicator, this one shows it and attaches the
		// hide callback before the send.
		UILoadingIndicator.Show(0);
		afterEvent += HideLodingIndicator;
		int sendIndex = NetworkManager.instance.SendRequest(4306, sendData);

		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 프로토콜 Request : 아이템 장착
	/// </summary>
	/// <param name="itemSeq">Item seq.</param>
	public void RequestEquipItem(	int itemSeq, int partsNum, System.Action<bool> afterEvent = null )
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>();
		sendData.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		sendData.Add("item_seq", itemSeq);
		sendData.Add("EquipType", partsNum);

		int sendIndex = NetworkManager.instance.SendRequest(4305, sendData);
		UILoadingIndicator.Show(0);
		afterEvent += HideLodingIndicator;
		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 프로토콜 Request : 가루 생성.
	/// </summary>
	/// <param name="tempItemArray">Temp item array.</param>
	public void RequestAlchemyItem(TempItemInfo[] tempItemArray, int powder, System.Action<bool> afterEvent = null)
	{
		// Fills in the current user and hero, then delegates to the full overload.
		RequestAlchemyItem(SingletonBase<GameInfo>.Instance._userInfo._Sequence, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, tempItemArray, powder, afterEvent);
	}

	/// <summary>
	/// 재료아이템을 빻아 가루 생성.
	/// </summary>
	/// <param name="userSeq"></param>
	/// <param name="charSeq"></param>
	/// <param name="tempItemArray"></param>
	/// <param name="powder"></param>
	/// <param name="afterEvent"></param>
	public void RequestAlchemyItem(int userSeq, int charSeq, TempItemInfo[] tempItemArray, int powder, System.Action<bool> afterEvent = null)
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>();
		sendData.Add(Constants.Networks.ProtocolKey.UserSeq, userSeq);
		sendData.Add(Constants.Networks.ProtocolKey.CharacterSeq, charSeq);

		ArrayList itemArray = new ArrayList();

		if( tempItemArray == null ) {}
		else
		{
			for(int i = 0; i < tempItemArray.Length; ++i)
			{
				ArrayList item = new ArrayList();
				// Uses the same entry layout as RequestBuyItems, except that the part number, cast
				// to int, sits between code and amount: [sequence or 0, code, part, amount,
				// options...].
				if(tempItemArray[i]._ItemSequence < 0)
				{
					item.Add(0);
				}
				else
				{
					item.Add(tempItemArray[i]._ItemSequence);
				}
				item.Add(tempItemArray[i]._ItemCode);
				item.Add((int)tempItemArray[i]._Parts);
				item.Add(tempItemArray[i]._Amount);

				for( int n = 0; n < tempItemArray[i]._options.Length; ++n )
				{
					item.Add( tempItemArray[i]._options[n] );
				}

				itemArray.Add( item );
			}
		}

		sendData.Add("Item", itemArray);

		// Only the powder slot of the money array is non-zero.
		ArrayList moneyArray = MakeMoneyPaket(0, 0, 0, powder);
		sendData.Add("money", moneyArray);

		UILoadingIndicator.Show(0);
		afterEvent += HideLodingIndicator;
		int sendIndex = NetworkManager.instance.SendRequest(4502, sendData);

		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 옵션 선택 적용!
	/// </summary>
	/// <param name="changeOptionInfoList"></param>
	/// <param name="afterEvent"></param>
	public void RequestChangeOptionPostItem(List<TempItemInfo> changeOptionInfoList, System.Action<bool> afterEvent = null)
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>();
		sendData.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		ArrayList itemArray = new ArrayList();
		// Entries carry sequence, code and options with no amount, and the sequence is sent as is,
		// including negative values.
		for(int n = 0, size = changeOptionInfoList.Count; n < size; ++n)
		{
			ArrayList item = new ArrayList();
			item.Add(changeOptionInfoList[n]._ItemSequence);
			item.Add(changeOptionInfoList[n]._ItemCode);

			for( int j = 0; j < changeOptionInfoList[n]._options.Length; ++j )
			{
				item.Add( changeOptionInfoList[n]._options[j] );
			}
			itemArray.Add( item );
		}
		sendData.Add("Item", itemArray);

		UILoadingIndicator.Show(0);
		afterEvent += HideLodingIndicator;
		int sendIndex = NetworkManager.instance.SendRequest(4309, sendData);

		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	/// <summary>
	/// 레이드 아이템 제작.
	/// </summary>
	/// <param name="itemArray"></param>
	/// <param name="afterEvent"></param>
	public void RequestRaidItemCraft(ArrayList itemArray,  ArrayList resourceArray, System.Action<bool> afterEvent = null)
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>();
		sendData.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		// Both arrays are forwarded exactly as given, and this request uses no loading indicator.
		sendData.Add("Item", itemArray);
		sendData.Add("resource", resourceArray);
		
		int sendIndex = NetworkManager.instance.SendRequest(4600, sendData);

		SetProcessAfterEvent(sendIndex, afterEvent);
	}

	#endregion // 물건 구매, 아이템 템 목록 얼기, 제련 시 재료템 장착, 연금술로 가루 생성, 제련 시작, 모루에서 재료 넣어서 제련 시뮬

	#endregion
}
