/*
 * A modal rune-compose info popup with a localized title, an OK button and a scrolling list. The
 * list rows come from UIRuneComposeInfoSlotRoot, built in OpenProccess. The close button, the OK
 * button and the back input all end in Close, and CloseProccess then destroys the container.
 */
using UnityEngine;

public class UIRuneComposeInfo : UIContainerBase
{
	protected BTButton _imgBg;
	protected UIButton _btnClose;
	protected UIButton _btnOk;

	protected SpriteText _txtOk;
	protected SpriteText _txtTitle;
	protected UIScrollList _scrList;

	public static string GetDefaultName()
	{
		return "UIRuneComposeInfo";
	}

	// Input, Touch Block 형태 만들 때,
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	public override void OnInputBack()
	{
		OnClickClose();
	}

	#region override
	protected override void CloseProccess()
	{
		base.CloseProccess();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	#endregion

	/// <summary>
	/// Setup reads _txtTitle and _txtOk, so the child lookups in SetChild must already have run on
	/// the instance returned here.
	/// </summary>
	public static UIRuneComposeInfo Create()
	{
		UIRuneComposeInfo uiContainer = Create<UIRuneComposeInfo>(GetDefaultName(), 351276, false);

		uiContainer.Setup();

		return uiContainer;
	}
	protected override void SetChild()
	{
		base.SetChild();

		// Find
		_imgBg = FindChildComponent<BTButton>(transform, "_imgBg");

		// Button
		_btnClose = AddInputDelegate<UIButton>(_imgBg.transform, "_btnClose", OnClickClose);
		_btnOk = AddInputDelegate<UIButton>(_imgBg.transform, "_btnOk", OnClickOk);

		// Text
		_txtOk = FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
		_txtTitle = FindChildComponent<SpriteText>(_imgBg.transform, "_txtTitle");

		// List
		_scrList = FindChildComponent<UIScrollList>(_imgBg.transform, "_scrList");
	}
	/// <summary>
	/// Texts are set before Open so the popup never shows empty labels.
	/// </summary>
	void Setup()
	{
		// Text
		_txtTitle.Text = LocalizationUtil.GetMent(920266701);
		_txtOk.Text = LocalizationUtil.GetMent(920266706);

		// Open
		Open();

		// Effect
		TransformEffect(transform);
	}
	
	protected override void OpenProccess()
	{
		base.OpenProccess();

		// The slot rows are built on each open, under _scrList.
		UIRuneComposeInfoSlotRoot.Create(_scrList);
	}

	#region Button Input
	/// <summary>
	/// Only taps count; other pointer events on the button are ignored. Other UI targets are
	/// cleared except this pointer before the return sound and click action play.
	/// </summary>
	public void OnClickClose(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		PlayUISound(UIConstants.UISound.button_return);
		PlayClickAction(ptr.targetObj.transform);

		OnClickClose();
	}
	/// <summary>
	/// Same tap filter and detargeting as the close handler, but with the basic sound. Pressing OK
	/// only closes the popup.
	/// </summary>
	public void OnClickOk(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		PlayUISound(UIConstants.UISound.button_basic);
		PlayClickAction(ptr.targetObj.transform);

		OnClickClose();
	}
	public void OnClickClose()
	{
		Close();
	}
	#endregion

}
