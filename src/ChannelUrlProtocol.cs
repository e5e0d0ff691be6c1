/*
 * Handles the server-address replies and sends the matching requests, one command per kind of
 * server. Every request goes through Request with the same user, server and hero fields. Process
 * reads "ip" and "port" once, then switches on the command. The channel and chat clients are
 * initialised at most once and pointed at the address. The party and PVP addresses are only stored
 * for later use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Constants.Networks;

/// <summary>
/// Asks the game server where its ProudNet servers are. Each reply's data field holds "ip" and
/// "port"; the channel, world chat and guild chat clients connect to it at once, the party and PVP
/// addresses are kept for their managers. A reply without an address connects nothing.
/// </summary>
public class ChannelUrlProtocol : ProtocolBase
{
	public override void Process(Dictionary<string, object> receivedData)
	{
		base.Process(receivedData);

		Protocols.ChannelUrl command = (Protocols.ChannelUrl)Convert.ToInt32(receivedData[ProtocolKey.Command]);
		Dictionary<string, object> dataField = receivedData.ContainsKey(ProtocolKey.DataField) ? receivedData[ProtocolKey.DataField] as Dictionary<string, object> : null;

		string ip = string.Empty;
		ushort port = 0;
		if (dataField != null && dataField.ContainsKey("ip") && dataField.ContainsKey("port"))
		{
			ip = Convert.ToString(dataField["ip"]);
			// Convert.ToUInt16 throws OverflowException for a port below 0 or above 65535, so such
			// a reply stops Process here.
			port = Convert.ToUInt16(dataField["port"]);
		}
		// Both parts are needed. An empty ip or a port of 0, which is also what missing keys leave
		// behind, makes hasAddress false.
		bool hasAddress = !string.IsNullOrEmpty(ip) && port != 0;

		switch (command)
		{
			case Protocols.ChannelUrl.ChannelUrl:
				if (hasAddress)
				{
					ChannelNetClient channel = SingletonGameObjectBase<ChannelNetClient>.Instance;
					// _IsInit guards Init, so a second reply for the same client only changes its
					// address and does not initialise it again.
					if (!channel._IsInit)
					{
						channel.Init();
					}
					channel.SetNetClientUrl(ip, port);
				}
				break;

			case Protocols.ChannelUrl.WorldChatUrl:
				if (hasAddress)
				{
					WorldChatNetClient worldChat = SingletonGameObjectBase<WorldChatNetClient>.Instance;
					if (!worldChat._IsInit)
					{
						worldChat.Init();
					}
					worldChat.SetNetClientUrl(ip, port);
				}
				break;

			case Protocols.ChannelUrl.GuildChatUrl:
				if (hasAddress)
				{
					GuildNetClient guildChat = SingletonGameObjectBase<GuildNetClient>.Instance;
					if (!guildChat._IsInit)
					{
						guildChat.Init();
					}
					// Unlike the channel and world chat clients, which get SetNetClientUrl, the
					// guild client is given the address through Connect.
					guildChat.Connect(ip, port);
				}
				break;

			// The party and PVP cases skip the hasAddress check. A reply without an address
			// therefore stores an empty ip and port 0 over whatever was kept before.
			case Protocols.ChannelUrl.PartyServer:
				SingletonGameObjectBase<PartyNetManager>.Instance.SetIp(ip);
				SingletonGameObjectBase<PartyNetManager>.Instance.SetPort(port);
				break;

			case Protocols.ChannelUrl.PvpUrl:
				PVPSystem.Server._ip = ip;
				PVPSystem.Server._port = port;
				break;
		}
	}

	public void RequestChannelUrl(Action<bool> afterEvent = null)
	{
		Request(Protocols.ChannelUrl.ChannelUrl, afterEvent);
	}

	public void RequestWorldChatUrl(Action<bool> afterEvent = null)
	{
		Request(Protocols.ChannelUrl.WorldChatUrl, afterEvent);
	}

	public void RequestInformPartyServer(Action<bool> afterEvent = null)
	{
		Request(Protocols.ChannelUrl.PartyServer, afterEvent);
	}

	public void RequestPvpUrl(Action<bool> afterEvent = null)
	{
		Request(Protocols.ChannelUrl.PvpUrl, afterEvent);
	}

	public void RequestGuildChatUrl(Action<bool> afterEvent = null)
	{
		Request(Protocols.ChannelUrl.GuildChatUrl, afterEvent);
	}

	/// <summary>
	/// Request is shared by all five public requests; only the command number differs between them.
	/// </summary>
	private void Request(Protocols.ChannelUrl command, Action<bool> afterEvent)
	{
		ProtocolData sendData = new ProtocolData(true);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		int sequence = NetworkManager.instance.SendRequest((int)command, sendData, true);
		SetProcessAfterEvent(sequence, afterEvent);
	}
}
