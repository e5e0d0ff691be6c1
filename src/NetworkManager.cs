using System;
using System.Collections.Generic;
using UnityEngine;
using Constants.Networks;

/// <summary>
/// Sends the game's requests and routes the replies. SendRequest numbers each request, adds its
/// command and queues it on WebCommunicator, which posts it with WWW. Each reply line comes back
/// through ReceiveData with the request's number; it is decoded with DataTransmuter and handed to
/// the protocol that owns its command (Process, or Error when the server reports a failure), and
/// then the callback stored under that number runs (ProcessAfterEvent).
/// The server address and the DataTransmuter keys are settings of this machine, read from the
/// environment variables named below; no fixed address of the scripts is called.
/// </summary>
public class NetworkManager : SingletonGameObjectBase<NetworkManager>
{
	/// <summary> "host:port" of the game server, e.g. 127.0.0.1:8080. </summary>
	public const string ServerAddressSetting = "GAME_SERVER_ADDRESS";
	/// <summary> DataTransmuter substitution keys shared with the server (same characters, permuted). </summary>
	public const string TransmuterAKeySetting = "GAME_TRANSMUTER_A_KEY";
	public const string TransmuterBKeySetting = "GAME_TRANSMUTER_B_KEY";

	/// <summary> The result code of a reply; missing or 0 means success (see WorldChatProtocol.Error). </summary>
	public const string ResultField = "Request";
	/// <summary> Updates the server pushes along with any reply, read by UpdateProtocol. </summary>
	public const string UpdateField = "update";

	private const string DefaultServerHost = "127.0.0.1";

	private class SentRequest
	{
		public int _command;
		public bool _isShowErrorPopup;
	}

	public static NetworkManager instance
	{
		get { return Instance; }
	}

	private WebCommunicator _webCommunicator;
	public WebCommunicator _web
	{
		get
		{
			// Made on first use rather than in Awake: WebCommunicator takes NetworkManager.instance
			// as its coroutine runner.
			ApplyTransmuterKeys();
			if (_webCommunicator == null)
			{
				WebCommunicator.SetAddress(GetServerInfo());
				_webCommunicator = new WebCommunicator();
			}
			return _webCommunicator;
		}
	}

	public string _mac_address = string.Empty;
	public bool _is_mac_address_err;
	public bool _disconnectNetClient;

	/// <summary> The link value of the login reply ("c"), sent back with every later request. </summary>
	public int C;

	private int _lastSequence;
	private readonly Dictionary<int, SentRequest> _sentRequests = new Dictionary<int, SentRequest>();

	void Update()
	{
		if (_webCommunicator != null)
		{
			_webCommunicator.Update();
		}
	}

	public int SendRequest(int command, ProtocolData data, bool isShowErrorPopup = false)
	{
		data.AddData(ProtocolKey.Command, command);
		data.MakeProtocolField();
		return Send(command, data.DataContainer, isShowErrorPopup);
	}

	/// <summary> A request built as a plain dictionary is sent as a ProtocolData of its fields (with the link). </summary>
	public int SendRequest(int command, Dictionary<string, object> data, bool isShowErrorPopup = false)
	{
		ProtocolData protocolData = new ProtocolData();
		foreach (KeyValuePair<string, object> field in data)
		{
			protocolData.AddData(field.Key, field.Value);
		}
		return SendRequest(command, protocolData, isShowErrorPopup);
	}

	private int Send(int command, Dictionary<string, object> data, bool isShowErrorPopup)
	{
		// A version request (below 100) starts the intro, whose IntroMain has just pointed
		// WebCommunicator at the scripts' own address: the setting's server is put back; its reply
		// then names the main and CDN addresses (VersionInfo.SetAccess).
		if (command < 100)
		{
			WebCommunicator.SetAddress(GetServerInfo());
		}

		int sequence = ++_lastSequence;
		_sentRequests[sequence] = new SentRequest { _command = command, _isShowErrorPopup = isShowErrorPopup };
		_web.Send(command, sequence, data);
		return sequence;
	}

