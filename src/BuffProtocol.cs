/*
 * Parses the server's blessing replies and sends the two blessing requests. Both requests carry
 * the user, server and hero sequences from MakeRequest. Each one registers afterEvent under the
 * sequence that NetworkManager returns. When a reply arrives, Process turns its buffs list into
 * BlessInfo objects once and passes them to BlessManager according to the command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Constants.Networks;

/// <summary>
/// The hero's blessings (buffs). A reply's data field holds "buffs", a list of
/// {buff_seq, buff_code, buff_value, rest_time} (rest time in seconds from now): InformBuffs
/// replaces the hero's list, BuyBuff adds the bought one.
/// </summary>
public class BuffProtocol : ProtocolBase
{
	public override void Process(Dictionary<string, object> receivedData)
	{
		// base.Process runs before any parsing, so it sees every reply, including replies with no
		// buffs list.
		base.Process(receivedData);

		Protocols.Buff command = (Protocols.Buff)Convert.ToInt32(receivedData[ProtocolKey.Command]);
		Dictionary<string, object> dataField = receivedData.ContainsKey(ProtocolKey.DataField) ? receivedData[ProtocolKey.DataField] as Dictionary<string, object> : null;
		ArrayList buffs = (dataField != null && dataField.ContainsKey("buffs")) ? dataField["buffs"] as ArrayList : null;
		// A missing data field, a missing "buffs" key, or a value that is not an ArrayList all
		// return here. An InformBuffs reply like that leaves the hero's current list as it was
		// instead of clearing it.
		if (buffs == null)
		{
			return;
		}

		List<BlessInfo> blessList = new List<BlessInfo>();
		for (int i = 0; i < buffs.Count; ++i)
		{
			Dictionary<string, object> buff = buffs[i] as Dictionary<string, object>;
			// Entries that are not dictionaries are skipped. A dictionary missing any of the four
			// keys throws KeyNotFoundException from the indexer.
			if (buff == null)
			{
				continue;
			}
			// Only buff_value is read as a float. Sequence, code and rest time are read as ints,
			// with rest time in whole seconds.
			blessList.Add(new BlessInfo(Convert.ToInt32(buff["buff_seq"]), Convert.ToInt32(buff["buff_code"]),
			                            Convert.ToSingle(buff["buff_value"]), Convert.ToInt32(buff["rest_time"])));
		}

		switch (command)
		{
			case Protocols.Buff.InformBuffs:
				SingletonGameObjectBase<BlessManager>.Instance.SetBlessList(blessList);
				break;

			case Protocols.Buff.BuyBuff:
				// Each bought blessing goes to SetCashBuff separately, so an empty list makes no
				// call at all.
				for (int i = 0; i < blessList.Count; ++i)
				{
					SingletonGameObjectBase<BlessManager>.Instance.SetCashBuff(blessList[i]);
				}
				break;
		}
	}

	public void RequestInformBuffs(Action<bool> afterEvent = null)
	{
		ProtocolData sendData = MakeRequest();
		int sequence = NetworkManager.instance.SendRequest((int)Protocols.Buff.InformBuffs, sendData, true);
		SetProcessAfterEvent(sequence, afterEvent);
	}

	/// <summary> Buys a blessing for gem and gold; the server answers its sequence and rest time. </summary>
	public void RequestBuyBuff(int buffCode, float buffValue, int restTime, int gem, int gold, Action<bool> afterEvent = null)
	{
		ProtocolData sendData = MakeRequest();
		sendData.AddData("buff_code", buffCode);
		sendData.AddData("buff_value", buffValue);
		sendData.AddData("rest_time", restTime);
		sendData.AddData("cost", MakeMoneyPaket(gem, gold, 0, 0));

		int sequence = NetworkManager.instance.SendRequest((int)Protocols.Buff.BuyBuff, sendData, true);
		SetProcessAfterEvent(sequence, afterEvent);
	}

	private ProtocolData MakeRequest()
	{
		ProtocolData sendData = new ProtocolData(true);
		// MakeRequest builds a fresh ProtocolData each time, so fields added by RequestBuyBuff
		// never carry over into a later InformBuffs request.
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		return sendData;
	}
}
