/*
 * Sends party requests (join, leave, server permit) and dispatches replies by their command
 * number. A join shows a loading indicator and keeps a callback in a field. When the reply names a
 * party server and a party number, the code connects PartyNetManager, then runs and clears that
 * callback. The permit flow works the same way: the callback is stored when the request is sent
 * and is invoked at most once with the IP and port from the reply.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LifeGame.Base;
using Constants.Networks;
using static Constants.Networks.Protocols;

public class PartyProtocol : ProtocolBase 
{
	#region Event
	#endregion 

    #region Property
    /// <summary>
    /// Holds the callback from the latest RequestJoin. It is set even when null, so a later join
    /// with no callback drops an earlier one that has not run yet.
    /// </summary>
    Action _registerPartyAfterAction;
	/// <summary>
	/// Holds the pending permit callback, one at a time. It is replaced by each RequestPermitServer
	/// call.
	/// </summary>
	Action<String, ushort> _permitServerCompleteAction;
    #endregion

    public override void Process(Dictionary<string, System.Object> receivedData)
    {
        // The command number is mapped onto the Party enum. Unlisted values reach default and do
        // nothing.
        Constants.Networks.Protocols.Party splitType = (Constants.Networks.Protocols.Party)System.Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);
        switch (splitType)
        {
            case Constants.Networks.Protocols.Party.Join:
                ReceivedJoin(receivedData);
                break;
			case Constants.Networks.Protocols.Party.Leave:
				ReceivedLeave(receivedData);
				break;
			case Constants.Networks.Protocols.Party.PermitServer:
				ReceivedPermitServer(receivedData);
				break;
            default:
                break;
        }
    }

    #region Join
    /// <summary>
    /// Shows the loading indicator before sending; it is hidden again through the after-event. The
    /// callback given here runs once the join reply has started the party server connection.
    /// </summary>
    public void RequestJoin(int minStageCode, int maxStageCode, Action registerPartyAfterAction = null)
    {
		UILoadingIndicator.Show(0.0f);
        _registerPartyAfterAction = registerPartyAfterAction;

        ArrayList data = new ArrayList();
        // Sent as the first element of "Data". The level is read from _LevelDatas, and min and max
        // stage codes follow in that order.
        data.Add(SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel);
        data.Add(minStageCode);
        data.Add(maxStageCode);

        Dictionary<string, System.Object> protocolFormat = new Dictionary<string, object>();
        protocolFormat.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolFormat.Add("Data", data);
        protocolFormat.Add("Platform", "AOS");
        int messageIndex = NetworkManager.instance.SendRequest((int)Protocols.Party.Join, protocolFormat);
		// HideLodingIndicator is registered as the after-event, which pairs it with the Show call
		// at the top.
		SetProcessAfterEvent(messageIndex, HideLodingIndicator);
    }

    void ReceivedJoin(Dictionary<string, System.Object> receivedData)
    {
        if (receivedData.ContainsKey("Data") && receivedData.ContainsKey("Server"))
        {
            ArrayList serverInfo = receivedData["Server"] as ArrayList;
            ArrayList partyData = receivedData["Data"] as ArrayList;

            // Both lists must be present and non-empty. Otherwise no connection is made, and the
            // stored callback is left in place.
            if (partyData != null && serverInfo != null && 0 < partyData.Count && 0 < serverInfo.Count)
            {
                string serverIP = Convert.ToString(serverInfo[0]);
                ushort serverPort = Convert.ToUInt16(serverInfo[1]);
                uint partyNumber = Convert.ToUInt32(partyData[0]);
				int partyCharacterCount = Convert.ToInt32(partyData[1]);               
                // The party number is read as uint and then converted to int. Convert.ToInt32
                // throws OverflowException for values above int.MaxValue.
                SingletonGameObjectBase<PartyNetManager>.Instance.Connect(serverIP, serverPort, Convert.ToInt32(partyNumber), null);

                // The callback runs only after Connect has been called. It is then cleared, so a
                // repeated join reply does not run it twice.
                if (_registerPartyAfterAction != null)
                {
                    _registerPartyAfterAction();
                    _registerPartyAfterAction = null;
                }
            }
        }
    }
    #endregion

	#region Lrave
	public void RequestLeave(System.Action<bool> afterEvent = null)
	{
		Dictionary<string, System.Object> protocolFormat = Dic(
			Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
		    Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		int messageIndex = NetworkManager.instance.SendRequest((int)Protocols.Party.Leave, protocolFormat);
		SetProcessAfterEvent(messageIndex, afterEvent);
	}
	
	void ReceivedLeave(Dictionary<string, System.Object> receivedData)
	{
		
	}
	#endregion

	#region PermitServer
	public void RequestPermitServer(Action<String, ushort> completeAction)
	{
		_permitServerCompleteAction = completeAction;
		
		// An empty dictionary is sent. The reply, not an after-event, drives the stored callback.
		int messageIndex = NetworkManager.instance.SendRequest((int)Protocols.Party.PermitServer, new Dictionary<string, object>());
		SetProcessAfterEvent(messageIndex, null);
	}
	
	void ReceivedPermitServer(Dictionary<string, System.Object> receivedData)
	{
		ArrayList receivedServerData = (ArrayList)receivedData["Server"];
		// Returns early when the list has fewer than two entries or its second entry is empty. The
		// callback stays stored in that case.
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
			// The unchecked cast to ushort keeps the low 16 bits, so 70000 would arrive as 4464.
			_permitServerCompleteAction(serverIp, (ushort)serverPort);
			_permitServerCompleteAction = null;
		}
	}
	#endregion
}
