/*
 * One popup container serves two modes, coupon and recommender, chosen in Setup. Setup fills the
 * texts for the mode and opens the popup. In recommender mode, it also hooks input trimming and
 * validation, which keep OK disabled until the field holds a usable name. OK, Cancel, the close
 * button and the back input all lead to Close. CloseProccess runs the after-action once and
 * destroys the container. In coupon mode, both OK and cancel open UIEnvironmentSetting after
 * closing.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// BasicInfo 하위 UI 특수 Popup
/// </summary>
public class UIParticularPopup : UIContainerBase
{
	public enum PopupType
	{
		Coupon,//쿠폰
		Recommend,//추천인
	}

	/// <summary>
	/// Upper limit on recommender name length after trimming, enforced by OnValueChangeInputName.
	/// </summary>
	private const int MAX_NAME_LENGTH = 8;

	protected UIButton _btnOutRange;
	protected BTButton _btnOutBg;

	protected UIButton _btnOk;
	protected SpriteText _txtOk;
	protected UIButton _btnCancel;
	protected SpriteText _txtCancel;
	protected SpriteText _txtTitle;

	protected BTButton _btnIngBg;
	protected PackedSprite _imgLine;
	protected BTButton _btnCouPonBg;
	protected UITextField _tfCoupon;
	protected SpriteText _txtCoupon;
	protected SpriteText _txtCouponTip;
	protected SpriteText _txtCouponExplain;

	protected PopupType _curPopupType;
	/// <summary>
	/// Callback passed to Create. CloseProccess runs it once and then clears it.
	/// </summary>
	protected System.Action _afterAction;

	private System.Text.RegularExpressions.Regex _regexCheckValidate;
	protected UIButton _btnClose;

	public static string GetDefaultName()
	{
		return "UIParticularPopup";
	}

	protected override void _Awake()
	{
	}

	/// <summary>
	/// Runs on every close path, so the after-action fires whether the popup was confirmed or
	/// cancelled.
	/// </summary>
	protected override void CloseProccess()
	{
		if( _afterAction != null )
		{
			_afterAction();
			_afterAction = null;
		}
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	/// <summary>
	/// Opens in coupon mode with no after-action when called with no arguments.
	/// </summary>
	public static UIParticularPopup Create(PopupType popupType = PopupType.Coupon, System.Action afterAction = null)
	{
		UIParticularPopup retval = Create<UIParticularPopup>(GetDefaultName(), 351081)as UIParticularPopup;
		retval.Setup(popupType, afterAction);

		return retval;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickCancel();
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnOutRange = UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnOutRange");
		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutRange.transform, "_btnOutBg");

		_btnOk = UIContainerRoot.SetInputDelegate<UIButton> (_btnOutBg.transform, "_btnOk" , OnClickOk);
		_txtOk = UIContainerRoot.FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
		_btnCancel = UIContainerRoot.SetInputDelegate<UIButton> (_btnOutBg.transform, "_btnCancel" , OnClickCancel);
		_txtCancel = UIContainerRoot.FindChildComponent<SpriteText>(_btnCancel.transform, "_txtCancel");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtTitle");

		_btnIngBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnIngBg");
		_imgLine = UIContainerRoot.FindChildComponent<PackedSprite>(_btnIngBg.transform, "_imgLine");
		_btnCouPonBg = UIContainerRoot.FindChildComponent<BTButton>(_btnIngBg.transform, "_btnCouPonBg");
		_tfCoupon = UIContainerRoot.FindChildComponent<UITextField>(_btnCouPonBg.transform, "_tfCoupon");
		_tfCoupon.AddFocusDelegate(OnClickTfCoupon);
		_txtCoupon = UIContainerRoot.FindChildComponent<SpriteText>(_tfCoupon.transform, "_txtCoupon");
		_txtCouponTip = UIContainerRoot.FindChildComponent<SpriteText>(_btnIngBg.transform, "_txtCouponTip");
		_txtCouponExplain = UIContainerRoot.FindChildComponent<SpriteText>(_btnIngBg.transform, "_txtCouponExplain");
		_btnClose = UIContainerRoot.AddInputDelegate<UIButton> (_btnOutBg.transform, "_btnClose" , OnClickClose);
	}

	/// <summary>
	/// Only recommender mode attaches the value-changed handler, so coupon input is never trimmed
	/// or validated here.
	/// </summary>
	public void Setup(PopupType popupType, System.Action afterAction)
	{
		_afterAction = afterAction;
		_curPopupType = popupType;

		switch( _curPopupType )
		{
		case PopupType.Coupon:
			SetCouponTxt();
			break;
		case PopupType.Recommend:
			_tfCoupon.SetValueChangedDelegate(OnValueChangeInputName);
			_regexCheckValidate = new System.Text.RegularExpressions.Regex(LocalizationUtil.PatternStrict);
			SetRecommendTxt();
			break;
		}

		Open();
		TransformEffect(transform);
	}

	public void SetCouponTxt()
	{
		_txtTitle.Text = LocalizationUtil.GetMent(920271001);
		_txtCouponTip.Text = LocalizationUtil.GetMent(920271002);

		StringBuilder sb = new StringBuilder();
		sb.Append("[#5A7571]");
		sb.Append(LocalizationUtil.GetMent(920271003));
		_txtCoupon.Text = sb.ToString();
		sb.Length = 0;
		_txtCouponExplain.Text = LocalizationUtil.GetMent(920271004);

		_txtOk.Text = LocalizationUtil.GetMent(920800001);
		_txtCancel.Text = LocalizationUtil.GetMent(920800002);
	}

	/// <summary>
	/// OK starts disabled in this mode; CheckValidName is the only code here that enables it again.
	/// </summary>
	public void SetRecommendTxt()
	{
		_txtTitle.Text = LocalizationUtil.GetMent(920273001);
		var replaceStr = new Constants.FontReplace(LocalizationUtil.GetMent(920273002), "[#FFFFFF]");
		_txtCouponTip.Text = replaceStr._NewText;
		_txtCoupon.Text = LocalizationUtil.GetMent(920273003);

		replaceStr.ChangeOriText(LocalizationUtil.GetMent(920273004), "[#FFFFFF]");
		_txtCouponExplain.Text = replaceStr._NewText;
		_txtOk.Text = LocalizationUtil.GetMent(920273005);
		_txtCancel.Text = LocalizationUtil.GetMent(920273006);

		_btnOk.controlIsEnabled = false;
	}

	/// <summary>
	/// Trims the input and cuts it to eight characters. Example: "abcdefghij" becomes "abcdefgh",
	/// and " abc " becomes "abc". When the text had to be rewritten, this call ends without
	/// validating; only input that is already trimmed and short enough reaches CheckValidName.
	/// </summary>
	private void OnValueChangeInputName(IUIObject obj)
	{
		string standardStr = _tfCoupon.Text.Trim();

		if(standardStr.Length > MAX_NAME_LENGTH)
		{
			_tfCoupon.Text = standardStr.Substring(0, MAX_NAME_LENGTH);
		}
		else if(standardStr != _tfCoupon.Text)
		{
			_tfCoupon.Text = standardStr;
		}
		else
		{
			CheckValidName();
		}
	}

	private void CheckValidName()
	{
		_btnOk.controlIsEnabled = IsValidCharacterName(_tfCoupon.Text);
	}

	/// <summary>
	/// True only when the name has at least one non-whitespace character. Replacing spaces keeps
	/// the length unchanged, so the check depends only on the trimmed length.
	/// </summary>
	private bool IsValidCharacterName(string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			var trimed = name.Trim();
			trimed = trimed.Replace(' ', '\0').ToLower();

			return !string.IsNullOrEmpty(trimed);
		}

		return false;
	}

	/// <summary>
	/// Focusing the field clears both the input and the hint text shown in it.
	/// </summary>
	public void OnClickTfCoupon(UITextField filed)
	{
		_tfCoupon.Text = string.Empty;
		_txtCoupon.Text = string.Empty;
	}

	/// <summary>
	/// Coupon mode shows system message 920101001, closes, and opens the settings screen.
	/// </summary>
	protected void OnClickOk(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		PlayClickAction(ptr.targetObj.transform);
		PlayUISound(UIConstants.UISound.button_basic);

		switch( _curPopupType )
		{
		case PopupType.Coupon:
			UISystemPopUp.Show(new SystemPopupInfo(920101001, null, UISystemPopUp.ButtonTextCode.OK));
			Close();
			UIEnvironmentSetting.Create();
			break;
		case PopupType.Recommend:
			// The name is read from _tfCoupon, the input field. On failure the popup stays
			// open.
			ProtocolManager.Instance.characterProtocol.RequestRecommendFriend(_tfCoupon.Text, delegate(bool isSuccess)
				{
					if(isSuccess)
					{
						// The confirmation popup closes this popup when its OK is pressed.
						UISystemPopUp.Show(new SystemPopupInfo(920873001, delegate()
							{
								Close();
							} , UISystemPopUp.ButtonTextCode.OK));
					}
				});
			break;
		}
	}



	protected void OnClickCancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		OnClickCancel();
	}

	/// <summary>
	/// The close button takes the same path as Cancel.
	/// </summary>
	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		OnClickCancel();
	}

	/// <summary>
	/// Closes first, then in coupon mode opens UIEnvironmentSetting; recommender mode only closes.
	/// </summary>
	private void OnClickCancel()
	{
		PlayClickAction(_btnCancel.transform);
		PlayUISound(UIConstants.UISound.button_basic);

		Close();

		switch( _curPopupType )
		{
		case PopupType.Coupon:
			UIEnvironmentSetting.Create();
			break;
		case PopupType.Recommend:
			break;
		}
	}
}
