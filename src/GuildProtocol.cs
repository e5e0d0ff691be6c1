using System;
using System.Collections.Generic;
using Constants.Networks;

/// <summary>
/// Sends the guild commands for GuildManager with the hero's keys and hands each reply's data
/// field back to it.
/// </summary>
public class GuildProtocol : ProtocolBase
{
	public override void Process(Dictionary<string, object> receivedData)
	{
		base.Process(receivedData);

		Protocols.Guild command = (Protocols.Guild)Convert.ToInt32(receivedData[ProtocolKey.Command]);
		Dictionary<string, object> dataField = receivedData.ContainsKey(ProtocolKey.DataField) ? receivedData[ProtocolKey.DataField] as Dictionary<string, object> : null;
		if (dataField != null)
			SingletonBase<GuildManager>.Instance.Receive(command, dataField);
	}

	/// <summary>
	/// values: key, value, key, value...
	/// </summary>
	public void Request(Protocols.Guild command, Action<bool> afterEvent, params object[] values)
	{
		ProtocolData sendData = new ProtocolData(true);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		for (int i = 0; i + 1 < values.Length; i += 2)
			sendData.AddData((string)values[i], values[i + 1]);

		int sequence = NetworkManager.instance.SendRequest((int)command, sendData, true);
		SetProcessAfterEvent(sequence, afterEvent);
	}
}
