/*
 * Sends PvP matchmaking requests (join, leave, server permit) and routes the server's replies to
 * handlers by the command number in each reply. Each request records its message index together
 * with an optional after-event. Join replies carry an address and port that are passed to the PvP
 * wait room. The permit reply instead goes to a callback held in a single field, which is cleared
 * after it runs once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Constants.Networks;

public class PVPMatchProtocol : ProtocolBase {

	#region Property
	/// <summary>
	/// Callback for the pending permit request. Only one is held, so a second request made before
	/// the reply arrives replaces the first.
	/// </summary>
	Action<String, ushort> _permitServerCompleteAction;
	#endregion

	public override void Process (Dictionary<string, System.Object> receivedData)
	{
		// The command value is converted to the PVPMatch enum. If the key is absent, the
		// dictionary indexer throws. A value that matches no case falls to default and is ignored.
		Constants.Networks.Protocols.PVPMatch splitType = (Constants.Networks.Protocols.PVPMatch)Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);
		switch (splitType)
		{
		case Constants.Networks.Protocols.PVPMatch.Join:
			ReceivedJoin(receivedData);
			break;
		case Constants.Networks.Protocols.PVPMatch.Leave:
			ReceivedLeave(receivedData);
			break;
		case Constants.Networks.Protocols.PVPMatch.PermitServer:
			ReceivedPermitServer(receivedData);
			break;
		default:
			break;
		}
	}

	#region
	/// <summary>
	/// The three Match values are sent as a positional list: normal level, then _Gs._Value, then
	/// elo. Changing the order of the Adds changes what each position holds.
	/// </summary>
	public void RequestJoin(int elo, System.Action<bool> afterEvent = null)
	{
		ArrayList data = new ArrayList();
		data.Add(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel(LevelType.Normal));
		data.Add(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value);
		data.Add(elo);

		Dictionary<string, System.Object> protocolFormat = new Dictionary<string, object>();
		protocolFormat.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolFormat.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		protocolFormat.Add("Match", data);
		protocolFormat.Add("version" , SingletonGameObjectBase<ClientInfo>.Instance._Version);
		protocolFormat.Add("Platform", "AOS");
		int messageIndex = NetworkManager.instance.SendRequest((int)Protocols.PVPMatch.Join, protocolFormat);
		SetProcessAfterEvent(messageIndex, afterEvent);
	}
	
	void ReceivedJoin(Dictionary<string, System.Object> receivedData)
	{
		// Nothing happens unless both "Other" and "Server" are present and "Server" is a non-empty
		// list.
		if(receivedData.ContainsKey("Other") && receivedData.ContainsKey("Server"))
		{
			ArrayList serverInfo = receivedData["Server"] as ArrayList;
			int fighterServerMaxBattleCount = Convert.ToInt32(receivedData["Other"]);
			if(serverInfo != null && 0 < serverInfo.Count)
			{
				string serverIP = Convert.ToString(serverInfo[0]);
				// Convert.ToUInt16 throws OverflowException for values outside 0 to 65535, so a
				// bad port stops the handler before the wait room is called.
				ushort serverPort = Convert.ToUInt16(serverInfo[1]);
				uint serverMaxBattleCount = Convert.ToUInt32(fighterServerMaxBattleCount);				
				UIModePvpWaitRoom.CallSetOther(serverIP, serverPort);
			}
		}
	}
	#endregion

	#region Leave
	public void RequestLeave(System.Action<bool> afterEvent = null)
	{
		Dictionary<string, System.Object> protocolFormat = Dic(
			Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
		    Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		int messageIndex = NetworkManager.instance.SendRequest((int)Protocols.PVPMatch.Leave, protocolFormat);
		SetProcessAfterEvent(messageIndex, afterEvent);
	}

	void ReceivedLeave(Dictionary<string, System.Object> receivedData)
	{

	}
	#endregion

	#region PermitServer
	/// <summary>
	/// The callback runs only from ReceivedPermitServer. No after-event is registered for this
	/// message.
	/// </summary>
	public void RequestPermitServer(Action<String, ushort> completeAction)
	{
		_permitServerCompleteAction = completeAction;

		int messageIndex = NetworkManager.instance.SendRequest((int)Protocols.PVPMatch.PermitServer, new Dictionary<string, object>());
		SetProcessAfterEvent(messageIndex, null);
	}

	void ReceivedPermitServer(Dictionary<string, System.Object> receivedData)
	{
		ArrayList receivedServerData = (ArrayList)receivedData["Server"];
		// A list with fewer than two entries, or an empty second entry, returns early. In that
		// case the stored callback is kept and not invoked.
		if(receivedServerData.Count < 2)
		{
			return;
		}

		string realServerAddress = Convert.ToString(receivedServerData[1]);
		if(string.IsNullOrEmpty(realServerAddress))
		{
			return;
		}
		string serverIp	= Convert.ToString(receivedServerData[0]);
		int serverPort	= Convert.ToInt32(receivedServerData[1]);

		if(_permitServerCompleteAction != null)
		{
			// The int is cast unchecked to ushort, which keeps only the low 16 bits. For example,
			// 65536 becomes 0. The field is cleared afterwards, so one stored callback fires at
			// most once.
			_permitServerCompleteAction(serverIp, (ushort)serverPort);
			_permitServerCompleteAction = null;
		}
	}
	#endregion
}
