/*
 * A panel listing craftable equipment in three tabs for item grades 3, 4 and 5, filtered by the
 * hero's class. Create parents the panel at a fixed offset and marks it opened. Setup then loads
 * the craft lists, sets the tab alarm badges, and switches to a target item's grade tab if one is
 * given. Scroll lists are filled lazily the first time their tab is selected. Refresh updates the
 * badges and the slots in the current tab. Closing resets the craft badges, destroys the container
 * and notifies AlertManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIPieceProducedItem : UIContainerBase
{
	private UIScrollList[]		_scr;
	private PackedSprite[]		_imgAlarm;

	private UITabButton			_tab;
	/// <summary>
	/// Tab i shows grade 3 + i, so three tabs cover grades 3 to 5.
	/// </summary>
	private readonly int		TAB_MAX = 3;

	/// <summary>
	/// Craft lists per grade, used only to find which tabs contain an alerted item code.
	/// </summary>
	private Dictionary<int, List<ItemEquipCraft.CraftData>> dicPurpleItems;
	private Dictionary<int, List<ItemEquipCraft.CraftData>> dicGoldItems;
	private Dictionary<int, List<ItemEquipCraft.CraftData>> dicRedItems;

	public static string GetDefaultName()
	{
		return "UIPieceProducedItem";
	}

	public static UIPieceProducedItem Create(Transform parent, ItemBase target = null)
	{
		UIPieceProducedItem ui = Create<UIPieceProducedItem>(GetDefaultName(), 568308, false, null);
		ui._isOpened = true;
		ui.transform.parent = parent;
		ui.transform.localPosition = new Vector3(-235, -42, -1500);
		ui.Setup(target);

		return ui;
	}

	protected override void _Awake()
	{
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
		SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.ItemAlchemyAble);
	}

	protected override void SetActivatedInputBack()
	{
	}

	protected override void SetChild()
	{
		base.SetChild();

		BTButton btiBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgBG");
		BTButton bntSubBg = UIContainerRoot.FindChildComponent<BTButton>(btiBg.transform, "_imgSubBG");

		_tab = UIContainerRoot.FindChildComponent<UITabButton>(bntSubBg.transform, "_tab");
		_tab.SetCmdChangeTab(OnChangeTab);

		_scr = new UIScrollList[TAB_MAX];
		_imgAlarm = new PackedSprite[TAB_MAX];
		UIStateToggleBtn toggleBtn = null;
		for(int i=0; i < TAB_MAX; ++i)
		{
			// Each tab button, named _btnTab0 to _btnTab2, holds its own scroll list. The alarm
			// images sit directly under the tab control.
			toggleBtn = UIContainerRoot.FindChildComponent<UIStateToggleBtn>(_tab.transform, "_btnTab"+i);
			toggleBtn.AddInputDelegate(OnClickTab);
			_scr[i] = UIContainerRoot.FindChildComponent<UIScrollList>(toggleBtn.transform, "_scrList");
			_imgAlarm[i] = UIContainerRoot.FindChildComponent<PackedSprite>(_tab.transform, "_imgAlarm"+i);
		}

		UIContainerRoot.AddInputDelegate<UIButton>(transform, "_btnClose", CloseUI);
	}

	public void CloseUI(ref POINTER_INFO ptr)
	{
		// Reacts to PRESS, unlike the TAP_UP used in the popups.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS) return;

		UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		SingletonGameObjectBase<ItemEquipCraft>.Instance.ResetBadge();
		Close();
	}

	public void Setup(ItemBase target = null)
	{
		dicPurpleItems = SingletonGameObjectBase<ItemEquipCraft>.Instance.GetCraftItems(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, 3);
		dicGoldItems = SingletonGameObjectBase<ItemEquipCraft>.Instance.GetCraftItems(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, 4);
		dicRedItems = SingletonGameObjectBase<ItemEquipCraft>.Instance.GetCraftItems(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, 5);

		SetAlarmImg();

		if (target == null) return;

		int grade = target._ItemTableInfo.GradeInt;
		// Grades below 3 have no tab. Grade 4, for example, selects tab 1.
		if (grade < 3) return;

		_tab.ChangeTab(grade - 3);
	}

	public override void Refresh()
	{
		SetAlarmImg();
		RefreshCurTab();
	}

	public void SetAlarmImg()
	{
		bool[] tabIdx = new bool[TAB_MAX];

		List<int> list = new List<int>();
		// Fills the list with item codes that are flagged as craftable alerts.
		SingletonBase<ItemManager>.Instance.IsAlert(Constants.AlertType.ItemAlchemyAble, ref list);

		for (int i = 0; i < list.Count; i++)
		{
			int code = list[i];
			GetTabIdx(code, ref tabIdx);
		}

		for (int i=0; i < TAB_MAX; ++i)
			_imgAlarm[i].gameObject.SetActive(tabIdx[i]);
	}

	void GetTabIdx(int itemCode, ref bool[] tabIdx)
	{
		// Once a tab is flagged, its search is skipped. One code can flag more than one tab.
		if (!tabIdx[0] && dicPurpleItems.Any(k => k.Value.Any(v => v._code == itemCode)))
		{
			tabIdx[0] = true;
		}

		if (!tabIdx[1] && dicGoldItems.Any(k => k.Value.Any(v => v._code == itemCode)))
		{
			tabIdx[1] = true;
		}

		if (!tabIdx[2] && dicRedItems.Any(k => k.Value.Any(v => v._code == itemCode)))
		{
			tabIdx[2] = true;
		}
	}

	private void CreateSlot(int tab)
	{
		// Fetches the craft data anew instead of using the dictionaries cached in Setup.
		Dictionary<int, List<ItemEquipCraft.CraftData>> dicCraftInfos = SingletonGameObjectBase<ItemEquipCraft>.Instance.GetCraftItems(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, 3 + tab);

		Dictionary<int, List<ItemEquipCraft.CraftData>>.Enumerator dictEnumerator = dicCraftInfos.GetEnumerator();
		while (dictEnumerator.MoveNext())
		{
			// Row height is 120 per pair of entries plus 50, using integer division. For example,
			// 5 entries give 120 × 2 + 50 = 290.
			UIPieceProducedItemRoot root = UIPieceProducedItemRoot.Create(_scr[tab], new Vector2(761, (120 * (dictEnumerator.Current.Value.Count / 2)) + 50));
			UIPieceProducedItemBase slot = root._itemSlot;
			slot.SetData(dictEnumerator.Current.Key, dictEnumerator.Current.Value);
		}

		_scr[tab].ScrollPosition = 0;
	}

	private void OnChangeTab(ref POINTER_INFO ptr)
	{
		int curTabIdx = _tab.GetSelectTab();

		// A tab whose list already has entries keeps them, so slots are built only once per tab.
		if (_scr[curTabIdx].Count > 0) return;

		CreateSlot(curTabIdx);
	}

	private void OnClickTab(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);
		}
	}

	public void SelectTab(int itemCode)
	{
		bool[] tabIdx = new bool[TAB_MAX];
		GetTabIdx(itemCode, ref tabIdx);

		for (int i = 0; i < TAB_MAX; ++i)
		{
			if (tabIdx[i])
			{
				// The first matching tab wins, in grade order.
				_tab.ChangeTab(i);
				break;
			}
		}
	}

	public void RefreshCurTab()
	{
		int curTabIdx = _tab.GetSelectTab();

		UIPieceProducedItemRoot root = null;
		UIPieceProducedItemBase slot = null;
		for (int i = 0; i < _scr[curTabIdx].Count; ++i)
		{
			// Entries without a root component, or that are inactive in the hierarchy, are
			// skipped.
			root = _scr[curTabIdx].GetItem(i).gameObject.GetComponent<UIPieceProducedItemRoot>();
			if (root == null) continue;

			if (!root.transform.gameObject.activeInHierarchy) continue;

			slot = root._itemSlot;
			slot.Refresh();
		}

		// Scrolls back to the top after the refresh.
		_scr[curTabIdx].ScrollPosition = 0;
	}
}