	/// <summary> One reply line of the HTTP server, for the request numbered sequence. </summary>
	public void ReceiveData(string receivedString, int sequence)
	{
		ApplyTransmuterKeys();
		Dispatch(DataTransmuter.Decrypt(receivedString), sequence);
	}

	/// <summary> One reply of the login socket (NetSocketClient), in the same encoding. </summary>
	public void ReceiveDataFormTcp(string receivedString, int sequence)
	{
		ReceiveData(receivedString, sequence);
	}

	private void Dispatch(Dictionary<string, object> receivedData, int sequence)
	{
		SentRequest request;
		if (_sentRequests.TryGetValue(sequence, out request))
		{
			_sentRequests.Remove(sequence);
		}
		int sentCommand = request != null ? request._command : 0;

		// DataTransmuter.Decrypt answers an empty dictionary for a line it cannot read.
		if (receivedData.Count == 0)
		{
			Debug.LogError("NetworkManager: unreadable reply to command " + sentCommand);
			receivedData[ResultField] = -1;
		}
		if (!receivedData.ContainsKey(ProtocolKey.Command))
		{
			receivedData[ProtocolKey.Command] = sentCommand;
		}
		int command = Convert.ToInt32(receivedData[ProtocolKey.Command]);

		ProtocolManager protocols = ProtocolManager.Instance;
		ProtocolBase sender = protocols.GetProtocol(sentCommand);
		// A reply may carry another command than the request (cheats answer with the cheat's own code).
		ProtocolBase receiver = protocols.GetProtocol(command) ?? sender;

		int resultCode = receivedData.ContainsKey(ResultField) ? Convert.ToInt32(receivedData[ResultField]) : 0;
		bool isSuccess = resultCode == 0;

		try
		{
			if (isSuccess && receivedData.ContainsKey(UpdateField))
			{
				protocols.updateProtocol.Process(command, receivedData[UpdateField] as Dictionary<string, object>);
			}

			if (receiver == null)
			{
				Debug.LogError("NetworkManager: no protocol owns command " + command);
			}
			else if (isSuccess)
			{
				receiver.Process(receivedData);
			}
			else
			{
				Debug.LogWarning("NetworkManager: command " + command + " failed with " + resultCode);
				receiver.Error(receivedData);
				if (request != null && request._isShowErrorPopup)
				{
					UISystemPopUp.Show(new SystemPopupInfo(StringConstants.StringConst.NetworkError, "Error Code : " + resultCode,
					                                       null, null, UISystemPopUp.ButtonTextCode.OK), false);
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError("NetworkManager: reply to command " + command + " failed: " + e);
		}

		try
		{
			if (receiver != null)
			{
				receiver.ProcessAfterEvent(sequence, isSuccess);
			}
			if (sender != null && sender != receiver)
			{
				sender.ProcessAfterEvent(sequence, isSuccess);
			}
		}
		catch (Exception e)
		{
			Debug.LogError("NetworkManager: callback of command " + command + " failed: " + e);
		}
	}

	/// <summary>
	/// The setting's keys replace the placeholders that IntroState sets (again on every use, as a
	/// new intro sets them again); without the setting the placeholders stay.
	/// </summary>
	private static void ApplyTransmuterKeys()
	{
		string aKey = Environment.GetEnvironmentVariable(TransmuterAKeySetting);
		string bKey = Environment.GetEnvironmentVariable(TransmuterBKeySetting);
		if (!string.IsNullOrEmpty(aKey) && !string.IsNullOrEmpty(bKey))
		{
			DataTransmuter.SetAKey(aKey);
			DataTransmuter.SetBKey(bKey);
		}
	}

	/// <summary> The game server of the setting; without it, this machine on port 80. </summary>
	private static ServerInfo GetServerInfo()
	{
		ServerInfo info = new ServerInfo();
		info.ip = DefaultServerHost;
		info.port = 80;

		string address = Environment.GetEnvironmentVariable(ServerAddressSetting);
		if (!string.IsNullOrEmpty(address))
		{
			int colon = address.LastIndexOf(':');
			info.ip = colon < 0 ? address : address.Substring(0, colon);
			if (colon >= 0)
			{
				info.port = uint.Parse(address.Substring(colon + 1));
			}
		}
		return info;
	}
}
