using System;
using UnityEngine;

/// <summary>
/// "Touch to start" over the title screen: a tap anywhere (or AutoLogin calling OnClickStart) runs
/// the start action given to Create once, then the screen closes.
/// </summary>
public class UIStartGame : UIContainerBase
{
	protected BTButton _btnOutBG;
	protected Action _startAction;

	public static string GetDefaultName()
	{
		return "UIStartGame";
	}

	public static UIStartGame Create(Action startAction)
	{
		UIStartGame container = UIContainerBase.Create<UIStartGame>(GetDefaultName(), 351189);
		container.Setup(startAction);
		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	public override void OnInputBack()
	{
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBG = UIContainerRoot.SetInputDelegate<BTButton>(transform, "_btnOutBG", OnClickStart);
	}

	public void Setup(Action startAction)
	{
		_startAction = startAction;
		Open();
	}

	protected void OnClickStart(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		OnClickStart();
	}

	public void OnClickStart()
	{
		// The action is taken before it runs, so a second tap cannot start the game twice.
		Action startAction = _startAction;
		_startAction = null;
		Close();

		if (startAction != null)
			startAction();
	}
}
