/*
 * Keeps the client's live tutorials and quests in two dictionaries keyed by quest code, and
 * records finished ones in a third. Server lists arrive through ReceiveInformTutorial and
 * ReceiveInformQuests: each wipes its dictionary, then rebuilds it from the parsed entries.
 * Tutorials are loaded as prefabs from asset bundles, while quests are built as new GameObjects,
 * and both are parented under this manager. Reward requests go out through ProtocolManager, and
 * the ReceiveReward overloads then record the completion, remove the object, refresh the UI and
 * move on: tutorials start the next one, quests re-request the list. Tutorial progress markers are
 * kept in PlayerPrefs per hero so that an interrupted clear can be resent on the next list.
 */
using ClientCommon;
using IF.MsgPackSLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class QuestManager : SingletonGameObjectBase<QuestManager>
{
	/// <summary>
	/// Count of quests whose condition was 1 or 100 in the last ReceiveInformQuests;
	/// DecreaseNewQuestCount lowers it one at a time.
	/// </summary>
	public int _NewQuestCount
	{
		get;
		private set;
	}

	/// <summary>
	/// Codes in this list are checked by IsExistCompulsionEnterTutorial and by the first loop of
	/// IsExistProgressCompulsionTutorial. 500100002 is also in the compulsion list below, so it
	/// counts for both checks.
	/// </summary>
	private void SetCompulsionEnterTutorialCodeList()
	{
		this._CompulsionEnterTutorialCodeList.Add(500100002);
	}

	private void SetCompulsionTutorialCodeList()
	{
		this._CompulsionTutorialCodeList.Add(500100002);
		this._CompulsionTutorialCodeList.Add(500100003);
		this._CompulsionTutorialCodeList.Add(500100004);
		this._CompulsionTutorialCodeList.Add(500100005);
		this._CompulsionTutorialCodeList.Add(500100006);
		this._CompulsionTutorialCodeList.Add(500100007);
		this._CompulsionTutorialCodeList.Add(500100008);
		this._CompulsionTutorialCodeList.Add(500100009);
		this._CompulsionTutorialCodeList.Add(500100010);
	}

	/// <summary>
	/// Optional codes begin at 500200011, the same value as targetCode and the cut-off used in
	/// StartTutorial and ReceiveReward. All tutorial codes below it belong to the enter or
	/// compulsion lists.
	/// </summary>
	private void SetOptionalTutorialCodeList()
	{
		this._CompulsionOptionalTutorialCodeList.Add(500200011);
		this._CompulsionOptionalTutorialCodeList.Add(500200012);
		this._CompulsionOptionalTutorialCodeList.Add(500200013);
		this._CompulsionOptionalTutorialCodeList.Add(500200014);
		this._CompulsionOptionalTutorialCodeList.Add(500200015);
		this._CompulsionOptionalTutorialCodeList.Add(500200016);
		this._CompulsionOptionalTutorialCodeList.Add(500200017);
		this._CompulsionOptionalTutorialCodeList.Add(500200018);
		this._CompulsionOptionalTutorialCodeList.Add(500200019);
		this._CompulsionOptionalTutorialCodeList.Add(500200020);
		this._CompulsionOptionalTutorialCodeList.Add(500200021);
		this._CompulsionOptionalTutorialCodeList.Add(500200022);
		this._CompulsionOptionalTutorialCodeList.Add(500200023);
	}

	/// <summary>
	/// Fills the three code lists once when the singleton wakes, so the IsExist*Tutorial checks
	/// give false until this has run.
	/// </summary>
	protected override void _Awake()
	{
		this.SetCompulsionEnterTutorialCodeList();
		this.SetCompulsionTutorialCodeList();
		this.SetOptionalTutorialCodeList();
	}

	/// <summary>
	/// Reduces a set of quests to one state: 0 if any quest is Main, else 1 if any is Sub, else -1.
	/// For example, [Sub, Main, Sub] gives 1, then 0, and stays 0 because the Sub branch cannot
	/// overwrite it. [Sub] alone gives 1, and an empty list gives -1.
	/// </summary>
	private int ReturnQuestState(List<RenewalQuest> questList)
	{
		int result = -1;
		for (int i = 0; i < questList.Count; i++)
		{
			Constants.QuestSortType sortType = questList[i]._QuestTableInfo._SortType;
			if (sortType != Constants.QuestSortType.Main)
			{
				if (sortType == Constants.QuestSortType.Sub)
				{
					if (result != 0)
					{
						result = 1;
					}
				}
			}
			else
			{
				result = 0;
			}
		}
		return result;
	}

	public void SetNewQuestCount(int count)
	{
		this._NewQuestCount = count;
	}

	/// <summary>
	/// Does nothing once the count is already zero, so it never goes negative. The village menu is
	/// refreshed only when the count reaches zero, not on every decrement.
	/// </summary>
	public void DecreaseNewQuestCount()
	{
		if (this._NewQuestCount > 0)
		{
			this._NewQuestCount--;
			if (this._NewQuestCount <= 0)
			{
				UIVillageMenu villageMenu = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVillageMenu.GetDefaultName()) as UIVillageMenu;
				if (villageMenu != null)
				{
					villageMenu.RefreshNewQuestCount();
				}
			}
		}
	}

	public void ConfirmTutorial(int questCode)
	{
		Quest tutorial = this.GetTutorial(questCode);
		if (tutorial == null)
		{
			return;
		}
		tutorial.ConfirmQuest();
	}

	public void ConfirmQuest(int questCode)
	{
		RenewalQuest quest = this.GetQuest(questCode);
		if (quest == null)
		{
			return;
		}
		quest.Confirm();
	}

	/// <summary>
	/// Loading is asynchronous. InitTutorial, and with it completeAction, runs only after the
	/// bundle for the table's prefab key has loaded.
	/// </summary>
	public void CreateTutorial(QuestInformProtocolBase questInformProtocolBase, Action<Quest> completeAction)
	{
		QuestTableInfo table = new QuestTableInfo(questInformProtocolBase._QuestCode);
		SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadQuestAssetbundle(table._PrefabKey, delegate
		{
			this.InitTutorial(table._PrefabKey, questInformProtocolBase, completeAction);
		});
	}

	/// <summary>
	/// The bundle is unloaded with false right after instantiation, so the new instance keeps its
	/// loaded assets. completeAction is invoked even when instantiation fails, and then it receives
	/// null, which callers must handle.
	/// </summary>
	private void InitTutorial(int prefabKey, QuestInformProtocolBase questInformProtocolBase, Action<Quest> completeAction)
	{
		Quest quest = SingletonGameObjectBase<ResourceManager>.Instance.InstantiateResource<Quest>(prefabKey);
		SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(prefabKey, false);
		if (quest != null)
		{
			quest.transform.parent = base.transform;
			quest.Init(questInformProtocolBase._QuestCode, questInformProtocolBase._QuestCondition, 1);
		}
		if (completeAction != null)
		{
			completeAction(quest);
		}
	}

	/// <summary>
	/// Starts every tutorial whose condition is 0 or below, in ascending code order. The pairs are
	/// copied and sorted because dictionary order is not defined.
	/// </summary>
	public void StartTutorial()
	{
		if (this._TutorialList == null || this._TutorialList.Count <= 0)
		{
			return;
		}
		List<KeyValuePair<int, Quest>> sortedTutorials = new List<KeyValuePair<int, Quest>>(this._TutorialList);
		sortedTutorials.Sort((KeyValuePair<int, Quest> src, KeyValuePair<int, Quest> des) => (src.Key <= des.Key) ? ((src.Key != des.Key) ? -1 : 0) : 1);
		for (int i = 0; i < sortedTutorials.Count; i++)
		{
			Quest tutorial = sortedTutorials[i].Value;
			if (!(tutorial == null))
			{
				if (tutorial._condition <= 0)
				{
					tutorial.StartQuest();
					// A started tutorial with a code below 500200011 (one of the non-optional
					// codes) ends the loop. So at most one of those runs, while optional ones
					// before it in code order all start. For example, with 500100003 and 500200012
					// both ready, 500100003 is the lowest code, starts first and stops the loop,
					// so 500200012 waits.
					if (tutorial._Code < 500200011)
					{
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the quest already held for this code unchanged, without calling Init again. A fresh
	/// quest is created only when the quest table knows the code, and it gets its own GameObject
	/// named "Quest_" plus the code. The caller must still pass the result to AddQuest; this method
	/// does not register it.
	/// </summary>
	public RenewalQuest CreateQuest(QuestInformProtocol questInformProtocol)
	{
		int code = questInformProtocol._QuestCode;
		RenewalQuest renewalQuest = this.GetQuest(code);
		if (renewalQuest == null)
		{
			if (!Constants.GenericTable<Constants.QuestColum>.HasCode(code, "NotFound QuestCode :" + code.ToString()))
			{
				return null;
			}
			GameObject questObject = new GameObject("Quest_" + Convert.ToString(code));
			if (questObject == null)
			{
				return null;
			}
			UnityEngine.Object.DontDestroyOnLoad(questObject);
			renewalQuest = questObject.AddComponent<RenewalQuest>();
			if (renewalQuest != null)
			{
				questObject.transform.parent = base.transform;
				// _ParentObject is what RemoveQuest later destroys. A quest without it is never
				// removed.
				renewalQuest._ParentObject = questObject;
				renewalQuest.Init(questInformProtocol);
			}
		}
		return renewalQuest;
	}

	/// <summary>
	/// One entry per code: a second completion of the same code replaces the earlier record instead
	/// of adding another.
	/// </summary>
	public CompletedQuest CreateAndAddCompletedQuest(QuestConstants.QuestOwnerType ownerType, int code)
	{
		CompletedQuest completedQuest = new CompletedQuest(ownerType, code);
		if (!this._completedQuestList.ContainsKey(code))
		{
			this._completedQuestList.Add(code, completedQuest);
		}
		else
		{
			this._completedQuestList[code] = completedQuest;
		}
		return completedQuest;
	}

	/// <summary>
	/// Drives every tutorial's HandleUpdate once per frame. Quests are not ticked here.
	/// </summary>
	private void Update()
	{
		Dictionary<int, Quest>.Enumerator enumerator = this._TutorialList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			enumerator.Current.Value.HandleUpdate();
		}
	}

	/// <summary>
	/// Forwards each event to all tutorials first and then to all quests. Null entries are skipped.
	/// </summary>
	public void OnMessage(object sender, BaseEvent evt)
	{
		IEnumerator<Quest> tutorialEnumerator = this._TutorialList.Values.GetEnumerator();
		while (tutorialEnumerator.MoveNext())
		{
			if (!(tutorialEnumerator.Current == null))
			{
				if (tutorialEnumerator.Current.ToString().CompareTo("null") != 0)
				{
					tutorialEnumerator.Current.OnMessage(sender, evt);
				}
			}
		}
		IEnumerator<RenewalQuest> questEnumerator = this._renewalQuestList.Values.GetEnumerator();
		while (questEnumerator.MoveNext())
		{
			if (!(questEnumerator.Current == null))
			{
				if (questEnumerator.Current.ToString().CompareTo("null") != 0)
				{
					questEnumerator.Current.OnMessage(sender, evt);
				}
			}
		}
	}

	/// <summary>
	/// Returns only quests whose table marks them Visible, ordered by UIQuestSort.Sorting. With
	/// none, it returns an empty array.
	/// </summary>
	public RenewalQuest[] GetShowingUIQuestList()
	{
		List<RenewalQuest> visibleQuests = new List<RenewalQuest>();
		IEnumerator<RenewalQuest> enumerator = this._renewalQuestList.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (!(enumerator.Current == null))
			{
				if (enumerator.Current._QuestTableInfo._ShowUI == QuestConstants.QuestShowUI.Visible)
				{
					visibleQuests.Add(enumerator.Current);
				}
			}
		}
		if (visibleQuests.Count > 0)
		{
			visibleQuests.Sort(new UIQuestSort.Sorting());
		}
		return visibleQuests.ToArray();
	}

	/// <summary>
	/// Returns the first visible Main quest found in dictionary order, so with several Main quests
	/// the one chosen is not defined by quest code.
	/// </summary>
	public RenewalQuest GetMainQuest()
	{
		IEnumerator<RenewalQuest> enumerator = this._renewalQuestList.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (!(enumerator.Current == null))
			{
				if (enumerator.Current._QuestTableInfo._ShowUI == QuestConstants.QuestShowUI.Visible)
				{
					if (enumerator.Current._QuestTableInfo._SortType == Constants.QuestSortType.Main)
					{
						return enumerator.Current;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Direct key lookup by quest code; gives null when the code is not held.
	/// </summary>
	public Quest GetTutorial(int questSeq)
	{
		if (!this.IsExistTutorial(questSeq))
		{
			return null;
		}
		return this._TutorialList[questSeq];
	}

	public RenewalQuest GetQuest(int questCode)
	{
		if (!this.IsExistQuest(questCode))
		{
			return null;
		}
		return this._renewalQuestList[questCode];
	}

	/// <summary>
	/// Replaces the entry when the code is already a key, otherwise adds it, so a code maps to one
	/// tutorial at a time.
	/// </summary>
	public void AddTutorial(Quest quest)
	{
		if (quest == null)
		{
			return;
		}
		if (this.IsExistTutorial(quest._Code))
		{
			this._TutorialList[quest._Code] = quest;
		}
		else if (this.FindTutorial(quest._Code) != null)
		{
			this._TutorialList.Add(quest._Code, quest);
		}
		else
		{
			this._TutorialList.Add(quest._Code, quest);
		}
	}

	public void AddQuest(RenewalQuest quest)
	{
		if (quest == null)
		{
			return;
		}
		if (this.IsExistQuest(quest._Code))
		{
			this._renewalQuestList[quest._Code] = quest;
		}
		else if (this.GetQuest(quest._Code) != null)
		{
			this._renewalQuestList.Add(quest._Code, quest);
		}
		else
		{
			this._renewalQuestList.Add(quest._Code, quest);
		}
	}

	/// <summary>
	/// Destroys the tutorial's GameObject through ResourceManager, then drops its key. Unknown
	/// codes and null entries leave the dictionary untouched.
	/// </summary>
	public void RemoveTutorial(int questCode)
	{
		if (!this.IsExistTutorial(questCode))
		{
			return;
		}
		Quest tutorial = this.GetTutorial(questCode);
		if (tutorial == null)
		{
			return;
		}
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(tutorial.gameObject, 0f);
		if (this._TutorialList.ContainsKey(questCode))
		{
			if (this._TutorialList[questCode] != null)
			{
				this._TutorialList[questCode] = null;
			}
			this._TutorialList.Remove(questCode);
		}
	}

	/// <summary>
	/// Removal is driven from a copy because RemoveTutorial changes _TutorialList, and changing a
	/// dictionary while enumerating it makes the enumerator throw.
	/// </summary>
	public void AllRemoveTutorial()
	{
		if (this._TutorialList.Count == 0)
		{
			return;
		}
		Dictionary<int, Quest> tutorialsCopy = new Dictionary<int, Quest>();
		GenericHelper.DicAddAll(tutorialsCopy, this._TutorialList);
		IEnumerator<Quest> enumerator = tutorialsCopy.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			this.RemoveTutorial(enumerator.Current._Code);
		}
	}

	/// <summary>
	/// Destroys both the quest component's object and the stored parent object, then drops the key.
	/// If _ParentObject is null the method returns early and the entry stays in the dictionary.
	/// </summary>
	public void RemoveQuest(int questCode)
	{
		if (!this.IsExistQuest(questCode))
		{
			return;
		}
		RenewalQuest quest = this.GetQuest(questCode);
		if (quest == null)
		{
			return;
		}
		GameObject parentObject = quest._ParentObject;
		if (parentObject == null)
		{
			return;
		}
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(quest.gameObject, 0f);
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(parentObject, 0f);
		if (this._renewalQuestList.ContainsKey(questCode))
		{
			if (this._renewalQuestList[questCode] != null)
			{
				this._renewalQuestList[questCode] = null;
			}
			this._renewalQuestList.Remove(questCode);
		}
	}

	/// <summary>
	/// Iterates over a copy for the same reason as AllRemoveTutorial, since RemoveQuest edits
	/// _renewalQuestList.
	/// </summary>
	public void AllRemoveQuest()
	{
		if (this._renewalQuestList.Count == 0)
		{
			return;
		}
		Dictionary<int, RenewalQuest> questsCopy = new Dictionary<int, RenewalQuest>();
		GenericHelper.DicAddAll(questsCopy, this._renewalQuestList);
		IEnumerator<RenewalQuest> enumerator = questsCopy.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			this.RemoveQuest(enumerator.Current._Code);
		}
	}

	/// <summary>
	/// Linear scan matching each tutorial's _Code rather than the dictionary key. Entries are
	/// expected to be non-null, because _Code is read without a null check.
	/// </summary>
	public Quest FindTutorial(int questCode)
	{
		IEnumerator<Quest> enumerator = this._TutorialList.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (enumerator.Current._Code == questCode)
			{
				return enumerator.Current;
			}
		}
		return null;
	}

	public RenewalQuest FindQuest(int code)
	{
		IEnumerator<RenewalQuest> enumerator = this._renewalQuestList.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (enumerator.Current._Code == code)
			{
				return enumerator.Current;
			}
		}
		return null;
	}

	public void UpdateQuests()
	{
		this.RequestQuestList(false, null);
	}

	/// <summary>
	/// Silently ignores codes that are not held. Otherwise the new condition is handed to the quest
	/// itself.
	/// </summary>
	public void UpdateQuest(int questCode, int questCondition)
	{
		RenewalQuest renewalQuest = this.FindQuest(questCode);
		if (renewalQuest == null)
		{
			return;
		}
		renewalQuest.UpdateCondition(questCondition);
	}

	/// <summary>
	/// A tutorial with the code takes precedence. A quest is tried only when no tutorial key
	/// matches.
	/// </summary>
	public void QuickMove(int questCode)
	{
		if (this.IsExistTutorial(questCode))
		{
			Quest tutorial = this.GetTutorial(questCode);
			if (tutorial == null)
			{
				return;
			}
			tutorial.QuickMove();
		}
		else
		{
			RenewalQuest quest = this.GetQuest(questCode);
			if (quest != null)
			{
				quest.QuickMove();
			}
		}
	}

	/// <summary>
	/// Only forgets references: unlike AllRemoveQuest, the quest GameObjects are not destroyed
	/// here.
	/// </summary>
	public void ClearQuests()
	{
		this._renewalQuestList.Clear();
		this._completedQuestList.Clear();
	}

	public void ClearCurrentSceneCompleteQuest()
	{
		this._currentSceneCompleteQuest.Clear();
	}

	/// <summary>
	/// Keeps the list free of duplicates; IsExistCurrentSceneCompleteQuest only needs to know
	/// whether it is non-empty.
	/// </summary>
	public void AddCurrentSceneCompleteQuest(int questCode)
	{
		if (!this._currentSceneCompleteQuest.Contains(questCode))
		{
			this._currentSceneCompleteQuest.Add(questCode);
		}
	}

	/// <summary>
	/// Starts from the stored reward data for the code. When the quest table names a reward item
	/// (code above 0), that item code is set, but the whole result is rejected with null if the
	/// stored item count differs from the table's count. With no reward item the loaded data is
	/// returned as is.
	/// </summary>
	public CompleteRewardData GetRewardItemInfo(int questCode)
	{
		CompleteRewardData completeRewardData = new CompleteRewardData();
		completeRewardData.Load(questCode);
		QuestTableInfo questTableInfo = new QuestTableInfo(questCode);
		int rewardItemCode = questTableInfo.GetRewardItemCode();
		if (rewardItemCode > 0)
		{
			completeRewardData._ItemCode = rewardItemCode;
			int itemCount = completeRewardData._ItemCount;
			if (itemCount != questTableInfo._ItemCount)
			{
				return null;
			}
		}
		return completeRewardData;
	}

	/// <summary>
	/// Only sends the request. The reply is expected to come back through ReceiveInformTutorial or
	/// ReceiveInformQuests, and afterEvent goes to the protocol call.
	/// </summary>
	public void RequestQuestList(bool isTutorial = false, Action<bool> afterEvent = null)
	{
		if (isTutorial)
		{
			ProtocolManager.Instance.userProtocol.RequestTutorialList(afterEvent);
		}
		else
		{
			ProtocolManager.Instance.questProtocol.RequestQuestList(afterEvent);
		}
	}

	/// <summary>
	/// Rebuilds the tutorial set from scratch; every current tutorial is destroyed first.
	/// </summary>
	public void ReceiveInformTutorial(ArrayList questList)
	{
		this.AllRemoveTutorial();
		for (int i = 0; i < questList.Count; i++)
		{
			Dictionary<string, object> serializedObject = questList[i] as Dictionary<string, object>;
			if (serializedObject != null)
			{
				QuestInformProtocolBase questInformProtocolBase = new QuestInformProtocolBase();
				questInformProtocolBase.ParseData(serializedObject);
				// A saved PlayerPrefs marker means this tutorial already reached the saved step
				// locally, so its clear is sent again instead of creating it. The marker is
				// deleted in the callback whatever isSuccess is.
				if (this.IsExistSaveTutorial(questInformProtocolBase._QuestCode))
				{
					ProtocolManager.Instance.userProtocol.RequestTutorialClear(questInformProtocolBase._QuestCode, delegate(bool isSuccess)
					{
						this.DeletePlayTutorial(questInformProtocolBase._QuestCode);
					});
				}
				else if (questInformProtocolBase._QuestCode != 500100001)
				{
					if (questInformProtocolBase._QuestCondition <= 0)
					{
						this.CreateTutorial(questInformProtocolBase, delegate(Quest tutorial)
						{
							if (tutorial != null)
							{
								this.AddTutorial(tutorial);
							}
						});
					}
				}
			}
		}
	}

	/// <summary>
	/// Destroys all current quests, then rebuilds them synchronously from the parsed list.
	/// _NewQuestCount is overwritten rather than added to.
	/// </summary>
	public void ReceiveInformQuests(ArrayList questList)
	{
		this.AllRemoveQuest();
		int newQuestCount = 0;
		for (int i = 0; i < questList.Count; i++)
		{
			Dictionary<string, object> serializedObject = questList[i] as Dictionary<string, object>;
			if (serializedObject != null)
			{
				QuestInformProtocol questInformProtocol = new QuestInformProtocol();
				questInformProtocol.ParseData(serializedObject);
				RenewalQuest renewalQuest = this.CreateQuest(questInformProtocol);
				if (!(renewalQuest == null))
				{
					// Only conditions 1 and 100 count toward the new-quest total. Entries rejected
					// by CreateQuest (unknown code) count for nothing.
					if (questInformProtocol._QuestCondition == 1 || questInformProtocol._QuestCondition == 100)
					{
						newQuestCount++;
					}
					this.AddQuest(renewalQuest);
				}
			}
		}
		SingletonGameObjectBase<QuestManager>.Instance.SetNewQuestCount(newQuestCount);
	}

	public void RequestQuestAccept(bool isNpcEvent, int questCode, Action<bool> afterEvent = null)
	{
		ProtocolManager.Instance.questProtocol.RequestQuestAccept(isNpcEvent, questCode, afterEvent);
	}

	/// <summary>
	/// Tutorials are checked before quests. When the code matches neither, no request is sent and
	/// afterEvent is never called.
	/// </summary>
	public void RequestReward(int questCode, Action<bool> afterEvent = null)
	{
		if (this.IsExistTutorial(questCode))
		{
			this.RequestTutorialReward(questCode, afterEvent);
		}
		else
		{
			if (this.IsExistQuest(questCode))
			{
				this.RequestQuestReward(questCode, afterEvent);
			}
		}
	}

	private void RequestTutorialReward(int questCode, Action<bool> afterEvent = null)
	{
		Quest tutorial = this.GetTutorial(questCode);
		if (tutorial == null)
		{
			return;
		}
		// For code 500100009, an event is reported and an input-lock step is appended to
		// afterEvent. On a multicast delegate the caller's callback runs first and the lock runs
		// after it; with a null afterEvent, += leaves only the lock.
		if (questCode == 500100009)
		{
			SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_FTE("TutorialComplete");
			Action<bool> lockInputAction = delegate(bool r)
			{
				SingletonGameObjectBase<InputController>.Instance.DisableUIInterectionObject();
				SingletonGameObjectBase<InputController>.Instance.UIInterectionLock();
			};
			afterEvent += lockInputAction;
		}
		ProtocolManager.Instance.userProtocol.RequestTutorialClear(questCode, afterEvent);
	}

	private void RequestQuestReward(int questCode, Action<bool> afterEvent = null)
	{
		RenewalQuest quest = this.GetQuest(questCode);
		if (quest == null)
		{
			return;
		}
		ProtocolManager.Instance.questProtocol.RequestQuestReward(questCode, afterEvent);
	}

	/// <summary>
	/// Order matters here. The reward is applied and the condition set to 1 while the tutorial is
	/// still registered, then it is recorded as completed, removed and its PlayerPrefs marker
	/// deleted. Only after that are the next tutorial and the attendance check started, and only
	/// for codes below 500200011, so finishing an optional tutorial does not chain to another.
	/// </summary>
	public void ReceiveReward(TutorialRewardProtocol tutorialRewardProtocol)
	{
		Quest tutorial = this.GetTutorial(tutorialRewardProtocol._TutorialCode);
		if (tutorial == null)
		{
			return;
		}
		CompleteRewardData completeRewardData = new CompleteRewardData();
		completeRewardData._Xp = tutorialRewardProtocol._Xp;
		completeRewardData._Gem = tutorialRewardProtocol._Cash;
		completeRewardData._Gold = tutorialRewardProtocol._Gold;
		completeRewardData._Coin = tutorialRewardProtocol._HeroCoin;
		tutorial.RewardProcess(completeRewardData);
		tutorial.SetCondition(1);
		this.CreateAndAddCompletedQuest(tutorial._OwnerType, tutorial._Code);
		this.RemoveTutorial(tutorial._Code);
		this.DeletePlayTutorial(tutorialRewardProtocol._TutorialCode);
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICommonBase.GetDefaultName());
		if (tutorial._Code < 500200011)
		{
			SingletonGameObjectBase<AttendanceManager>.Instance.InformAttendanceCheck();
			this.StartTutorial();
		}
	}

	/// <summary>
	/// After the reward, the quest is recorded as completed, destroyed and removed. The quest
	/// window is then closed when no quests remain, or refreshed otherwise.
	/// </summary>
	public void ReceiveReward(QuestRewardProtocol questRewardProtocol)
	{
		RenewalQuest quest = this.GetQuest(questRewardProtocol._QuestCode);
		if (quest == null)
		{
			return;
		}
		CompleteRewardData data = new CompleteRewardData
		{
			_Xp = questRewardProtocol._Xp,
			_Gem = questRewardProtocol._Cash,
			_Gold = questRewardProtocol._Gold,
			_Coin = questRewardProtocol._HeroCoin
		};
		quest.RewardProcess(data);
		this.CreateAndAddCompletedQuest(quest._QuestTableInfo._QuestOwner, quest._Code);
		this.RemoveQuest(quest._Code);
		if (this.IsEmpty())
		{
			SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuest.GetDefaultName());
		}
		else
		{
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIQuest.GetDefaultName());
		}
		// The reward box is closed here only when no UIQuestMent container exists and the box does
		// not close itself.
		if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuestMent.GetDefaultName()))
		{
			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuestRewardBox.GetDefaultName()))
			{
				UIQuestRewardBox rewardBox = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIQuestRewardBox.GetDefaultName()) as UIQuestRewardBox;
				if (!rewardBox.AutoClose)
				{
					SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuestRewardBox.GetDefaultName());
				}
			}
		}
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICommonBase.GetDefaultName());
		// The list is re-requested last so the server's follow-up quests replace the local set
		// through ReceiveInformQuests.
		this.RequestQuestList(false, null);
	}

	/// <summary>
	/// Looks only at quests in Progress whose direct-move code equals stageCode, and combines them
	/// through ReturnQuestState. For example, one Progress Sub quest for the stage gives true with
	/// state 1, and none gives false with state -1.
	/// </summary>
	public bool IsQuestStage(int stageCode, out int state)
	{
		List<RenewalQuest> stageQuests = new List<RenewalQuest>();
		Dictionary<int, RenewalQuest>.Enumerator enumerator = this._renewalQuestList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (enumerator.Current.Value._CurrentQuestState == QuestConstants.QuestState.Progress)
			{
				if (enumerator.Current.Value._QuestTableInfo._DirectMoveCode == stageCode)
				{
					stageQuests.Add(enumerator.Current.Value);
				}
			}
		}
		if (stageQuests.Count > 0)
		{
			state = this.ReturnQuestState(stageQuests);
			return true;
		}
		state = -1;
		return false;
	}

	/// <summary>
	/// Scans the values rather than using the key, giving the same answer as long as entries are
	/// stored under their own code as CreateAndAddCompletedQuest does.
	/// </summary>
	public bool IsCompletedQuest(int questCode)
	{
		IEnumerator<CompletedQuest> enumerator = this._completedQuestList.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (enumerator.Current._Code == questCode)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsExistQuest(int questCode)
	{
		return this._renewalQuestList.ContainsKey(questCode);
	}

	public bool IsExistEvent(CommonEventType type)
	{
		IEnumerator<RenewalQuest> enumerator = this._renewalQuestList.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (!(enumerator.Current == null))
			{
				if (enumerator.Current.IsExistEventType(type))
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool IsEmpty()
	{
		return this._renewalQuestList.Count == 0;
	}

	public bool IsExistShowUI()
	{
		if (this._renewalQuestList.Count > 0)
		{
			IEnumerator<RenewalQuest> enumerator = this._renewalQuestList.Values.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if (enumerator.Current._QuestTableInfo._ShowUI == QuestConstants.QuestShowUI.Visible)
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool IsExistCurrentSceneCompleteQuest()
	{
		return this._currentSceneCompleteQuest.Count > 0;
	}

	/// <summary>
	/// Auto-play, any compulsion tutorial or any quest completed in the current scene each skip the
	/// prompt and call completeAction straight away. Otherwise, a popup appears if some Main quest
	/// is in Give or Complete state.
	/// </summary>
	public void ValidateNewOrCompletedQuest(Action completeAction = null)
	{
		if (SingletonGameObjectBase<StageReplayManager>.Instance.IsAutoPlay)
		{
			if (completeAction != null)
			{
				completeAction();
			}
		}
		else if (this.IsExistCompulsionTutorial())
		{
			if (completeAction != null)
			{
				completeAction();
			}
		}
		else if (this.IsExistCurrentSceneCompleteQuest())
		{
			if (completeAction != null)
			{
				completeAction();
			}
		}
		else
		{
			bool showPopup = false;
			int[] questCodes = new int[this._renewalQuestList.Keys.Count];
			this._renewalQuestList.Keys.CopyTo(questCodes, 0);
			for (int i = 0; i < questCodes.Length; i++)
			{
				int key = questCodes[i];
				RenewalQuest renewalQuest = this._renewalQuestList[key];
				if (!(renewalQuest == null))
				{
					if (renewalQuest._QuestTableInfo._SortType == Constants.QuestSortType.Main)
					{
						if (renewalQuest._CurrentQuestState == QuestConstants.QuestState.Give || renewalQuest._CurrentQuestState == QuestConstants.QuestState.Complete)
						{
							showPopup = true;
							break;
						}
					}
				}
			}
			if (showPopup)
			{
				// In the popup, OK opens the quest window and does not call completeAction; only
				// the second button continues the caller's flow.
				UISystemPopUp.Show(new SystemPopupInfo(920803006, delegate
				{
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.QuestWindow, null, null, new object[0]);
				}, delegate
				{
					if (completeAction != null)
					{
						completeAction();
					}
				}, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
			}
			else if (completeAction != null)
			{
				completeAction();
			}
		}
	}

	/// <summary>
	/// True only when tutorial 500100002 is held and its condition is 0 or below, the same
	/// readiness test StartTutorial uses.
	/// </summary>
	public bool IsExistFirstTutorial()
	{
		Quest quest = this.FindTutorial(500100002);
		return !(quest == null) && quest._condition <= 0;
	}

	public bool IsExistTutorial(int questCode)
	{
		return this._TutorialList.ContainsKey(questCode);
	}

	public bool IsExistTutorial()
	{
		return this._TutorialList.Count > 0;
	}

	public bool IsExistCompulsionEnterTutorial()
	{
		for (int i = 0; i < this._CompulsionEnterTutorialCodeList.Count; i++)
		{
			if (this.FindTutorial(this._CompulsionEnterTutorialCodeList[i]) != null)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsExistOptionalTutorial()
	{
		for (int i = 0; i < this._CompulsionOptionalTutorialCodeList.Count; i++)
		{
			if (this.FindTutorial(this._CompulsionOptionalTutorialCodeList[i]) != null)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsExistCompulsionTutorial()
	{
		for (int i = 0; i < this._CompulsionTutorialCodeList.Count; i++)
		{
			if (this.FindTutorial(this._CompulsionTutorialCodeList[i]) != null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts a tutorial as in progress once it has passed its first step and its current step is
	/// active. Optional tutorials with two conditions must be past step 2 instead; for example,
	/// such a tutorial at step 2 gives false while a single-condition one at step 2 gives true.
	/// </summary>
	public bool IsExistProgressCompulsionTutorial()
	{
		for (int i = 0; i < this._CompulsionEnterTutorialCodeList.Count; i++)
		{
			Quest enterTutorial = this.FindTutorial(this._CompulsionEnterTutorialCodeList[i]);
			if (enterTutorial != null && enterTutorial._CurrentStep > 1 && enterTutorial.IsActiveStep())
			{
				return true;
			}
		}
		for (int j = 0; j < this._CompulsionTutorialCodeList.Count; j++)
		{
			Quest compulsionTutorial = this.FindTutorial(this._CompulsionTutorialCodeList[j]);
			if (compulsionTutorial != null && compulsionTutorial._CurrentStep > 1 && compulsionTutorial.IsActiveStep())
			{
				return true;
			}
		}
		for (int k = 0; k < this._CompulsionOptionalTutorialCodeList.Count; k++)
		{
			Quest optionalTutorial = this.FindTutorial(this._CompulsionOptionalTutorialCodeList[k]);
			if (optionalTutorial != null)
			{
				if (optionalTutorial.IsTwoConditionQuest())
				{
					if (optionalTutorial._CurrentStep > 2 && optionalTutorial.IsActiveStep())
					{
						return true;
					}
				}
				else if (optionalTutorial._CurrentStep > 1 && optionalTutorial.IsActiveStep())
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Saves a marker when the code is at least targetCode (500200011) and the step equals
	/// targetStep (2). For example, (500200012, 2) saves, while (500100005, 2) and (500200012, 3)
	/// do not.
	/// </summary>
	public void CheckPlayTutorial(int code, int step)
	{
		if (this.targetCode <= code && this.targetStep == step)
		{
			this.SavePlayTutorial(code);
		}
	}

	/// <summary>
	/// PlayerPrefs.Save is called even when no key existed, so pending preference writes are
	/// flushed either way.
	/// </summary>
	public void DeletePlayTutorial(int code)
	{
		if (PlayerPrefs.HasKey(this.GetSaveKey(code)))
		{
			PlayerPrefs.DeleteKey(this.GetSaveKey(code));
		}
		PlayerPrefs.Save();
	}

	public bool IsExistSaveTutorial(int code)
	{
		return PlayerPrefs.HasKey(this.GetSaveKey(code));
	}

	/// <summary>
	/// The stored value is the code itself; only the key's presence is read back, through
	/// IsExistSaveTutorial.
	/// </summary>
	private void SavePlayTutorial(int code)
	{
		if (PlayerPrefs.HasKey(this.GetSaveKey(code)))
		{
			PlayerPrefs.DeleteKey(this.GetSaveKey(code));
		}
		PlayerPrefs.SetInt(this.GetSaveKey(code), code);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Key is hero sequence, then "tutokey", then the code. For example, hero 7 and code 500200011
	/// give "7tutokey500200011", so each hero keeps separate markers.
	/// </summary>
	private string GetSaveKey(int code)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq.ToString());
		stringBuilder.Append(this.TutorialSaveKey);
		stringBuilder.Append(code.ToString());
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Keyed by quest code; filled by CreateAndAddCompletedQuest and emptied only by ClearQuests.
	/// </summary>
	protected Dictionary<int, CompletedQuest> _completedQuestList = new Dictionary<int, CompletedQuest>();

	/// <summary>
	/// Live quests keyed by quest code. Reads and removals in this class assume the key equals the
	/// quest's _Code.
	/// </summary>
	protected Dictionary<int, RenewalQuest> _renewalQuestList = new Dictionary<int, RenewalQuest>();

	/// <summary>
	/// Codes added during the current scene. While non-empty, ValidateNewOrCompletedQuest skips its
	/// popup.
	/// </summary>
	protected List<int> _currentSceneCompleteQuest = new List<int>();

	/// <summary>
	/// Live tutorials keyed by quest code, also ticked by Update and searched by FindTutorial.
	/// </summary>
	protected Dictionary<int, Quest> _TutorialList = new Dictionary<int, Quest>();

	protected List<int> _CompulsionEnterTutorialCodeList = new List<int>();

	protected List<int> _CompulsionOptionalTutorialCodeList = new List<int>();

	protected List<int> _CompulsionTutorialCodeList = new List<int>();

	private string TutorialSaveKey = "tutokey";

	private int targetCode = 500200011;

	private int targetStep = 2;
}
