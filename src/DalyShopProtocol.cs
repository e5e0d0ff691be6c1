/*
 * Runs a shop with several types through three requests: info, buy and refresh. Each request
 * carries the user, server and hero identifiers plus the shop type, and Process routes each reply
 * by Command to the matching Recv handler. RecvInform builds a new DailyShopData and stores it in
 * DailyShopManager under its type. RecvRefresh rewrites the manager's current refresh entry in
 * place, and RecvBuy applies the currency change and the item, pet and rune rewards. RemainInfo is
 * not reached through Process; its caller passes in a reply whose special map updates per-type
 * badge info.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Constants.Networks;

public class DalyShopProtocol : ProtocolBase
{
	public DalyShopProtocol() {}

	public override void Process( Dictionary<string, object> receivedData )
	{
		base.Process(receivedData);

		// Commands other than Info, Buy and Refresh fall through the switch with no effect.
		Constants.Networks.Protocols.DailyShop command
		= (Constants.Networks.Protocols.DailyShop) Convert.ToInt32(receivedData[ProtocolKey.Command]);
		
		switch(command)
		{
		case Constants.Networks.Protocols.DailyShop.Info:
			RecvInform(receivedData);
			break;
			
		case Constants.Networks.Protocols.DailyShop.Buy:
			RecvBuy(receivedData);
			break;
			
		case Constants.Networks.Protocols.DailyShop.Refresh:
			RecvRefresh(receivedData);
			break;
		}
	}

	// 정보 ----------------------------------------------

	public void ReqInform( int t, Action<bool> afterEvent )
	{
		ProtocolData protocol = new ProtocolData();
		
		protocol.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocol.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		protocol.AddData("type", t );
		
		int key = NetworkManager.instance.SendRequest(180001, protocol);
		SetProcessAfterEvent(key, afterEvent);
	}

	private void RecvInform(Dictionary<string, object> recv)
	{
		if(recv.ContainsKey(ProtocolKey.DataField) == false)
			return;
			
		Dictionary<string, object> info = recv[ProtocolKey.DataField] as Dictionary<string, object>;
		if(info == null)
			return;

		DailyShopData shopData = new DailyShopData();
		// The type, remain, limit and renew keys must all exist, or the dictionary indexer throws.
		shopData._t = (DailyShopManager.eSHOP_TYPE)System.Convert.ToInt32(info["type"]);
		shopData._remain = System.Convert.ToInt32(info["remain"]);
		shopData._renewLimit = System.Convert.ToInt32(info["limit"]);
		shopData._renew = System.Convert.ToInt32(info["renew"]);
		// The moment of receipt is recorded from Time.realtimeSinceStartup, in seconds since the
		// application started, next to the remain value.
		shopData._remainStartTime = Time.realtimeSinceStartup;

		ArrayList list = info["lists"] as ArrayList;
		// If lists is absent or not a list, the method returns before AddData, so nothing is
		// stored for this type.
		if(list == null)
			return;

		int co = list.Count;
		for( int i=0; i<co; ++i )
		{
			Dictionary<string, object> v = list[i] as Dictionary<string, object>;
			if(v == null) continue;

			ShopData dv = new ShopData();
			dv._item = System.Convert.ToInt32( v[ "item" ] );
			dv._buy = System.Convert.ToInt32(v[ "buy" ] );
			// The index is the entry's position in the reply list, so a skipped non-dictionary
			// entry leaves a gap. For example, if entry 1 is skipped, entries 0 and 2 keep 0 and
			// 2.
			dv._idx = i;
			dv._isSale = System.Convert.ToInt32( v[ "is_sale" ] );

			shopData._data.Add( dv );
		}

		// The data is stored under the type read from the reply, not the type that was requested.
		SingletonGameObjectBase<DailyShopManager>.Instance.AddData( shopData._t, shopData );
	}

	// 구매 ----------------------------------------------

	public void ReqBuy( int t, int idx, Action<bool> afterEvent = null )
	{
		ProtocolData protocol = new ProtocolData();
		
		protocol.AddData( ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		protocol.AddData( ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		protocol.AddData( ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		protocol.AddData("type", t );
		// idx is sent as the product field.
		protocol.AddData("product", idx );

		int key = NetworkManager.instance.SendRequest(180002, protocol);
		SetProcessAfterEvent(key, afterEvent);
	}

	private void RecvBuy( Dictionary<string, object> recv )
	{
		if(recv.ContainsKey(ProtocolKey.DataField) == false)
			return;
		
		Dictionary<string, object> info = recv[ProtocolKey.DataField] as Dictionary<string, object>;
		if(info == null)
			return;

		// 재화 세팅
		Dictionary<string, object> property = info["property"] as Dictionary<string, object>;
		// Currency from the nested property map is applied before the rewards. The property key
		// itself must exist, or the indexer above throws. A reply without a reward key stops after
		// this step.
		if(property != null)
		{
			SingletonBase<ItemManager>.Instance.ParseGoldData(property);
		}

		// 구매 내용
		if(!info.ContainsKey("reward"))
			return;
		
		Dictionary<string, object> reward = info["reward"] as Dictionary<string, object>;
		// Items, pets and runes are each optional inside the reward. Pets and runes go to
		// SetPetInfo and SetRuneInfo, which return early when their key is missing.
		if(reward != null)
		{
			// item
			if(reward.ContainsKey("item"))
			{
				Dictionary<string, object> equips = reward["item"] as Dictionary<string, object>;
				SingletonBase<ItemManager>.Instance.ParseUpdateItemData(equips);
			}
			// pet
			SetPetInfo( reward );
			// rune
			SetRuneInfo( reward );
		}
	}

	// pet 처리
	private List<ItemBase> SetPetInfo(Dictionary<string, object> data)
	{
		// Returns null when there is no pet list, and an empty list when no entry yields a pet.
		// Each created pet is registered to the hero and recorded as one ItemBase with its pet
		// code and count 1.
		if(data.ContainsKey("pet") == false) 
			return null;

		ArrayList pets = data["pet"] as ArrayList;
		if(pets == null) 
			return null;

		List<ItemBase> items = new List<ItemBase>();
		for(int i=0; i<pets.Count; ++i)
		{
			var pv = pets[i] as Dictionary<string, object>;
			if(pv == null) continue;
			
			var newPetInfo = PetInfo.CreatePetInfo(pv);
			if(newPetInfo == null) continue;
			
			SingletonGameObjectBase<PetManager>.Instance.SetPetInfoFromShop(newPetInfo, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			ItemBase ib = new ItemBase(newPetInfo._petCode, 1);
			items.Add(ib);
		}

		return items;
	}
	// rune 처리
	private List<ItemBase> SetRuneInfo(Dictionary<string, object> data)
	{
		// reward 에는 Dictionary<string, object> 와 ArrayList가 존재한다(.....)
		if(data.ContainsKey("runes") == false) 
			return null;

		ArrayList runes = data["runes"] as ArrayList;
		if(runes == null) 
			return null;

		List<ItemBase> items = new List<ItemBase>();
		for(int i=0; i<runes.Count; ++i)
		{
			var rv = runes[i] as Dictionary<string, object>;
			if(rv == null) continue;

			// RuneManager parses each rune dictionary, and the result is added to the Inventory
			// section of the rune inventory before its rank is checked.
			Rune rune = SingletonBase<RuneManager>.Instance.GetParseData( rv );
			SingletonBase<RuneManager>.Instance._RuneInventory.Add( RuneConstant.RuneInventoryType.Inventory, rune );
			
			RuneConstant.RuneRank rune_rank = rune.GetTableInfo().GetRankType();
			// The comparison uses the underlying RuneRank values, so S and every rank with a
			// higher value count. Each such rune adds 1 to the rune acquirement achievement, so
			// three S runes make three calls.
			if (rune_rank >= RuneConstant.RuneRank.S)
			{
				SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Rune, 1, false);
			}

			ItemBase ib = new ItemBase(rune._Code, 1);
			items.Add(ib);
		}

		return items;
	}

	// 새로고침 ----------------------------------------------

	public void ReqRefresh( int t, Action<bool> afterEvent = null )
	{
		ProtocolData protocol = new ProtocolData();
		
		protocol.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocol.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		protocol.AddData("type", t );
		
		int key = NetworkManager.instance.SendRequest(180003, protocol);
		SetProcessAfterEvent(key, afterEvent);
	}

	private void RecvRefresh(Dictionary<string, object> recv)
	{
		if(recv.ContainsKey(ProtocolKey.DataField) == false)
			return;
		
		Dictionary<string, object> info = recv[ProtocolKey.DataField] as Dictionary<string, object>;
		if(info == null)
			return;
		
		// 재화 세팅
		SingletonBase<ItemManager>.Instance.ParseGoldData(info);

		// 정보 갱신
		DailyShopData shopData = SingletonGameObjectBase<DailyShopManager>.Instance.GetRefreshData();
		// Currency here is parsed from the data field itself, unlike RecvBuy, which reads a nested
		// property map. It is applied before this null check, so it takes effect even when there
		// is no refresh entry to update.
		if(shopData == null)
			return;

		// Only limit and renew are rewritten. Type, remain and the remain start time keep the
		// values from the last info reply.
		shopData._renewLimit = System.Convert.ToInt32(info["limit"]);
		shopData._renew = System.Convert.ToInt32(info["renew"]);

		// The old products are cleared before lists is read. A reply without a list therefore
		// leaves the entry empty and skips RefreshData.
		if(shopData._data != null)
			shopData._data.Clear();

		ArrayList list = info["lists"] as ArrayList;
		if(list == null)
			return;
		
		int co = list.Count;
		for( int i=0; i<co; ++i )
		{
			Dictionary<string, object> v = list[i] as Dictionary<string, object>;
			if(v == null) continue;
			
			ShopData dv = new ShopData();
			dv._item = System.Convert.ToInt32( v[ "item" ] );
			dv._buy = System.Convert.ToInt32(v[ "buy" ] );
			// Uses the same position-based index as RecvInform, gaps included.
			dv._idx = i;
			dv._isSale = System.Convert.ToInt32( v[ "is_sale" ] );
			
			shopData._data.Add( dv );
		}
		// The entry, edited in place, is handed back to the manager after the rebuild.
		SingletonGameObjectBase<DailyShopManager>.Instance.RefreshData( shopData );
	}

	/// <summary>
	/// This method is public and not called from Process. It reads the special map from a reply
	/// passed in by its caller.
	/// </summary>
	public void RemainInfo(Dictionary<string, object> recv)
	{
		if(recv.ContainsKey(ProtocolKey.DataField) == false)
			return;

		Dictionary<string, object> info = recv[ProtocolKey.DataField] as Dictionary<string, object>;
		if(info == null)
			return;

		if(!info.ContainsKey("special"))
			return;

		Dictionary<string, object> special = info["special"] as Dictionary<string, object>;
		if(special == null)
			return;

		foreach(KeyValuePair<string, object> kv in special)
		{
			// Each key is a shop type number written as text, and each value is converted to
			// float. For example, {"2": 3600} calls RefreshBadgeInfo with type 2 and 3600f. A key
			// that is not a number makes Convert.ToInt32 throw FormatException.
			SingletonGameObjectBase<DailyShopManager>.Instance.RefreshBadgeInfo( (DailyShopManager.eSHOP_TYPE)System.Convert.ToInt32( kv.Key ), System.Convert.ToSingle( kv.Value ) );
		}
	}
}
