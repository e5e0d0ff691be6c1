/*
 * Shows a ping readout in the LowBaseLine group; Setup anchors the container to the lower left,
 * and SetPing writes whatever string the caller passes. The back key is not claimed.
 */
using UnityEngine;

public class UIPartyPing : UIContainerBase {
	protected Transform _lowerLeftContainer;
	protected SpriteText _txtPing;

	public static string GetDefaultName()
	{
		return "UIPartyPing";
	}

	public static UIPartyPing Create()
	{
		UIPartyPing ui = UIContainerBase.Create<UIPartyPing>(GetDefaultName(), UIGroupConstants.UIGroup.LowBaseLine);
		ui.Setup();

		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		// Will Override (set _IsActivatedInputBack)
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_lowerLeftContainer = UIContainerRoot.FindChildComponent<Transform>(this.transform, "_lowerLeftContainer");
		_txtPing = UIContainerRoot.FindChildComponent<SpriteText>(_lowerLeftContainer, "_txtPing");
	}

	public void Setup()
	{
		SetAnchorPosition(_lowerLeftContainer, UIConstants.Anchor.Lower_Left);
	}

	public void SetPing(string ping)
	{
		// No formatting is applied; for example, "42" becomes "pingMs : 42".
		_txtPing.Text = "pingMs : " + ping;
	}
}
