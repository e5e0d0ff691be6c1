using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Constants.Networks;

/// <summary>
/// Achievement and daily mission lists and their rewards. Each reply's data field may carry
/// "count", the number of rewards still waiting, which goes to AchievementManager, "achieve", the
/// progress and state the server keeps of each achievement ({table_code, value, state}), and
/// "property", the currencies after a reward.
/// </summary>
public class AchievementProtocol : ProtocolBase
{
	public override void Process(Dictionary<string, object> receivedData)
	{
		base.Process(receivedData);

		Protocols.Achievement command = (Protocols.Achievement)Convert.ToInt32(receivedData[ProtocolKey.Command]);
		Dictionary<string, object> dataField = receivedData.ContainsKey(ProtocolKey.DataField) ? receivedData[ProtocolKey.DataField] as Dictionary<string, object> : null;
		if (dataField == null)
		{
			return;
		}
		if (dataField.ContainsKey("achieve"))
		{
			SingletonGameObjectBase<AchievementManager>.Instance.SetAchieveStates(dataField["achieve"] as ArrayList);
		}
		if (dataField.ContainsKey("property"))
		{
			SingletonBase<ItemManager>.Instance.ParseGoldData(dataField["property"] as Dictionary<string, object>);
		}
		if (!dataField.ContainsKey("count"))
		{
			return;
		}
		int rewardCount = Convert.ToInt32(dataField["count"]);

		switch (command)
		{
			case Protocols.Achievement.AchiveInform:
			case Protocols.Achievement.AchiveReward:
				SingletonGameObjectBase<AchievementManager>.Instance.SetAchieveRewardCount(rewardCount);
				break;

			case Protocols.Achievement.DailyInform:
			case Protocols.Achievement.DailyReward:
				SingletonGameObjectBase<AchievementManager>.Instance.SetDailyMissionRewardCount(rewardCount);
				// A rewarded mission shows as taken (UIDailyMission.Refresh sets each mission up again).
				if (command == Protocols.Achievement.DailyReward)
				{
					SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIDailyMission.GetDefaultName());
				}
				break;
		}
	}

	public void RequestAchiveInform(Action<bool> afterEvent = null)
	{
		Request(Protocols.Achievement.AchiveInform, null, afterEvent);
	}

	/// <summary> Claims the rewards of every achievement in the list, by table code. </summary>
	public void RequestAchiveReward(List<AchievementInfo> achievements, Action<bool> afterEvent = null)
	{
		ArrayList tableCodes = new ArrayList();
		for (int i = 0; i < achievements.Count; ++i)
		{
			tableCodes.Add(achievements[i]._tableCode);
		}
		Request(Protocols.Achievement.AchiveReward, tableCodes, afterEvent);
	}

	public void RequestDailyInform(Action<bool> afterEvent = null)
	{
		Request(Protocols.Achievement.DailyInform, null, afterEvent);
	}

	public void RequestDailyReward(AchievementInfo achievement, Action<bool> afterEvent = null)
	{
		Request(Protocols.Achievement.DailyReward, new ArrayList { achievement._tableCode }, afterEvent);
	}

	private void Request(Protocols.Achievement command, ArrayList tableCodes, Action<bool> afterEvent)
	{
		ProtocolData sendData = new ProtocolData(true);
		sendData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		sendData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		sendData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		if (tableCodes != null)
		{
			sendData.AddData("table_code", tableCodes);
		}

		int sequence = NetworkManager.instance.SendRequest((int)command, sendData, true);
		SetProcessAfterEvent(sequence, afterEvent);
	}
}
