/*
 * Shows async PvP rewards in four tabs: battle-point, grade, weekly and season rewards. SetChild
 * builds one UITab per TabState value before Count, finding children whose names carry a 1-based
 * suffix, and Setup labels the tabs and opens on BattlePoint. SetFromState switches the tab
 * visuals and lists, then refills the chosen tab; a tab tap maps the last digit of the tapped
 * object's name back to a TabState. The first two tabs resize their lists to the data through
 * BalanceRankList and pass one code to each slot. The week and season tabs hold a single term slot
 * that is created once and set up again on later visits.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class UIAsyncPvpReward : UIContainerBase
{
	#region Kit Variables
	private BTButton _btOutBg;
	private BTButton _btInBg;
	private UIButton _btnClose;
	private SpriteText _txtTitle;
	private SpriteText _txtTip;
	private SpriteText _txtMyScore;
	#endregion

	public static string GetDefaultName()
	{
		return "UIAsyncPvpReward";
	}

	/// <summary>
	/// Groups one tab's button, image and label with the scroll list it shows; its index in _uiTab
	/// equals its TabState value.
	/// </summary>
	public class UITab
	{
		public UIButton _btnTab;
		public PackedSprite _imgTab;
		public SpriteText _txtTab;
		public UIScrollList _scrList;
	}

	/// <summary>
	/// The values are array indices and, plus one, the suffixes of child names; Count is the number
	/// of tabs and also the state before any tab is chosen.
	/// </summary>
	public enum TabState
	{
		BattlePoint = 0,
		Grade,
		Week,
		Season,
		Count,
	}

	private int _tabCount = 0;
	private UITab[] _uiTab;
	/// <summary>
	/// Starting at Count makes sure the first SetFromState(BattlePoint) passes the change check and
	/// fills the tab.
	/// </summary>
	private TabState _curState = TabState.Count;

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickClose();
	}
	
	protected override void CloseProccess()
	{
		base.CloseProccess();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UIAsyncPvpReward Create()
	{
		var inst = UIContainerBase.Create<UIAsyncPvpReward>(GetDefaultName(), 4679, false);
		inst.Setup();

		return inst;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btOutBg = FindChildComponent<BTButton>(transform, "_btOutBg");
		_btInBg = FindChildComponent<BTButton>(_btOutBg.transform, "_btInBg");
		StringBuilder nameBd = new StringBuilder();

		_tabCount = (int)TabState.Count;
		_uiTab = new UITab[_tabCount];
		for (int i = 0; i < _tabCount; i++)
		{
			_uiTab[i] = new UITab();

			// For i = 0 this looks up "_scrList1" and then "_btnTab1"; nameBd is cleared after
			// each name is used.
			nameBd.Append("_scrList"); nameBd.Append(i+1);
			_uiTab[i]._scrList = FindChildComponent<UIScrollList>(_btInBg.transform, nameBd.ToString()); nameBd.Length = 0;

			nameBd.Append("_btnTab"); nameBd.Append(i+1);
			_uiTab[i]._btnTab = AddInputDelegate<UIButton>(_btInBg.transform, nameBd.ToString(), new EZInputDelegate(OnClickTab)); nameBd.Length = 0;
			_uiTab[i]._imgTab = FindChildComponent<PackedSprite>(_uiTab[i]._btnTab.transform, "_imgTab");
			_uiTab[i]._txtTab = FindChildComponent<SpriteText>(_uiTab[i]._imgTab.transform, "_txtTab");
		}

		_btnClose = AddInputDelegate<UIButton>(_btOutBg.transform, "_btnClose", new EZInputDelegate(OnClickClose));
		_txtTitle = FindChildComponent<SpriteText>(_btOutBg.transform, "_txtTitle");
		_txtTip = FindChildComponent<SpriteText>(_btOutBg.transform, "_txtTip");
		_txtMyScore = FindChildComponent<SpriteText>(_btOutBg.transform, "_txtMyScore");
	}

	public void Setup()
	{
		_txtTitle.Text = LocalizationUtil.GetMent(920291027);
		// Indices 0 to 3 follow the TabState order.
		_uiTab[0]._txtTab.Text = LocalizationUtil.GetMent(920291028);
		_uiTab[1]._txtTab.Text = LocalizationUtil.GetMent(920291029);
		_uiTab[2]._txtTab.Text = LocalizationUtil.GetMent(920291030);
		_uiTab[3]._txtTab.Text = LocalizationUtil.GetMent(920291031);
		
		SetFromState(TabState.BattlePoint);
		Open();
		TransformEffect(transform);
	}
	
	#region Actions
	public void SetFromState(TabState state)
	{
		// Choosing the tab that is already selected does nothing, so its data is not reloaded.
		if (_curState != state)
		{
			_curState = state;
			for (int i = 0; i < _tabCount; i++)
			{
				if (i == (int)_curState)
				{
					TapSetup(true, i);
				}
				else
				{
					TapSetup(false, i);
				}
			}

			switch(_curState)
			{
			case TabState.BattlePoint: SetTabBattlePoint();			break;
			case TabState.Grade: SetTabGrade();						break;
			case TabState.Week: SetTabWeek();						break;
			case TabState.Season: SetTabSeason();					break;
			}
		}
	}

	public void SetTabBattlePoint()
	{
		// Both values are cast to int and filled into the localized tip text in that order.
		int worldMatchWinPoint = (int)LocalizationUtil.GetValue(800306206);
		int worldMatchLosePoint = (int)LocalizationUtil.GetValue(800306207);
		Constants.StringReplace stringReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920291038), new string[]{worldMatchWinPoint.ToString(), worldMatchLosePoint.ToString()});
		// Only this tab anchors the tip on the left at x = -330; the other tabs centre it at x =
		// 0, so each tab has to set the anchor and position itself.
		_txtTip.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
		_txtTip.transform.localPosition = new Vector3(-330f, -285f, -10f);
		_txtTip.Text = stringReplace._NewText;

		// Shows the player's _WinPoint from AsyncPvpManager.
		Constants.StringReplace myScoreReplace = new Constants.StringReplace(LocalizationUtil.GetMent(920291039), new string[]{SingletonGameObjectBase<AsyncPvpManager>.Instance._WinPoint.ToString()});
		_txtMyScore.Text = myScoreReplace._NewText;

		List<int> dataList = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetRewardBattlePointCodeList();
		// A null or empty list empties the scroll list instead of leaving old slots in place.
		if (dataList != null && dataList.Count > 0)
		{
			int dataCount = dataList.Count;
			// The list is resized first so GetItem(i) exists for each i below dataCount; items
			// without a UIAsyncPvpRewardSlotRoot are skipped.
			BalanceRankList(_uiTab[0]._scrList, dataCount);

			for (int i = 0; i < dataCount; i++)
			{
				UIAsyncPvpRewardSlotRoot slotRoot = _uiTab[0]._scrList.GetItem(i).gameObject.GetComponent<UIAsyncPvpRewardSlotRoot>();
				if (slotRoot != null)
				{
					slotRoot._itemSlot.InsertItem(_curState, dataList[i]);
				}
			}
		}
		else
		{
			_uiTab[0]._scrList.ClearList(true);
		}
	}

	public void SetTabGrade()
	{
		_txtTip.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
		_txtTip.transform.localPosition = new Vector3(0f, -285f, -10f);
		_txtTip.Text = LocalizationUtil.GetMent(920291040);

		_txtMyScore.Text = string.Empty;


		List<int> dataList = SingletonGameObjectBase<AsyncPvpManager>.Instance._AsyncGradeCodeList;
		if (dataList != null && dataList.Count > 0)
		{
			int dataCount = dataList.Count;
			BalanceRankList(_uiTab[1]._scrList, dataCount);
			
			for (int i = 0; i < dataCount; i++)
			{
				UIAsyncPvpRewardSlotRoot slotRoot = _uiTab[1]._scrList.GetItem(i).gameObject.GetComponent<UIAsyncPvpRewardSlotRoot>();
				if (slotRoot != null)
				{
					slotRoot._itemSlot.InsertItem(_curState, dataList[i]);
				}
			}
		}
		else
		{
			_uiTab[1]._scrList.ClearList(true);
		}
	}

	public void SetTabWeek()
	{
		_txtTip.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
		_txtTip.transform.localPosition = new Vector3(0f, -285f, -10f);
		_txtTip.Text = LocalizationUtil.GetMent(920291041);

		_txtMyScore.Text = string.Empty;


		UIAsyncPvpTermRewardSlot term;
		// On later visits the existing first item is reused and set up again, so the list holds
		// one term slot.
		if (_uiTab[2]._scrList.Count > 0)
		{
			term = _uiTab[2]._scrList.GetItem(0).gameObject.GetComponent<UIAsyncPvpTermRewardSlot>();
			term.Setup(TabState.Week);
			_uiTab[2]._scrList.RepositionItems();
		}
		else
		{
			// On the first visit a slot is created under _btInBg and then handed to the scroll
			// list.
			term = UIAsyncPvpTermRewardSlot.Create(_btInBg.transform, new Vector3(0f, 0f, 0f));
			term.Setup(TabState.Week);
			_uiTab[2]._scrList.AddItem(term.gameObject);
		}
	}

	public void SetTabSeason()
	{
		_txtTip.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
		_txtTip.transform.localPosition = new Vector3(0f, -285f, -10f);
		_txtTip.Text = LocalizationUtil.GetMent(920291042);
		
		_txtMyScore.Text = string.Empty;


		UIAsyncPvpTermRewardSlot term;
		if (_uiTab[3]._scrList.Count > 0)
		{
			term = _uiTab[3]._scrList.GetItem(0).gameObject.GetComponent<UIAsyncPvpTermRewardSlot>();
			term.Setup(TabState.Season);
			_uiTab[3]._scrList.RepositionItems();
		}
		else
		{
			term = UIAsyncPvpTermRewardSlot.Create(_btInBg.transform, new Vector3(0f, 0f, 0f));
			term.Setup(TabState.Season);
			_uiTab[3]._scrList.AddItem(term.gameObject);
		}
	}

	/// <summary>
	/// Adds or removes items until the list count equals targetCount, e.g. 3 items with a target of
	/// 5 creates 2 slots, and a target of 1 removes index 0 twice, dropping items from the front.
	/// </summary>
	public void BalanceRankList(UIScrollList target, int targetCount)
	{
		int scrItemCount = target.Count;

		if (scrItemCount != targetCount)
		{
			if (targetCount > scrItemCount)
			{
				for (int i = 0; i < targetCount - scrItemCount; i++)
				{
					UIAsyncPvpRewardSlotRoot item = UIAsyncPvpRewardSlotRoot.Create(target);
					UIAsyncPvpRewardSlotBase baseComponent = item._itemSlot;
					if (baseComponent == null)
					{
						item = UIAsyncPvpRewardSlotRoot.Create(target);
						baseComponent = item._itemSlot;
					}
				}
			}
			else if (targetCount < scrItemCount)
			{
				// Also stops once the list is empty, so a negative targetCount cannot loop
				// forever.
				while (targetCount != target.Count && target.Count > 0)
				{
					target.RemoveItem(0, true);
				}
			}
		}
	}

	/// <summary>
	/// Animation "1" and a visible list mark the selected tab; "0" and a hidden list mark the
	/// others.
	/// </summary>
	public void TapSetup(bool isOn, int tapIndex)
	{
		if (isOn)
		{
			_uiTab[tapIndex]._imgTab.PlayAnim("1");
			_uiTab[tapIndex]._scrList.gameObject.SetActive(true);
		}
		else
		{
			_uiTab[tapIndex]._imgTab.PlayAnim("0");
			_uiTab[tapIndex]._scrList.gameObject.SetActive(false);
		}
	}

	protected void OnClickTab(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			PlayUISound(UIConstants.UISound.select_basic);
			
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform, null);
			
			// Reads one trailing digit: "_btnTab3" gives 3, and minus 1 gives 2, which is Week;
			// names longer than one digit would not map.
			TabState tar = (TabState)Convert.ToInt32(ptr.targetObj.name.Substring(ptr.targetObj.name.Length-1, 1)) - 1;
			SetFromState(tar);
		}
	}
	
	/// <summary>
	/// Tap handler of the close button; it shares the close path below with back input.
	/// </summary>
	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			PlayUISound(UIConstants.UISound.button_return);
			
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform, null);
			
			OnClickClose();
		}
	}
	
	/// <summary>
	/// Only Close is called; CloseProccess then destroys the container, so Create builds a new one
	/// each time.
	/// </summary>
	protected void OnClickClose()
	{
		Close();
	}
	#endregion
}
