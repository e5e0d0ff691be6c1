/*
 * Shows a tabbed list of ranking rewards for one game mode and highlights the row matching the
 * player's rank. Setup reads the mode's reward info and labels, reshapes the tabs per mode and
 * selects Reward. ChangeTab toggles tab visuals and scroll lists, and the first showing of a tab
 * starts GetRankingRewardList. That coroutine gathers a run of reward codes, resizes the current
 * list to match, then SetRewardSlots fills the slots and SetMyRanking marks the player's row.
 * _curMode and _curTab choose the list and code range for every step.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICommonModeRewardPopup : UIContainerBase
{
	#region Inspector

	protected BTButton _btnPopupBg;
	protected BTButton _btnInBg;

	protected UIScrollList[] _scrList;
	protected SpriteText _txtTip;

	protected SpriteText _txtTitle;
	protected UIButton _btnClose;

	protected Transform _RelayContainer;
	protected BTButton _btnLeagueBg;
	protected UIButton _btnLeft;
	protected SpriteText _txtLeague;
	protected UIButton _btnRight;

	#endregion

	/// <summary>
	/// Widgets for one tab button; _isSet records that the tab's list was already requested, so
	/// selecting the tab again does not reload it.
	/// </summary>
	public class LeagueTab
	{
		public UIButton _btnTab;
		public PackedSprite _imgTab;
		public SpriteText _txtTab;
		public bool _isSet;
	}

	/// <summary>
	/// Values double as indexes into _leagueTab and _scrList, and equal the digit suffix of the tab
	/// button names minus one.
	/// </summary>
	public enum TabIndex
	{
		Reward,
		Special,
		Grade,
		Guild,
	}

	/// <summary>
	/// Sizes both arrays built in SetChild, which looks up children suffixed 1 up to this count.
	/// </summary>
	protected int _leagueCount = 4;
	protected UICommonModeRewardPopup.LeagueTab[] _leagueTab;
	protected TabIndex _curTab;
	/// <summary>
	/// Lower bound applied when Setup derives _curLeague from hero level; the left arrow clamps to
	/// the literal 1.
	/// </summary>
	protected int _MinBossRelayLeague = 1;
	protected int _curLeague;
	/// <summary>
	/// Upper bound for the right arrow, parsed from localization data in Setup.
	/// </summary>
	protected int _MaxBossRelayLeague;

	protected List<ModeRewardInfo> _rewardList = new List<ModeRewardInfo>();
	/// <summary>
	/// Reward codes for the current tab, rebuilt on each GetRankingRewardList run; slot i shows
	/// code i.
	/// </summary>
	protected List<int> _rewardCodeList = new List<int>();
	protected ModeInfoManager.ModeType _curMode;

	public static string GetDefaultName() { return "UICommonModeRewardPopup"; }

	public static UICommonModeRewardPopup Create(
		ModeInfoManager.ModeType modeType
	)
	{
		UICommonModeRewardPopup ui = Create<UICommonModeRewardPopup>(
			GetDefaultName(),
			351078
		);

		ui.Setup(modeType);
		return ui;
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

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	// 차일드 컨테이너나 UI오브젝트를 설정
	protected override void SetChild()
	{
		base.SetChild();

		// UI 구성요소
		System.Text.StringBuilder name = new System.Text.StringBuilder();
		_btnPopupBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnPopupBg");
		_btnInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnPopupBg.transform, "_btnInBg");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnPopupBg.transform, "_txtTitle");
		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_btnPopupBg.transform, "_btnClose", OnClickClose);

		_scrList = new UIScrollList[_leagueCount];
		_leagueTab = new LeagueTab[_leagueCount];
		for (int i = 0; i < _leagueCount; ++i)
		{
			// The builder is reused: for i = 0 this finds "_scrList1", Length = 0 clears it, and
			// the tab button lookup then uses "_btnTab1".
			name.Append("_scrList"); name.Append(i + 1);
			_scrList[i] = UIContainerRoot.FindChildComponent<UIScrollList>(_btnInBg.transform, name.ToString());
			name.Length = 0;

			_leagueTab[i] = new UICommonModeRewardPopup.LeagueTab();

			name.Append("_btnTab"); name.Append(i + 1);
			_leagueTab[i]._btnTab = UIContainerRoot.AddInputDelegate<UIButton>(_btnPopupBg.transform, name.ToString(), OnClickTab);
			name.Length = 0;
			_leagueTab[i]._imgTab = UIContainerRoot.FindChildComponent<PackedSprite>(_leagueTab[i]._btnTab.transform, "_imgTab");
			_leagueTab[i]._txtTab = UIContainerRoot.FindChildComponent<SpriteText>(_leagueTab[i]._imgTab.transform, "_txtTab");
		}
		// The tip label sits under the Special tab's list and is written only when Pvp shows that
		// tab.
		_txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_scrList[(int)TabIndex.Special].transform, "_txtTip");

		_RelayContainer = _btnPopupBg.transform.FindChild("_Relay");
		_btnLeagueBg = UIContainerRoot.FindChildComponent<BTButton>(_RelayContainer, "_btnLeagueBg");
		_btnLeft = UIContainerRoot.AddInputDelegate<UIButton>(_btnLeagueBg.transform, "_btnLeft", OnClickLeft);
		_txtLeague = UIContainerRoot.FindChildComponent<SpriteText>(_btnLeagueBg.transform, "_txtLeague");
		_btnRight = UIContainerRoot.AddInputDelegate<UIButton>(_btnLeagueBg.transform, "_btnRight", OnClickRight);
	}

	public void Setup(ModeInfoManager.ModeType modeType)
	{
		_MaxBossRelayLeague = System.Convert.ToInt32(LocalizationUtil.GetValue(800402104));

		_curMode = modeType;
		// Without reward info for the mode, _rewardList keeps its initial empty list, and
		// SetMyRanking then highlights nothing.
		if (SingletonGameObjectBase<ModeInfoManager>.Instance.IsExistModeRewardInfo(_curMode))
		{
			_rewardList = SingletonGameObjectBase<ModeInfoManager>.Instance._ModeInfoDic[_curMode]._RewardInfoList;
		}

		_txtTitle.Text = LocalizationUtil.GetMent(920239001);
		_leagueTab[0]._txtTab.Text = LocalizationUtil.GetMent(920239201);
		_leagueTab[1]._txtTab.Text = LocalizationUtil.GetMent(920239204);
		_leagueTab[2]._txtTab.Text = LocalizationUtil.GetMent(920239202);
		_leagueTab[3]._txtTab.Text = LocalizationUtil.GetMent(920239212);

		switch (_curMode)
		{
			// Infinity keeps only Reward and Guild: Guild moves into Special's position, and
			// Special and Grade are hidden.
			case ModeInfoManager.ModeType.Infinity:
				_RelayContainer.gameObject.SetActive(false);
				_leagueTab[(int)TabIndex.Guild]._btnTab.transform.localPosition = _leagueTab[(int)TabIndex.Special]._btnTab.transform.localPosition;
				_leagueTab[(int)TabIndex.Special]._btnTab.gameObject.SetActive(false);
				_leagueTab[(int)TabIndex.Grade]._btnTab.gameObject.SetActive(false);
				StartCoroutine(GetRankingRewardList());
				break;
			case ModeInfoManager.ModeType.Pvp:
				_RelayContainer.gameObject.SetActive(false);
				break;
			// BossRelay hides the same tabs as Infinity, shows the league selector, and
			// repositions and resizes the Reward list.
			case ModeInfoManager.ModeType.BossRelay:
				_RelayContainer.gameObject.SetActive(true);
				_leagueTab[(int)TabIndex.Guild]._btnTab.transform.localPosition = _leagueTab[(int)TabIndex.Special]._btnTab.transform.localPosition;
				_leagueTab[(int)TabIndex.Special]._btnTab.gameObject.SetActive(false);
				_leagueTab[(int)TabIndex.Grade]._btnTab.gameObject.SetActive(false);

				Vector3 pos = _scrList[(int)TabIndex.Reward].transform.localPosition;
				pos.y = -30f;
				_scrList[(int)TabIndex.Reward].transform.localPosition = pos;
				_scrList[(int)TabIndex.Reward].viewableArea.y = 380;

				// Starting league comes from the hero's normal level and is raised to at least
				// _MinBossRelayLeague; it is not capped at _MaxBossRelayLeague here.
				_curLeague = (int)CharacterInfo.GetLeagueType(SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel);
				if (_curLeague < _MinBossRelayLeague)
				{
					_curLeague = _MinBossRelayLeague;
				}

				StartCoroutine(GetRankingRewardList());
				break;
		}
		// Whatever the cases above did, every mode ends with the Guild tab hidden.
		_leagueTab[(int)TabIndex.Guild]._btnTab.gameObject.SetActive(false);

		// Selecting Reward starts its first list load through TabSetup.
		ChangeTab(TabIndex.Reward);

		UIContainerRoot.TransformEffect(transform, RefreshClipedRect);
	}

	public void ChangeTab(TabIndex curTab)
	{
		_curTab = curTab;

		// Only BossRelay ties the league selector to the Reward tab; other modes leave it as Setup
		// set it.
		if (_curMode == ModeInfoManager.ModeType.BossRelay)
		{
			switch (_curTab)
			{
				case TabIndex.Reward:
					_RelayContainer.gameObject.SetActive(true);
					break;
				default:
					_RelayContainer.gameObject.SetActive(false);
					break;
			}
		}

		int index = (int)_curTab;
		// Exactly one tab is turned on and the rest off, so only the chosen scroll list stays
		// active.
		for (int i = 0; i < _leagueCount; ++i)
		{
			if (index == i)
			{
				TabSetup(i, true);
			}
			else
			{
				TabSetup(i, false);
			}
		}
		// Runs after the loop, so Guild's button ends disabled even though TabSetup just changed
		// its state.
		_leagueTab[(int)TabIndex.Guild]._btnTab.controlIsEnabled = false;
		_leagueTab[(int)TabIndex.Guild]._imgTab.PlayAnim("2");
	}


	public void TabSetup(int index, bool isOn)
	{
		if (isOn)
		{
			_leagueTab[index]._imgTab.PlayAnim("1");
			_leagueTab[index]._txtTab.SetColor(UIConstants.UIConst.UITabSelect);
			_scrList[index].gameObject.SetActive(true);
			// Loads once per tab; later selections only show the list that was already filled.
			if (_leagueTab[index]._isSet == false)
			{
				_leagueTab[index]._isSet = true;
				StartCoroutine(GetRankingRewardList());
			}
		}
		else
		{
			_leagueTab[index]._imgTab.PlayAnim("0");
			_leagueTab[index]._txtTab.SetColor(UIConstants.UIConst.UITabEnable);
			_scrList[index].gameObject.SetActive(false);
		}
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		// Only the release event acts; press and other pointer phases are ignored.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) { return; }

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		OnClickClose();
	}

	/// <summary>
	/// Shared by the close button and the back key, so both play the same click effect and sound.
	/// </summary>
	private void OnClickClose()
	{
		UIContainerRoot.PlayClickAction(_btnClose.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);
		Close();
	}

	protected void OnClickTab(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) { return; }

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

		// The tab index is the button name's last digit minus one: "_btnTab3" gives 3 - 1 = 2,
		// Grade. Only one digit is read, so this holds only for tab numbers 1 to 9.
		TabIndex tab = (TabIndex)(System.Convert.ToInt32(ptr.targetObj.name.Substring(ptr.targetObj.name.Length - 1, 1)) - 1);
		ChangeTab(tab);
	}

	protected void OnClickLeft(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) { return; }

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);

		// Clamped at 1; each press reloads the list even when the league did not change.
		_curLeague -= 1;
		if (_curLeague < 1)
		{
			_curLeague = 1;
		}

		StartCoroutine(GetRankingRewardList());
	}
	protected void OnClickRight(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);

			_curLeague += 1;
			// Same clamp and reload as OnClickLeft, this time against the parsed upper cap.
			if (_curLeague > _MaxBossRelayLeague)
			{
				_curLeague = _MaxBossRelayLeague;
			}

			StartCoroutine(GetRankingRewardList());
		}

		_btnRight.transform.localScale = new Vector3(-1f, 1f, 1f);
	}

	#region Coroutine&Method

	public System.Collections.IEnumerator GetRankingRewardList()
	{
		// The indicator is hidden at the end of SetRewardSlots, once every slot is filled.
		UILoadingIndicator.Show(0f);

		if (_rewardCodeList.Count > 0) { _rewardCodeList.Clear(); }

		// Each mode and tab pair picks the first code of its reward block; a pair not listed
		// leaves the code at 0.
		int rewardStartCode = 0;
		switch (_curMode)
		{
			case ModeInfoManager.ModeType.BossRelay:
				switch (_curTab)
				{
					case TabIndex.Reward:
						// For league 3: 780300001 + 3000 = 780303001, and the league label uses
						// text key 920233103.
						int leagueDepth = _curLeague * 1000;
						rewardStartCode = 780300001 + leagueDepth;
						_txtLeague.Text = LocalizationUtil.GetMent(920233100 + _curLeague);
						break;

					case TabIndex.Guild:
						rewardStartCode = 780305001;
						break;
				}
				break;
			case ModeInfoManager.ModeType.Infinity:
				switch (_curTab)
				{
					case TabIndex.Reward:
						rewardStartCode = 780201001;
						break;

					case TabIndex.Guild:
						rewardStartCode = 780202001;
						break;
				}
				break;
			case ModeInfoManager.ModeType.Pvp:
				switch (_curTab)
				{
					case TabIndex.Reward:
						rewardStartCode = 780101001;
						break;

					case TabIndex.Special:
						rewardStartCode = 780102001;
						_txtTip.Text = LocalizationUtil.GetMent(920239206);
						break;

					case TabIndex.Grade:
						rewardStartCode = 710110001;
						break;
						
					case TabIndex.Guild:
						rewardStartCode = 780103001;
						break;
				}
				break;
		} // switch (_curMode)

		// A code's rows are grouped by either reward_type or sort_type; the first of these columns
		// the start code has decides which one ends the run.
		string columnName = null;
		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(rewardStartCode, "reward_type"))
		{
			columnName = "reward_type";
		}
		else if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(rewardStartCode, "sort_type"))
		{
			columnName = "sort_type";
		}

		int sortType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardStartCode, columnName);

		// Collects consecutive codes from the start code while the next code exists and has the
		// same column value as the start. If start 780101001 matches up to 780101004, four codes
		// are collected and the loop stops at the first gap or different value.
		do
		{
			_rewardCodeList.Add(rewardStartCode);
			rewardStartCode += 1;
			if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(rewardStartCode) == false)
			{
				break;
			}
		}
		while (sortType == (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardStartCode, columnName));


		// 슬롯수 세팅
		if (_scrList[(int)_curTab].Count != _rewardCodeList.Count)
		{
			// Matches the slot count to the code count: 7 slots and 4 codes removes 3 items from
			// the front, and 2 slots and 5 codes creates 3 new roots.
			int slotCount = _scrList[(int)_curTab].Count;
			int rewardCount = _rewardCodeList.Count;

			if (slotCount > rewardCount)
			{
				for (int i = 0; i < slotCount - rewardCount; ++i)
				{
					_scrList[(int)_curTab].RemoveItem(0, true);
				}
			}
			else if (slotCount < rewardCount)
			{
				for (int i = 0; i < rewardCount - slotCount; ++i)
				{
					UICommonModeRewardSlotRoot slotRoot = UICommonModeRewardSlotRoot.Create(_scrList[(int)_curTab]);
					UICommonModeRewardSlotBase slotBase = null;

					slotBase = slotRoot._itemSlot;
					if (slotBase == null)
					{
						// 에러 체크용
						slotRoot = UICommonModeRewardSlotRoot.Create(_scrList[(int)_curTab]);
						slotBase = slotRoot._itemSlot;
					}
				}
			}
		}

		// SetRewardSlots runs only after the end of the frame in which slots were added.
		yield return new WaitForEndOfFrame();

		StartCoroutine(SetRewardSlots());
	}

	public System.Collections.IEnumerator SetRewardSlots()
	{
		// Slot i receives code i; the list was sized to the code count just before.
		for (int i = 0; i < _rewardCodeList.Count; ++i)
		{
			UICommonModeRewardSlotRoot slotRoot = _scrList[(int)_curTab].GetItem(i).gameObject.GetComponent<UICommonModeRewardSlotRoot>();
			if (slotRoot != null) { slotRoot._itemSlot.InsertItem(this, _rewardCodeList[i], _curMode, _curTab); }

			// Yields at i = 0, 5, 10 and so on, spreading the slot fills over frames.
			if (i % 5 == 0) { yield return new WaitForEndOfFrame(); }
		}

		// 내 순위 하이라이트 연출
		SetMyRanking();

		UILoadingIndicator.Hide();
	}

	/// <summary>
	/// Picks the rank to highlight from the first reward info, or, on BossRelay tabs other than
	/// Guild, from each info whose league equals _curLeague. Guild uses its rank minus one directly
	/// as a row index, and the other tabs match the rank against table rows.
	/// </summary>
	public void SetMyRanking()
	{
		// 해당되는 보상의 rank_grade, rank_percent값을 비교해서 value을 찾는다.
		switch (_curMode)
		{
			case ModeInfoManager.ModeType.Infinity:
				if (_rewardList != null && _rewardList.Count > 0)
				{
					InfinityRewardInfo infinityRewardInfo = _rewardList[0] as InfinityRewardInfo;
					if (infinityRewardInfo != null)
					{
						if (_curTab == TabIndex.Guild)
						{
							if (infinityRewardInfo._GuildRewardInfo != null)
							{
								SetMyRanking(infinityRewardInfo._GuildRewardInfo._Rank - 1);
							}
							else
							{
								SetMyRanking(-1);
							}
						}
						else
						{
							SetMyRanking(infinityRewardInfo._Rank, infinityRewardInfo._AllRanker);
						}
					}
				}
				break;
			// Pvp highlights only on the Guild and Reward tabs; Special and Grade get none.
			case ModeInfoManager.ModeType.Pvp:
				if (_rewardList != null && _rewardList.Count > 0)
				{
					PvpRewardInfo pvpRewardInfo = _rewardList[0] as PvpRewardInfo;
					if (pvpRewardInfo != null)
					{
						if (_curTab == TabIndex.Guild)
						{
							if (pvpRewardInfo._GuildRewardInfo != null)
							{
								SetMyRanking(pvpRewardInfo._GuildRewardInfo._Rank - 1);
							}
							else
							{
								SetMyRanking(-1);
							}
						}
						else if(_curTab == TabIndex.Reward)
						{
							SetMyRanking(pvpRewardInfo._Rank, pvpRewardInfo._AllRanker);
						}
					}
				}
				break;
			case ModeInfoManager.ModeType.BossRelay:
				if (_rewardList != null && _rewardList.Count > 0)
				{
					if (_curTab == TabIndex.Guild)
					{
						RelayRewardInfo pvpRewardInfo = _rewardList[0] as RelayRewardInfo;
						if (pvpRewardInfo != null)
						{
							if (pvpRewardInfo._GuildRewardInfo != null)
							{
								SetMyRanking(pvpRewardInfo._GuildRewardInfo._Rank - 1);
							}
							else
							{
								SetMyRanking(-1);
							}
						}
					}
					else
					{
						int infoCount = _rewardList.Count;
						// Each info whose league matches calls the highlight, so several rows can
						// be marked if more than one info shares the league.
						for (int i = 0; i < infoCount; ++i)
						{
							RelayRewardInfo boosRelayActivityRewardInfo = _rewardList[i] as RelayRewardInfo;
							if (boosRelayActivityRewardInfo != null && boosRelayActivityRewardInfo._LeagueType == _curLeague)
							{
								SetMyRanking(boosRelayActivityRewardInfo._Rank, boosRelayActivityRewardInfo._AllRanker);
							}
						}
					}
				}
				break;
		}
	}

	// 내 순위 연출 로직
	public void SetMyRanking(int myRank, int myAllRanker)
	{
		// Finds the first code whose row matches. A positive rank_grade must equal myRank exactly;
		// otherwise rank_percent must be at least the rounded percentile. For rank 12 of 200,
		// 12/200*100 = 6, so the first such row with rank_percent of 6 or more wins. If none
		// matches, index ends at the code count and nothing is highlighted.
		if (myRank <= 0 || myAllRanker <= 0) { return; }

		int index = 0;
		for (int i = 0; i < _rewardCodeList.Count; ++i)
		{
			int rankGrade = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCodeList[i], "rank_grade");
			if (0 < rankGrade)
			{
				// rank_grade가 0보다 크면 myRank로 찾음
				if (myRank == rankGrade) { break; }
			}
			else
			{
				// rank_grade가 0이하이면 rank_percent로 찾음
				rankGrade = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCodeList[i], "rank_percent");
				if (Mathf.Round((System.Convert.ToSingle(myRank) / System.Convert.ToSingle(myAllRanker)) * 100f) <= rankGrade) { break; }
			}

			index += 1;
		}

		// 연출
		SetMyRanking(index);
	}

	/// <summary>
	/// Highlights the slot at index; -1 or any other out-of-range index does nothing.
	/// </summary>
	public void SetMyRanking(int index)
	{
		if (0 <= index && index < _scrList[(int)_curTab].Count)
		{
			UICommonModeRewardSlotRoot slotRoot = _scrList[(int)_curTab].GetItem(index).gameObject.GetComponent<UICommonModeRewardSlotRoot>();
			if (slotRoot != null) { slotRoot._itemSlot.SetMyRanking(); }
		}
	}

	/// <summary>
	/// Refreshes clipping for every item in the current tab's list; each item must carry a
	/// UILItemRoot component, or the call dereferences null.
	/// </summary>
	void RefreshClipedRect()
	{
		int count = _scrList[(int)_curTab].Count;
		for (int i = 0; i < count; ++i)
		{
			_scrList[(int)_curTab].GetItem(i).gameObject.GetComponent<UILItemRoot>().RefreshClipedRect();
		}
	}

	#endregion
}
