/*
 * Shows a boss's name and line, counts ShowTime down while open, and closes on timeout or on a
 * tap. Closing goes through CloseProccess, which destroys the container by name and then runs the
 * stored action once.
 */
using System;
using UnityEngine;

/// <summary>
/// The boss's words when it first appears in a stage: its name and its ment (the ment_code of its
/// row). A tap, or ShowTime seconds, closes it and runs the action given to Create.
/// </summary>
public class UIStageBossMent : UIContainerBase
{
	protected const float ShowTime = 3f;

	protected BTButton _btnOutBg;
	protected Transform _lowerCenterContainer;
	protected SpriteText _txtBossName;
	protected SpriteText _txtMent;

	protected Action _closeAction;
	protected float _remainTime;

	public static string GetDefaultName()
	{
		return "UIStageBossMent";
	}

	public static UIStageBossMent Create(int bossObjectCode, Action closeAction)
	{
		UIStageBossMent container = UIContainerBase.Create<UIStageBossMent>(GetDefaultName(), 351184);
		if (container != null)
			container.Setup(bossObjectCode, closeAction);
		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);

		// The action is taken and cleared before it runs. A second close, or a close started by
		// the action itself, therefore cannot run it again.
		Action closeAction = _closeAction;
		_closeAction = null;
		if (closeAction != null)
			closeAction();
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = SetInputDelegate<BTButton>(transform, "_btnOutBg", OnClickClose);
		_lowerCenterContainer = _btnOutBg.transform.FindChild("_lowerCenterContainer");
		if (_lowerCenterContainer == null)
			_lowerCenterContainer = _btnOutBg.transform;
		_txtBossName = FindChildComponent<SpriteText>(_lowerCenterContainer, "_txtBossName");
		_txtMent = FindChildComponent<SpriteText>(_lowerCenterContainer, "_txtMent");
	}

	public void Setup(int bossObjectCode, Action closeAction)
	{
		_closeAction = closeAction;
		_remainTime = ShowTime;

		// The anchor is set only when a separate _lowerCenterContainer was found; otherwise the
		// texts sit directly on the background button.
		if (_lowerCenterContainer != _btnOutBg.transform)
			UIContainerBase.SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);
		_txtBossName.Text = LocalizationUtil.FindName(bossObjectCode);
		_txtMent.Text = LocalizationUtil.FindMent(bossObjectCode);
		Open();
	}

	protected void Update()
	{
		// The countdown runs only while _isOpened is set, so it stops asking to close once the
		// container is no longer open.
		if (!_isOpened)
			return;

		_remainTime -= Time.deltaTime;
		if (_remainTime <= 0f)
			Close();
	}

	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		Close();
	}
}
