/*
 * Handles the fishing network commands. Each request method sends the user, server and hero
 * identifiers under a fishing command code and stores its callback against the sequence that
 * SendRequest returns. Process routes each response by its command code to a matching receive
 * handler. Those handlers write results into the shared FishingManager, item, character and UI
 * singletons. A reward response becomes FishingRewardData entries, updates rod and bait state, and
 * pauses fishing when the server reports that the session cannot continue, while a Join response
 * clears that pause.
 */
using System;
using System.Collections.Generic;

using Constants.Networks;

namespace Constants
{
	namespace Networks
	{
		public partial class Protocols
		{
			/// <summary>
			/// Command codes carried under the Command key. Process casts the received integer to
			/// this enum, so any other value reaches the default branch and is ignored.
			/// </summary>
			public enum Fishing
			{
				Join = 170001,
				Reward = 170002,
				Exit = 170003,
				RodInfo = 170004,
			}
		}
	}
}

public class FishingProtocol : ProtocolBase
{
	public FishingProtocol()
	{
	}

	/// <summary>
	/// The base class handles the packet first, then this method dispatches on the command. The
	/// Command key is indexed without a check, so a packet without it throws here.
	/// </summary>
	public override void Process(Dictionary<string, object> receivedData)
	{
		base.Process(receivedData);

		Constants.Networks.Protocols.Fishing command = (Constants.Networks.Protocols.Fishing)Convert.ToInt32(receivedData[ProtocolKey.Command]);

		switch(command)
		{
		case Constants.Networks.Protocols.Fishing.Join:
			ReceiveJoin( receivedData );
			break;
			
		case Constants.Networks.Protocols.Fishing.Reward:
			ReceiveReward( receivedData );
			break;
			
		case Constants.Networks.Protocols.Fishing.Exit:
			ReceiveExit( receivedData );
			break;

		case Constants.Networks.Protocols.Fishing.RodInfo:
			ReceiveRodInfo( receivedData );
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Applies one wealth reward to local state and returns what changed. The branches are
	/// exclusive in the order cash, gold, hero_coin, fairy_powder, bonus_stamina, so only the first
	/// key found is applied. For the first four, the received value is set as the new total and the
	/// count is new minus old: gold 500 before and 800 received gives a count of 300. Stamina
	/// instead adds the value to the ticket count, so the count equals the value sent. Returns null
	/// for null input or when no known key is present.
	/// </summary>
	FishingRewardData ParseGoldData(Dictionary<string,object> data_field )
	{
		if( data_field == null )
			return null;

		int prevGoldCount = 0;
		int rewardCount = 0;
		FishingManager.eREWARD_TYPE type = FishingManager.eREWARD_TYPE.NONE;
		
		//레드
		if( data_field.ContainsKey("cash") )
		{
			prevGoldCount = SingletonBase<GameInfo>.Instance._userInfo._Gem._Value;
			rewardCount = Convert.ToInt32(data_field["cash"]);
			type = FishingManager.eREWARD_TYPE.GEM;
			
			SingletonBase<GameInfo>.Instance._userInfo.SetGem(rewardCount);
		}
		//골드
		else if( data_field.ContainsKey("gold") )
		{
			CharacterInfo character = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
			prevGoldCount = character._Gold._Value;
			rewardCount = Convert.ToInt32(data_field["gold"]);
			type = FishingManager.eREWARD_TYPE.GOLD;
			
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold(rewardCount);
		}
		//영웅코인
		else if( data_field.ContainsKey("hero_coin") )
		{
			CharacterInfo character = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
			prevGoldCount = character._HeroCoin._Value;
			rewardCount = Convert.ToInt32(data_field["hero_coin"]);
			type = FishingManager.eREWARD_TYPE.HERO_COIN;
			
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_herocoin(rewardCount);
		}
		//요정의가루
		else if( data_field.ContainsKey("fairy_powder") )
		{
			CharacterInfo character = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
			prevGoldCount = character._Powder._Value;
			rewardCount = Convert.ToInt32(data_field["fairy_powder"]);
			type = FishingManager.eREWARD_TYPE.POWDER;
			
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_powder(rewardCount);
		}
		//스테미나
		else if( data_field.ContainsKey("bonus_stamina") )
		{
			int addStaminaCount = Convert.ToInt32(data_field["bonus_stamina"]);
			CharacterInfo character = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
			prevGoldCount = character._Stamina._TicketCount;
			rewardCount = prevGoldCount + addStaminaCount;
			type = FishingManager.eREWARD_TYPE.STAMINA;
			
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.AppendStaminaCount( addStaminaCount );
		}

		// This runs even when no key matched, so the property list refreshes before the null
		// return below.
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
		
		if( type == FishingManager.eREWARD_TYPE.NONE )
			return null;

		return new FishingRewardData(){_t=type, _count= rewardCount - prevGoldCount};
	}

	//채널 입장
	public void RequestJoin( Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData( ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendData.AddData( ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendData.AddData( ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		// The callback is stored against the sequence number SendRequest returns. The same pattern
		// repeats in every request method.
		int sequence = NetworkManager.instance.SendRequest( (int)Constants.Networks.Protocols.Fishing.Join, sendData );
		SetProcessAfterEvent(sequence, afterEvent);
	}

	//채널 입장
	void ReceiveJoin(Dictionary<string, object> recv)
	{
		//낚시 중단을 풀어준다.
		SingletonGameObjectBase<FishingManager>.Instance._pause = false;
	}


	//보상 받기
	public void RequestReward( Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData( ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendData.AddData( ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendData.AddData( ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		int sequence = NetworkManager.instance.SendRequest( (int)Constants.Networks.Protocols.Fishing.Reward, sendData );
		SetProcessAfterEvent(sequence, afterEvent);
	}

	//보상 받기
	void ReceiveReward(Dictionary<string, object> recv)
	{
		// A reward response without a dictionary DataField is dropped before any state changes.
		if(recv.ContainsKey(ProtocolKey.DataField) == false )
		{
			return;
		}

		Dictionary<string, object> data_field = recv[ProtocolKey.DataField] as Dictionary<string, object>;

		if(data_field == null)
		{
			return;
		}

		// Item updates are merged before the reward_serial lookup below reads from ItemManager.
		SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data_field);

		// fish_code and is_continue are indexed without a check, so the response must carry both.
		// The fish code is copied onto every reward entry.
		int fish_code = System.Convert.ToInt32(data_field["fish_code"]);

		// An item reward and a wealth reward can both be present, and each is passed separately to
		// SetGetItemCode, item first. An item the lookup does not find is skipped.
		if( data_field.ContainsKey("reward_serial" ) )
		{
			ItemBase item = SingletonBase<ItemManager>.Instance.GetItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, System.Convert.ToString( data_field["reward_serial"] ) );

			if( item != null )
			{
				FishingRewardData reward_data = new FishingRewardData();
				reward_data._t = FishingManager.eREWARD_TYPE.ITEM;
				reward_data._code = item._ItemCode;
				reward_data._count = 1;
				reward_data._fishCode = fish_code;

				SingletonGameObjectBase<FishingManager>.Instance.SetGetItemCode( reward_data );
			}
		}

		if( data_field.ContainsKey("reward_wealth" ) )
		{
			Dictionary<string, object> data_gold = data_field["reward_wealth"] as Dictionary<string, object>;

			// A reward_wealth value that is not a dictionary returns from the whole handler,
			// skipping the rod, bait, pause and achievement steps below.
			if( data_gold == null )
				return;

			FishingRewardData reward_data = ParseGoldData( data_gold );
			if( reward_data != null )
			{
				reward_data._fishCode = fish_code;

				SingletonGameObjectBase<FishingManager>.Instance.SetGetItemCode( reward_data );
			}
		}

		// This stays 0 when rod_info is absent, and the continue check below then treats the rod
		// as having no durability left.
		int rod_durability = 0;
		if( data_field.ContainsKey("rod_info" ) )
		{
			Dictionary<string, object> dData = data_field["rod_info"]	as Dictionary<string, object>;
			int rod_code = System.Convert.ToInt32(dData["code"]);
			rod_durability = System.Convert.ToInt32(dData["durability"]);
			SingletonGameObjectBase<FishingManager>.Instance.SetFishRodBuff( rod_code, rod_durability );
		}

		// Called only after every reward entry has been registered through SetGetItemCode.
		SingletonGameObjectBase<FishingManager>.Instance.RecieveRewardItem();
		
		// Bait info is reloaded from the current bait's serial code before the amount check below
		// reads _bait.
		if( SingletonGameObjectBase<FishingManager>.Instance._bait != null )
		{
			SingletonGameObjectBase<FishingManager>.Instance.SetBaitInfo( SingletonGameObjectBase<FishingManager>.Instance._bait._ItemSerialCode );
		}

		int is_continue = System.Convert.ToInt32(data_field["is_continue"]); 

		// When the server ends the session, a missing or used-up bait takes precedence over a rod
		// at 0 durability in choosing the popup. Fishing is paused in every case, even when no
		// popup is chosen.
		if( is_continue == 0)
		{
			SystemPopupInfo popupInfo = null;

			if( SingletonGameObjectBase<FishingManager>.Instance._bait == null ||	SingletonGameObjectBase<FishingManager>.Instance._bait._Amount <= 0 )
			{
				popupInfo = new SystemPopupInfo(920877002);
			}
			else if( rod_durability <= 0 )
			{
				popupInfo = new SystemPopupInfo(920877003);
			}

			if( popupInfo != null )
			{
				UISystemPopUp.Show(popupInfo);
			}

			SingletonGameObjectBase<FishingManager>.Instance.FishingPause();
		}

		//업적-낚시
		SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Fishing_Complete, 1, true);
	}


	//낚시종료
	public void RequestExit( Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData( ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendData.AddData( ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendData.AddData( ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		int sequence = NetworkManager.instance.SendRequest( (int)Constants.Networks.Protocols.Fishing.Exit, sendData );
		SetProcessAfterEvent(sequence, afterEvent);
	}

	void ReceiveExit(Dictionary<string, object> data)
	{
		// Exit stops here when the hero has no angler in FishingManager. Otherwise the angler's
		// position is passed to the channel client's exit request.
		Angler player = SingletonGameObjectBase<FishingManager>.Instance.GetAngler( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		if( player == null )
			return;

		SingletonGameObjectBase<ChannelNetClient>.Instance.RequestFishingExit( player._pos );
	}

	//낚시대 정보
	public void RequestRodInfo( Action<bool> afterEvent = null )
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData( ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence );
		sendData.AddData( ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID );
		sendData.AddData( ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq );
		int sequence = NetworkManager.instance.SendRequest( (int)Constants.Networks.Protocols.Fishing.RodInfo, sendData );
		SetProcessAfterEvent(sequence, afterEvent);
	}

	//낚시대 정보
	void ReceiveRodInfo(Dictionary<string, object> recv)
	{
		if(recv.ContainsKey(ProtocolKey.DataField) == false )
		{
			return;
		}
		
		Dictionary<string, object> data_field = recv[ProtocolKey.DataField] as Dictionary<string, object>;
		
		if(data_field == null)
		{
			return;
		}

		// The fishing log UI is created before any rod or bait values are applied, and even when
		// neither key is present.
		SingletonGameObjectBase<FishingManager>.Instance.UIFishingLogCreate();

		int rod_code = 0;
		if( data_field.ContainsKey("rod_info" ) )
		{
			Dictionary<string, object> dData = data_field["rod_info"]	as Dictionary<string, object>;
			rod_code = System.Convert.ToInt32(dData["code"]);
			int rod_durability = System.Convert.ToInt32(dData["durability"]);
			SingletonGameObjectBase<FishingManager>.Instance.SetFishRodBuff( rod_code, rod_durability );
		}

		// The bait is identified here only by its serial code.
		if( data_field.ContainsKey("bait_info" ) )
		{
			Dictionary<string, object> dData = data_field["bait_info"]	as Dictionary<string, object>;
			string item_serial_code = System.Convert.ToString(dData["serial_code"]);
			SingletonGameObjectBase<FishingManager>.Instance.SetBaitInfo( item_serial_code );
		}
	}
}
