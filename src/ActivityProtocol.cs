using System;
using System.Collections.Generic;
using UnityEngine;
using Constants.Networks;

/// <summary>
/// Activity events: reward lists, rewards, exchanges, the growth fund and the first-charge reward.
/// The screen that asked is told when its reply has come (rewards, exchanges, growth fund).
/// </summary>
public class ActivityProtocol : ProtocolBase
{
	/// <summary> The kind of a reward entry; kinds not named here are plain items. </summary>
	public enum RewardItemType
	{
		Equip = 1,
		Rune = 2,
		PetPiece = 3,
	}

	/// <summary>
	/// The item code of a reward entry. The entry's code is the table code of its kind (pet, rune
	/// or item), so it is used as it is.
	/// </summary>
	public static int GetItemCode(int type, int code)
	{
		return code;
	}

	private UIActivity _activity;
	private UIActivitySlotBase _rewardSlot;
	private UIActivitySlotBase _exchangeSlot;

	public override void Process(Dictionary<string, object> receivedData)
	{
		base.Process(receivedData);

		Protocols.Activity command = (Protocols.Activity)Convert.ToInt32(receivedData[ProtocolKey.Command]);
		switch (command)
		{
			case Protocols.Activity.GetReward:
				if (_rewardSlot != null)
				{
					_rewardSlot.OnGetRewardsCallBack();
					_rewardSlot = null;
				}
				break;

			case Protocols.Activity.Exchange:
				if (_exchangeSlot != null)
				{
					_exchangeSlot.OnGetExchangeCallBack();
					_exchangeSlot = null;
				}
				break;

			case Protocols.Activity.GrowthFund:
				if (_activity != null)
				{
					_activity.RefreshGrowthBtn();
				}
				break;
		}
	}

	public void RequestRewardList(UIActivity activity, int tabId)
	{
		_activity = activity;
		ProtocolData sendData = MakeRequest(tabId);
		NetworkManager.instance.SendRequest((int)Protocols.Activity.RewardList, sendData, true);
	}

	public void RequestGrowthFund(UIActivity activity, int tabId, int detailOperationId)
	{
		_activity = activity;
		ProtocolData sendData = MakeRequest(tabId);
		sendData.AddData("operation_id", detailOperationId);
		NetworkManager.instance.SendRequest((int)Protocols.Activity.GrowthFund, sendData, true);
	}

	public void RequestGetReward(UIActivitySlotBase slot, int tabId)
	{
		_rewardSlot = slot;
		NetworkManager.instance.SendRequest((int)Protocols.Activity.GetReward, MakeRequest(tabId), true);
	}

	public void RequestExchange(UIActivitySlotBase slot, int tabId, int id)
	{
		_exchangeSlot = slot;
		ProtocolData sendData = MakeRequest(tabId);
		sendData.AddData("id", id);
		NetworkManager.instance.SendRequest((int)Protocols.Activity.Exchange, sendData, true);
	}

	/// <summary> The reward goes to the post box, so nothing waits for the reply. </summary>
	public void RequestFirstChargeReward()
	{
		NetworkManager.instance.SendRequest((int)Protocols.Activity.FirstChargeReward, MakeRequest(0), true);
	}

	/// <summary> The hero's request for one activity tab (0: none). </summary>
	private ProtocolData MakeRequest(int tabId)
	{
		ProtocolData sendData = new ProtocolData(true);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		if (tabId != 0)
		{
			sendData.AddData("tab_id", tabId);
		}
		return sendData;
	}
}
