using UnityEngine;

/// <summary>
/// The title screen of the intro: a background with the game's logo, the brand image (shown once
/// the downloads are done, see ShowStartGameState) and the client version. It stays up through the
/// intro steps until the scene changes.
/// </summary>
public class UIIntroMain : UIContainerBase
{
	protected BTButton _btnOutBG;
	protected SimpleSprite _imgLogo;
	protected SimpleSprite _imgBI;
	protected SpriteText _txtVersion;

	public static string GetDefaultName()
	{
		return "UIIntroMain";
	}

	public static UIIntroMain Create()
	{
		UIIntroMain container = UIContainerBase.Create<UIIntroMain>(GetDefaultName(), 351126);
		container.Setup();
		return container;
	}

	protected override void SetActivatedInputBack()
	{
		// The intro screen is not closed by the back key.
		_IsActivatedInputBack = false;
	}

	public override void OnInputBack()
	{
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBG = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBG");
		_imgLogo = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnOutBG.transform, "_imgLogo");
		_imgBI = UIContainerRoot.FindChildComponent<SimpleSprite>(_btnOutBG.transform, "_imgBI");
		_txtVersion = UIContainerRoot.FindChildComponent<SpriteText>(_btnOutBG.transform, "_txtVersion");
	}

	public void Setup()
	{
		SetVersion(string.Empty);
		SetBI(false);
		Open();
	}

	public void SetVersion(string version)
	{
		if (_txtVersion != null)
			_txtVersion.Text = version;
	}

	/// <summary>
	/// Shows or hides the brand image.
	/// </summary>
	public void SetBI(bool isShow)
	{
		if (_imgBI != null)
			_imgBI.gameObject.SetActive(isShow);
	}
}
