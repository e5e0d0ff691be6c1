/*
 * Shows one environment option as three mutually exclusive buttons and pushes the chosen value to
 * the owning settings screen. SetChild builds one StateBtn for each child named _btn1 to _btn3.
 * Setup labels the buttons and applies the starting value. Taps go through OnClickBtn to SetValue,
 * which updates the highlight and notifies the owner every time, including during Setup.
 */
using UnityEngine;
using System;
using System.Text;

public class UIBtnEnvironmentSettingThreeBtn : UIContainerRoot
{
    /// <summary>
    /// Groups a button with its highlight sprite and label so all three can be reached by one
    /// index.
    /// </summary>
    public class StateBtn
    {
        #region Variables
        public UIButton  _btn;
        public PackedSprite _img;
        public SpriteText _txt;
        #endregion Variables
    }

    #region Variables
    protected PackedSprite		_imgBg;
    protected SpriteText		_txtOption;

	protected StateBtn[]         _uiBtn;

	protected int				_btnCount = 3;
	protected float				_intervalValue = 58;

	protected UIEnvironmentSetting.EnvirionmentOption		_curOption;
	protected int											_curValue;

	protected Transform						_parent;
	protected UIEnvironmentSetting			_uiEnvrionmentSetting;
	#endregion Variables

	#region Functrion
	public static string GetDefaultName()
	{
		return "UIBtnEnvironmentSettingThreeBtn";
	}

	public static UIBtnEnvironmentSettingThreeBtn Create(UIEnvironmentSetting uiEnvrionmentSetting, Transform parent, Vector3 position, UIEnvironmentSetting.EnvirionmentOption code, int value)
	{
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351014, null, true) as GameObject;
		
        UIBtnEnvironmentSettingThreeBtn btn = prefab.GetComponent<UIBtnEnvironmentSettingThreeBtn>();
		btn.Setup(uiEnvrionmentSetting, parent, position, code, value);
	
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
		
		StringBuilder sb = new StringBuilder();
		_uiBtn = new StateBtn[_btnCount];
		for(int i = 0; i < _btnCount; i++)
		{
		    _uiBtn[i] = new StateBtn();
			// Child names are 1-based, so index 0 looks up "_btn1". The builder is emptied after
			// each lookup so the names do not run together.
			sb.Append("_btn");
			sb.Append(i+1);
			_uiBtn[i]._btn	= AddInputDelegate<UIButton>(_imgBg.transform, sb.ToString(), OnClickBtn);
			sb.Length = 0;

			_uiBtn[i]._img	= FindChildComponent<PackedSprite>(_uiBtn[i]._btn.transform, "_img");
			_uiBtn[i]._txt	= FindChildComponent<SpriteText>(_uiBtn[i]._img.transform, "_txt");
		}
	}

	public void Setup(UIEnvironmentSetting uiEnvrionmentSetting,Transform parent, Vector3 position, UIEnvironmentSetting.EnvirionmentOption option, int value)
	{
		_uiEnvrionmentSetting = uiEnvrionmentSetting;

		_curOption				= option;
		_curValue				= value;

		transform.parent			= parent;
		transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
		transform.localPosition		= position;
		
		_txtOption.Text				= LocalizationUtil.GetMent((int)_curOption);
		for(int i = 0; i < _btnCount; i++)
		{
			// The button labels use consecutive text codes, one for each button index, counting up
			// from the first code.
			_uiBtn[i]._txt.Text		= LocalizationUtil.GetMent(920270103 + i);
		}

		SetValue(_curValue);
	}

	protected void OnClickBtn(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			PlayUISound(UIConstants.UISound.select_basic);

			// The value is the last character of the tapped object's name, so "_btn2" yields 2.
			// This relies on every button name ending in a single digit.
			SetValue(System.Convert.ToInt32(ptr.targetObj.name.Substring(ptr.targetObj.name.Length-1, 1)));
		}
	}

	/// <summary>
	/// Values are 1-based: value 2 lights button index 1 and dims the others. A value of 0, or one
	/// above the button count, leaves all buttons dimmed but is still sent to the owner.
	/// </summary>
	public void SetValue(int value)
	{
		_curValue = value;
		for(int i = 0; i < _btnCount; i++)
		{
			if(i + 1 == value)
			{
				_uiBtn[i]._img.PlayAnim("1");
			}
			else
			{
				_uiBtn[i]._img.PlayAnim("0");	
			}
		}

		SetEnvironmentSetting();
	}

	public void SetEnvironmentSetting()
	{
		_uiEnvrionmentSetting.SetEnvironmentValue(_curOption,_curValue);
	}
	#endregion Functrion
}
