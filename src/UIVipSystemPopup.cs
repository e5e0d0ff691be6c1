/*
 * Shows a popup announcing the player's VIP level. Create returns the container already registered
 * under the default name, or builds a new one. In both cases Setup fills the localized texts,
 * shows the level as one or two digit sprites and plays the VIP sound. The Done button and the
 * back input both go through OnClickDone, which plays the click feedback and closes the popup, and
 * CloseProccess then destroys the container.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween;

public class UIVipSystemPopup : UIContainerBase
{
	protected BTButton _btnBg;
	protected PackedSprite _imgTitle;
	protected PackedSprite _imgVipLv0;
	protected PackedSprite _imgVipLv1;
	protected SpriteText _txtVipDescription;
	protected SpriteText _txtVipLvGet;
	protected UIButton _btnDone;
	protected SpriteText _txtDone;

	public static string GetDefaultName()
	{
		return "UIVipSystemPopup";
	}	
	
	/// <summary>
	/// Setup runs on both paths, so asking for a popup that is already open refreshes its texts and
	/// digits with the current level.
	/// </summary>
	public static UIVipSystemPopup Create()
	{
		UIVipSystemPopup container = null;
		
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{
			container = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIVipSystemPopup;
		}
		else
		{
			container = UIContainerBase.Create<UIVipSystemPopup>(GetDefaultName(), 351198, false, null);
		}
		
		container.Setup();

		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	/// <summary>
	/// Back input reuses the Done path, so both ways of leaving play the same sound and click
	/// animation before closing.
	/// </summary>
	public override void OnInputBack()
	{
		OnClickDone();
	}

	protected override void _Awake()
	{
		Open();
	}
	
	protected override void CloseProccess()
	{
		base.CloseProccess();
		
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	protected override void SetChild()
	{
		base.SetChild();

		_btnBg = UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_btnBg");
		_imgTitle = UIContainerRoot.FindChildComponent<PackedSprite>(_btnBg.transform, "_imgTitle");
		_imgVipLv0 = UIContainerRoot.FindChildComponent<PackedSprite>(_imgTitle.transform, "_imgVipLv0");
		_imgVipLv1 = UIContainerRoot.FindChildComponent<PackedSprite>(_imgTitle.transform, "_imgVipLv1");
		_txtVipDescription = UIContainerRoot.FindChildComponent<SpriteText>(_imgTitle.transform, "_txtVipDescription");
		_txtVipLvGet = UIContainerRoot.FindChildComponent<SpriteText>(_imgTitle.transform, "_txtVipLvGet");

		// _txtDone is looked up under the Done button, so the button has to be bound before its
		// label.
		_btnDone = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnDone", OnClickDone);
		_txtDone = UIContainerRoot.FindChildComponent<SpriteText>(_btnDone.transform, "_txtDone");
	}

	public void Setup()
	{
		int vipLevel = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel;

		string suitablePrice = LocalizationUtil.GetMent(920264101);

		List<string> stringList = new List<string>();
		stringList.Add(vipLevel.ToString());

		// The VIP level is the single replacement value passed into the localized template.
		Constants.StringReplace suit = new Constants.StringReplace(suitablePrice, stringList.ToArray());

		_txtVipLvGet.Text = suit._NewText;
		_txtVipDescription.Text = LocalizationUtil.GetMent(920264102);
		_txtDone.Text = LocalizationUtil.GetMent(920264103);

		// The tens value decides whether two sprites are needed: level 12 gives "1" at x -50 and
		// "2" at x +50, while level 7 gives only "7" centred at x 0 with the second sprite hidden.
		int iconIndex0 = vipLevel / 10;
		if(iconIndex0 > 0)
		{
			_imgVipLv0.gameObject.SetActive(true);
			_imgVipLv0.transform.localPosition = new Vector3(-50, -135f, 0);
			_imgVipLv0.PlayAnim(iconIndex0.ToString());

			_imgVipLv1.gameObject.SetActive(true);
			_imgVipLv1.PlayAnim((vipLevel % 10).ToString());
			_imgVipLv1.transform.localPosition = new Vector3(50, -135f, 0);
		}
		else
		{
			_imgVipLv0.gameObject.SetActive(true);
			_imgVipLv0.transform.localPosition = new Vector3(0, -135f, 0);
			_imgVipLv0.PlayAnim((vipLevel % 10).ToString());

			_imgVipLv1.gameObject.SetActive(false);
		}

		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_vip);
	}

	private void OnClickDone(ref POINTER_INFO ptr)
	{
		// Only the release of a press acts; other pointer events are ignored.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickDone();
		}
	}

	private void OnClickDone()
	{
		UIContainerRoot.PlayClickAction(_btnDone.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);
		Close();
	}
}
