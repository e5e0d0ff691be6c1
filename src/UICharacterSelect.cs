/*
 * Runs the lobby character screen in one of two modes: Create lists the classes that can be made,
 * and Select lists the account's character slots. Setup clears the selection and sets buttons and
 * texts for the mode. CreateSlot then grows or shrinks the scroll list to the needed row count,
 * and SetSlot fills each row and selects _currentIndex. Selecting a row tells CharacterSelector
 * which character to show and stores the class code in _SelectedClass or the character sequence in
 * _selectedSlotCode, and the start, delete and represent handlers read those. The static
 * ChangeType and SelectSlot reach the open instance through UIControlManager and do nothing when
 * it is not open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICharacterSelect : UIContainerBase
{
	/// <summary>
	/// None leaves the list empty; Create and Select choose which data fills the rows.
	/// </summary>
	public enum SelectType { None, Create, Select }

	/// <summary>
	/// Class code of the selected Create-mode row, or zero; being static, it is shared and readable
	/// without an instance.
	/// </summary>
	public static int _SelectedClass = 0;

	private SelectType _selectType = SelectType.None;

	/// <summary>
	/// Row to select after the slots are rebuilt; each in-range SetSelectSlot call updates it.
	/// </summary>
	private int _currentIndex = 0;
	private UICharacterSlotBase _selectedSlotBase;
	/// <summary>
	/// Class codes for Create mode, kept only when make_able is 1; row i shows _classCodes[i].
	/// </summary>
	private List<int> _classCodes;

	/// <summary>
	/// Sequence of the character in the selected Select-mode row, or zero; delete and represent act
	/// only when it is positive.
	/// </summary>
	public int _selectedSlotCode = 0;
	//UI가 사용할 코드. 슬롯이 걸어졌을 때 _selectedSlotCode 와는 용도가 다름.

	public int _characterSlotCountCode = 0;
	/// <summary>
	/// Last code in the leading run of buy_able entries, found in Setup; CheckNextSlotCode compares
	/// it with _characterSlotCountCode.
	/// </summary>
	public int _maximumSlotCountCode = 0;

	protected class PreviewSlot
	{
		/// <summary>
		/// Static, so one highlight is shared by every PreviewSlot; Select turns off the old
		/// highlight before turning on the new one, and passing null just clears it.
		/// </summary>
		private static PreviewSlot _SelectPreview;

		public UIButton _btnPreview;
		public PackedSprite _imgSelect;

		private int _classCode;
		private int _previewCode;

		public PreviewSlot()
		{
		}

		public PreviewSlot(Transform parent, string name)
		{
			SetChild(parent, name);
		}

		public static void Select(PreviewSlot preview)
		{
			if (_SelectPreview != null && _SelectPreview._imgSelect)
			{
				_SelectPreview._imgSelect.gameObject.SetActive(false);
			}

			_SelectPreview = preview;

			if (_SelectPreview != null && _SelectPreview._imgSelect)
			{
				_SelectPreview._imgSelect.gameObject.SetActive(true);
			}
		}

		public void SetChild(Transform parent, string name)
		{
			_btnPreview = FindChildComponent<UIButton>(parent, name);
			_btnPreview.SetInputDelegate(OnClickPreview);
			if (_btnPreview != null)
			{
				_imgSelect = FindChildComponent<PackedSprite>(_btnPreview.transform, "_imgSelect");
			}
		}

		public void Setup(int index)
		{
			// Index is added to a base message code, so each of the three buttons gets its own
			// label.
			_imgSelect.gameObject.SetActive(false);

			_btnPreview.Text = LocalizationUtil.GetMent(920260103 + index);

			// Both codes reset to zero, so taps do nothing until SetPreview supplies them.
			_classCode = 0;

			_previewCode = 0;
		}

		public int GetPreviewCode()
		{
			return _previewCode;
		}

		public void SetPreview(int classCode, int previewCode)
		{
			_classCode = classCode;
			_previewCode = previewCode;
		}

		protected void OnClickPreview(ref POINTER_INFO ptr)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

				// Taps are ignored until both codes are positive, and tapping the preview that is
				// already highlighted does nothing, so the equipment set is only requested when
				// the choice changes.
				if (_classCode > 0 && _previewCode > 0)
				{
					if (_SelectPreview != this)
					{
						PlayClickAction(ptr.targetObj.transform);
						PlayUISound(UIConstants.UISound.button_basic);

						SingletonGameObjectBase<CharacterSelector>.Instance.PreviewEquipSet(_classCode, _previewCode);

						Select(this);
					}
				}
			}
		}
	}

	protected Transform _upperCenterContainer;
	protected UIButton _btnPre;
	protected PackedSprite _imgTitleBg;
	protected PackedSprite _imgTitle;
	protected SpriteText _txtTitle;
	protected Transform _lowerCenterContainer;
	protected UIButton _btnStart;
	protected UIButton _btnDelete;
	protected UIButton _btnRepresent;
	protected UIButton _btnCreate;
	protected UIButton _btnDeleteComplete;
	protected Transform _middleCenterContainer;
	protected UIButton _btnRotate;
	protected UIScrollList _scrListCharacters;
	protected PackedSprite _imgInfoBg;
	protected PreviewSlot[] _previewSlots;
	protected PackedSprite[] _imgStars;
	protected SpriteText _txtInfo;
	protected SpriteText _txtClass;
	protected SpriteText _txtStar;
	protected SpriteText _txtPreview;

	#region Static
	public static string GetDefaultName()
	{
		return "UICharacterSelect";
	}

	public static UICharacterSelect Create(SelectType type)
	{
		var ui = Create<UICharacterSelect>(GetDefaultName(), 351066, false);
		ui.Setup(type);
		return ui;
	}

	public static void ChangeType(SelectType type)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			var ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICharacterSelect;
			if (ui != null)
			{
				// Children are bound again before Setup, so the open screen switches mode in
				// place.
				ui.SetChild();
				ui.Setup(type);
			}
		}
	}

	public static void SelectSlot(int index)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			var ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICharacterSelect;
			if (ui != null)
			{
				ui.SetSelectSlot(index);
			}
		}
	}
	#endregion Static

	#region Override
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickPre();
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	//이 UI는 캐릭터 정보를 초기화해야해서 Clear and Setup
	public override void Refresh()
	{
		_SelectedClass = 0;
		_selectedSlotCode = 0;

		// The mode is kept locally because the field is reset to None before Setup receives it.
		SelectType selectType = _selectType;
		_selectType = SelectType.None; //timing 문제로 다시 넣음. character create UI 띄울후에 character info ui를 띄우는 bug 방지
		Setup(selectType);
	}

	protected override void SetChild()
	{
		base.SetChild();

		#region Upper Center Container
		// _upperCenterContainer
		_upperCenterContainer = transform.FindChild("_upperCenterContainer");

		// _btnPre
		_btnPre = FindChildComponent<UIButton>(transform, "_btnPre");
		// Looked up under the root rather than the upper container, so the back button is bound
		// even when that container is missing.
		SetAnchorPosition(_btnPre.transform, UIConstants.Anchor.Upper_Left);
		_btnPre.SetInputDelegate(OnClickPre);

		if (_upperCenterContainer != null)
		{
			// _imgTitleBg
			_imgTitleBg = FindChildComponent<PackedSprite>(_upperCenterContainer, "_imgTitleBg");
			// _imgTitle
			_imgTitle = FindChildComponent<PackedSprite>(_imgTitleBg.transform, "_imgTitle");
			// _txtTitle
			_txtTitle = FindChildComponent<SpriteText>(_imgTitle.transform, "_txtTitle");
			_txtTitle.Text = LocalizationUtil.GetMent(920260001);
		}
		#endregion Upper Center Container

		#region Lower Center Container
		_lowerCenterContainer = transform.FindChild("_lowerCenterContainer");
		if (_lowerCenterContainer != null)
		{
			// _btnStart
			_btnStart = FindChildComponent<UIButton>(_lowerCenterContainer, "_btnStart");
			_btnStart.SetInputDelegate(OnClickStart);

			// _btnDelete
			_btnDelete = FindChildComponent<UIButton>(_lowerCenterContainer, "_btnDelete");
			_btnDelete.SetInputDelegate(OnClickDelete);

			// _btnRepresent
			_btnRepresent = FindChildComponent<UIButton>(_lowerCenterContainer, "_btnRepresent");
			_btnRepresent.SetInputDelegate(OnClickRepresent);

			// _btnCreate
			_btnCreate = FindChildComponent<UIButton>(_lowerCenterContainer, "_btnCreate");
			// Create and delete-complete share OnClickStart; what it does depends on
			// _selectedSlotCode and _selectType.
			_btnCreate.SetInputDelegate(OnClickStart);

			// _btnDeleteComplete
			_btnDeleteComplete = FindChildComponent<UIButton>(_lowerCenterContainer, "_btnDeleteComplete");
			_btnDeleteComplete.SetInputDelegate(OnClickStart);
		}
		#endregion Lower Center Container

		#region Middle Center Container
		_middleCenterContainer = transform.FindChild("_middleCenterContainer");
		if (_middleCenterContainer != null)
		{
			// _btnRotate
			_btnRotate = FindChildComponent<UIButton>(_middleCenterContainer, "_btnRotate");
			_btnRotate.SetInputDelegate(OnClickRotate);

			// _scrListCharacters
			_scrListCharacters = FindChildComponent<UIScrollList>(_middleCenterContainer, "_scrListCharacters");

			// _imgInfoBg
			_imgInfoBg = FindChildComponent<PackedSprite>(_middleCenterContainer, "_imgInfoBg");
			if (_imgInfoBg != null)
			{
				// Three previews, matching the three item group columns that SetClassInfo reads.
				_previewSlots = new PreviewSlot[3];
				for (int i = 0; i < _previewSlots.Length; i++)
				{
					// _btnPreview1
					// _btnPreview2
					// _btnPreview3
					_previewSlots[i] = new PreviewSlot(_imgInfoBg.transform, "_btnPreview" + (i+1));
				}

				// Five stars, one per rating point.
				_imgStars = new PackedSprite[5];
				for (int i = 0; i < _imgStars.Length; i++)
				{
					// _imgStar1
					// _imgStar2
					// _imgStar3
					// _imgStar4
					// _imgStar5
					_imgStars[i] = FindChildComponent<PackedSprite>(_imgInfoBg.transform, "_imgStar" +(i+1));
				}

				// _txtInfo
				_txtInfo = FindChildComponent<SpriteText>(_imgInfoBg.transform, "_txtInfo");
				// _txtClass
				_txtClass = FindChildComponent<SpriteText>(_imgInfoBg.transform, "_txtClass");
				// _txtStar
				_txtStar = FindChildComponent<SpriteText>(_imgInfoBg.transform, "_txtStar");
				// _txtPreview
				_txtPreview = FindChildComponent<SpriteText>(_imgInfoBg.transform, "_txtPreview");
			}
		}
		#endregion Middle Center Container
	}
	#endregion Override

	#region UI
	//최초 Select Type을 확인하는 Setup
	public void Setup(SelectType type)
	{
		// Clears any highlighted row; with -1 only the clearing part runs.
		SetSelectSlot(-1);

		_selectType = type;

		SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
		SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);
		SetAnchorPosition(_middleCenterContainer, UIConstants.Anchor.Middle_Center);

		_btnPre.spriteText.gameObject.SetActive(false);

		switch (_selectType)
		{
			case SelectType.Create:
				// Every class code of the category is fetched, and the loop below removes those
				// whose make_able is not 1.
				_classCodes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.CharacterClass));

				_btnDelete.gameObject.SetActive(false);
				_btnRepresent.gameObject.SetActive(false);

				_imgInfoBg.gameObject.SetActive(true);

				_imgTitle.PlayAnim("0");

				_btnDeleteComplete.gameObject.SetActive(false);
				_btnStart.gameObject.SetActive(false);
				_btnCreate.gameObject.SetActive(true);
				_btnCreate.Text = LocalizationUtil.GetMent(920260001);

				_txtStar.Text = LocalizationUtil.GetMent(920260101);
				_txtPreview.Text = LocalizationUtil.GetMent(920260102);

				for (int i = 0; i < _previewSlots.Length; i++)
				{
					_previewSlots[i].Setup(i);
				}

				// Walks backward so that RemoveAt does not shift entries that have not been
				// visited yet.
				for (int i = _classCodes.Count - 1; i > -1; --i)
				{
					if ((int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_classCodes[i], "make_able") != 1)
					{
						_classCodes.RemoveAt(i);
					}
				}

				// The returned index picks the initial slot, and is taken after the loop above
				// removes classes, so it indexes the list the slots are made from.
				_currentIndex = SingletonBase<LobbyCharacterManager>.Instance.IsCreatableCharacter(_classCodes); //가장 최선행에 있는 Character Index가 selected index
				break;
			case SelectType.Select:
				//서버에서 받아온 코드로 인덱스 설정
				_currentIndex = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterIndex(SingletonBase<GameInfo>.Instance._userInfo._RepresentCharSeq);

				// The class info panel is hidden in Select mode.
				_imgInfoBg.gameObject.SetActive(false);

				// Delete and represent are shown only when there is more than one slot; with one
				// slot both stay hidden.
				Boolean isActive = SingletonBase<LobbyCharacterManager>.Instance._CharacterSlotCount > 1 ? true : false;
				_btnDelete.gameObject.SetActive(isActive);
				_btnDelete.Text = LocalizationUtil.GetMent(920260005);
				_btnRepresent.gameObject.SetActive(isActive);
				_btnRepresent.Text = LocalizationUtil.GetMent(920260006);

				_imgTitle.PlayAnim("1");

				_btnDeleteComplete.gameObject.SetActive(false);
				_btnCreate.gameObject.SetActive(false);
				_btnStart.gameObject.SetActive(true);
				_btnStart.Text = LocalizationUtil.GetMent(920260004);

				_characterSlotCountCode = SingletonBase<LobbyCharacterManager>.Instance._CharacterSlotCode;
				if (_characterSlotCountCode > 0)
				{
					// The code's decimal digits are split into two arguments: for 12345678,
					// Substring(0, 2) gives 12 and Substring(2, 3) gives 345. A code with fewer
					// than five digits makes Substring throw.
					string classcodeForCount = Convert.ToString(_characterSlotCountCode);
					List<int> characterSlotCodes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(Convert.ToInt32(classcodeForCount.Substring(0, 2)), Convert.ToInt32(classcodeForCount.Substring(2, 3)));

					int slotCount = characterSlotCodes.Count;

					// Scanning stops at the first code whose buy_able is not 1. If the first code
					// already fails, _maximumSlotCountCode keeps its earlier value.
					for (int i = 0; i < slotCount; i++)
					{
						if ((int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(characterSlotCodes[i], "buy_able") == 1)
						{
							_maximumSlotCountCode = characterSlotCodes[i];
						}
						else
						{
							break;
						}
					}
				}
				break;
		}
		// Start is enabled again on every Setup because OnClickStart disables it when a character
		// starts.
		_btnStart.controlIsEnabled = true;
		// Dropped without SetSelect(false) because SetSelectSlot(-1) above already cleared it.
		_selectedSlotBase = null;

		CreateSlot();
	}

	private void CreateSlot()
	{
		int count;

		switch (_selectType)
		{
			case SelectType.Create:
				count = _classCodes.Count;
				break;
			case SelectType.Select:
				count = SingletonBase<LobbyCharacterManager>.Instance._CharacterSlotCount;
				break;
			default:
				count = 0;
				break;
		}

		// Rows are reused; only the difference between the current row count and the needed count
		// is added or removed.
		if (_scrListCharacters.Count != count)
		{
			if (_scrListCharacters.Count < count)
			{
				int createCount = count - _scrListCharacters.Count;
				for (int i = 0; i < createCount; ++i)
				{
					var root = UICharacterSlotRoot.Create(_scrListCharacters);
					UICharacterSlotBase slot = root.GetEmptySlot();
					// When the new root offers no empty slot, a second root is created and its
					// empty slot is used.
					if (slot == null)
					{
						//Create New Root
						root = UICharacterSlotRoot.Create(_scrListCharacters);
						slot = root.GetEmptySlot();
					}
					slot.InsertItem();
				}
			}
			else if (_scrListCharacters.Count > count)
			{
				// Rows are removed from the front until the counts match; for example, 5 rows and
				// a count of 3 remove index 0 twice.
				while (_scrListCharacters.Count != count)
				{
					_scrListCharacters.RemoveItem(0, true);
				}
			}
		}
		SetSlot();
	}

	private void SetSlot()
	{
		int count = _scrListCharacters.Count;
		switch (_selectType)
		{
			case SelectType.Create:
				for (int i = 0; i < count; ++i)
				{
					// Each row's root uses only its first item slot.
					var slot = _scrListCharacters.GetItem(i).gameObject.GetComponent<UICharacterSlotRoot>()._itemSlots[0];

					if (slot != null)
					{
						slot.SlotSetup(UICharacterSlotBase.SlotType.Create, i, _classCodes[i]);
					}
				}
				break;
			case SelectType.Select:
				List<Constants.LobbyCharacterInfo> infos = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterList();
				for (int i = 0; i < count; ++i)
				{
					var slot = _scrListCharacters.GetItem(i).gameObject.GetComponent<UICharacterSlotRoot>()._itemSlots[0];
					if (slot != null)
					{
						// Rows beyond the returned character list are set up with 0 instead of a
						// character info.
						if (i < infos.Count)
						{
							slot.SlotSetup(UICharacterSlotBase.SlotType.Select, i, infos[i]);
						}
						else
						{
							slot.SlotSetup(UICharacterSlotBase.SlotType.Select, i, 0);
						}
					}
				}
				break;
			default: break;
		}
		// Selects _currentIndex again so the highlight and CharacterSelector follow the rebuilt
		// rows.
		SetSelectSlot(_currentIndex);
	}

	private bool CheckNextSlotCode()
	{
		// True while the current slot code is below the highest buy_able code found in Setup.
		return _characterSlotCountCode < _maximumSlotCountCode;
	}

	//선택하는 Slot의 class, char code 정리하기만함.
	public void SetSelectSlot(int index)
	{
		// The old row is cleared first, so both stored codes are zero whenever no row ends up
		// selected.
		if (_selectedSlotBase != null)
		{
			_selectedSlotBase.SetSelect(false);
			_selectedSlotBase = null;

			_SelectedClass = 0; //default 0
			_selectedSlotCode = 0;
		}

		// An out-of-range index, including -1, leaves nothing selected.
		if (index > -1 && index < _scrListCharacters.Count)
		{
			_currentIndex = index;

			SingletonGameObjectBase<CharacterSelector>.Instance.SelectCharacter(index);

			var slot = _scrListCharacters.GetItem(index).gameObject.GetComponent<UICharacterSlotRoot>()._itemSlots[0];
			if (slot != null)
			{
				_selectedSlotBase = slot;
				_selectedSlotBase.SetSelect(true);

				switch (_selectType)
				{
					case SelectType.Create:
						SetClassInfo(_selectedSlotBase._slotCode);
						break;
					case SelectType.Select:
						// An empty row, with sequence 0, keeps _selectedSlotCode at 0, so delete
						// and represent ignore it and start takes its zero branch.
						if (slot._charInfo._Sequence > 0)
						{
							_selectedSlotCode = slot._charInfo._Sequence;

							// Represent is disabled when the selected character is already the
							// representative one.
							if (SingletonBase<GameInfo>.Instance._userInfo._RepresentCharSeq == _selectedSlotCode)
								_btnRepresent.controlIsEnabled = false;
							else
								_btnRepresent.controlIsEnabled = true;
						}
						else
						{
							_selectedSlotCode = 0;
						}
						break;
				}
			}
		}
	}

	private void SetClassInfo(int classCode)
	{
		// A class code of zero or less hides the info panel and leaves _SelectedClass unchanged.
		if (classCode > 0)
		{
			_SelectedClass = classCode;

			_imgInfoBg.gameObject.SetActive(true);
			_txtClass.Text = LocalizationUtil.FindName(classCode);

			int textCode = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(classCode, "description_code");
			_txtInfo.Text = LocalizationUtil.GetMent(textCode);

			if (_previewSlots.Length >= 3)
			{
				_previewSlots[0].SetPreview(classCode, (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(classCode, "start_item_group_code"));
				_previewSlots[1].SetPreview(classCode, (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(classCode, "preview1_item_group_code"));
				_previewSlots[2].SetPreview(classCode, (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(classCode, "preview2_item_group_code"));

				// The first preview, holding the start items, is highlighted without calling
				// PreviewEquipSet.
				PreviewSlot.Select(_previewSlots[0]);
			}

			float star;
			// Any class not listed gets 0, which hides all the stars below.
			switch ((Constants.HeroClassCode) classCode)
			{
				case Constants.HeroClassCode.Knight:
					star = 3;
					break;
				case Constants.HeroClassCode.Archer:
					star = 3.5f;
					break;
				case Constants.HeroClassCode.Wizard:
					star = 4;
					break;
				case Constants.HeroClassCode.Hammerlin:
					star = 3.5f;
					break;
				case Constants.HeroClassCode.Assassin:
					star = 4.5f;
					break;
				default:
					star = 0;
					break;
			}

			// For example, with 3.5, CeilToInt gives 4 visible stars; i = 0 to 2 play "1", and i =
			// 3 gives 0.5, which is not above 0.5, so it plays "0".
			for (int i = 0; i < _imgStars.Length; i++)
			{
				_imgStars[i].gameObject.SetActive(i < Mathf.CeilToInt(star) ? true : false);
				_imgStars[i].PlayAnim(star - i > 0.5f ? "1" : "0");
			}
		}
		else
		{
			_imgInfoBg.gameObject.SetActive(false);
		}
	}
	#endregion UI

	#region Input
	protected void OnClickPre(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickPre();
		}
	}

	private void OnClickPre()
	{
		PlayClickAction(_btnPre.transform);
		PlayUISound(UIConstants.UISound.button_basic);

		// In Create mode with characters already present, back fades and makes CharacterSelector
		// show the characters again; otherwise the screen closes and the scene changes to Intro.
		if (SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterCount() > 0
			&& _selectType == SelectType.Create)
		{
			// Skipped while a fade container exists, so repeated taps do not stack fades.
			if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIFade.GetDefaultName()))
			{
				UIFade.UIFadeInfo fadeInfo = new UIFade.UIFadeInfo(0, 0.3f, delegate
				{
					SingletonGameObjectBase<CharacterSelector>.Instance.SetCharacters(true);
				});

				UIFade fadeUi = UIFade.Create(fadeInfo, true);
				fadeUi.InOut();
			}
		}
		else
		{
			Close();
			SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.Intro);
		}
	}

	protected void OnClickStart(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			// A positive sequence starts that character only if the manager still has it,
			// disabling start to block a second press; with the warning flag set, this waits for
			// OK in a popup.
			if (_selectedSlotCode > 0)
			{
				if (SingletonBase<LobbyCharacterManager>.Instance.IsExistLobbyCharacter(_selectedSlotCode))
				{
					if (!SingletonBase<GameInfo>.Instance._showWarnningPopup)
					{
						_btnStart.controlIsEnabled = false;
						SingletonGameObjectBase<CharacterSelector>.Instance.StartCharacter(_selectedSlotCode);
					}
					else
					{
						SystemPopupInfo info = new SystemPopupInfo(920801017, () =>
						{
							_btnStart.controlIsEnabled = false;
							SingletonGameObjectBase<CharacterSelector>.Instance.StartCharacter(_selectedSlotCode);
						}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null);
						UISystemPopUp.Show(info, false);
					}
				}
			}
			else
			{
				// With no character selected, Select mode fades and rebuilds through Refresh, and
				// Create mode tries to create _SelectedClass, which is 0 when no class is
				// selected.
				switch (_selectType)
				{
					case SelectType.Select:
						if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIFade.GetDefaultName()))
						{
							UIFade.UIFadeInfo fadeInfo = new UIFade.UIFadeInfo(0, 0.3f, Refresh);

							UIFade fadeUi = UIFade.Create(fadeInfo, true);
							fadeUi.InOut();
						}
						break;
					case SelectType.Create:
						SingletonBase<LobbyCharacterManager>.Instance.TryCreateCharacter(_SelectedClass);
						break;
				}
			}
		}
	}

	protected void OnClickDelete(ref POINTER_INFO ptr)
	{
		// The selection is checked before the event type, so any input on an empty selection is
		// ignored.
		if (_selectedSlotCode > 0)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
				switch (_selectType)
				{
					case SelectType.Select:
						PlayClickAction(ptr.targetObj.transform);
						PlayUISound(UIConstants.UISound.button_basic);

						SingletonBase<LobbyCharacterManager>.Instance.TryDeleteCharacter(_selectedSlotCode);
						break;
				}
			}
		}
	}

	protected void OnClickRepresent(ref POINTER_INFO ptr)
	{
		if (_selectedSlotCode > 0)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
				switch (_selectType)
				{
					case SelectType.Select:
						PlayClickAction(ptr.targetObj.transform);
						PlayUISound(UIConstants.UISound.button_basic);

						// The character's name fills the confirmation popup, and
						// SelectRepresentCharacter runs on OK.
						Constants.LobbyCharacterInfo info = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacter(_selectedSlotCode);

						//대표 캐릭터 부분 popup 으로 UAC ask
						UISystemPopUp.Show(new SystemPopupInfo(920860010, SelectRepresentCharacter, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, new string[] { info._Name }), false);
						break;
				}
			}
		}
	}

	private void SelectRepresentCharacter()
	{
		// Checked again because the selection can change while the popup is open.
		if (_selectedSlotCode > 0)
		{
			ProtocolManager.Instance.characterProtocol.RequestRepresentCharacter(_selectedSlotCode);
		}
	}

	protected void OnClickRotate(ref POINTER_INFO ptr)
	{
		// Only drags rotate the character, by their horizontal delta.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			SingletonGameObjectBase<CharacterSelector>.Instance.RotateCharacter(ptr.inputDelta.x);
		}
	}
	#endregion Input
}
