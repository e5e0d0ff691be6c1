/*
 * Sends quest and training requests to the server and applies the replies. Each Request method
 * builds a ProtocolData carrying the user, server and hero sequence, sends it under a command id,
 * and registers the caller's callback against the returned request id. Process later reads the
 * command from the reply and routes it to the matching receive handler. The receive handlers
 * unpack the data field and hand it to QuestManager, TrainingAssignmentManager or ItemManager.
 * They then refresh the open village menu task panel or the character state UI.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class QuestProtocol : ProtocolBase
{
	public QuestProtocol()
		: base()
	{ }

	/// <summary>
	/// The command value in the reply is cast straight to the quest command enum. An unknown
	/// command falls to default and is ignored after base.Process has run.
	/// </summary>
	public override void Process (Dictionary<string, object> receivedData)
	{
		base.Process (receivedData);

		Constants.Networks.Protocols.Quest _protocol = (Constants.Networks.Protocols.Quest)System.Convert.ToInt32 (receivedData [Constants.Networks.ProtocolKey.Command]);

		switch (_protocol)
		{
		case Constants.Networks.Protocols.Quest.QuestInforms:
			{
				ReceiveQuestInforms (receivedData);

			}
			break;

		case Constants.Networks.Protocols.Quest.QuestAccept:
			{
				ReceiveQuestAccept (receivedData);
			}
			break;

		case Constants.Networks.Protocols.Quest.QuestAcceptNpc:
			{
				ReceiveQuestAcceptNPC (receivedData);
			} break;

		case Constants.Networks.Protocols.Quest.QuestReward:
			{
				ReceiveQuestReward (receivedData);
			}
			break;

		case Constants.Networks.Protocols.Quest.TrainingInforms:
			{
				RecvInfoTraining (receivedData);
			}
			break;

		case Constants.Networks.Protocols.Quest.TrainingReward:
			{
				RecvRewardTraining (receivedData);
			}
			break;

		case Constants.Networks.Protocols.Quest.TrainingDisplay:
			{
				RecvDisplayTraining (receivedData);
			}
			break;
		default:
			break;
		}

	}

	/*! @brief Quest 리스트를 정보 요청한다. */
	public void RequestQuestList (System.Action<bool> afterEvent = null)
	{
		ProtocolData var = GetProtocolData ();

		UILoadingIndicator.Show (0);
		// Appending the hide handler makes it run after the caller's callback. With a null
		// afterEvent, the delegate becomes the hide handler alone, so the indicator is still
		// hidden.
		afterEvent += HideLodingIndicator;

		// The returned id ties this send to the callback registered on the next line.
		int requestID = NetworkManager.instance.SendRequest ((int)Constants.Networks.Protocols.Quest.QuestInforms, var, true);
		SetProcessAfterEvent (requestID, afterEvent);
	}

	void ReceiveQuestInforms (Dictionary<string, object> recv)
	{
		// The data field is indexed directly, so a reply without one throws; the null check only
		// covers a value of some other type.
		var dataFields = recv [Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;

		if (dataFields == null)
			return;

		if (dataFields.ContainsKey ("quests") == false)
			return;

		// A value that isn't an ArrayList becomes null here, is logged, and stops the handler
		// before QuestManager sees anything.
		System.Collections.ArrayList questList = dataFields ["quests"] as System.Collections.ArrayList;

		if (questList == null)
		{
			Debug.LogError ("Quests Data ArrayList Can't Cast");
			return;
		}
		SingletonGameObjectBase<QuestManager>.Instance.ReceiveInformQuests (questList);

		// The new-quest count is refreshed whenever the menu exists, even if its task panel is
		// missing.
		UIVillageMenu         villageMenu  = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase (UIVillageMenu.GetDefaultName ()) as UIVillageMenu;
		if (villageMenu != null)
		{
			if (villageMenu._uiTaskInfo != null)
			{
				villageMenu._uiTaskInfo.Refresh ();
			}

			villageMenu.RefreshNewQuestCount ();
		}

	}

	/*! @brief Quest를 수락하라고 요청한다. */
	public void RequestQuestAccept (bool isAcceptFromNpc, int questCode, System.Action<bool> afterEvent = null)
	{
		ProtocolData var = GetProtocolData ();
		var.AddData ("quest_code", questCode);

		UILoadingIndicator.Show (0);
		afterEvent += HideLodingIndicator;

		// NPC acceptance and plain acceptance differ only in the command id, which routes the
		// reply to ReceiveQuestAcceptNPC or ReceiveQuestAccept.
		int requestID = NetworkManager.instance.SendRequest (
			isAcceptFromNpc ?
			(int)Constants.Networks.Protocols.Quest.QuestAcceptNpc :
			(int)Constants.Networks.Protocols.Quest.QuestAccept,
			var,
			true
		);

		SetProcessAfterEvent (requestID, afterEvent);
	} // RequestQuestAccept( quest_code )

	void ReceiveQuestAccept (Dictionary<string, object> recv)
	{
		var dataFields = recv [Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;

		if (dataFields == null)
		{
			return;
		}

		// Without a quest entry the reply is ignored and the new-quest count stays unchanged.
		if (dataFields.ContainsKey ("quest"))
		{
			var dicQuestData = dataFields ["quest"] as Dictionary<string, object>;

			if (dicQuestData == null)
			{
				Debug.LogError ("Can't Casting Dictionary to Dictionary");
				return;
			}

			QuestAcceptProtocol acceptData = new QuestAcceptProtocol ();
			acceptData.ParseData (dicQuestData);

			// Plain acceptance only lowers the new-quest counter; passing the quest code and
			// condition to QuestManager happens in the NPC path.
			SingletonGameObjectBase<QuestManager>.Instance.DecreaseNewQuestCount ();

			UIVillageMenu villageMenu = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase (UIVillageMenu.GetDefaultName ()) as UIVillageMenu;
			if (villageMenu != null && villageMenu._uiTaskInfo != null)
			{
				villageMenu._uiTaskInfo.Refresh ();
			}
		}
	}
	void ReceiveQuestAcceptNPC (Dictionary<string, object> recv)
	{
		var dataFields = recv [Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;

		if (dataFields == null)
		{
			return;
		}

		if (dataFields.ContainsKey ("quest"))
		{
			var dicQuestData = dataFields ["quest"] as Dictionary<string, object>;

			if (dicQuestData == null)
			{
				Debug.LogError ("Can't Casting Dictionary to Dictionary");
				return;
			}

			QuestAcceptProtocol acceptData = new QuestAcceptProtocol ();
			acceptData.ParseData (dicQuestData);

			// Gives QuestManager the accepted code and condition; unlike plain acceptance, the
			// new-quest counter is not lowered here.
			SingletonGameObjectBase<QuestManager>.Instance.UpdateQuest (acceptData._questCode, acceptData._questCondition);

			UIVillageMenu villageMenu = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase (UIVillageMenu.GetDefaultName ()) as UIVillageMenu;
			if (villageMenu != null && villageMenu._uiTaskInfo != null)
			{
				villageMenu._uiTaskInfo.Refresh ();
			}
		}
	} //  ReceiveQuestAcceptNPC

	/*! @brief Quest 보상을 받으라고 요청한다. */
	public void RequestQuestReward (int questCode, System.Action<bool> afterEvent = null)
	{
		ProtocolData var = GetProtocolData ();
		var.AddData ("quest_code", questCode);

		UILoadingIndicator.Show (0);
		afterEvent += HideLodingIndicator;

		int requestID = NetworkManager.instance.SendRequest ((int)Constants.Networks.Protocols.Quest.QuestReward, var, true);
		SetProcessAfterEvent (requestID, afterEvent);
	}

	void ReceiveQuestReward (Dictionary<string, object> recv)
	{
		var dataFields = recv [Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;

		if (dataFields == null)
		{
			return;
		}

		QuestRewardProtocol rewardData = new QuestRewardProtocol ();
		// Reward amounts and the quest code come from the same data field that ParseUpdateItemData
		// reads for changed items.
		rewardData.ParseData (dataFields);

		SingletonGameObjectBase<QuestManager>.Instance.ReceiveReward (rewardData);
		SingletonBase<EquipChangeManager>.Instance.CanShow (SingletonBase<ItemManager>.Instance.ParseUpdateItemData (dataFields), false);

		// Runs after both QuestManager and ItemManager have applied the reward, so the state UI
		// reads the updated values.
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer (UICharacterState.GetDefaultName ());

		UIVillageMenu villageMenu = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase (UIVillageMenu.GetDefaultName ()) as UIVillageMenu;
		if (villageMenu != null && villageMenu._uiTaskInfo != null)
		{
			villageMenu._uiTaskInfo.Refresh ();
		}
	} // ReceiveQuestReward()

	/// <summary>
	/// Unlike the quest requests, training requests show no loading indicator and add no hide
	/// handler.
	/// </summary>
	public void RequestInfoTraining (System.Action<bool> afterEvent = null)
	{
		ProtocolData var = GetProtocolData ();
		int requestID = NetworkManager.instance.SendRequest ((int)Constants.Networks.Protocols.Quest.TrainingInforms, var, true);
		SetProcessAfterEvent (requestID, afterEvent);
	}

	void RecvInfoTraining (Dictionary<string, object> recv)
	{
		if (recv.ContainsKey (Constants.Networks.ProtocolKey.DataField))
		{
			var data = recv [Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;

			if (data == null)
			{
				return;
			}

			if (data.ContainsKey ("training"))
			{
				System.Collections.ArrayList trainingList = data ["training"] as System.Collections.ArrayList;

				// An empty list returns before remain and daily are applied, so the training
				// manager keeps its previous timers.
				if (trainingList == null || trainingList.Count <= 0)
				{
					return;
				}

				// Remain and daily are applied only when both keys are present; the training list
				// is initialised either way.
				if (data.ContainsKey ("remain") && data.ContainsKey ("daily"))
				{
					int         _remain = System.Convert.ToInt32 (data ["remain"]);
					int       _daily = System.Convert.ToInt32 (data ["daily"]);
					SingletonGameObjectBase<TrainingAssignmentManager>.Instance.SetRemainTime (_remain);
					SingletonGameObjectBase<TrainingAssignmentManager>.Instance.SetToday (_daily);
				}
				SingletonGameObjectBase<TrainingAssignmentManager>.Instance.InitTrainingData (trainingList);
			}
		}
	}

	public void RequestRewardTraining (int trainingCode, System.Action<bool> afterEvent = null)
	{
		ProtocolData var = GetProtocolData ();
		var.AddData ("code", trainingCode);
		int requestID = NetworkManager.instance.SendRequest ((int)Constants.Networks.Protocols.Quest.TrainingReward, var, true);
		SetProcessAfterEvent (requestID, afterEvent);
	}

	void RecvRewardTraining (Dictionary<string, object> recv)
	{
		// Each missing piece ends processing and skips the parts after it; without property, for
		// example, reward items are never parsed.
		if (!recv.ContainsKey (Constants.Networks.ProtocolKey.DataField))
			return;

		var data = recv [Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;

		if (data == null)
			return;

		if (!data.ContainsKey ("training"))
			return;

		var trainingData = data ["training"] as Dictionary<string, object>;

		if (trainingData == null)
			return;

		// Training state is updated before currency and rewards, so it is applied even when the
		// later keys are absent.
		SingletonGameObjectBase<TrainingAssignmentManager>.Instance.UpdateTrainingData (trainingData);

		// 재화 정보
		if (!data.ContainsKey ("property"))
			return;

		var property = data ["property"] as Dictionary<string, object>;

		if (property != null)
		{
			SingletonBase<ItemManager>.Instance.ParseGoldData (property);
		}

		if (!data.ContainsKey ("reward"))
			return;

		// A reward that isn't a dictionary is skipped without logging.
		if (data ["reward"] is Dictionary<string, object>)
		{
			var reward = data ["reward"] as Dictionary<string, object>;

			// 수령한 아이템
			if (reward != null)
			{
				if (reward.ContainsKey ("item"))
				{
					var itemInfo = reward ["item"] as Dictionary<string, object>;
					// An item entry of another type is passed on as null by the as cast.
					SingletonBase<ItemManager>.Instance.ParseUpdateItemData (itemInfo);
				}

				// 크리처 정보
				SingletonBase<ItemManager>.Instance.SetPetInfo (reward);
				// 크리처 룬 정보
				SingletonBase<ItemManager>.Instance.SetRuneInfo (reward);
			}

		}

	}

	public void RequestDisplayTraining (System.Action<bool> afterEvent = null)
	{
		ProtocolData var = GetProtocolData ();
		int requestID = NetworkManager.instance.SendRequest ((int)Constants.Networks.Protocols.Quest.TrainingDisplay, var, true);
		SetProcessAfterEvent (requestID, afterEvent);
	}

	public void RecvDisplayTraining (Dictionary<string, object> recv)
	{
		if (!recv.ContainsKey (Constants.Networks.ProtocolKey.DataField))
			return;

		var data = recv [Constants.Networks.ProtocolKey.DataField] as Dictionary<string, object>;

		if (data == null)
			return;

		if (data.ContainsKey ("training_flag"))
		{
			// The flag is passed through as an int with no range check.
			int flag = System.Convert.ToInt32 (data ["training_flag"]);
			SingletonGameObjectBase<TrainingAssignmentManager>.Instance.SetDisplayTraining (flag);
		}
	}

	/// <summary>
	/// Builds a fresh payload for each request, starting with the identity fields that every quest
	/// and training command sends.
	/// </summary>
	ProtocolData GetProtocolData ()
	{
		ProtocolData var = new ProtocolData (true);
		var.AddData (Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		var.AddData (Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		var.AddData (Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		return var;
	}
}
