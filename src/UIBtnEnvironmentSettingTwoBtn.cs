/*
 * Shows one environment option as an on/off pair of buttons. Setup stores the owner, option and
 * starting value, labels both buttons from the given text codes and shows the starting state
 * without notifying the owner. A tap first asks the owner to apply 1 or 0 and updates the
 * highlight only when the owner accepts, so a rejected change leaves the display as it was.
 */
using UnityEngine;

public class UIBtnEnvironmentSettingTwoBtn : UIContainerRoot
{
	#region Variables
	protected PackedSprite		_imgBg;
	protected SpriteText		_txtOption;

	protected UIButton			_btnOn;
	protected PackedSprite		_imgOn;
	protected SpriteText		_txtOn;

	protected UIButton			_btnOff;
	protected PackedSprite		_imgOff;
	protected SpriteText		_txtOff;

	protected float				_intervalValue = 58;

	protected UIEnvironmentSetting.EnvirionmentOption		_curOption;
	protected int											_curValue;

	protected Transform						_parent;
	protected UIEnvironmentSetting			_uiEnvrionmentSetting;
	#endregion Variables

	#region Functrion
	public static string GetDefaultName()
	{
		return "UIBtnEnvironmentSettingTwoBtn";
	}

	/// <summary>
	/// Callers can override the two button text codes; otherwise the default codes are used.
	/// </summary>
	public static UIBtnEnvironmentSettingTwoBtn Create(UIEnvironmentSetting uiEnvrionmentSetting, Transform parent, Vector3 position, UIEnvironmentSetting.EnvirionmentOption code, int value, int btnCode1 = 920270101, int btnCode2 = 920270102)
	{
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351015, null, true) as GameObject;
		
		UIBtnEnvironmentSettingTwoBtn btn = prefab.GetComponent<UIBtnEnvironmentSettingTwoBtn>();
		btn.Setup(uiEnvrionmentSetting, parent, position, code, value, btnCode1, btnCode2);
	
		return btn;
	}

	void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_imgBg			= FindChildComponent<PackedSprite>(transform, "_imgBg");
		_txtOption		= FindChildComponent<SpriteText>(_imgBg.transform, "_txtOption");

		// Each button's highlight sprite sits under the button, and its label sits under that
		// sprite.
		_btnOn			= AddInputDelegate<UIButton>(_imgBg.transform, "_btnOn", OnClickOn);
		_imgOn			= FindChildComponent<PackedSprite>(_btnOn.transform, "_imgOn");
		_txtOn			= FindChildComponent<SpriteText>(_imgOn.transform, "_txtOn");

		_btnOff			= AddInputDelegate<UIButton>(_imgBg.transform, "_btnOff", OnClickOff);
		_imgOff			= FindChildComponent<PackedSprite>(_btnOff.transform, "_imgOff");
		_txtOff			= FindChildComponent<SpriteText>(_imgOff.transform, "_txtOff");
	}

	public void Setup(UIEnvironmentSetting uiEnvrionmentSetting,Transform parent, Vector3 position, UIEnvironmentSetting.EnvirionmentOption option, int value, int btnCode1, int btnCode2)
	{
		_uiEnvrionmentSetting = uiEnvrionmentSetting;

		_curOption				= option;
		_curValue				= value;

		transform.parent			= parent;
		transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition		= position;
		
		_txtOption.Text				= LocalizationUtil.GetMent((int)_curOption);

		_txtOn.Text					= LocalizationUtil.GetMent(btnCode1);
		_txtOff.Text				= LocalizationUtil.GetMent(btnCode2);
		// Unlike a tap, this only refreshes the sprites; the owner is not told about the starting
		// value.
		SetValue(_curValue);
	}

	protected void OnClickOn(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			PlayUISound(UIConstants.UISound.select_basic);

			// The owner's result decides whether the display changes. On false, the previous
			// selection stays highlighted.
			if(SetEnvironmentSetting(1))
				SetValue(1);
		}
	}

	protected void OnClickOff(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			PlayUISound(UIConstants.UISound.select_basic);

			if(SetEnvironmentSetting(0))
				SetValue(0);
		}
	}

	public void SetValue(int value)
	{
		_curValue = value;
		// Any positive value counts as on, while zero and negative values show the off state. For
		// example, 2 lights _imgOn and -1 lights _imgOff.
		if(_curValue > 0)
		{
			_imgOn.PlayAnim("1");
			_imgOff.PlayAnim("0");
		}
		else
		{
			_imgOn.PlayAnim("0");
			_imgOff.PlayAnim("1");
		}
	}

	/// <summary>
	/// Returns whatever the owner reports for applying the value, without changing this control's
	/// display.
	/// </summary>
	public bool SetEnvironmentSetting(int value)
	{
		return _uiEnvrionmentSetting.SetEnvironmentValue(_curOption,value);
	}
	#endregion Functrion
}
