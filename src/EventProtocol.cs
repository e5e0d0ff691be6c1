/*
 * Handles the event and attendance commands. Each request method sends identifiers under a fixed
 * command code and stores its callback against the returned sequence. Process routes each response
 * by command code to a parser, and the parsed data goes to the attendance, event, item, pet and
 * rune singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Constants.Networks;

public class EventProtocol : ProtocolBase
{
	public EventProtocol()
	{
	}


	/// <summary>
	/// Unknown command codes fall through to the default branch and are ignored.
	/// </summary>
	public override void Process(Dictionary<string, object> receivedData)
	{
		Constants.Networks.Protocols.Event command = (Constants.Networks.Protocols.Event)Convert.ToInt32(receivedData[ProtocolKey.Command]);

		switch(command)
		{
		case Constants.Networks.Protocols.Event.InformEventList:
			ReceivedEventList(receivedData);
			break;

		case Constants.Networks.Protocols.Event.InformAttendance:
			ReceivedInformAttendance(receivedData);
			break;

		case Constants.Networks.Protocols.Event.RewardEvent:
			ReceivedEventReward(receivedData);
			break;

		default:
			break;
		}
	}

	//출석부 정보 요청
	public void RequestInformAttendance(Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		int sequence = NetworkManager.instance.SendRequest(190001, sendData);
		SetProcessAfterEvent(sequence, afterEvent);
	}

	//출선부 정보 받기
	private void ReceivedInformAttendance(Dictionary<string, object> receivedData)
	{
		// DataField is indexed without a key check, so a response lacking it throws. A value that
		// is not a dictionary simply returns.
		Dictionary<string, object> recvPacket = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

		if(recvPacket == null)
			return;

		Dictionary<string, object> dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

		if(dataField == null)
			return;

		SingletonGameObjectBase<AttendanceManager>.Instance.ParseInfos(dataField);
	}

	//이벤트 목록 요청
	public void RequestEventList(int group, Action<bool> afterEvent = null)
	{
		// Unlike the attendance request, the list request sends no user sequence, but it adds the
		// caller's group value.
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		sendData.AddData("group", group);

		int sequence = NetworkManager.instance.SendRequest(190000, sendData);
		SetProcessAfterEvent(sequence, afterEvent);
	}

	// 이벤트 받기
	private void ReceivedEventList(Dictionary<string, object> receivedData)
	{
		if(receivedData.ContainsKey(ProtocolKey.DataField) == false)
			return;

		// The event list arrives as an ArrayList rather than a dictionary, and any other type
		// stops parsing.
		ArrayList dataField = receivedData[ProtocolKey.DataField] as ArrayList;

		if(dataField == null)
			return;

		SingletonGameObjectBase<EventManager>.Instance.ParseData(dataField);
	}

	/// <summary>
	/// Sends the event code and product code that the reward is claimed for.
	/// </summary>
	public void RequestEventReward(int EventCode, int ProductCode, Action<bool> afterEvent = null)
	{
		ProtocolData sendData = new ProtocolData();
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		sendData.AddData("code", EventCode);
		sendData.AddData("product", ProductCode);
		int sequence = NetworkManager.instance.SendRequest(190002, sendData);
		SetProcessAfterEvent(sequence, afterEvent);
	}

	private void ReceivedEventReward(Dictionary<string, object> receivedData)
	{
		if(receivedData.ContainsKey(ProtocolKey.DataField) == false)
		{
			return;
		}

		Dictionary<string, object> dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;

		if(dataField == null)
		{
			return;
		}

		// The response keys are handled independently and in this order: event_code triggers pack
		// item parsing, property goes to the wealth parser, and reward goes to the item, pet and
		// rune parsers.
		if(dataField.ContainsKey("event_code") == true)
		{
			SingletonGameObjectBase<EventManager>.Instance.ParseUpDatePackItemData( dataField );
		}

		if(dataField.ContainsKey("property"))
		{
			Dictionary<string, object> data = dataField["property"] as Dictionary<string, object>;
			SingletonBase<ItemManager>.Instance.ParseGoldData(data);
		}
		
		if(dataField.ContainsKey("reward"))
		{
			if(dataField["reward"] is Dictionary<string, object>)   
			{
				Dictionary<string, object> dataField2 = dataField["reward"] as Dictionary<string, object>;

				if(dataField2 != null)
				{
					if(dataField2.ContainsKey("item"))
					{
						Dictionary<string, object> data = dataField2["item"] as Dictionary<string, object>;
						SingletonBase<ItemManager>.Instance.ParseUpdateItemData(data);
					}

					// Pets and runes each parse the whole reward dictionary, whether or not an
					// item entry was present.
					SingletonGameObjectBase<PetManager>.Instance.SetPetInfoParse(dataField2);
					SingletonBase<RuneManager>.Instance.SetRuneInfoParse(dataField2);
				}
			}
		}
	}
}
