/*
 * Sends coupon, server-time and today-shop requests and applies their replies. Each Request method
 * builds a packet from the current user and hero identifiers and sends it with a numeric request
 * id. It then registers the caller's callback under the returned key. Most of these methods also
 * show the loading indicator and chain HideLodingIndicator onto that callback. Process routes each
 * reply by its Command field to the matching Received handler, which updates the today-shop UI,
 * money or items.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Constants.Networks;

public class CouponProtocol : ProtocolBase
{
	#region PublicMethod
	public CouponProtocol()
	{

	}
	#endregion

	#region ProtocolData Send, Receive
	public override void Process (Dictionary<string, object> receivedData)
	{
		base.Process(receivedData);
		
		// A Command with no matching case below is ignored. A missing Command key makes the
		// dictionary indexer throw.
		Constants.Networks.Protocols.Coupon command
			= (Constants.Networks.Protocols.Coupon) Convert.ToInt32(receivedData[ProtocolKey.Command]);
		
		switch(command)
		{
			case Constants.Networks.Protocols.Coupon.SysServerTime:
				ReceivedSysServerTime(receivedData);
				break;
			
			case Constants.Networks.Protocols.Coupon.Use:
				ReceivedUse(receivedData);
				break;

			case Constants.Networks.Protocols.Coupon.InformTodayShop:
				ReceivedInformTodayShop(receivedData);
				break;

			case Constants.Networks.Protocols.Coupon.BuyTodayShop:
				ReceivedBuyTodayShop(receivedData);
				break;

			case Constants.Networks.Protocols.Coupon.RefreshTodayShop:
				ReceivedRefreshTodayShop(receivedData);
				break;
		}
	}
	#endregion

	#region SYS_SERVER_TIME//299997 
	public void RequestSysServerTime(Action<bool> callback = null )
	{
		ProtocolData protocol = new ProtocolData();
		protocol.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		protocol.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		
		// The third argument is false here, while the other requests in this class call the
		// two-argument SendRequest.
		int key = NetworkManager.instance.SendRequest(299997, protocol, false);
		SetProcessAfterEvent(key, callback);
	}
	
	private void ReceivedSysServerTime(Dictionary<string, object> receivedData)
	{
	}
	#endregion

	#region USE//299998
	public void RequestUse(string coupon, Action<bool> callback = null)
	{
		UILoadingIndicator.Show();
		// Combining onto a null callback gives a delegate that holds only HideLodingIndicator. The
		// indicator is therefore hidden even when the caller passes no callback.
		callback += this.HideLodingIndicator;

		ProtocolData protocol = new ProtocolData();
		// The server id is taken from the currently selected server list entry, not from the user
		// info that the other requests here read.
		protocol.AddData(ProtocolKey.ServerID, SingletonBase<ServerListManager>.Instance.CurSelectInfo.server_id);
		protocol.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocol.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		
		protocol.AddData("code", coupon);
		
		int key = NetworkManager.instance.SendRequest(299998, protocol);
		SetProcessAfterEvent(key, callback);
	}
	
	private void ReceivedUse(Dictionary<string, object> receivedData)
	{
		// Shows a fixed system popup with an OK button and reads nothing from the reply.
		UISystemPopUp.Show(new SystemPopupInfo( 920871001, null, UISystemPopUp.ButtonTextCode.OK ), false);

	}
	#endregion

	#region INFORM_TODAY_SHOP
	public void RequestInformTodayShop( Action<bool> afterEvent = null )
	{
		// A plain dictionary is sent here instead of ProtocolData, and it carries no server id.
		Dictionary<string, object> packet = new Dictionary<string, object>();

		packet.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		packet.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;

		int key = NetworkManager.instance.SendRequest(17100, packet);
		SetProcessAfterEvent(key, afterEvent);
	}
	
	private void ReceivedInformTodayShop(Dictionary<string, object> receivedData)
	{
		// The "shop" list is positional: index 0 is the refresh coin, 1 is the item code as text,
		// and 2 is the item count. Any further entries are ignored. Missing entries keep their
		// defaults, so [3, "A", 5] gives (3, "A", 5) and [3] gives (3, "", 0).
		if(receivedData.ContainsKey("shop"))
		{
			ArrayList shopInfo = receivedData["shop"] as ArrayList;

			int refreshCoin = 0;
			string itemCode = string.Empty;
			int itemCount = 0;

			if(shopInfo != null)
			{
				for(int i = 0; i < shopInfo.Count; i++)
				{
					switch(i)
					{
						case 0:
							refreshCoin =  System.Convert.ToInt32(shopInfo[i]);
							break;
						case 1:
							itemCode = shopInfo[i].ToString();
							break;
						case 2:
							itemCount = System.Convert.ToInt32(shopInfo[i]);
							break;
					}
				}
			}

			// This is still called when "shop" is not a list, and then receives 0, empty text and
			// 0.
			UITodayShop.CallSetInform( refreshCoin, itemCode, itemCount );
		}

	}
	#endregion
	
	#region BUY_TODAY_SHOP
	public void RequestBuyTodayShop(int slotIndex, int itemSeq, int itemCode, int amount, int[] options, bool isAccumulated, ArrayList moneyArray, ArrayList moneyItemArray, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> packet = new Dictionary<string, object>();
		
		packet.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		packet.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		packet.Add("SlotIndex", slotIndex);

		// The item array sent to the server holds the item seq, item code, amount, 1 or 0 for
		// isAccumulated, and then every option in order. For example, options {7, 8} with
		// isAccumulated true give [seq, code, amount, 1, 7, 8]. options must not be null, because
		// its Length is read.
		ArrayList itemArray = new ArrayList();
		itemArray.Add(itemSeq);
		itemArray.Add(itemCode);
		itemArray.Add( amount );
		itemArray.Add(isAccumulated ? 1 : 0);
		for( int i =0; i < options.Length; i++ )
			itemArray.Add(options[i]);
		packet.Add("Item", itemArray );

		// The money list and the money item list are added exactly as passed in.
		packet.Add("money", moneyArray);
		packet.Add("MoneyItem", moneyItemArray);
		
		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;
		
		int key = NetworkManager.instance.SendRequest(17200, packet);
		SetProcessAfterEvent(key, afterEvent);
	}
	
	private void ReceivedBuyTodayShop(Dictionary<string, object> receivedData)
	{
		if(receivedData.ContainsKey("BuyFlag"))
		{
			// The buy flag is passed on as text.
			UITodayShop.CallSetBuyFlag( receivedData["BuyFlag"].ToString() );
		}
		
		// Money is updated from the whole reply whether or not BuyFlag was present.
		SingletonBase<GameInfo>.Instance.SetMoney( receivedData );
	}
	#endregion

	#region REFRESH_TODAY_SHOP
	public void RequestRefreshTodayShop(int itemSeq, int itemCode, int itemAmount, int price, Action<bool> afterEvent = null)
	{
		Dictionary<string, object> packet = new Dictionary<string, object>();
		
		packet.Add(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		packet.Add(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		// Paying with an item takes precedence: when itemSeq is above zero, the item is sent even
		// if price is also set. Otherwise a positive price sends a money packet. With neither, the
		// method returns before showing the indicator or sending, so afterEvent is never called.
		if(itemSeq > 0)
		{
			ArrayList itemArray = new ArrayList();
			itemArray.Add(itemSeq);
			itemArray.Add(itemCode);
			itemArray.Add(itemAmount);

			// The item array ends with seven option slots, all zero because they are the default
			// values of new int[7].
			int[] exOptions = new int[7];
			for(int i=0; i<exOptions.Length; i++)
				itemArray.Add(exOptions[i]);
			packet.Add("Item", itemArray );
		}
		else if(price > 0)
		{
			// MakeMoneyPaket turns the price into the money list. For example, itemSeq 0 with
			// price 50 takes this branch.
			ArrayList moneyArray = MakeMoneyPaket(price);
			packet.Add("money", moneyArray);
		}
		else
			return;
		
		UILoadingIndicator.Show();
		afterEvent += this.HideLodingIndicator;
		
		int key = NetworkManager.instance.SendRequest(17300, packet);
		SetProcessAfterEvent(key, afterEvent);
	}
	
	private void ReceivedRefreshTodayShop(Dictionary<string, object> receivedData)
	{
		int characterSeq = 0;

		if(receivedData.ContainsKey(Constants.Networks.ProtocolKey.CharacterSeq))
			characterSeq = System.Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.CharacterSeq]);

		// An "Item" key first clears the hero's equip tab list. It then reloads the list through
		// the item protocol, hiding the indicator shown here when that request completes, and
		// finally refreshes the character state UI container.
		if(receivedData.ContainsKey("Item"))
		{
			SingletonBase<ItemManager>.Instance.ClearTabItemList(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, InventoryCategory.Equip);
			
			UILoadingIndicator.Show();
			
			ProtocolManager.Instance.itemProtocol.RequestInformItems(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 1, 11, (bool b)=>{
				UILoadingIndicator.Hide();
			});
			
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
		}

		// Uses the same positional shop parsing as ReceivedInformTodayShop.
		if(receivedData.ContainsKey("shop"))
		{
			ArrayList shopInfo = receivedData["shop"] as ArrayList;
			
			int refreshCoin = 0;
			string itemCode = string.Empty;
			int itemCount = 0;
			
			if(shopInfo != null)
			{
				for(int i = 0; i < shopInfo.Count; i++)
				{
					switch(i)
					{
					case 0:
						refreshCoin =  System.Convert.ToInt32(shopInfo[i]);
						break;
					case 1:
						itemCode = shopInfo[i].ToString();
						break;
					case 2:
						itemCount = System.Convert.ToInt32(shopInfo[i]);
						break;
					}
				}
			}
			
			UITodayShop.CallSetInform( refreshCoin, itemCode, itemCount );
		}

		// Money is updated last, from the whole reply, in every case.
		SingletonBase<GameInfo>.Instance.SetMoney( receivedData );
	}
	#endregion
}
