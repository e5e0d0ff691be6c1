/*
 * Shows one environment option as a labelled slider and reports each slider change back to the
 * owning settings screen. Awake caches the child widgets and registers ChangeSlider. Setup must
 * then supply the owner, option and starting value, because ChangeSlider writes through the stored
 * owner and option.
 */
using UnityEngine;
using System.Text;

public class UIBtnEnvironmentSettingSlider : UIContainerRoot
{
	#region Variables
	protected PackedSprite		_imgBg;
	protected UISlider			_slider;
	protected SpriteText		_txtValue;
	protected SpriteText		_txtOption;

	protected UIEnvironmentSetting.EnvirionmentOption		_curOption;

	protected Transform						_parent;
	protected UIEnvironmentSetting			_uiEnvrionmentSetting;
	#endregion Variables

	#region Functrion
	public static string GetDefaultName()
	{
		return "UIBtnEnvironmentSettingSlider";
	}

	/// <summary>
	/// Loads the slider resource, takes the component on the returned object and configures it
	/// through Setup before returning it.
	/// </summary>
	public static UIBtnEnvironmentSettingSlider Create(UIEnvironmentSetting uiEnvrionmentSetting, Transform parent, Vector3 position, UIEnvironmentSetting.EnvirionmentOption code, float value)
	{
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351013, null, true) as GameObject;
		
		UIBtnEnvironmentSettingSlider btn = prefab.GetComponent<UIBtnEnvironmentSettingSlider>();
		btn.Setup(uiEnvrionmentSetting, parent, position, code, value);
		
		return btn;
	}

	void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_imgBg		= FindChildComponent<PackedSprite>(transform, "_imgBg");
		_slider		= FindChildComponent<UISlider>(_imgBg.transform, "_slider");
		_txtOption	= FindChildComponent<SpriteText>(_imgBg.transform, "_txtOption");
		_txtValue	= FindChildComponent<SpriteText>(_imgBg.transform, "_txtValue");

        _slider.AddValueChangedDelegate(ChangeSlider);
	}

	public void Setup(UIEnvironmentSetting uiEnvrionmentSetting, Transform parent, Vector3 position, UIEnvironmentSetting.EnvirionmentOption option, float value)
	{
		_uiEnvrionmentSetting = uiEnvrionmentSetting;
		_curOption = option;
		// Only the slider's default value is set here; the percentage label is written later, by
		// ChangeSlider.
		_slider.defaultValue = value;

		transform.parent			= parent;
		transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition		= position;
		
		// The option's enum value is also used as the localization code for the label.
		_txtOption.Text				= LocalizationUtil.GetMent((int)_curOption);
	}

	public void ChangeSlider(IUIObject iuiObject)
	{
		StringBuilder sb = new StringBuilder();
		// The slider value is a fraction scaled to a whole percent, so 0.456 becomes "46 %".
		sb.Append((_slider.Value* 100f).ToString("0"));
		sb.Append(" %");
		_txtValue.Text = sb.ToString();
		sb.Length = 0;

		SetEnvironmentSetting();
	}

	public void SetEnvironmentSetting()
	{
		_uiEnvrionmentSetting.SetEnvironmentValue(_curOption,_slider.Value);
	}
	#endregion Functrion
}
