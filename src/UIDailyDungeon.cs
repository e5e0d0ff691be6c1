/*
 * Runs the daily dungeon screen, which has two panels: a list of dungeon types and a lobby for
 * picking a difficulty of one type. Create builds the container, places it at DepthZ and calls
 * Setup, which shows one panel and opens it. SetChild binds the child widgets and builds the four
 * list slots. A tap on a slot calls SetDungeonTypeDifficulty, which shows the lobby and selects a
 * difficulty through CallBackSlotItemSelect; that call sets _curDungeonCode, the reward items and
 * the image, then redraws the lobby texts. Update redraws the timers of whichever panel _curUIType
 * names, and the challenge button asks for confirmation before asking ModeDailyDungeonManager to
 * start.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using OBTARIX;
using System.Linq;
using Constants;
using GameUtilSpace;

public class UIDailyDungeon : UIContainerBase
{
	#region Constants

	#region UIType

	/// <summary>
	/// Names the visible panel; Update, OnInputBack and Setup branch on it.
	/// </summary>
	public enum UIType
	{
		DungeonSelect,
		DifficultySelect,
	}

	#endregion;

	#region Token:UIName

	public const string DefaultName = "UIDailyDungeon";

	#endregion;

	#region Token:UIValue

	private const	int			DepthZ = -5000;
	/// <summary>
	/// Used twice: as the number of list slots built in SetChild, and as the size of each slot's
	/// day-label arrays.
	/// </summary>
	private const int MaxDungeonSlotCount = 4;
	private const int MaxRewardItemCount = 3;

	#endregion;

	#endregion

	#region Fields

	/// <summary>
	/// Set only by SetDungeonTypeDifficulty and SetDungeonSelect, so it always matches which
	/// background is active.
	/// </summary>
	private UIType _curUIType = UIType.DungeonSelect;

	/// <summary>
	/// Indices into _dungeonDiffSlots. Both start at 0, so the first selection deselects slot 0
	/// before selecting its target.
	/// </summary>
	private int _prevSelectedIndex = 0;
	private int _curSelectedIndex = 0;
	/// <summary>
	/// Table code of the selected difficulty, which is the row read from DataTable for titles,
	/// rewards and the image. It stays 0 until a difficulty is chosen.
	/// </summary>
	private int _curDungeonCode = 0;

	/// <summary>
	/// 던전 리스트 UI
	/// </summary>
	private BTButton _bgDungeonSelect;
	/// <summary>
	/// 난이도 선택 UI
	/// </summary>
	private BTButton _bgDungeonLobby;

	/// <summary>
	/// 던전 리스트
	/// </summary>
	private List<UIDailyDungeonDifficultySlotBase> _dungeonDiffSlots = new List<UIDailyDungeonDifficultySlotBase>();
	/// <summary>
	/// Filled once in SetChild with MaxDungeonSlotCount entries; the slot's position in this list
	/// is its dungeon type index.
	/// </summary>
	private List<DungeonSelectSlot> _dungeonSlots = new List<DungeonSelectSlot>();

	/// <summary>
	/// 던전 제목
	/// </summary>
	private UIText _txtDungeonTitle;
	/// <summary>
	/// 던전 설명 텍스트
	/// </summary>
	private UIText _txtDungeonDesc;
	/// <summary>
	/// 보상 타이틀
	/// </summary>
	private UIText _txtRewardTitle;
	/// <summary>
	/// 던전 이미지
	/// </summary>
	private SimpleSprite _imgInGame;
	/// <summary>
	/// 난이도 선택 스크롤
	/// </summary>
	private UIScrollList _scrList;

	/// <summary>
	/// 난이도 선택 텍스트
	/// </summary>
	private UIText _txtScrollDesc;
	/// <summary>
	/// 남은 횟수 타이틀
	/// </summary>
	private UIText _txtCountTitle;
	/// <summary>
	/// 남은 횟수 텍스트
	/// </summary>
	private UIText _txtCountValue;
	/// <summary>
	/// 남은 시간 타이틀
	/// </summary>
	private UIText _txtRemainTitle;
	/// <summary>
	/// 남은 시간
	/// </summary>
	private UIText _txtRemainValue;
	/// <summary>
	/// 도전하기 버튼
	/// </summary>
	private UIButton _btnChallenge;

	/// <summary>
	/// Dungeon type of the open lobby, or -1 before any was chosen. It is passed to the manager's
	/// time and ticket queries and cast to DungeonType in SetRewardItems.
	/// </summary>
	private int _curDungeonType = -1;
	/// <summary>
	/// 보상 아이템 슬롯.
	/// </summary>
	private UIItem[] _imgRewardItem = new UIItem[3];

	/// <summary>
	/// 공통 UI
	/// </summary>
	private UICommonBase _uiCommon;

	/// <summary>
	/// Image key loaded last into _imgInGame, so the sprite is only reloaded when a new difficulty
	/// uses a different key.
	/// </summary>
	private int _curUIImagePathKey = 0;

	#endregion

	#region MonoBehaviour Methods
	/// <summary>
	/// Runs every frame. On the list it ticks each visible slot's countdown; in the lobby it ticks
	/// the selected type's remaining time.
	/// </summary>
	private void Update()
	{
		switch (_curUIType)
		{
			case UIType.DungeonSelect:
				for (int i = 0; i < _dungeonSlots.Count; i++)
				{
					// Slots whose button object is inactive are skipped.
					if (_dungeonSlots[i]._btn.gameObject.activeSelf)
					{
						_dungeonSlots[i].UpdateTimerUI();
					}
				}
				break;
			case UIType.DifficultySelect:
				UpdateRemainTime();
				break;
		}
	}
	#endregion;

	#region Class Methodss
	#region Token:CommonUI
	
	/// <summary>
	/// Builds the container, pushes it back along z to DepthZ, then lets Setup pick the panel and
	/// open it.
	/// </summary>
	public static UIDailyDungeon Create(UIType type = UIType.DungeonSelect)
	{
		//UI 생성
		UIDailyDungeon ui = UIDailyDungeon.Create<UIDailyDungeon>(UIDailyDungeon.DefaultName, 580000, false, null);
		ui.transform.position = new Vector3(0f, 0f, DepthZ);
		ui.Setup(type);

		return ui;
	}

    /// <summary>
    /// Back from the lobby only returns to the dungeon list. Back from the list closes the shared
    /// title UI first and then this container.
    /// </summary>
    public override void OnInputBack()
    {
        if (_curUIType == UIType.DungeonSelect)
        {
            if (_uiCommon != null)
            {
                _uiCommon.Close();
            }

            Close();
        }
        else
        {
            SetDungeonSelect();
        }
    }

	/// <summary>
	/// Destroys this container by its _name through UIControlManager.
	/// </summary>
	protected override void CloseProccess()
	{
		//자체적인 Destroy 메쏘드 호출.
		UIControlManager.Instance.DestroyUIContainer(_name);
	}

	/// <summary>
	/// Makes this container take back input; the handler is OnInputBack.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	#endregion

	#region Token:SetChild
	/// <summary>
	/// Order matters here: both background buttons must be bound first, because every later lookup
	/// searches beneath them.
	/// </summary>
	protected override void	SetChild()
	{
		base.SetChild();

		#region Holic 씬 관련

		SetChildComponent(transform, ref _bgDungeonSelect, "_bgDungeonSelect");
		SetChildComponent(transform, ref _bgDungeonLobby, "_bgDungeonLobby");

		#endregion

		#region 던전 선택 UI (좌측)

		// Each slot binds its own widgets under _bgDungeonSelect and then reads its lock and timer
		// state from the manager in InitUI.
		for (int ii = 0; ii < MaxDungeonSlotCount; ii++)
		{
			_dungeonSlots.Add(new DungeonSelectSlot());
			//
			_dungeonSlots[ii].SetChild(ii, _bgDungeonSelect.transform, this);
			_dungeonSlots[ii].InitUI();
		}
		#endregion

		#region 선택 난이도 UI (우측)
		Transform trDungeonTitle = FindChildComponent<Transform>(_bgDungeonLobby.transform, "_imgDungeonTitle");
		SetChildComponent(trDungeonTitle, ref _txtDungeonTitle, "_txtDungeonTitle");
		SetChildComponent(trDungeonTitle, ref _txtDungeonDesc, "_txtDungeonDesc");

		Transform trDungeonReward = FindChildComponent<Transform>(_bgDungeonLobby.transform, "_bgReward");
		SetChildComponent(trDungeonReward, ref _txtRewardTitle, "_txtRewardTitle");

		// The reward pivots are named _trRewardItem_1 to _trRewardItem_3, one UIItem each, with
		// tooltips enabled.
		for (int i = 0; i < _imgRewardItem.Length; i++)
		{
			Transform rewardItemPivot = FindChildComponent<Transform>(trDungeonReward, string.Format("_trRewardItem_{0}", i + 1));
			_imgRewardItem[i] = UIItem.Create(rewardItemPivot, Vector2.zero, 1f);
			_imgRewardItem[i].SetToolTip(true, eUI_TYPE.DAILY_DUNGEON, transform);
		}

		SetChildComponent(_bgDungeonLobby.transform, ref _imgInGame, "_imgInGame");

		Transform trDifficultyBg = FindChildComponent<Transform>(_bgDungeonLobby.transform, "_bgDifficulty");
		Transform trScrollDesc = FindChildComponent<Transform>(trDifficultyBg, "_bgSelectDesc");
		SetChildComponent(trScrollDesc, ref _txtScrollDesc, "_txtScrollDesc");
		SetChildComponent(trDifficultyBg, ref _scrList, "_scrDifficulty");

		Transform trDungeonRemainCount = FindChildComponent<Transform>(_bgDungeonLobby.transform, "_bgRemain");
		SetChildComponent(trDungeonRemainCount, ref _txtCountTitle, "_txtCountTitle");
		SetChildComponent(trDungeonRemainCount, ref _txtCountValue, "_txtCountValue");
		SetChildComponent(trDungeonRemainCount, ref _txtRemainTitle, "_txtRemainTitle");
		SetChildComponent(trDungeonRemainCount, ref _txtRemainValue, "_txtRemainValue");

		SetChildComponent(_bgDungeonLobby.transform, ref _btnChallenge, "_btnChallenge");
		_btnChallenge.SetInputDelegate(OnClickDungeonChallenge);
		#endregion;

		#region 공통 UI 세팅
		// The shared title bar gets OnInputBack as its callback, so its back action behaves
		// exactly like the device back input.
		_uiCommon = UICommonBase.Create(UIConstants.TitleUI.UIDailyDungeon, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.Powder, UIConstants.Property.None, OnInputBack);
		#endregion
	}
	#endregion

	#region Token:UISetup
	/// <summary>
	/// For DifficultySelect the lobby reopens on the type the manager last stored, which
	/// SetDungeonTypeDifficulty writes. Any other value shows the list.
	/// </summary>
	public void Setup(UIType type)
	{
		if (type == UIType.DifficultySelect)
		{
			int dungeonType = (int)ModeDailyDungeonManager.Instance._dungeonType;
			SetDungeonTypeDifficulty(dungeonType);
		}
		else
		{
			SetDungeonSelect();
		}

		Open();
	}
	#endregion;

	#region Token:SetUI
	/// <summary>
	/// 난이도 선택UI 그리기 및 보이기.
	/// </summary>
	/// <param name="dungeonType"></param>
	public void SetDungeonTypeDifficulty(int dungeonType)
	{
		// The manager's _dungeonType is written here so that a later Setup(DifficultySelect)
		// reopens the same type.
		_curUIType = UIType.DifficultySelect;

		_curDungeonType = dungeonType;
		ModeDailyDungeonManager.Instance._dungeonType = (ModeDailyDungeonConstants.DungeonType)dungeonType;

        // Only one background is active at a time.
        _bgDungeonSelect.gameObject.SetActive(false);
        _bgDungeonLobby.gameObject.SetActive(true);

		// A slot is created only while the list holds fewer than the manager's difficulty count,
		// so later calls reuse the slots built on the first call.
		for (int ii = 0, max = ModeDailyDungeonManager._DungeonDifficultyCount; ii < max; ii++)
		{
			if (_dungeonDiffSlots.Count <= ii)
			{
				UIDailyDungeonDifficultySlotRoot ui = UIDailyDungeonDifficultySlotRoot.Create(_scrList);
				UIDailyDungeonDifficultySlotBase slot = ui._itemSlot;
				// If the new root has no _itemSlot, one more root is created and its slot is used
				// without a further check.
				if (slot == null) {
					ui = UIDailyDungeonDifficultySlotRoot.Create (_scrList);
					slot = ui._itemSlot;
				}

				slot.InsertItem(this, ii);
				_dungeonDiffSlots.Add(slot);
			}
		}

		// Clamps the cleared rank to a valid slot index. For example, -1 becomes 0, and 6 with 4
		// slots becomes 3.
		int nCurrentClearRank = ModeDailyDungeonManager.Instance.GetClearedRankOfDungeonType(dungeonType);
		if (nCurrentClearRank < 0) {
			nCurrentClearRank = 0;
		} else if (nCurrentClearRank >= _dungeonDiffSlots.Count) {
			nCurrentClearRank = _dungeonDiffSlots.Count - 1;
			if (nCurrentClearRank < 0) {
				nCurrentClearRank = 0;
			}
		}

		// Selection drives the rest of the lobby: the dungeon code, the rewards, the image and the
		// texts.
		CallBackSlotItemSelect (nCurrentClearRank);

		// Repositioning on enable is turned off before the list is scrolled to the selected slot.
		_scrList.repositionOnEnable = false;
		_scrList.MoveToFirstPosition(nCurrentClearRank);
	}

	/// <summary>
	/// Moves the highlight from the previous slot to index. If index equals the current slot, that
	/// slot is cleared and then set again, so it ends selected.
	/// </summary>
	public void CallBackSlotItemSelect(int index)
	{
		_prevSelectedIndex = _curSelectedIndex;
		_curSelectedIndex = index;
		//
		_dungeonDiffSlots[_prevSelectedIndex].SetSelect(false);
		_dungeonDiffSlots[_curSelectedIndex].SetSelect(true);

		// The manager turns the type and index into a dungeon table code and keeps it as current.
		// A code of 0 or less hides the lobby and destroys this container.
		_curDungeonCode = ModeDailyDungeonManager.Instance.SetCurrentDungeonCode(_curDungeonType, index);

		if(_curDungeonCode <= 0)
		{
			//에러
			_bgDungeonLobby.gameObject.SetActive(false);
			CloseProccess();
			return;
		}

		//보상 아이템
		SetRewardItems(_curDungeonCode);

		//이미지 변경
		int uiImagePathKey = (int)(DataTable.Instance.GetData(_curDungeonCode, "dungeon_img_key"));

		if (_curUIImagePathKey != uiImagePathKey)
		{
			_curUIImagePathKey = uiImagePathKey;
			ChangeSimpleSprite(_imgInGame, _curUIImagePathKey, 1228, 411, false);
		}

		ResfreshDifficultyInfo();
	}
	#endregion;

	#region Token:Difficulty
	/// <summary>
	/// 난이도 UI 새로고침.
	/// </summary>
	public void ResfreshDifficultyInfo()
	{
		_txtDungeonTitle.Text = LocalizationUtil.GetName((int)DataTable.Instance.GetData(_curDungeonCode, "name_code"));

		string txt = LocalizationUtil.GetMent((int)DataTable.Instance.GetData(_curDungeonCode, "description_code"));
		// The need_clear_score value of the row is substituted into the description text.
		txt = new StringReplace(txt, ((int)DataTable.Instance.GetData(_curDungeonCode, "need_clear_score")).ToString())._NewText;

		_txtDungeonDesc.Text = txt;
		_txtRewardTitle.Text = LocalizationUtil.GetMent(920294017);
		_txtScrollDesc.Text = string.Empty;
		_txtCountTitle.Text = LocalizationUtil.GetMent(920294013);

		int curTryCount;
		int maxTryCount;

		ModeDailyDungeonManager.Instance.GetCurrentTicketCount(_curDungeonType, out curTryCount, out maxTryCount);

		// Remaining tickets are the maximum minus those used, floored at zero. For example, a max
		// of 3 with 4 used gives -1, which shows as "0 / 3".
		int remainTicket = maxTryCount - curTryCount;
		if (remainTicket < 0)
		{
			remainTicket = 0;
		}

		_txtCountValue.Text = string.Format("{0} / {1}", remainTicket, maxTryCount);
		_txtRemainTitle.Text = LocalizationUtil.GetMent(920233510);

		int currentRemainTime = ModeDailyDungeonManager.Instance.GetDungeonRemainTime(_curDungeonType);

		string remianText;
		// With no time left, both the remaining-time title and its value are blanked.
		if (currentRemainTime > 0)
		{
			remianText = GameUtil.GetTimeText(ModeDailyDungeonManager.Instance.GetDungeonRemainTime(_curDungeonType));
		}
		else
		{
			_txtRemainTitle.Text = string.Empty;
			remianText = string.Empty;
		}
		_txtRemainValue.Text = remianText;

		_btnChallenge.spriteText.Text = LocalizationUtil.GetMent(920294018);

		// If the hero's normal level is below NeedLevel, the button stays enabled and its label
		// shows the required level. Otherwise, a running timer disables the button, and an expired
		// timer enables it with the challenge label.
		int mainLv = CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel;
		if (mainLv < ModeDailyDungeonManager.Instance.TableData.NeedLevel)
		{
			_btnChallenge.controlIsEnabled = true;
			int needLevel = ModeDailyDungeonManager.Instance.TableData.NeedLevel;
			_btnChallenge.spriteText.Text = LocalizationUtil.GetMent(920248002) + needLevel.ToString();
		}
		else
		{
			if (ModeDailyDungeonManager.Instance.GetDungeonRemainTime(_curDungeonType) > 0)
			{
				_btnChallenge.controlIsEnabled = false;
			}
			else
			{
				_btnChallenge.controlIsEnabled = true;
				_btnChallenge.spriteText.Text = LocalizationUtil.GetMent(920294018);
			}
		}
	}

	/// <summary>
	/// 도전하기 버튼 활성화.
	/// </summary>
	/// <param name="isActive"></param>
	public void SetDungeonStartButton(bool isActive)
	{
		_btnChallenge.controlIsEnabled = isActive;
	}

	/// <summary>
	/// 남은시간 텍스트 갱신.
	/// </summary>
	public void UpdateRemainTime()
	{
		int currentRemainTime = ModeDailyDungeonManager.Instance.GetDungeonRemainTime(_curDungeonType);

		string remianText;
		if (currentRemainTime > 0)
		{
			remianText = GameUtil.GetTimeText(ModeDailyDungeonManager.Instance.GetDungeonRemainTime(_curDungeonType));
		}
		else
		{
			remianText = string.Empty;
			if (!_btnChallenge.controlIsEnabled)
			{
				ResfreshDifficultyInfo();
				return;
			}
		}
		_txtRemainValue.Text = remianText;
	}

	/// <summary>
	/// Returns to the list panel. The lobby slots and selection are kept for the next
	/// SetDungeonTypeDifficulty call.
	/// </summary>
	public void SetDungeonSelect()
	{
		_curUIType = UIType.DungeonSelect;
		_bgDungeonSelect.gameObject.SetActive(true);
		_bgDungeonLobby.gameObject.SetActive(false);
	}
	#endregion;

	#region Token:Rewards

	/// <summary>
	/// Fills the three reward slots for dungeonCode, or does nothing if the code is 0 or less. The
	/// slot contents depend on _curDungeonType.
	/// </summary>
	public void SetRewardItems(int dungeonCode)
	{
		if (dungeonCode <= 0)
		{
			return;
		}

		for (int i = 0; i < _imgRewardItem.Length; i++)
		{
			int itemCode = 0;
			switch ((ModeDailyDungeonConstants.DungeonType)_curDungeonType)
			{
				case ModeDailyDungeonConstants.DungeonType.Gold:
				case ModeDailyDungeonConstants.DungeonType.Powder:
					// Gold and Powder types show only the first slot. Its item comes from
					// whichever of max_reward_gold or max_reward_powder is positive, with gold
					// checked first. These branches read _curDungeonCode, which equals dungeonCode
					// when called from CallBackSlotItemSelect.
					if (i > 0)
					{
						_imgRewardItem[i].gameObject.SetActive(false);
						continue;
					}

					if ((int)DataTable.Instance.GetData(_curDungeonCode, "max_reward_gold") > 0)
					{
						itemCode = 100210001;
					}
					else if ((int)DataTable.Instance.GetData(_curDungeonCode, "max_reward_powder") > 0)
					{
						itemCode = 100210020;
					}
					else
					{
						itemCode = 0;
					}

                    break;
				case ModeDailyDungeonConstants.DungeonType.Material_1:
				case ModeDailyDungeonConstants.DungeonType.Material_2:
					// Material types read one column per slot, reward_item1_code to
					// reward_item3_code.
					itemCode = (int)DataTable.Instance.GetData(dungeonCode, string.Format("reward_item{0}_code", i + 1));
                    break;
                // Any other type leaves itemCode at 0, so every slot is hidden.
                default:
					break;
			}

			// Slots with no item code are hidden rather than cleared.
			if (itemCode <= 0)
			{
				_imgRewardItem[i].gameObject.SetActive(false);
			}
			else
			{
				ItemBase data = new ItemBase(itemCode);
				_imgRewardItem[i].gameObject.SetActive(true);
				_imgRewardItem[i].SetData(data);
			}
		}
	}

	#endregion

	#region Action Methods
	/// <summary>
	/// 도전하기 버튼 기능
	/// </summary>
	/// <param name="ptr"></param>
	private void OnClickDungeonChallenge(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		PlayClickAction(ptr.targetObj.transform);
		PlayUISound(UIConstants.UISound.button_basic);

		//던전을 실행시킬 수 있는지 체크.
		if (ModeDailyDungeonManager.Instance.CheckStartDungeon())
		{
			//UI 켜기.
			UISystemPopUp.Show(new SystemPopupInfo(920101026, DungeonStartConfirm, delegate { return; }, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel));
		}
	}

	/// <summary>
	/// Confirm handler of the popup; the start request is left to the manager.
	/// </summary>
	private void DungeonStartConfirm()
	{
		ModeDailyDungeonManager.Instance.RequestDailyDungeonStart();
	}
	#endregion;

	#region Class

	/// <summary>
	/// One entry in the dungeon list. _index is used as the dungeon type in manager calls and
	/// matches dungeon_type column value _index + 1 in the table.
	/// </summary>
	private class DungeonSelectSlot
	{
		private int _index;
		private UIDailyDungeon _container;

		public UIButton _btn;
		private PackedSprite _imgLock;
		private PackedSprite[] _txtTryCountBg;
		private UIText _txtTitle;
		private UIText _txtDungeonInfo;
		private UIText[] _txtToday;
		private UIText _txtTryCount;

		/// <summary>
		/// 요일별 오픈상태
		/// </summary>
		private Dictionary<ModeDailyDungeonConstants.TodayType, bool> _OpenTodayTable = new Dictionary<ModeDailyDungeonConstants.TodayType, bool>();

		/// <summary>
		/// Binds the widgets under the child named _slotDungeon_{index+1} and its _bg. It also
		/// binds one day label per _txtTryCount_bg_01 to _04 child. SetTexts runs last because it
		/// writes into those labels.
		/// </summary>
		public void SetChild(int index, Transform parent, UIDailyDungeon uiParent)
		{
			_index = index;
			_container = uiParent;

			SetChildComponent(parent, ref _btn, string.Format("_slotDungeon_{0}", _index + 1));

			Transform trBg = FindChildComponent<Transform>(_btn.transform, "_bg");

			SetChildComponent(trBg, ref _imgLock, "_imgDungeonLock");
			SetChildComponent(trBg, ref _txtTitle, "_txtTitle");
			SetChildComponent(trBg, ref _txtDungeonInfo, "_txtDungeonInfo");
			SetChildComponent(trBg, ref _txtTryCount, "_txtTryCount");

			_txtTryCountBg = new PackedSprite[MaxDungeonSlotCount];
			_txtToday = new UIText[MaxDungeonSlotCount];

			for (int i = 0; i < MaxDungeonSlotCount; i++)
			{
				SetChildComponent(trBg, ref _txtTryCountBg[i], "_txtTryCount_bg_0" + (i + 1).ToString());
				SetChildComponent(_txtTryCountBg[i].transform, ref _txtToday[i], "_txtToday");
			}

			_btn.SetInputDelegate(OnClickDungeonType);

			SetTexts();
		}

		/// <summary>
		/// The lock follows IsOpenToday, and a locked slot also has its button disabled. A
		/// remaining time of 0 or more shows the countdown; a negative time shows the remaining
		/// ticket count.
		/// </summary>
		public void InitUI()
		{
			if (ModeDailyDungeonManager.Instance.IsOpenToday(_index))
			{
				SetImageLock(false);
			}
			else
			{
				SetImageLock(true);
			}

			int remainSecondTime = ModeDailyDungeonManager.Instance.GetDungeonRemainTime(_index);
			if (remainSecondTime >= 0)
			{
				_txtTryCount.Text = LocalizationUtil.GetMent(920233509) + GameUtil.GetTimeText(remainSecondTime);
			}
			else
			{
				int curTryCount;
				int maxTryCount;

				ModeDailyDungeonManager.Instance.GetCurrentTicketCount(_index, out curTryCount, out maxTryCount);

				string title = LocalizationUtil.GetMent(920294013);
				string desc = LocalizationUtil.GetMent(920294014);

				// Clamped like the lobby count. For example, 2 used of 2 gives "0" of "2" in the
				// replaced text.
				int remainCount = maxTryCount - curTryCount;

				if (remainCount < 0)
				{
					remainCount = 0;
				}

				string finalText;
					finalText = title + new StringReplace(desc, remainCount.ToString(), maxTryCount.ToString())._NewText;
				_txtTryCount.Text = finalText;
			}
		}

		void SetTexts()
		{
			// Localization codes are spaced three apart per slot; for example, index 2 reads base
			// code + 6.
			_txtTitle.Text = LocalizationUtil.GetMent(920294001 + (_index * 3));
			_txtDungeonInfo.Text = LocalizationUtil.GetMent(920294002 + (_index * 3));
			SetDayOpen();
		}

		/// <summary>
		/// Starts with every day closed and marks, for each table row of this dungeon type, the
		/// first open day that row has. Each label then takes the earliest day still marked and
		/// unmarks it, so labels list open days in weekday order. Labels beyond the open-day count
		/// keep their previous text.
		/// </summary>
		void SetDayOpen()
		{
			_OpenTodayTable.Clear();

			for (ModeDailyDungeonConstants.TodayType i = ModeDailyDungeonConstants.TodayType.Monday; i < ModeDailyDungeonConstants.TodayType.Count; i++)
			{
				_OpenTodayTable.Add(i, false);
			}

			List<int> codes = DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(CodeTableCategory.ModeDailyDungeon));
			// Keeps only the rows whose dungeon_type equals _index + 1.
			codes.RemoveAll(x => !((int)DataTable.Instance.GetData(x, "dungeon_type") == (_index + 1)));
			for (int i = 0; i < codes.Count; i++)
			{
				ModeDailyDungeonConstants.TodayType type = GetTodayType(codes[i]);

				if (type == ModeDailyDungeonConstants.TodayType.Count)
				{
					continue;
				}

				if (!_OpenTodayTable.ContainsKey(type))
				{
					continue;
				}

				_OpenTodayTable[type] = true;
			}

			for (int i = 0; i < _txtToday.Length; i++)
			{
				for (ModeDailyDungeonConstants.TodayType j = ModeDailyDungeonConstants.TodayType.Monday;
					j < ModeDailyDungeonConstants.TodayType.Count; j++)
				{
					if (!_OpenTodayTable.ContainsKey(j))
					{
						continue;
					}

					if (_OpenTodayTable[j])
					{
						_txtToday[i].Text = LocalizationUtil.GetMent(920294101 + (int)j);
						_OpenTodayTable[j] = false;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Scans the day columns in enum order and returns the first day whose column is 1. Missing
		/// columns are skipped, and Count means no open day.
		/// </summary>
		ModeDailyDungeonConstants.TodayType GetTodayType(int tableCode)
		{
			ModeDailyDungeonConstants.TodayType result = ModeDailyDungeonConstants.TodayType.Count;

			for (ModeDailyDungeonConstants.TodayType i = ModeDailyDungeonConstants.TodayType.Monday;
				i < ModeDailyDungeonConstants.TodayType.Count; i++)
			{
				// Column numbers are the enum value plus one.
				int day = (int)i + 1;

				if (!DataTable.Instance.HasData(tableCode, string.Format("day{0}_open", day)))
				{
					continue;
				}

				int open = (int)DataTable.Instance.GetData(tableCode, string.Format("day{0}_open", day));

				if (open == 1)
				{
					result = i;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Called each frame for active slots. Once the time is 0 or less, InitUI redraws the lock
		/// and the ticket text instead.
		/// </summary>
		public void UpdateTimerUI()
		{
			int remainSecondTime = ModeDailyDungeonManager.Instance.GetDungeonRemainTime(_index);
			if (remainSecondTime > 0)
			{
				_txtTryCount.Text = LocalizationUtil.GetMent(920233509) + GameUtil.GetTimeText(remainSecondTime);
			}
			else
			{
				InitUI();
			}
		}

		void SetImageLock(bool isLock)
		{
			_imgLock.gameObject.SetActive(isLock);
			_btn.controlIsEnabled = !isLock;
		}

		/// <summary>
		/// Reacts only to a tap. It records a retention event and switches the container to the
		/// lobby for this slot's type.
		/// </summary>
		void OnClickDungeonType(ref POINTER_INFO ptr)
		{
			if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
				return;

			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			IgaworksManager.Instance.AdBrix_Retention("StartSpecialDungeon");
			_container.SetDungeonTypeDifficulty(_index);
		}
	}
	#endregion

	#endregion;
}
