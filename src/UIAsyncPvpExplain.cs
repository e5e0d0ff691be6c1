/*
 * Shows a modal explanation popup. Create builds the container and calls Setup, which sets the
 * localized title and button text, adds one UIAsyncPvpExplainSlot to the scroll list, and then
 * opens with a transform effect. The close button, the accept button and the back input all end in
 * Close. CloseProccess then has the UI manager destroy the container by its name.
 */
using UnityEngine;

public class UIAsyncPvpExplain : UIContainerBase
{
	private BTButton _btOutBg;
	private BTButton _btInBg;
	private UIScrollList _scrList;
	private UIButton _btnClose;
	private UIButton _btnAccept;
	private SpriteText _txtAccept;
	private SpriteText _txtTitle;

	public UIAsyncPvpExplain() {}
	
	public static string GetDefaultName()
	{
	    return "UIAsyncPvpExplain";
	}
	
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickClose();
	}

	protected override void CloseProccess()
	{
	    base.CloseProccess();
	    SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	public static UIAsyncPvpExplain Create()
	{
	    UIAsyncPvpExplain ui = Create<UIAsyncPvpExplain>(GetDefaultName(), 4676);
	    
	    ui.Setup();   
		
	    return ui;
	}
	
	/// <summary>
	/// Each lookup searches under the object found just before it, so the order matters: _btInBg
	/// needs _btOutBg, the scroll list needs _btInBg, and _txtAccept needs the accept button.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		_btOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btOutBg");
		_btInBg = UIContainerRoot.FindChildComponent<BTButton>(_btOutBg.transform, "_btInBg");
		_scrList = UIContainerRoot.FindChildComponent<UIScrollList>(_btInBg.transform, "_scrList");

		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_btOutBg.transform, "_btnClose", OnClickClose);
		_btnAccept = UIContainerRoot.AddInputDelegate<UIButton>(_btOutBg.transform, "_btnAccept", OnClickAccept);

		_txtAccept = UIContainerRoot.FindChildComponent<SpriteText>(_btnAccept.transform, "_txtAccept");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btOutBg.transform, "_txtTitle");
	}

	/// <summary>
	/// The slot goes into the list before Open, so the popup already has its content when it first
	/// shows.
	/// </summary>
	public void Setup()
	{
		_txtTitle.Text = LocalizationUtil.GetMent(920291022);
		_txtAccept.Text = LocalizationUtil.GetMent(920291026);
		
		UIAsyncPvpExplainSlot slot = UIAsyncPvpExplainSlot.Create(_btInBg.transform, new Vector3(0f, 0f, 0f));
		slot.Setup();
		_scrList.AddItem(slot.gameObject);

		Open();
		UIContainerRoot.TransformEffect(transform);
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);

		OnClickClose();
	}

	/// <summary>
	/// Same steps as the close handler except for the sound. Non-tap events are ignored, and
	/// accepting does nothing beyond closing the popup.
	/// </summary>
	protected void OnClickAccept(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);

		OnClickClose();
	}

	public void OnClickClose()
	{
		Close();
	}
}
