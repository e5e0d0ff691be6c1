/*
 * Shows a popup where the player types a character name and asks the lobby character manager to
 * create a character with it. Setup fills the localized texts and disables OK, and it writes to
 * the title, message and OK controls directly, so SetChild must have found them first. Each text
 * change trims the name and caps its length, and only a value that needed no change is checked for
 * validity, which decides whether OK is enabled. Closing, by button or by back input, runs the
 * optional callback and then destroys the container.
 */
using System;
using UnityEngine;

public class UICharacterNameCheck : UIContainerBase
{
	/// <summary>
	/// Optional callback that runs on close, before the container closes; when it is null nothing
	/// extra happens.
	/// </summary>
	private Action _closeEvent;

	protected BTButton _btnPopUpBg;
	protected SpriteText _txtTitle;
	protected UIButton _btnOk;
	protected UIButton _btnClose;
	protected BTButton _btnMentBg;
	protected SpriteText _txtMent;
	protected UITextField _tefName;

	#region Static
	public static string GetDefaultName()
	{
		return "UICharacterNameCheck";
	}

	public static UICharacterNameCheck Create(Action closeEvent = null)
	{
		var ui = Create<UICharacterNameCheck>(GetDefaultName(), 351065, false, null);
		// Setup runs right after creation, so the callback and texts are in place before any
		// input.
		ui.Setup(closeEvent);
		return ui;
	}
	#endregion Static

	#region Override
	protected override void SetActivatedInputBack()
	{
		// Turns on back input handling; OnInputBack then closes the popup the same way the close
		// button does.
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
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		// _btnPopUpBg
		_btnPopUpBg = FindChildComponent<BTButton>(transform, "_btnPopUpBg");
		// When the popup background is not found, none of the other controls are looked up or
		// bound.
		if (_btnPopUpBg != null)
		{
			// _txtTitle
			_txtTitle = FindChildComponent<SpriteText>(_btnPopUpBg.transform, "_txtTitle");

			// _btnOk
			_btnOk = FindChildComponent<UIButton>(_btnPopUpBg.transform, "_btnOk");
			_btnOk.SetInputDelegate(OnClickOk);
			// _btnClose
			_btnClose = FindChildComponent<UIButton>(_btnPopUpBg.transform, "_btnClose");
			_btnClose.SetInputDelegate(OnClickClose);

			// _btnMentBg
			_btnMentBg = FindChildComponent<BTButton>(_btnPopUpBg.transform, "_btnMentBg");
			if (_btnMentBg != null)
			{
				// _txtMent
				_txtMent = FindChildComponent<SpriteText>(_btnMentBg.transform, "_txtMent");

				_tefName = FindChildComponent<UITextField>(_btnMentBg.transform, "_tefName");
				// Focus clears the field, commit runs the validity check, and every edit goes
				// through trimming and length capping.
				_tefName.SetFocusDelegate(OnFocusCharacterName);
				_tefName.SetCommitDelegate(OnSubmitCharacterName);
				_tefName.SetValueChangedDelegate(OnValueChangeCharacterName);
			}
		}
	}
	#endregion Override

	#region UI
	public void Setup(Action closeEvent)
	{
		_closeEvent = closeEvent;

		_txtTitle.Text = LocalizationUtil.GetMent(920260201);
		_txtMent.Text = LocalizationUtil.GetMent(920260202);
		_btnOk.Text = LocalizationUtil.GetMent(920800001);
		// OK stays disabled until CheckValidCharacterName accepts the current text.
		_btnOk.controlIsEnabled = false;
	}

	protected void OnClickOk(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			PlayClickAction(ptr.targetObj.transform);
			PlayUISound(UIConstants.UISound.button_basic);

			// A rejected name empties the field so the player types it again; a successful call
			// does not close the popup from here.
			if (SingletonBase<LobbyCharacterManager>.Instance.TryCreateCharacter(_tefName.Text) == false)
			{
				_tefName.Text = string.Empty;
			}
		}
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickClose();
		}
	}

	private void OnClickClose()
	{
		// Shared by the button and by back input, so it uses _btnClose's transform rather than the
		// tapped object.
		PlayClickAction(_btnClose.transform);
		PlayUISound(UIConstants.UISound.button_return);

		if (_closeEvent != null)
			_closeEvent();

		Close();
	}

	private void OnFocusCharacterName(UITextField field)
	{
		field.Text = string.Empty;
	}

	private void OnSubmitCharacterName(IKeyFocusable obj)
	{
		CheckValidCharacterName();
	}

	private void CheckValidCharacterName()
	{
		_btnOk.controlIsEnabled = SingletonBase<LobbyCharacterManager>.Instance.IsValidCharacterName(_tefName.Text);
	}

	private void OnValueChangeCharacterName(IUIObject obj)
	{
		string value = _tefName.Text.Trim();
		// For example, with a limit of 8, "  abcdefghij " trims to ten characters and is cut to
		// "abcdefgh".
		if (value.Length > SingletonBase<LobbyCharacterManager>.Instance.MAX_NAME_LENGTH)
		{
			_tefName.Text = value.Substring(0, SingletonBase<LobbyCharacterManager>.Instance.MAX_NAME_LENGTH);
		}
		else
		{
			// Text that trimming changed is written back without a check, so validation runs only
			// when the text is already trimmed and within the limit.
			if (value != _tefName.Text)
			{
				_tefName.Text = value;
			}
			else
			{
				CheckValidCharacterName();
			}
		}
	}
	#endregion UI
}
