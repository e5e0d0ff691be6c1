/*
 * Shows the reward tables of the current boss raid in a popup with three tabs: rank rewards,
 * damage rewards and season ranking rewards. SetChild finds each tab's button, image, label and
 * scroll list by numbered name. Setup labels the tabs and, when the current raid code is positive,
 * builds the three code lists and selects the rank tab. Each tab's scroll list is filled only the
 * first time that tab is shown. CallSetMyRank lets other code refresh the visible tab of an open
 * popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class UIRaidRewardPopup : UIContainerBase
{
	protected UIButton _btnOutRange;
	protected BTButton _btnPopupBg;
	protected BTButton _btnInBg;
	protected SpriteText _txtTip;
	protected SpriteText _txtTitle;
	protected UIButton _btnClose;

	protected UITab[] _uiTab;
	/// <summary>
	/// Drives the loops in SetChild, Setup and ChangeTab. Tab i is built from children named
	/// _btnTab(i+1) and _scrList(i+1) and matches TabState value i.
	/// </summary>
	protected int _tabCount = 3;

	/// <summary>
	/// Starts at Count, which selects no tab, and stays there when Setup finds no raid code.
	/// </summary>
	protected TabState _curState = TabState.Count;
	protected List<int> _rankCodeList = new List<int>();
	protected List<int> _damageCodeList = new List<int>();
	protected List<int> _seasonList = new List<int>();

	public static string GetDefaultName()
	{
		return "UIRaidRewardPopup";
	}

	public static UIRaidRewardPopup Create()
	{
		UIRaidRewardPopup newContainer = Create<UIRaidRewardPopup>(GetDefaultName(), 4485);
		newContainer.Setup();
		return newContainer;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickClose();
	}

	protected override void _Awake()
	{
		Open();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		UIControlManager.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();
		_btnPopupBg = FindChildComponent<BTButton>(transform, "_btnPopupBg");
		_btnInBg = FindChildComponent<BTButton>(_btnPopupBg.transform, "_btnInBg");
		_txtTip = FindChildComponent<SpriteText>(_btnPopupBg.transform, "_txtTip");
		_txtTitle = FindChildComponent<SpriteText>(_btnPopupBg.transform, "_txtTitle");
		_btnClose = AddInputDelegate<UIButton>(_btnPopupBg.transform, "_btnClose", OnClickClose);

		StringBuilder sb = new StringBuilder();

		_uiTab = new UITab[_tabCount];
		for (int i = 0; i < _tabCount; i++)
		{
			_uiTab[i] = new UITab();

			// The builder is reset with Length = 0 after each name so the next name starts empty.
			sb.Append("_btnTab");
			sb.Append(i + 1);
			_uiTab[i]._btnTab = AddInputDelegate<UIButton>(_btnPopupBg.transform, sb.ToString(), OnClickTab);
			sb.Length = 0;
			_uiTab[i]._imgTab = FindChildComponent<PackedSprite>(_uiTab[i]._btnTab.transform, "_imgTab");
			_uiTab[i]._txtTab = FindChildComponent<SpriteText>(_uiTab[i]._imgTab.transform, "_txtTab");


			sb.Append("_scrList");
			sb.Append(i+1);
			_uiTab[i]._scrList = FindChildComponent<UIScrollList>(_btnInBg.transform, sb.ToString());
			sb.Length = 0;
		}
	}

	public void Setup()
	{
		// Without raid info the code stays 0, so the lists are not built, no tab is selected and
		// the popup opens with only its labels set.
		int raidCode = 0;
		if (BossRaidManager.Instance._RaidInfo != null)
		{
			raidCode = BossRaidManager.Instance._RaidInfo._RaidCode;
		}

		_txtTitle.Text = LocalizationUtil.GetMent(920278301);
		for (int i = 0; i < _tabCount; i++)
		{
			// Tab labels come from consecutive message codes, starting with the one for tab 0.
			_uiTab[i]._txtTab.Text = LocalizationUtil.GetMent(920278302 + i);
		}

		if (raidCode > 0)
		{
			SetList(raidCode);
			ChangeTab(TabState.Rank);
		}

		Open();
	}

	protected void SetList(int raidCode)
	{
		_rankCodeList.Clear();
		_damageCodeList.Clear();
		_seasonList.Clear();
		
		List<int> codeList = OBTARIX.DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeBossRaidReward));
		if (codeList != null && codeList.Count > 0)
		{
			int max = codeList.Count;
			for (int i = 0; i < max; i++)
			{
				int targetRaidCode = (int)OBTARIX.DataTable.Instance.GetData(codeList[i], "raid_code");
				int rewardType = (int)OBTARIX.DataTable.Instance.GetData(codeList[i], "reward_type");

				// Only reward codes whose raid_code equals the current raid are kept. Type 1 goes
				// to the rank list, type 2 to the damage list, and any other type is dropped.
				switch (rewardType)
				{
					case 1:
						if (raidCode == targetRaidCode)
						{
							_rankCodeList.Add(codeList[i]);
						}
						break;
					case 2:
						if (raidCode == targetRaidCode)
						{
							_damageCodeList.Add(codeList[i]);
						}
						break;
				}
			}
		}
		
		// 시즌 순위
		codeList = OBTARIX.DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeRankingReward), 40);
		if (codeList != null && codeList.Count > 0)
		{
			int max = codeList.Count;
			for (int i = 0; i < max; i++)
			{
				// Season rewards keep every code of reward type 1 without filtering by raid.
				int targetRewardType = (int)OBTARIX.DataTable.Instance.GetData(codeList[i], "reward_type");

				if (targetRewardType == 1)
				{
					_seasonList.Add(codeList[i]);
				}
			}
		}
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickClose();
		}
	}

	void OnClickClose()
	{
		UIContainerRoot.PlayClickAction(_btnClose.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);
		Close();
	}

	protected void OnClickTab(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

			// The tab index comes from the last character of the tapped object's name: _btnTab2
			// gives 2, minus 1 is 1, which is Damage. Only single-digit suffixes work, and a
			// non-digit last character makes Convert.ToInt32 throw.
			TabState uiPage = (TabState)(Convert.ToInt32(ptr.targetObj.name.Substring(ptr.targetObj.name.Length - 1, 1)) - 1);
			ChangeTab(uiPage);
		}
	}

	public void ChangeTab(TabState curTab)
	{
		_curState = curTab;		
		int curTabIndex = (int)_curState;

		// Exactly one tab is turned on when curTab is 0 to 2, and Count turns all tabs off.
		for (int i = 0; i < _tabCount; i++)
		{
			if (curTabIndex == i)
			{
				TabSetup(i, true);	
			}
			else
			{
				TabSetup(i, false);
			}			
		}
	}

	public void TabSetup(int index, bool isOn)
	{
		if(isOn)
		{
			_uiTab[index]._imgTab.PlayAnim("1");
			_uiTab[index]._txtTab.SetColor(UIConstants.UIConst.UITabSelect);
			_uiTab[index]._scrList.gameObject.SetActive(true);

			// _isSet makes the list fill happen once per tab, on its first display.
			if (_uiTab[index]._isSet == false)
			{
				SetScrList(index);
				_uiTab[index]._isSet = true;
			}

			switch (index)
			{
				// Rank and damage tabs share one tip message; the season tab has its own.
				case 0:
				case 1:
					_txtTip.Text = LocalizationUtil.GetMent(920278308);
					break;
				case 2:
					_txtTip.Text = LocalizationUtil.GetMent(920278309);
					break;
				default:
					_txtTip.Text = string.Empty;
					break;
			}
		}
		else
		{
			_uiTab[index]._imgTab.PlayAnim("0");
			_uiTab[index]._txtTab.SetColor(UIConstants.UIConst.UITabEnable);
			_uiTab[index]._scrList.gameObject.SetActive(false);
		}
	}

	public void SetScrList(int index)
	{
		switch (index)
		{
			case 0:
				SetScrList(0, _rankCodeList);
				break;
			case 1:
				SetScrList(1, _damageCodeList);
				break;
			case 2:
				SetScrList(2, _seasonList);
				break;
			default:
				break;
		}
	}

	public void SetScrList(int index, List<int> infoList)
	{
		if (_uiTab[index]._scrList != null)
		{
			// Existing items are cleared before refilling so a repeated call does not duplicate
			// slots.
			if (_uiTab[index]._scrList.Count > 0)
			{
				_uiTab[index]._scrList.ClearList(true);
			}

			if (infoList != null && infoList.Count > 0)
			{
				int max = infoList.Count;
				for (int i = 0; i < max; i++)
				{
					UIRaidRewardSlotRoot root = UIRaidRewardSlotRoot.Create(_uiTab[index]._scrList);
					UIRaidRewardSlotBase uiItem = root._itemSlot;
					// When a created root has no item slot, one more root is created and its slot
					// is used.
					if (uiItem == null)
					{
						root = UIRaidRewardSlotRoot.Create(_uiTab[index]._scrList);
						uiItem = root._itemSlot;
					}
					// The tab index is cast to TabState so the slot knows which table the code
					// comes from.
					uiItem.InsertItem(infoList[i], (TabState)index);
				}
			}
		}
	}


	public static void CallSetMyRank()
	{
		// Does nothing unless a popup under the default name is open and of this type.
		if (UIControlManager.Instance.IsExistUIContainer(GetDefaultName()))
		{
			UIRaidRewardPopup popup = UIControlManager.Instance.GetUIContainerBase(GetDefaultName()) as UIRaidRewardPopup;
			if (popup != null)
			{
				popup.SetMyRank();
			}
		}
	}

	public void SetMyRank()
	{
		// Only the currently selected tab is refreshed, and each of its slots is reset with
		// SetMyRanking(false). With _curState at Count, no case matches and nothing happens.
		switch (_curState)
		{
			case TabState.Rank:
				int rankMax = _uiTab[(int)_curState]._scrList.Count;
				for (int i = 0; i < rankMax; i++)
				{
					UIRaidRewardSlotRoot slot = _uiTab[(int)_curState]._scrList.GetItem(i).gameObject.GetComponent<UIRaidRewardSlotRoot>();
					if (slot != null)
					{
						slot._itemSlot.SetMyRanking(false);
					}
				}
				break;
			case TabState.Damage:
				int createMax = _uiTab[(int)_curState]._scrList.Count;
				for (int i = 0; i < createMax; i++)
				{
					UIRaidRewardSlotRoot slot = _uiTab[(int)_curState]._scrList.GetItem(i).gameObject.GetComponent<UIRaidRewardSlotRoot>();
					if (slot != null)
					{
						slot._itemSlot.SetMyRanking(false);
					}
				}
				break;
			case TabState.Season:
				int seasonMax = _uiTab[(int)_curState]._scrList.Count;
				for (int i = 0; i < seasonMax; i++)
				{
					UIRaidRewardSlotRoot slot = _uiTab[(int)_curState]._scrList.GetItem(i).gameObject.GetComponent<UIRaidRewardSlotRoot>();
					if (slot != null)
					{
						slot._itemSlot.SetMyRanking(false);
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Holds one tab's controls and whether its scroll list has been filled.
	/// </summary>
	public class UITab
	{
		public UIButton _btnTab;
		public PackedSprite _imgTab;
		public SpriteText _txtTab;
		public UIScrollList _scrList;
		public bool _isSet;

		public UITab()
		{

		}
	}

	/// <summary>
	/// Values 0 to 2 are tab indices, and Count equals the tab total.
	/// </summary>
	public enum TabState
	{
		Rank,	// Boss_Raid_Reward 중 reward_type = 1 (boss_raid_reward 테이블에서 레이드별 순위보수)
		Damage,	// Boss_Raid_Reward 중 reward_type = 2 (boss_raid_reward 테이블에서 레이드별 지분순위보상)
		Season,	// Boss_Ranking_Reward 중 reward_type = 1 (boss_ranking_reward 테이블에서 시즌랭킹보상)
		Count
	}
}
