/*
 * Shows a full-screen maintenance image chosen by the client language, with one button that opens
 * Facebook. Create builds the container, then Setup fills the button label, swaps in the
 * language's image and opens the screen. The back key is switched off, so the Facebook button is
 * the only thing that responds.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIMaintenance : UIContainerBase
{
	protected BTButton	_btnOutBG;
	protected SimpleSprite	_imgBG;
	protected UIButton	_btnFacebook;
	protected UIText	_txtFacebook;

	public static string GetDefaultName()
	{
		return "UIMaintenance";
	}

	public static UIMaintenance Create()
	{
		UIMaintenance container = UIContainerBase.Create<UIMaintenance>(GetDefaultName(), 1255039);
		container.Setup();
		return container;
	}

	/// <summary>
	/// Back input is turned off and OnInputBack is empty, so the back key leaves this screen in
	/// place.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack	= false;
	}

	public override void OnInputBack()
	{
	}

	protected override void _Awake()
	{		
	}

	protected	override void	CloseProccess()
	{
	}
	
	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBG				= UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBG");

		_imgBG					= UIContainerRoot.FindChildComponent<SimpleSprite>(_btnOutBG.transform, "_imgBG");

		_btnFacebook			= UIContainerRoot.SetInputDelegate<UIButton>(_btnOutBG.transform, "_btnFacebook", OnClickFacebook);
		_txtFacebook			= UIContainerRoot.FindChildComponent<UIText>(_btnFacebook.transform, "_txtFacebook");
	}

	public void Setup()
	{
		_txtFacebook.Text		= LocalizationUtil.GetMent(920800001);

		SetMainImage();
		Open();
	}

	private void SetMainImage()
	{
		int imageCode = 1255040;
		// "us" and any language not listed get the first image code, "kr" gets its own, and "cn",
		// "th" and "tw" share a third.
		switch(LocalizationUtil.GetLanguage())
		{
		case "us":
			imageCode = 1255040;
			break;
		case "kr":
			imageCode = 1255041;
			break;
		case "cn":
		case "th":
		case "tw":
			imageCode = 1255042;
			break;
		default:
			imageCode = 1255040;
			break;
		}

		ChangeSimpleSprite(_imgBG, imageCode, 1280, 1280, false);
	}

    private void OnClickFacebook( ref POINTER_INFO ptr )
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Only a completed tap acts, and other touch targets are released before the click
			// feedback and the Facebook call run.
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
			UIContainerRoot.PlayClickAction(_btnFacebook.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_return, 1.0f);

            UrlManager.OpenFacebook();
		}
    }
}
