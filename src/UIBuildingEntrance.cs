/*
 * Shows the entrance panel of a village building or an interaction point: a name line, an NPC
 * portrait, paged dialogue, up to four action buttons per setup and an exit button. One Setup
 * overload reads the NPC, the dialogue and the button labels from the data table for a building
 * sequence. The other overload takes them from the caller. Both overloads store the click
 * callbacks, build the buttons, refresh character positions and switch the village mode. Taps on
 * the dialogue background turn its pages, back input acts like exit, and Refresh reaches into a
 * child mode-state control for one script type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;

public class UIBuildingEntrance : UIContainerBase
{
	/// <summary>
	/// Upper bound on action slots. Both CreateActionButton overloads loop exactly this many times,
	/// so any name array passed in must hold at least this many entries.
	/// </summary>
	private const int maxActionCount = 4;

	/// <summary>
	/// Indexes of the created action buttons for SetButtonControllEnable: the first action (normal
	/// mode) and the second (the ranked mode beside it).
	/// </summary>
	public static class BtnName
	{
		public const int Nomal = 0;
		public const int Top = 1;
	}
	private Transform _upperLeftContainer;
	private Transform _lowerRightContainer;
	private Transform _middleCenterContainer;
	private Transform _lowerCenterContainer;
	private Transform _mentContainer;
	private UIButton _uiBtnExit;
	private BTButton _uiBtnMentBackground_1;
	private PackedSprite _uiImgNext;
	private SimpleSprite _uiImgNpc;
	private SpriteText _uitxtName;
	private SpriteText _uitxtMent;
	private SpriteText _uitxtName_dynamic;
	private SpriteText _uitxtMent_dynamic;
	private SpriteText _uitxtNext;
	private int _buildingSeq;
	/// <summary>
	/// Created action buttons in creation order. Only slots with a non-empty name get a button, so
	/// a list index is not the slot index when slots are skipped: names {A, null, C, null} give
	/// list entries 0 and 1 for slots 0 and 2. SetBtnText, SetBtnEnable, SetButtonControllEnable
	/// and SetBtnLock all index this list.
	/// </summary>
	private List<UIButton> _uiBtnBuildingAction = new List<UIButton>();
	/// <summary>
	/// Callbacks by slot index. The four click handlers read entries 0 to 3 and skip null ones. The
	/// string overload of Setup replaces this whole array with the caller's array.
	/// </summary>
	private System.Action[] _actionButtonClickEvents = new System.Action[maxActionCount];
	private System.Action _exitButtonClickEvent;
	
	/// <summary>
	/// Index of the dialogue page on screen within _mentList. nextMent advances it, and ShowMent
	/// appends new pages to the list.
	/// </summary>
	private int _mentIdx;
	private List<string> _mentList = new List<string>();
	private string _buildingName;
	private string _npcName;
	
	protected PackedSprite _imgRaidState;
	
	/// <summary>
	/// Chooses the _dynamic pair of name and dialogue labels over the plain pair. It is set first
	/// in each Setup because every later text write reads it.
	/// </summary>
	private bool _isDynamic;
	
	public static string GetDefaultName()
	{
		return "UIBuildingEntrance";
	}
	
	public static UIBuildingEntrance Create()
	{
		UIBuildingEntrance uiContainer = Create<UIBuildingEntrance>(GetDefaultName(), 351061);
		return uiContainer;
	}
	
	protected override void SetActivatedInputBack ()
	{
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack ()
	{
		OnClickExit();
	}
	
	protected override void _Awake()
	{
		// Opens as soon as the component wakes, before either Setup has filled it.
		Open();
	}
	
	protected override void SetChild()
	{
		_upperLeftContainer = transform.FindChild("_upperLeftContainer");
		
		_uiBtnExit = UIContainerRoot.AddInputDelegate<UIButton>(_upperLeftContainer, "_uiBtnExit", ClickExitButton);
		_uiBtnExit.Text = LocalizationUtil.GetMent(920201001);
		
		_middleCenterContainer = transform.FindChild("_middleCenterContainer");
		_lowerRightContainer = transform.FindChild("_lowerRightContainer");
		_lowerCenterContainer = transform.FindChild("_lowerCenterContainer");

		SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);
		SetAnchorPosition(_upperLeftContainer, UIConstants.Anchor.Upper_Left);
		SetAnchorPosition(_lowerRightContainer, UIConstants.Anchor.Lower_Center);
		SetAnchorPosition(_middleCenterContainer, UIConstants.Anchor.Middle_Center);
		// Children are found by name, so these strings must match the prefab hierarchy. The
		// dialogue labels and the next indicator sit under _mentContainer, which is inside the
		// lower-center container.
		_mentContainer = _lowerCenterContainer.FindChild("_mentContainer");
		_uiBtnMentBackground_1 = FindChildComponent<BTButton>(_mentContainer, "_uiBtnMentBackground_1");
		_uiImgNext = FindChildComponent<PackedSprite>(_mentContainer, "_uiImgNext");
		_uitxtNext = FindChildComponent<SpriteText>(_mentContainer, "_uitxtNext");
		_uitxtNext.Text = LocalizationUtil.GetMent(920203301);
		_uiImgNpc = FindChildComponent<SimpleSprite>(_lowerCenterContainer, "_uiImgNpc");
		_uitxtName = FindChildComponent<SpriteText>(_mentContainer, "_uitxtName");
		_uitxtMent = FindChildComponent<SpriteText>(_mentContainer, "_uitxtMent");
		_uitxtName_dynamic = FindChildComponent<SpriteText>(_mentContainer, "_uitxtName_dynamic");
		_uitxtMent_dynamic = FindChildComponent<SpriteText>(_mentContainer, "_uitxtMent_dynamic");
	}
	
	public void Setup(int buildingSeq, System.Action action1ButtonEvent, System.Action action2ButtonEvent, System.Action action3ButtonEvent, System.Action action4ButtonEvent, 
						System.Action exitButtonEvent, bool isDynamic = false)
	{
		_buildingSeq = buildingSeq;
		
		_isDynamic = isDynamic;
		// BuildingBase
		BuildingBase buildingBase = SingletonGameObjectBase<ObjectManager>.Instance.GetBuilding(_buildingSeq);
		// With no building for the sequence, nothing further happens: no callbacks are stored, no
		// buttons are built and the village mode stays as it was.
		if (buildingBase == null)
		{
			return;
		}
		
		// NPC
		int npcCode = (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(buildingBase._ObjectCode, "npc_code");
		// The building name is set before the NPC. ShowName needs both strings, so the name label
		// is written once SetNpc supplies the NPC name.
		SetBuildingName(LocalizationUtil.FindName(buildingBase._ObjectCode));
		SetNpc(npcCode);
		
		if (npcCode > 0)
		{
			// Range with integer arguments excludes the upper bound, so this picks 1, 2 or 3. It
			// then reads column shop_ment1_code, shop_ment2_code or shop_ment3_code of the NPC
			// row.
			int mentRand = UnityEngine.Random.Range(1, 4);
			int mentCode = (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(npcCode, "shop_ment" + mentRand.ToString() + "_code");
			// Resets paging so the new dialogue starts at its first page and drops pages left from
			// an earlier setup.
			_mentIdx = 0;
			_mentList.Clear();
			ShowMent(LocalizationUtil.GetMent(mentCode), _isDynamic);
		}
		
		// 버튼 셋팅
		_actionButtonClickEvents[0] = action1ButtonEvent;
		_actionButtonClickEvents[1] = action2ButtonEvent;
		_actionButtonClickEvents[2] = action3ButtonEvent;
		_actionButtonClickEvents[3] = action4ButtonEvent;
		_exitButtonClickEvent = exitButtonEvent;
		
		CreateActionButton();

		// Both overloads end by refreshing character positions and switching the village mode;
		// this overload selects BuildingEntrance.
		SingletonGameObjectBase<CharacterManager>.Instance.RefreshPosition();
		SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.BuildingEntrance);
	}
	
	/// <summary>
	/// Fills the panel from caller-supplied strings instead of table data. btnNames needs at least
	/// maxActionCount entries. btnActions becomes the callback array itself, so its slots must line
	/// up with btnNames. _mentList and _mentIdx are not reset here, so ShowMent appends to any
	/// pages already held.
	/// </summary>
	public void Setup(string buildingName, string npcName, string ment, string[] btnNames, System.Action[] btnActions, System.Action exitAction, bool isDynamic = false)
	{
		_isDynamic = isDynamic;
		
		SetBuildingName(buildingName);
		SetNpcName(npcName);
		
		ShowMent(ment, _isDynamic);

		_actionButtonClickEvents = btnActions;
		_exitButtonClickEvent = exitAction;
		CreateActionButton(btnNames);
		SingletonGameObjectBase<CharacterManager>.Instance.RefreshPosition();
		// Selects StatueInterection mode rather than BuildingEntrance.
		SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.StatueInterection);
	}
	
	private void SetBuildingName(string buildingName)
	{
		_buildingName = buildingName;
		ShowName(_isDynamic);
	}
	
	private void SetNpcName(string npcName)
	{
		_npcName = npcName;
		ShowName(_isDynamic);
	}
	
	private void ShowName(bool isDynamic = false)
	{
		// Writes nothing until both the building name and the NPC name are set. Whichever of
		// SetBuildingName or SetNpcName runs first only stores its value.
		if (string.IsNullOrEmpty(_buildingName) || string.IsNullOrEmpty(_npcName))
		{
			return ;
		}		
		
		// The two colors enter the text through their string forms, one ahead of the bracketed
		// building name and one ahead of the NPC name. For building Forge and NPC Npc, the text is
		// the first color, "[Forge] ", the second color, then "Npc".
		Color _color_green = new Color(178.0f/255.0f, 254.0f/255.0f, 79.0f/255.0f);
		Color _color_yellow = new Color(1.0f, 251.0f/255.0f, 146.0f/255.0f);
		
		if (!isDynamic)
		{
			_uitxtName.Text = _color_green + "["+ _buildingName +"] " + _color_yellow + _npcName;
		}
		else
		{
			_uitxtName_dynamic.Text = _color_green + "["+ _buildingName +"] " + _color_yellow + _npcName;
		}
		
	}
	
	private void SetNpc(int npcCode)
	{
		if (npcCode > 0)
		{
			// Setting the NPC name completes the pair, so ShowName fills the name label here.
			SetNpcName(LocalizationUtil.FindName(npcCode));

			int imgPathKey = 0;
			int atlasPathKey = 0;
			int height = 0;
			// Fills the atlas key, height and image key by reference; these then select the
			// portrait drawn on _uiImgNpc.
			UIConstants.UIConst.GetNpcIconInfo(npcCode, ref atlasPathKey, ref height, ref imgPathKey);
			ChangeSimpleSprite(_uiImgNpc, imgPathKey, atlasPathKey, height, false, null, false);
		}
		else
		{
			(_isDynamic ? _uitxtName_dynamic : _uitxtName).Text = "?????";
			_uiImgNpc.SetTexture((Texture2D)null);
		}
	}
	
	/// <summary>
	/// Moves only the dialogue label currently in use along x and keeps its y and z.
	/// </summary>
	public void SetMentPositionX(float x)
	{
		if (!_isDynamic)
		{
			_uitxtMent.transform.localPosition = new Vector3(x, _uitxtMent.transform.localPosition.y, _uitxtMent.transform.localPosition.z) ;
		}
		else
		{
			_uitxtMent_dynamic.transform.localPosition = new Vector3(x, _uitxtMent_dynamic.transform.localPosition.y, _uitxtMent_dynamic.transform.localPosition.z) ;
		}
	}

	private void ShowMent(string ment, bool isDynamic = false)
	{
		// Null or empty dialogue leaves the list, the label and the next indicator untouched.
		if (string.IsNullOrEmpty(ment))
		{
			return ;
		}
		
		// Runs the dialogue through StringReplace, with the hero's name as the single replacement
		// value, before splitting it into pages.
		Constants.StringReplace newStr = new Constants.StringReplace(ment, new string[]{SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name});
		ment = newStr._NewText;

		// Blank lines separate pages. For lines A, B, a blank line, then C: A and B collect into
		// "A\nB\n", the blank line trims the trailing newline and stores "A\nB", and C is stored
		// after the loop as "C\n" with its newline kept. Consecutive blank lines add no empty
		// page, because newMent is empty at that point.
		string[] texts = ment.Split('\n');
		string newMent = string.Empty;
		
		for (int i = 0; i < texts.Length; i++) 
		{
			if (texts[i] == string.Empty)
			{
				if (newMent != string.Empty)
				{
					newMent = newMent.Remove(newMent.Length -1);
					_mentList.Add(newMent);
					newMent = string.Empty;
				}
			}
			else
			{
				newMent += texts[i] + '\n';
			}
		}
		
		if (newMent != string.Empty)
		{
			_mentList.Add(newMent);
		}
		
		int mentCount = _mentList.Count;
		
		// With two or more pages, the next indicator is shown and bobs toward (450, 75, -30) in
		// endless yoyo loops. Taps on the dialogue background then turn pages. The tween joins the
		// container's other tweens in _hotweenList.
		if (1 < mentCount)
		{
			_uiImgNext.Hide(false);
			Holoville.HOTween.Tweener t = Holoville.HOTween.HOTween.To(_uiImgNext.transform, 0.5f, 
						new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(450 ,75, -30)).Loops(-1, Holoville.HOTween.LoopType.Yoyo)
						.Ease(Holoville.HOTween.EaseType.EaseOutCubic));
			_hotweenList.Add(t);
			_uitxtNext.gameObject.SetActive(true);
			// Removing the delegate before adding it keeps a single registration when ShowMent
			// runs again on the same panel.
			_uiBtnMentBackground_1.RemoveInputDelegate(ClickMentButton);
			_uiBtnMentBackground_1.AddInputDelegate(ClickMentButton);
		}
		else
		{
			// With a single page, the indicator is hidden and paging is detached.
			NoMoreMentProcess();
		}
		
		// Callers pass _isDynamic here, so this writes the same label that nextMent
		// later writes.
		if (!isDynamic)
		{
			_uitxtMent.Text = _mentList[_mentIdx];
		}
		else
		{
			_uitxtMent_dynamic.Text = _mentList[_mentIdx];
		}
	}
	
	
	private void NoMoreMentProcess()
	{
		HideNextImgae();
		_uiBtnMentBackground_1.RemoveInputDelegate(ClickMentButton);
	}

	/// <summary>
	/// Puts the indicator back at its rest position (455, 73, -30), hides it and its caption, and
	/// detaches the page-turn handler.
	/// </summary>
	private void HideNextImgae()
	{
		_uiImgNext.transform.localPosition = new Vector3(455, 73, -30);
		_uiBtnMentBackground_1.RemoveInputDelegate(ClickMentButton);
		_uiImgNext.Hide(true);
		_uitxtNext.gameObject.SetActive(false);
	}

	private void nextAnimComplete()
	{
		_uiImgNext.Color = new Color(1f, 1f, 1f, 1f) ;
	}
	
	/// <summary>
	/// Reads button labels from columns function_btn1 to function_btn4 of the building's table row.
	/// A code of 0 or less leaves that slot null, so no button is made for it.
	/// </summary>
	private void CreateActionButton()
	{
		BuildingBase buildingBase = SingletonGameObjectBase<ObjectManager>.Instance.GetBuilding(_buildingSeq);
		if (buildingBase == null)
		{
			return;
		}
		
		// Button Text Setting
		string[] actionBtnNames = new string[maxActionCount];
		for (int i = 0; i < maxActionCount; i++) 
		{
			int actionBtnCode = (int)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(buildingBase._ObjectCode, "function_btn"+(i+1).ToString());
			if (actionBtnCode > 0)
			{
				actionBtnNames[i] = LocalizationUtil.GetMent(actionBtnCode);
			}
		}

		CreateActionButton(actionBtnNames);
	}

	private void CreateActionButton(string[] btnNames)
	{
		for (int i = 0; i < maxActionCount; i++) 
		{
			if (!string.IsNullOrEmpty(btnNames[i]))
			{
				// Position depends on how many buttons already exist, not on the slot. The first
				// button goes at x 502, then 302, 102 and -98, so buttons fill right to left with
				// no gaps for skipped slots.
				UIButton uiActionBtn = CreateChild<UIButton>(_lowerRightContainer, 351011, "_uiBtnAction"+i.ToString(), new Vector3(502 - (200 * _uiBtnBuildingAction.Count), 80, -60));
				uiActionBtn.Text = btnNames[i];

				// The delegate follows slot index i, so each button fires its own slot's callback
				// even when earlier slots were skipped.
				switch (i) 
				{
				case 0: uiActionBtn.AddInputDelegate(ClickActionOneButton); break;
				case 1:	uiActionBtn.AddInputDelegate(ClickActionTwoButton); break;
				case 2:	uiActionBtn.AddInputDelegate(ClickActionThreeButton); break; 
				case 3:	uiActionBtn.AddInputDelegate(ClickActionFourButton); break;
				default: break;
				}
				
				_uiBtnBuildingAction.Add(uiActionBtn);
			}
		}
	}

	private void nextMent()
	{
		// Advances only while a later page exists; once the last page is shown, NoMoreMentProcess
		// detaches the tap handler. With three pages, a tap shows page 1, the next tap shows page
		// 2, and since 2 + 1 equals 3, paging stops.
		if (_mentIdx + 1 < _mentList.Count)
		{
			_mentIdx++;
			if (!_isDynamic)
			{
				_uitxtMent.Text = _mentList[_mentIdx];
			}
			else
			{
				_uitxtMent_dynamic.Text = _mentList[_mentIdx];
			}
			if (_mentIdx + 1 == _mentList.Count)
			{
				NoMoreMentProcess();
			}
		}
	}
	
	public void SetBtnText(int index, string text)
	{
		// Index is a position in _uiBtnBuildingAction; indexes past its end are ignored.
		if (_uiBtnBuildingAction.Count > index && _uiBtnBuildingAction[index] != null)
		{
			_uiBtnBuildingAction[index].Text = text;
		}
	}
	
	
	public void SetBtnLock(int index, int lockValueCode)
	{
		// Adds a building-type lock overlay under the button. The index is used directly, so it
		// must refer to an existing button.
		UIImgContentsLock.Create(_uiBtnBuildingAction[index].transform, UIImgContentsLock.LockType.Building, lockValueCode);
	}
	
	public void SetBtnEnable(int index, bool isEnable)
	{
		if (_uiBtnBuildingAction.Count > index && _uiBtnBuildingAction[index] != null)
		{
			// Deactivates the whole button object, which hides it. SetButtonControllEnable instead
			// keeps the button visible and only toggles its input.
			_uiBtnBuildingAction[index].gameObject.SetActive(isEnable);
		}
	}
	
	public void SetButtonControllEnable(int index, bool isEnable)
	{
		if (_uiBtnBuildingAction.Count > index && _uiBtnBuildingAction[index] != null)
		{
			_uiBtnBuildingAction[index].controlIsEnabled = isEnable;
		}
	}
	
	/// <summary>
	/// On tap, shows a system popup with a single OK button.
	/// </summary>
	private void ClickUpgradeButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			SystemPopupInfo popupInfo = new SystemPopupInfo(920101001, null, UISystemPopUp.ButtonTextCode.OK);
			UISystemPopUp.Show(popupInfo);
		}
	}
	
	/// <summary>
	/// Each action handler reacts only to TAP. It releases other pointer targets, plays the click
	/// animation and sound, then invokes its slot's callback if one is set.
	/// </summary>
	private void ClickActionOneButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			if (_actionButtonClickEvents[0] != null)
			{
				_actionButtonClickEvents[0]();
			}
		}
	}
	
	private void ClickActionTwoButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			if (_actionButtonClickEvents[1] != null)
			{
				_actionButtonClickEvents[1]();
			}
		}
	}
	
	private void ClickActionThreeButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			if (_actionButtonClickEvents[2] != null)
			{
				_actionButtonClickEvents[2]();
			}
		}
	}
	
	private void ClickActionFourButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			if (_actionButtonClickEvents[3] != null)
			{
				_actionButtonClickEvents[3]();
			}
		}
	}
	
	private void ClickExitButton(ref POINTER_INFO ptr)
	{	
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickExit();
		}
	}
	
	/// <summary>
	/// Shared by the exit button and back input, so the click animation always plays on the exit
	/// button. With no exit callback, only the feedback plays and the panel stays open.
	/// </summary>
	private void OnClickExit()
	{
		UIContainerRoot.PlayClickAction(_uiBtnExit.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		
		if (_exitButtonClickEvent != null)
		{
			_exitButtonClickEvent();
		}
	}
	
	/// <summary>
	/// A tap on the dialogue background turns one page; this handler is registered only while more
	/// pages remain.
	/// </summary>
	private void ClickMentButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			nextMent();
		}
	}
	
	public void SetActiveExitButton(bool isActive)
	{
		if (_uiBtnExit != null)
		{
			_uiBtnExit.gameObject.SetActive(isActive);
		}
	}
	
	/// <summary>
	/// States 0 and 1 hide the raid marker if it exists. State 2 creates the marker on first use
	/// and shows it. Other values change nothing.
	/// </summary>
	public void SetRaidState(int raidState)
	{
		switch(raidState)
		{
		case 0:
		case 1:
			if (_imgRaidState != null)
			{
				_imgRaidState.gameObject.SetActive(false);
			}
			break;
		case 2:
			if (_imgRaidState == null)
			{
				CreateRaidState();				
			}

			if (_imgRaidState != null)
			{
				_imgRaidState.gameObject.SetActive(true);
			}
			break;
		}
	}
	
	public void CreateRaidState()
	{
		// Attaches the marker to the first created action button at offset (-40, 50, -10). With no
		// buttons the marker stays null, so SetRaidState(2) then shows nothing.
		if (_imgRaidState == null && _uiBtnBuildingAction.Count > 0 && _uiBtnBuildingAction[0] != null)
		{
			_imgRaidState = CreateChild<PackedSprite>(_uiBtnBuildingAction[0].transform, 4465,  "UIImgRaidState", new Vector3(-40, 50, -10));
		}
	}	

	protected override void CloseProccess ()
	{
		// Destroys the container through the UI manager under its own name.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	public override void Refresh()
	{
		BuildingBase buildingBase = SingletonGameObjectBase<ObjectManager>.Instance.GetBuilding(_buildingSeq);
		if (buildingBase == null)
		{
			return;
		}
		
		// Only buildings whose script_name is Colosseum react. For them, the UIBtnModeState child
		// found directly under this panel is refreshed if present.
		string script_name = (string)SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.GetData(buildingBase._ObjectCode, "script_name");
		switch(script_name)
		{
		case "Colosseum":
			Transform btnModeState = transform.FindChild("UIBtnModeState");
			if (btnModeState != null)
			{
				UIBtnModeState uiBtnModeState = btnModeState.GetComponent<UIBtnModeState>();
				if (uiBtnModeState != null)
				{
					uiBtnModeState.Refresh();
				}
			}
			break;
		}
	}
}
