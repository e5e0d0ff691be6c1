/*
 * Shows the achievement screen: three category tabs, each a paged scroll list of 20 slots, plus
 * overall progress, claim badges and a claim-all button. Setup loads each tab's list from
 * AchievementManager and computes page counts. It then picks a starting tab through GetNBadgeTab
 * and activates it. Activating a tab runs SetPage, whose coroutine resizes and fills the scroll
 * list, then refreshes the progress text, notice and claim-all button. _curState indexes _uiTab
 * throughout, so those steps assume a tab is selected. Slots report back through the static
 * CallSetTargetAchieve and CallSetSlotComplete, which find the open instance by its name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameDataEnum;
using System.Text;
using ClientCommon;

using GameDataConstants;

public class UIAchieve : UIContainerBase
{
	#region Control
	protected BTButton _btnOutBg;									// 외부 배경
	protected BTButton _btnInBg;									// 내부 배경

	protected SpriteText _txtNotice;								// 알림 텍스트

	protected PackedSprite _imgBarBg;								// 바 배경
	protected UIProgressBar _barAllAchieve;							// 전체 업적 창
	protected SpriteText _txtBar;									// 전체 업적 진행치 텍스트

	protected PackedSprite _imgAchieveCountBg;						// 업적 갯수 배경
	protected SpriteText _txtAchieveCount;							// 업적 갯수 텍스트

	protected UIButton _btnGetAll;									// 모두 받기 버튼
	protected SpriteText _txtGetAll;								// 모두 받기 텍스트

	protected int _tabCount;										// 탭의 갯수
	protected AchieveTab[] _uiTab;									// 탭 스트럭쳐

	/// <summary>
	/// Number of slots the current page shows. SetPage sets it and SetPageSlot reads it.
	/// </summary>
	private int _remainCount;

	/// <summary>
	/// A slot sets this through CallSetTargetAchieve. SetSlotComplete matches it by reference
	/// against slots and by _tableCode against the list.
	/// </summary>
	public AchievementInfo _targetAchieve;							// 목표 업적 정보
	/// <summary>
	/// Sum of all tab list sizes, rebuilt by GetAchieveList. It is the denominator of the overall
	/// progress.
	/// </summary>
	protected int _maxAchieveCount;									// 업적 갯수

	private UICommonBase _uiTitle;                                  // 상단바

	// 페이지 컨트롤 
	protected PackedSprite _imgPageBg;
	protected UIButton _btnLeft;
	protected UIButton _btnRight;
	protected SpriteText _txtPage;
	#endregion

	#region Variable

	#endregion

	[SerializeField]
	protected AchieveTabState _curState = AchieveTabState.Count;
	private int _slotCount = 20;									// 페이지당 슬롯 수
	public class AchieveTab
	{
		public UIButton _btnTap;									// 탭의 버튼
		public PackedSprite _imgTap;								// 탭의 이미지
		public SpriteText _txtTap;									// 탭의 텍스트
		public UIScrollList _scrList;								// 탭 안의 스크롤 리스트
		public PackedSprite _imgBadge;

		// 탭 기준 페이지 
		public int _curPage;										// 현재 페이지
		public int _maxPage;										// 최대 페이지
		public List<AchievementInfo> _achievementInfoList;			// 업적 리스트
	}
	/// <summary>
	/// Values double as indexes into _uiTab and as offsets from AchieveCategoryType.AchieveNormal.
	/// Tab button and list names use value + 1.
	/// </summary>
	public enum AchieveTabState
	{
		Noraml = 0,
		Dungeon = 1,
		Item = 2,

		Count,
	}

	public static string GetDefaultName()
	{
		string name = "UIAchieve";
		return name;
	}

	public static UIAchieve Create(AchieveTabState tabState = AchieveTabState.Noraml)
	{
		UIAchieve ui = UIContainerBase.Create<UIAchieve>(GetDefaultName(), 351046);
		ui.Setup(tabState);
		return ui;
	}

	protected override void SetActivatedInputBack()
	{
        _IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		Close();
	}
	protected override void _Awake()
	{
		// Opening the screen also resets AchievementManager's reward count to 0.
		BackStepUI();
		Open();

		// 업적을 체크했을 경우 
		SingletonGameObjectBase<AchievementManager>.Instance.SetAchieveRewardCount(0);
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		// _uiTitle is created in Setup and closed here together with the screen.
		if (_uiTitle != null)
		{
			_uiTitle.Close();
		}
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		// 뒷 배경
		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBg");
		_btnInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInBg");

		_imgAchieveCountBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnOutBg.transform, "_imgAchieveCountBg");
		_txtAchieveCount = UIContainerRoot.FindChildComponent<SpriteText>(_imgAchieveCountBg.transform, "_txtAchieveCount");
		_imgBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgAchieveCountBg.transform, "_imgBarBg");
		_barAllAchieve = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgBarBg.transform, "_barAllAchieve");
		_txtBar = UIContainerRoot.FindChildComponent<SpriteText>(_barAllAchieve.transform, "_txtBar");

		// 탭
		_tabCount = 3;
		_uiTab = new AchieveTab[_tabCount];

		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < _tabCount; i++)
		{
			_uiTab[i] = new AchieveTab();

			// 버튼
			sb.Append("_btnTap");
			sb.Append(i + 1);
			_uiTab[i]._btnTap = UIContainerRoot.AddInputDelegate<UIButton>(_btnOutBg.transform, sb.ToString(), OnClickTap);
			// Empties the builder so the next name starts fresh.
			sb.Length = 0;
			// 이미지
			_uiTab[i]._imgTap = UIContainerRoot.FindChildComponent<PackedSprite>(_uiTab[i]._btnTap.transform, "_imgTap");
			// 텍스트
			_uiTab[i]._txtTap = UIContainerRoot.FindChildComponent<SpriteText>(_uiTab[i]._imgTap.transform, "_txtTap");
			// 뱃지
			_uiTab[i]._imgBadge = UIContainerRoot.FindChildComponent<PackedSprite>(_uiTab[i]._imgTap.transform, "_imgBadge");
			// 스크롤 리스트
			sb.Append("_scrList");
			sb.Append(i + 1);
			_uiTab[i]._scrList = UIContainerRoot.FindChildComponent<UIScrollList>(_btnInBg.transform, sb.ToString());
			sb.Length = 0;
		}
		_txtNotice = UIContainerRoot.FindChildComponent<SpriteText>(_btnInBg.transform, "_txtNotice");

		_btnGetAll = UIContainerRoot.AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnGetAll", OnClickGetAll);
		_txtGetAll = UIContainerRoot.FindChildComponent<SpriteText>(_btnGetAll.transform, "_txtGetAll");
		// 페이지 컨트롤
		_imgPageBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnInBg.transform, "_imgPageBg");
		_btnLeft = UIContainerRoot.AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnLeft", OnClickLeft);
		_btnRight = UIContainerRoot.AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnRight", OnClickRight);
		_txtPage = UIContainerRoot.FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");
	}

	#region Achieve Set
	public void Setup(AchieveTabState tabState)
	{
		// Stays disabled until SetGetAllBtn finds a claimable entry on the shown tab.
		_btnGetAll.controlIsEnabled = false;
		if (_uiTitle == null)
		{
			// Created once and reused on later Setup calls.
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIAchieve, 
											UIConstants.Property.Gold, 
											UIConstants.Property.Gem);
		}
		
		// 텍스트 셋팅
		for (int i = 0; i < _tabCount; i++)
		{
			// Tab labels use consecutive message ids, one per tab index. The claim-all
			// confirmation reuses the same ids.
			_uiTab[i]._txtTap.Text = LocalizationUtil.GetMent(920227003 + i);
		}
		_txtGetAll.Text = LocalizationUtil.GetMent(920227108);

		// Lists must load before page counts, and both before a tab is activated, because SetPage
		// reads them.
		GetAchieveList();
		SetPageCount();

		// The tabState argument is overwritten here, so the starting tab comes from GetNBadgeTab.
		tabState = (AchieveTabState)GetNBadgeTab();
		SetFromState(tabState);
		
		RefreshBadge();
	}

	public void SetPageCount()
	{
		for (int i = 0; i < _tabCount; i++)
		{
			// Every tab returns to page 1, also on Refresh.
			_uiTab[i]._curPage = 1;
			if (_uiTab[i]._achievementInfoList.Count > 0)
			{
				// Takes the ceiling of Count / 20: 40 entries give 2 pages and 45 give 3. An empty
				// list still gets one page.
				if (_uiTab[i]._achievementInfoList.Count % _slotCount == 0)
					_uiTab[i]._maxPage = _uiTab[i]._achievementInfoList.Count / _slotCount;
				else
					_uiTab[i]._maxPage = _uiTab[i]._achievementInfoList.Count / _slotCount + 1;
			}
			else
			{
				_uiTab[i]._maxPage = 1;
			}
		}
	}

	public void SetPage()
	{
        // Counts the entries left from the start of the current page. For example, 45 entries on
        // page 3 leave 45 - 40 = 5.
        int rest = _uiTab[(int)_curState]._achievementInfoList.Count - ((_uiTab[(int)_curState]._curPage-1) * _slotCount);

		// Capped at a full page: 5 stays 5, while page 1 of 45 gives 20.
		_remainCount = _slotCount > rest ? rest : _slotCount;

		StartCoroutine("SetPageSlot");
	}

	public IEnumerator SetPageSlot()
	{
		UILoadingIndicator.Show(0);
		int scrollCount = _uiTab[(int)_curState]._scrList.Count;

		// count가 다르면 추가 혹은 제거 하기.
		if(_remainCount != scrollCount)
		{
			if(_remainCount > scrollCount)
			{
				// Adds the missing slots. A slot root created without its item slot gets one more
				// Create.
				for (int i = 0; i < _remainCount - scrollCount; i++)
				{
					UIAchieveSlotRoot slotRoot = UIAchieveSlotRoot.Create(_uiTab[(int)_curState]._scrList);
					UIAchieveSlotBase slotBase = slotRoot._itemSlot;

					if (slotBase == null)
					{
						slotRoot = UIAchieveSlotRoot.Create(_uiTab[(int)_curState]._scrList);
						slotBase = slotRoot._itemSlot;
					}
				}
			}
			else if(_remainCount < scrollCount)
			{
				// Removes slots from the front until the list length equals the page's entry
				// count.
				while(_remainCount != _uiTab[(int)_curState]._scrList.Count)
				{
					_uiTab[(int)_curState]._scrList.RemoveItem(0);
				}
			}
		}

		// Waits for the end of the frame before the slots are read back and filled.
		yield return new WaitForEndOfFrame();

		for (int i = 0; i < _remainCount; i++)
		{
			UIAchieveSlotRoot slotRoot = _uiTab[(int)_curState]._scrList.GetItem(i).gameObject.GetComponent<UIAchieveSlotRoot>();

			if (slotRoot != null)
			{
				// Slot i on page p shows entry 20 * (p - 1) + i, so slot 0 on page 2 shows entry
				// 20.
				slotRoot._itemSlot.InsertItem(_uiTab[(int)_curState]._achievementInfoList[(_slotCount * (_uiTab[(int)_curState]._curPage - 1) + i)], _curState);
			}
		}
		//페이지 셋팅 ex) 1/3
		StringBuilder sb = new StringBuilder();
		sb.Append(_uiTab[(int)_curState]._curPage);
		sb.Append(" / ");
		sb.Append(_uiTab[(int)_curState]._maxPage);
		_txtPage.Text = sb.ToString();
		sb.Length = 0;
		// Progress, notice and claim-all state are recomputed only after the slots are filled.
		SetAchieveState();

		// Matches the Show at the start of the coroutine.
		UILoadingIndicator.Hide();
	}
	
	/// <summary>
	/// 업적 배열 한번에 받아오기
	/// </summary>
	public void GetAchieveList()
	{
		// Recounted from zero on each reload, so Refresh does not add to the old total.
		_maxAchieveCount = 0;
		for (int i = 0; i < _tabCount; i++)
		{
			if (_uiTab[i]._achievementInfoList != null &&
				_uiTab[i]._achievementInfoList.Count > 0)
				_uiTab[i]._achievementInfoList.Clear();

			// Tab i maps to category AchieveNormal + i, so the three categories must be
			// consecutive in AchieveCategoryType.
			int tabIndex = i + (int)AchieveCategoryType.AchieveNormal;
			AchieveCategoryType areaType = (AchieveCategoryType)tabIndex;
			_uiTab[i]._achievementInfoList = SingletonGameObjectBase<AchievementManager>.Instance.GetAchieveList(areaType);
			_maxAchieveCount += _uiTab[i]._achievementInfoList.Count;
		}
	}

	/// <summary>
	/// 처음에 배지가 있는 탭을 띄워주기 위한것.
	/// </summary>
	/// <returns></returns>
	private int GetNBadgeTab()
	{
		// Scans the tabs in order and returns the first index with a GetReady entry. An empty
		// category, or no claimable entry at all, yields Noraml (0).
		int tabIndex = 0;

		for (int i = 0; i < _tabCount; i++)
		{
			tabIndex = i + (int)AchieveCategoryType.AchieveNormal;
			AchieveCategoryType areaType = (AchieveCategoryType)tabIndex;
			List<AchievementInfo> aList = SingletonGameObjectBase<AchievementManager>.Instance.GetAchieveList(areaType);

			if (aList.Count <= 0)
			{
				return (int)AchieveTabState.Noraml;
			}

			for (int j = 0; j < aList.Count; j++)
			{
				if (aList[j]._State == AchieveState.GetReady)
					return i;
			}
		}

		return (int)AchieveTabState.Noraml;
	}
	#endregion

	public void RefreshBadge()
	{
		bool isReady = false;
		for (int i = 0; i < _tabCount; i++)
		{
			isReady = false;
			int tabIndex = i + (int)AchieveCategoryType.AchieveNormal;
			AchieveCategoryType areaType = (AchieveCategoryType)tabIndex;
			List<AchievementInfo> aList = SingletonGameObjectBase<AchievementManager>.Instance.GetAchieveList(areaType);

			if (aList.Count > 0)
			{
				for (int j = 0; j < aList.Count; j++)
				{
					if (aList[j]._State == AchieveState.GetReady)
					{
						isReady = true;
						break;
					}
				}
			}

			// The badge is looked up by name first, so one made on an earlier refresh is reused
			// and just toggled. A new one is created only when a tab has something to claim.
			UIImgNewBadge newBadge = UIContainerRoot.FindChildComponent<UIImgNewBadge>(_uiTab[i]._imgTap.transform, "UIImgNewBadge");
			if (newBadge == null && isReady)
			{
				newBadge = UIImgNewBadge.Create(_uiTab[i]._imgTap.transform, new Vector3(-50f, 40f, -10f), UIImgNewBadge.eBADGE_IMG_KEY.NBadge);
			}

			if (newBadge != null)
				newBadge.Enable(isReady);
		}
	}

	/// <summary>
	/// 탭 설정 On/Off
	/// </summary>
	/// <param name="state"></param>
	public void SetFromState(AchieveTabState state)
	{
		// Re-selecting the shown tab does nothing. Otherwise every tab is turned off except the
		// chosen one.
		if (_curState != state)
		{
			// Assigned before the loop because TapSetup's SetPage reads _curState.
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
		}
	}

	/// <summary>
	/// 탭 설정
	/// </summary>
	public void TapSetup(bool isOn, int tapIndex)
	{
		if (isOn)
		{
			// Disabled until the page coroutine runs SetGetAllBtn for the new tab.
			_btnGetAll.controlIsEnabled = false;
			// Animation "2" marks the selected tab image and "1" marks the others.
			_uiTab[tapIndex]._imgTap.PlayAnim("2");
			_uiTab[tapIndex]._scrList.gameObject.SetActive(true);
			SetPage();
			RefreshBadge();
		}
		else
		{
			_uiTab[tapIndex]._imgTap.PlayAnim("1");
			_uiTab[tapIndex]._scrList.gameObject.SetActive(false);
		}
	}

	protected void OnClickTap(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

			// Reads the last character of the button name: "_btnTap2" gives 2, which selects state
			// 1 (Dungeon).
			int tabIndex = System.Convert.ToInt32(ptr.targetObj.name[(ptr.targetObj.name.Length - 1)].ToString());
			SetFromState((AchieveTabState)(tabIndex - 1));
		}
	}

	/// <summary>
	/// 전체 업적을 한번에 확인
	/// </summary>
	private void SetAchieveState()
	{
		StringBuilder sb = new StringBuilder();
		
		int achieveCount = 0;
		// Counts Complete entries across the three categories from AchieveNormal through
		// AchieveItem, asking the manager each time.
		for (AchieveCategoryType i = AchieveCategoryType.AchieveNormal; i <= AchieveCategoryType.AchieveItem; i++)
		{
			achieveCount += SingletonGameObjectBase<AchievementManager>.Instance.GetAchieveList(i, AchieveState.Complete).Count;
		}

		sb.Append(achieveCount);
		sb.Append("/");
		sb.Append(_maxAchieveCount);
		sb.Append(LocalizationUtil.GetMent(920227104));
		_txtAchieveCount.Text = sb.ToString();
		sb.Length = 0;

		// Rounds up to a whole percent: 7 of 45 gives 15.56, so the bar shows 0.16 and the label
		// reads 16%.
		int percent = Mathf.CeilToInt(System.Convert.ToSingle(achieveCount) * 100 / System.Convert.ToSingle(_maxAchieveCount));

		_barAllAchieve.Value = (System.Convert.ToSingle(percent) * 0.01f);

		sb.Append((_barAllAchieve.Value * 100).ToString("0.#"));
		sb.Append("%");
		_txtBar.Text = sb.ToString();
		sb.Length = 0;

		SetNoticeTxt();
		SetGetAllBtn();
	}

	public override void Refresh()
	{
		// Reloads the lists and page counts before SetPage, so the shown tab goes back to page 1
		// with fresh data.
		GetAchieveList();
		SetPageCount();
		RefreshBadge();
		SetPage();
	}

	public static void CallSetSlotComplete()
	{
		// Finds the open screen by its default name and does nothing when it is not open.
		UIAchieve ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIAchieve;
		if(ui != null)
			ui.SetSlotComplete();
	}
	/// <summary>
	/// 슬롯 안에 있는 버튼 체크.
	/// </summary>
	public void SetSlotComplete()
	{
		// Needs a prior SetTargetAchieve call. Without a target nothing changes.
		if (_targetAchieve != null)
		{
			for (int j = _uiTab[(int)_curState]._scrList.Count, k = 0; k < j; k++)
			{
				UIAchieveSlotRoot slotRoot = _uiTab[(int)_curState]._scrList.GetItem(k).gameObject.GetComponent<UIAchieveSlotRoot>();
				if (slotRoot != null && slotRoot._itemSlot._curInfo == _targetAchieve)
				{
					slotRoot._itemSlot.SetStateComplete();
				}
			}

			List<AchievementInfo> aList = _uiTab[(int)_curState]._achievementInfoList;
			// Marks the matching entry in this tab's list as Complete. Only the first entry with
			// that _tableCode is changed.
			for (int i = aList.Count, k = 0; k < i; k++)
			{
				if (_targetAchieve._tableCode == aList[k]._tableCode)
				{
					_uiTab[(int)_curState]._achievementInfoList[k]._State = AchieveState.Complete;
					break;
				}
			}

			RefreshBadge();
		}
	}

	public static void CallSetTargetAchieve(AchievementInfo target)
	{
		UIAchieve ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIAchieve;
		if(ui != null)
			ui.SetTargetAchieve(target);
	}
	public void SetTargetAchieve(AchievementInfo target)
	{
		_targetAchieve = target;
	}

	public void SetNoticeTxt()
	{
		// The notice text shows only when the current tab's scroll list holds no slots.
		_txtNotice.Text = _uiTab[(int)_curState]._scrList.Count > 0 ? string.Empty : LocalizationUtil.GetMent(920227107);
	}

	/// <summary>
	/// 모두 받기 버튼 처리.
	/// </summary>
	protected void OnClickGetAll(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			GetCategoryReward();
		}
	}

	/// <summary>
	/// 현재 탭의 업적 보상 모두 받기
	/// </summary>
	protected void GetCategoryReward()
	{
		List<AchievementInfo> aList = _uiTab[(int)_curState]._achievementInfoList;
		if (aList != null && aList.Count > 0)
		{
			// Collects only the GetReady entries of the shown tab. The request is sent only when
			// at least one is found.
			List<AchievementInfo> pBackList = new List<AchievementInfo>();
			for (int i = 0; i < aList.Count; i++)
			{
				if(aList[i]._State == AchieveState.GetReady)
				{
					pBackList.Add(aList[i]);
				}
			}
			if (pBackList.Count > 0)
				ProtocolManager.Instance.achievementProtocol.RequestAchiveReward(pBackList,
				(obj) =>
				{
					// On success, shows a confirmation naming the tab, plays a sound and reloads
					// everything through Refresh.
					if (obj)
					{
						UISystemFadeOutPopUp.Confirm(920827001, null, LocalizationUtil.GetMent(920227003 + (int)_curState));
						UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
						Refresh();
					}
				}
				);
		}

		// Runs right after the request is sent, before any reply arrives.
		RefreshBadge();
	}
	/// <summary>
	/// GetAll 버튼 체크.
	/// </summary>
	protected void SetGetAllBtn()
	{
		bool isReady = false;
		List<AchievementInfo> aList = _uiTab[(int)_curState]._achievementInfoList;
		if (aList != null && aList.Count > 0)
		{
			for (int i = 0; i < aList.Count; i++)
			{
				if (aList[i]._State == AchieveState.GetReady)
				{
					isReady = true;
					break;
				}
			}
		}
		// The button is enabled only while the shown tab has at least one GetReady entry.
		_btnGetAll.controlIsEnabled = isReady;
	}


	protected void OnClickLeft(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);
			// Stepping below page 1 restores page 1 and skips the reload.
			_uiTab[(int)_curState]._curPage--;
			if (_uiTab[(int)_curState]._curPage > 0)
			{
				SetPage();
			}
			else
			{
				_uiTab[(int)_curState]._curPage = 1;
			}
		}
	}

	protected void OnClickRight(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);
			_uiTab[(int)_curState]._curPage++;
			// Stepping past the last page clamps back to it and skips the reload.
			if (_uiTab[(int)_curState]._curPage > _uiTab[(int)_curState]._maxPage)
			{
				_uiTab[(int)_curState]._curPage = _uiTab[(int)_curState]._maxPage;
			}
			else
			{
				SetPage();
			}
		}
	}


}
