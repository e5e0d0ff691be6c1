/*
 * Banner panel loaded from a prefab: an image drawn at 774 by 159, with a title and a subtitle
 * text beneath it.
 */
using UnityEngine;

public class UIEventForm_Banner : UIContainerRoot
{
	private SimpleSprite _imgBanner;

	private UIText _txtPackageTitle;

	private UIText _txtPackageSubTitle;

	private int _imgSizeX = 774;

	private int _imgSizeY = 159;

	public static string GetDefaultName()
	{
		return "UIEventForm_Banner";
	}

	public static UIEventForm_Banner Create(string txtTitle = "", string txtMent = "", int bgImgCode = 0)
	{
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351394, null, true) as GameObject;
		UIEventForm_Banner ui = prefab.AddComponent<UIEventForm_Banner>();
		ui.Setup(txtTitle, txtMent, bgImgCode);
		return ui;
	}

	protected void Awake()
	{
		this.SetChild();
	}

	protected void SetChild()
	{
		this._imgBanner = UIContainerRoot.FindChildComponent<SimpleSprite>(base.transform, "_imgBanner");
		// _imgBanner must exist, since both texts are searched beneath its transform.
		this._txtPackageTitle = UIContainerRoot.FindChildComponent<UIText>(this._imgBanner.transform, "_txtPackageTitle");
		this._txtPackageSubTitle = UIContainerRoot.FindChildComponent<UIText>(this._imgBanner.transform, "_txtPackageSubTitle");
	}

	public void Setup(string txtTitle, string txtMent, int bgImgCode)
	{
		// Setup skips the texts only when both are empty, and the image only when the code is 0,
		// so Create with its defaults leaves the prefab's own content.
		if (!string.IsNullOrEmpty(txtTitle) || !string.IsNullOrEmpty(txtMent))
		{
			this.SetText(txtTitle, txtMent);
		}
		if (bgImgCode != 0)
		{
			this.SetImg(bgImgCode);
		}
	}

	public void SetText(string txtTitle, string txtMent)
	{
		// Both texts are always overwritten, including empty ones.
		this._txtPackageTitle.Text = txtTitle;
		this._txtPackageSubTitle.Text = txtMent;
	}

	public void SetImg(int bgImgCode)
	{
		base.ChangeSimpleSprite(this._imgBanner, bgImgCode, this._imgSizeX, this._imgSizeY, false, null, false);
	}
}
