/*
 * Shows the settings popup. Setup parses a comma-separated settings string into public fields,
 * builds slider and two-way toggle widgets from those fields, and wires the account, language,
 * support and version buttons. The widgets report changes through the two SetEnvironmentValue
 * overloads, which update the fields and push volume, alarm and match options to the user info
 * straight away. Closing, by button or by back input, first leaves the language panel if it is
 * open and otherwise calls Close. The CloseProccess override writes the fields back in the order
 * Setup read them, saves the push options, sends the PvP and party options to the server and
 * destroys the container.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using System.Globalization;

public class UIEnvironmentSetting : UIContainerBase
{
	/// <summary>
	/// Identifies which control a slot widget drives; the widgets pass it back into
	/// SetEnvironmentValue. Values with no case in either overload, such as GameQuality and
	/// SquareUser, change nothing there.
	/// </summary>
	public enum EnvirionmentOption
	{
		Bgm				= 920270002,
		Effect			= 920270003,
		PvpEnable		= 920270004,
		PartyEnable		= 920270005,
		PushAlarm		= 920270006,
		MidnightPush	= 920270007,
		GameQuality		= 920270009,
		SquareUser		= 920270010,
		GameAlarm		= 920270011,
	}

	protected UIButton			_btnOutRange;
	protected BTButton			_btnOutBg;
	protected BTButton			_btnInBg;
	protected BTButton			_btnUserNumberBg;
	protected SpriteText		_txtNumber;
	protected SpriteText		_txtNumberValue;
	protected UIButton			_btnCopy;
	protected SpriteText		_txtCopy;
	protected SpriteText		_txtSupport;
	protected UIButton			_btnCommunity;
	protected SpriteText		_txtCommunity;
	protected UIButton			_btnLanguage;
	protected SpriteText		_txtLanguage;
	protected UIButton			_btnChangeLanguage;
	protected SpriteText		_txtChangeLanguage;
	protected UIButton			_btnCS;
	protected SpriteText		_txtCS;
	protected UIButton			_btnLogin;
	protected SpriteText		_txtLogin;
	protected UIButton			_btnLogout;
	protected SpriteText		_txtLogout;
	protected UIButton			_btnDropout;
	protected SpriteText		_txtDropout;
	protected PackedSprite		_imgSns;
	protected BTButton			_btnVersionBg;
	protected SpriteText		_txtVersion;
	protected SpriteText		_txtVersionValue;
	protected SpriteText		_txtTitle;
	protected UIButton			_btnClose;

	/// <summary>
	/// Filled by CreateSlots. Index 4 of _twoBtns is the MidnightPush toggle, which the PushAlarm
	/// case of SetEnvironmentValue updates by index.
	/// </summary>
	protected UIBtnEnvironmentSettingTwoBtn[]			_twoBtns;
	protected UIBtnEnvironmentSettingThreeBtn[]			_threeBtns;
	protected UIBtnEnvironmentSettingSlider[]			_sliders;


	private static System.Action clickGooglePlaySettings;
	private static System.Action clickGooglePlayLeaderboard;
	private static System.Action clickGooglePlayAchievements;
	private static System.Action<bool> authenticateGooglePlay;

	protected Transform _tpLanguage;
	/// <summary>
	/// Index of the checked language button. Because the language buttons are named by their index,
	/// it doubles as the child name used to find the previous check mark.
	/// </summary>
	protected int _btCheckLanguage;

	/// <summary>
	/// These public fields mirror the persisted settings string. Slider values are floats and
	/// toggles are ints; a toggle value of 0 is treated as off by the MidnightPush and GameAlarm
	/// logic.
	/// </summary>
	public float			_Bgm;
	public float			_Effect;

	public int			_PushAlarm;
	public int			_GameAlarm;
	public int			_MidnightPush;

	public int			_PvpEnable;
	public int			_PartyEnable;

	public LanguageType		_LanguageType;
	

	public static string GetDefaultName()
	{
		return "UIEnvironmentSetting";
	}

	public static UIEnvironmentSetting Create()
	{
		// Setup reads the child references, so it must run after SetChild has resolved them.
		UIEnvironmentSetting uiContainer = UIEnvironmentSetting.Create< UIEnvironmentSetting >( GetDefaultName(), (int)UIDepth.NORMAL, false );
		uiContainer.Setup();
		return uiContainer;
	}

	protected override void SetActivatedInputBack()
	{
		// Marks this container as a receiver of back input, so OnInputBack routes the hardware
		// back key through the same two-level close as the close button.
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickClose();
	}

	// <!-- overrides : UIContainerBase -->
	protected override void _Awake()
	{
		Open();
	}

	protected override void CloseProccess()
	{
		// The settings are persisted before the container is destroyed, while the fields still
		// hold the values from this session.
		SetEnvironmentSetting();
		
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( _name );
	}
	// <!-- overrides : UIContainerBase --/>

	// <!-- virtuals : UIContainerBase -->	
	protected override void SetChild()
	{
		base.SetChild();
		
		// Each lookup searches under a transform found by an earlier line, so reordering these
		// steps would use an unassigned parent.
		_btnOutRange = UIContainerRoot.FindChildComponent< UIButton >( transform, "_btnOutRange" );
		_btnOutBg = UIContainerRoot.FindChildComponent< BTButton >( transform, "_btnOutBg" );

		_btnInBg = UIContainerRoot.FindChildComponent< BTButton >( _btnOutBg.transform, "_btnInBg" );

		_btnUserNumberBg = UIContainerRoot.FindChildComponent< BTButton >( _btnInBg.transform, "_btnUserNumberBg" );
		_txtNumber = UIContainerRoot.FindChildComponent< SpriteText >( _btnUserNumberBg.transform, "_txtNumber" );
		_txtNumberValue = UIContainerRoot.FindChildComponent< SpriteText >( _txtNumber.transform, "_txtNumberValue" );
		
		_btnCopy = UIContainerRoot.AddInputDelegate< UIButton >( _btnUserNumberBg.transform, "_btnCopy", OnClickCopy );
		_txtCopy = UIContainerRoot.FindChildComponent< SpriteText >( _btnCopy.transform, "_txtCopy" );

		// The language panel sits under _btnOutBg rather than _btnInBg, so it stays visible when
		// OnClickLanguage hides the main panel.
		_tpLanguage = _btnOutBg.transform.FindChild("_tpLanguage");
		

		_txtSupport = UIContainerRoot.FindChildComponent< SpriteText >( _btnInBg.transform, "_txtSupport" );
		_btnCommunity = UIContainerRoot.AddInputDelegate< UIButton >( _btnInBg.transform, "_btnCommunity", OnClickCommunity );
		_txtCommunity = UIContainerRoot.FindChildComponent< SpriteText >( _btnCommunity.transform, "_txtCommunity" );

		_btnLanguage = UIContainerRoot.AddInputDelegate< UIButton >( _btnInBg.transform, "_btnLanguage", OnClickLanguage );
		_txtLanguage = UIContainerRoot.FindChildComponent< SpriteText >( _btnLanguage.transform, "_txtLanguage" );

		// No field keeps the cash log button; only its tap delegate is set.
		UIContainerRoot.SetInputDelegate< UIButton >( _btnInBg.transform, "_btnCashLog", OnClickCashLog );


		_btnChangeLanguage = UIContainerRoot.AddInputDelegate< UIButton >(_tpLanguage.transform, "_btnChangeLanguage", OnClickChangeLanguage);
		_txtChangeLanguage = UIContainerRoot.FindChildComponent< SpriteText >( _btnChangeLanguage.transform, "_txtChangeLanguage" );


		_btnCS = UIContainerRoot.AddInputDelegate< UIButton >( _btnInBg.transform, "_btnCS", OnClickCS );
		_txtCS = UIContainerRoot.FindChildComponent< SpriteText >( _btnCS.transform, "_txtCS" );
		// It is hidden here and shown again in SetState, so it becomes visible once Setup has run.
		_btnCS.gameObject.SetActive(false);
		_btnLogin = UIContainerRoot.AddInputDelegate< UIButton >( _btnInBg.transform, "_btnLogin", OnClickLogin );
		_txtLogin = UIContainerRoot.FindChildComponent< SpriteText >( _btnLogin.transform, "_txtLogin" );
		_btnLogout = UIContainerRoot.AddInputDelegate< UIButton >( _btnInBg.transform, "_btnLogout", OnClickLogout );
		_txtLogout = UIContainerRoot.FindChildComponent< SpriteText >( _btnLogout.transform, "_txtLogout" );

		_btnDropout = UIContainerRoot.AddInputDelegate< UIButton >( _btnInBg.transform, "_btnDropout", OnClickDropout );
		_txtDropout = UIContainerRoot.FindChildComponent< SpriteText >( _btnDropout.transform, "_txtDropout" );

		_imgSns = UIContainerRoot.FindChildComponent< PackedSprite >( _btnLogout.transform, "_imgSns" );
		

		_btnVersionBg = UIContainerRoot.FindChildComponent< BTButton >( _btnInBg.transform, "_btnVersionBg" );
		_txtVersion = UIContainerRoot.FindChildComponent< SpriteText >( _btnVersionBg.transform, "_txtVersion" );
		_txtVersionValue = UIContainerRoot.FindChildComponent< SpriteText >( _txtVersion.transform, "_txtVersionValue" );

		_txtTitle = UIContainerRoot.FindChildComponent< SpriteText >( _btnOutBg.transform, "_txtTitle" );
		_btnClose = UIContainerRoot.AddInputDelegate< UIButton >( _btnOutBg.transform, "_btnClose", OnClickClose );
	}
	// <!-- virtuals : UIContainerBase --/>

	public void Setup()
	{
		// The fields are read by position in this order: bgm, effect, game alarm, push alarm,
		// midnight push, language, PvP, party. If the string has fewer parts, the missing fields
		// keep their defaults; any parts beyond eight are ignored.
		string[] res = GameUtil.GetEnvironmentSetting().Split(',');
		for(int i = 0 ; i < res.Length ; i++)
		{
			switch(i)
			{
			// Convert.ToSingle parses with the invariant culture. SetEnvironmentSetting also writes
			// with it, so the pair round-trips on any device culture.
			case 0: _Bgm = Convert.ToSingle(res[i], CultureInfo.InvariantCulture);	break;
			case 1: _Effect = Convert.ToSingle(res[i], CultureInfo.InvariantCulture);	break;
			// Integer fields are parsed with Convert.ToInt32, which throws FormatException if a
			// part is not numeric.
			case 2: _GameAlarm = Convert.ToInt32(res[i]);	break;
			case 3: _PushAlarm = Convert.ToInt32(res[i]);	break;
			case 4: _MidnightPush = Convert.ToInt32(res[i]);break;
			case 5: _LanguageType = (LanguageType)Convert.ToInt32(res[i]); break;
			case 6: _PvpEnable = Convert.ToInt32(res[i]);	break;
			case 7: _PartyEnable = Convert.ToInt32(res[i]);	break;
			}
		}

		_txtTitle.Text = LocalizationUtil.GetMent( 920270001 );
		_txtCommunity.Text = LocalizationUtil.GetMent( 920270201 );
		_txtCS.Text = LocalizationUtil.GetMent( 920270202 );
		_txtVersion.Text = LocalizationUtil.GetMent( 920270301 );
		_txtNumber.Text = LocalizationUtil.GetMent( 920270303 );
		_txtCopy.Text = LocalizationUtil.GetMent( 920270304 );
		_txtDropout.Text = LocalizationUtil.GetMent( 920270307 );
		_txtLanguage.Text = LocalizationUtil.GetMent(920270206);//"Language";
		_txtChangeLanguage.Text = LocalizationUtil.GetMent(920270206);

		SetState();
		
		// The widgets are built in a coroutine so that SetSlots can run after the end of the first
		// frame.
		StartCoroutine(CreateSlots());
		
		UIContainerRoot.TransformEffect(transform);
	}

	public IEnumerator CreateSlots()
	{
		// Sliders take the left column at x = -245, on rows y = 225 and 165. PvP and party
		// continue that column at y = 105 and 45. The three alarm toggles form the right column at
		// x = 245, on rows y = 225, 165 and 105.
		_sliders = new UIBtnEnvironmentSettingSlider[2];
		_twoBtns = new UIBtnEnvironmentSettingTwoBtn[5];
		_threeBtns = new UIBtnEnvironmentSettingThreeBtn[1];

		_sliders[0] = UIBtnEnvironmentSettingSlider.Create(this, _btnInBg.transform, new Vector3(-245, 225, -10), EnvirionmentOption.Bgm ,_Bgm);
		_sliders[1] = UIBtnEnvironmentSettingSlider.Create(this, _btnInBg.transform, new Vector3(-245, 165, -10), EnvirionmentOption.Effect ,_Effect);

		_twoBtns[0] = UIBtnEnvironmentSettingTwoBtn.Create(this, _btnInBg.transform, new Vector3(-245, 105, -10), EnvirionmentOption.PvpEnable, _PvpEnable, 920270101, 920270102);
		_twoBtns[1] = UIBtnEnvironmentSettingTwoBtn.Create(this, _btnInBg.transform, new Vector3(-245, 45,  -10), EnvirionmentOption.PartyEnable, _PartyEnable, 920270101, 920270102);
		_twoBtns[2] = UIBtnEnvironmentSettingTwoBtn.Create(this, _btnInBg.transform, new Vector3(245, 225, -10), EnvirionmentOption.GameAlarm, _GameAlarm, 920270101, 920270102);
		_twoBtns[3] = UIBtnEnvironmentSettingTwoBtn.Create(this, _btnInBg.transform, new Vector3(245, 165, -10), EnvirionmentOption.PushAlarm, _PushAlarm, 920270101, 920270102);
		_twoBtns[4] = UIBtnEnvironmentSettingTwoBtn.Create(this, _btnInBg.transform, new Vector3(245, 105, -10), EnvirionmentOption.MidnightPush,_MidnightPush, 920270101, 920270102);

		// SetSlots runs only after the end of this frame, so the version value is placed using
		// _txtVersion's width as measured at that point.
		yield return new WaitForEndOfFrame();
		
		SetSlots();
	}

	public void SetSlots()
	{
		// Places the version value 10 units to the right of the label's measured width. For
		// example, a label width of 120 puts the value at x = 130.
		_txtVersionValue.transform.localPosition = new Vector3( _txtVersion.TotalWidth + 10, 0, -10 );
		StringBuilder sb = new StringBuilder();
		sb.Append(SingletonGameObjectBase<ClientInfo>.Instance._Version);
		_txtVersionValue.Text = sb.ToString();
	}

	/// <summary>
	/// Serializes the fields in exactly the order Setup parses them; changing either side alone
	/// would shift every later field. Floats use the invariant culture, so a volume of 0.5 is
	/// written as "0.5" on every device.
	/// </summary>
	public void SetEnvironmentSetting()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(_Bgm.ToString(CultureInfo.InvariantCulture));sb.Append(",");
		sb.Append(_Effect.ToString(CultureInfo.InvariantCulture));sb.Append(",");
		sb.Append(_GameAlarm);sb.Append(",");
		sb.Append(_PushAlarm);sb.Append(",");
		sb.Append(_MidnightPush);sb.Append(",");
		sb.Append((int)_LanguageType);sb.Append(",");
		sb.Append(_PvpEnable);sb.Append(",");
		sb.Append(_PartyEnable);

		GameUtil.SetEnvironmentSetting(sb.ToString());

		// Push settings go to the user info only here at close, while volume, alarm and match
		// options are pushed as soon as they change.
		SingletonBase<GameInfo>.Instance._userInfo.SetPush( _PushAlarm, _MidnightPush  );
		sb.Length = 0;

		ProtocolManager.Instance.userProtocol.RequestChangeOption(_PvpEnable, _PartyEnable, 0, 0, null);
	}

	// <!-- my virtuals:
	public bool SetEnvironmentValue(EnvirionmentOption option, int value)
	{
		switch(option)
		{
			case EnvirionmentOption.PvpEnable: 
				_PvpEnable = value;
				SingletonBase<GameInfo>.Instance._userInfo.SetEnvironmentSetting(value, _PartyEnable);
				break;

			case EnvirionmentOption.PartyEnable: 
				_PartyEnable = value;
				SingletonBase<GameInfo>.Instance._userInfo.SetEnvironmentSetting(_PvpEnable, value);
				break;
			
			case EnvirionmentOption.PushAlarm: 
					// Midnight push follows the main push switch: turning push on or off sets both
					// fields to the same value and updates the midnight toggle's display to match.
					_PushAlarm = value;
					_MidnightPush = value;
				_twoBtns[4].SetValue(value);
				break;

			case EnvirionmentOption.MidnightPush:
				if(_PushAlarm == 0)
					return false;

				_MidnightPush = value;
				break;

			case EnvirionmentOption.GameAlarm:

				// Alerts are hidden or refreshed only when the value actually changes, and only
				// while the current scene is MyVillage.
				var isDifferent = _GameAlarm != value;
				_GameAlarm = value;
				SingletonBase<GameInfo>.Instance._userInfo.SetAlarm( _GameAlarm );
				if(isDifferent)
				{
			        switch (_GameAlarm)
			        {
			        case 0:
			        	// The following break ends the case whatever the scene; only the Hide call
			        	// depends on the scene check. The same holds for RefreshAll in the default
			        	// case.
			        	if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage)
			                SingletonGameObjectBase<AlertManager>.Instance.Hide( );
			                break;
			        default:
			        	if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage)
			                SingletonGameObjectBase<AlertManager>.Instance.RefreshAll();
			                break;
			        }	
				}
				break;
		}
		return true;
	}

	/// <summary>
	/// Volume changes are applied to the user info at once, so the new level takes effect while the
	/// popup is still open; they are written to the settings string only on close.
	/// </summary>
	public void SetEnvironmentValue(EnvirionmentOption option, float value)
	{
		switch(option)
		{
		case EnvirionmentOption.Bgm: 
			_Bgm = value; 
				SingletonBase<GameInfo>.Instance._userInfo.SetBgm(_Bgm);
			break; 
		case EnvirionmentOption.Effect: 
			_Effect = value;
				SingletonBase<GameInfo>.Instance._userInfo.SetSfx(_Effect);
			break;
		}
	}
	
	// <!-- set controller delegate -->
	protected void OnClickCopy( ref POINTER_INFO ptr )
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

	    // <!-- call this method first -->
	    SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
	    // <!-- call this method first --/>

		UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
		
		// Shows the confirmation popup, then copies the account code that SetAccountCode placed in
		// _txtNumberValue.
		UISystemFadeOutPopUp.Confirm( 920870008 );
		
		SingletonGameObjectBase<NativeManager>.Instance.SaveClipBoard(_txtNumberValue.Text);
	}
	
	protected void OnClickCommunity( ref POINTER_INFO ptr )
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

	    // <!-- call this method first -->
	    SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
	    // <!-- call this method first --/>

		UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
		
		UrlManager.OpenFacebook();
	}

	protected void OnClickLanguage( ref POINTER_INFO ptr )
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

	    // <!-- call this method first -->
	    SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
	    // <!-- call this method first --/>

		UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );


		// Finds the index whose enum name equals the current language string. If none matches,
		// _btCheckLanguage keeps its previous value, which starts at 0.
		for(int i=0; i < (int)LocalizationUtil.e_Language.COUNT; ++i){

			if(LocalizationUtil.Language.CompareTo(((LocalizationUtil.e_Language)i).ToString()) == 0)
			{
				_btCheckLanguage = i;
				break;
			}
		}

		// This title is a fixed English string rather than a localized one; OnClickClose restores
		// the localized title.
		_txtTitle.Text = "Language Setting";

		_btnInBg.gameObject.SetActive(false);
		_tpLanguage.gameObject.SetActive(true);

		UIButton temp;
		// Shows and wires the buttons named "1" up to one less than the numeric value of
		// e_Language.tr. Each button gets its label and a check mark that is on only for the
		// current language.
		for(int i=1; i < Convert.ToInt32(LocalizationUtil.e_Language.tr); ++i)
		{
			temp = _tpLanguage.transform.FindChild(i.ToString()).GetComponent< UIButton >();
			temp.gameObject.SetActive(true);

			temp = UIContainerRoot.AddInputDelegate< UIButton >(_tpLanguage.transform, i.ToString(), OnClickCheckLanguage);
			SetTextLanguage(i);

			if(i == _btCheckLanguage){

				_tpLanguage.transform.FindChild(i + "/_img/_imgCheck").gameObject.SetActive(true);
			}
			else{
				_tpLanguage.transform.FindChild(i + "/_img/_imgCheck").gameObject.SetActive(false);
			}

		}
	}

	protected void SetTextLanguage(int index)
	{
		// Expects each language button to have a child path "_img/_txt" holding a SpriteText.
		// Indices with no case here keep whatever text the prefab holds.
		SpriteText checkText = _tpLanguage.transform.FindChild(index + "/_img/_txt").GetComponent< SpriteText >();

		switch ((LocalizationUtil.e_Language)index)
		{
			case LocalizationUtil.e_Language.kr:
			checkText.Text = LocalizationUtil.GetMent(920270215); //"Korean";
				break;
		
			case LocalizationUtil.e_Language.us:
			checkText.Text = LocalizationUtil.GetMent(920270207); //"English";
				break;
			case LocalizationUtil.e_Language.cn:
			checkText.Text = LocalizationUtil.GetMent(920270217); //"Chinese";
				break;
			case LocalizationUtil.e_Language.tw:
			checkText.Text = LocalizationUtil.GetMent(920270218); //"ChineseZH";
				break;
			case LocalizationUtil.e_Language.th:
			checkText.Text = LocalizationUtil.GetMent(920270213); //"Thailand";
				break;
			case LocalizationUtil.e_Language.id:
			checkText.Text = LocalizationUtil.GetMent(920270219); //"Indonesia";
				break;
			case LocalizationUtil.e_Language.jp:
			checkText.Text = LocalizationUtil.GetMent(920270214); //"Japanese";
				break;
			case LocalizationUtil.e_Language.tr:
			checkText.Text = LocalizationUtil.GetMent(920270211); //"Turkish";
				break;
		}
	}

	protected void OnClickCheckLanguage( ref POINTER_INFO ptr )
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		// <!-- call this method first -->
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
		// <!-- call this method first --/>
		
		UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );


		// Moves the check mark: it clears the mark on the sibling named by the old index, then
		// parses the tapped button's name as the new index. The name must be an integer string, or
		// Convert.ToInt32 throws.
		if(ptr.targetObj.name != null)
		{
			ptr.targetObj.transform.parent.FindChild(_btCheckLanguage.ToString() + "/_img/_imgCheck").gameObject.SetActive(false);

			_btCheckLanguage = Convert.ToInt32( ptr.targetObj.name );
			ptr.targetObj.transform.FindChild("_img/_imgCheck").gameObject.SetActive(true);
		}
	}

	protected void OnClickChangeLanguage( ref POINTER_INFO ptr )
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		// <!-- call this method first -->
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
		// <!-- call this method first --/>
		
		UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

		// The chosen index is stored as its enum name under the "Language" key, and the game
		// restarts at the Intro scene.
		LocalizationUtil.e_Language e_language = (LocalizationUtil.e_Language)Convert.ToInt32(_btCheckLanguage);

		PlayerPrefs.SetString("Language", e_language.ToString());
		
		SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState( SceneType.Intro );
	}

	protected void OnClickLogin( ref POINTER_INFO ptr )
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

	    // <!-- call this method first -->
	    SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
	    // <!-- call this method first --/>

		UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

		UISystemPopUp.Show( 
							new SystemPopupInfo( 920870102,
											   new System.Action( 
			()=>{

				// Runs only after the player confirms the first popup. A successful account link
				// restarts at Intro. On failure, the message shown depends on whether Google Play
				// Games reports the platform as supported.
				UIAccountCheckList.Create( LoginConstants.SocialLoginPurpose.Linkage, (bool isSuccess) =>
				{
					if(isSuccess == true)
					{
						SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState( SceneType.Intro );
					}
					else
					{
						if(GooglePlayGames.OurUtils.PlatformUtils.Supported == false)
						{
							UISystemPopUp.Show( new SystemPopupInfo( 920872009, null, UISystemPopUp.ButtonTextCode.OK ), false);
						}
						else
						{
							UISystemPopUp.Show( new SystemPopupInfo( 920872006, null, UISystemPopUp.ButtonTextCode.OK ), false);
						}
					}
				});
				}), null ), false);
	}



	protected void OnClickCS( ref POINTER_INFO ptr )
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

	    // <!-- call this method first -->
	    SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
	    // <!-- call this method first --/>

		UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
		
		UrlManager.OpenCustomerCenter();
	}

	protected void OnClickLogout( ref POINTER_INFO ptr )
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		// <!-- call this method first -->
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
		// <!-- call this method first --/>

		UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

		
		UISystemPopUp.Show( new SystemPopupInfo( 920870101, new System.Action( ()=>{

			// The logout request is sent only after the player confirms the popup.
			SingletonGameObjectBase<LoginManager>.Instance.RequestLogout();

			}), null ), false);
	}

	protected void OnClickGoogle( ref POINTER_INFO ptr )
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

	    // <!-- call this method first -->
	    SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
	    // <!-- call this method first --/>

		UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
	}

	protected void OnClickDropout( ref POINTER_INFO ptr )
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		// <!-- call this method first -->
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
		// <!-- call this method first --/>

		UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );

		UISystemPopUp.Show( new SystemPopupInfo( 920870001, new System.Action( ()=>{

			// The drop-out screen opens only after the player confirms.
			UIDropOut.Create(UIDropOut.UIState.DropOut, null );
			}), null ), false );
	}
	private void OnClickCashLog( ref POINTER_INFO ptr ){
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )			{ return; }
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
		UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
		// Taps only request the cash log from the server; nothing in this class handles the reply.
		ProtocolManager.Instance.userProtocol.ReqCashLog();
	}
	/// <summary>
	/// Tap handler for the close button; the back key reaches the parameterless overload directly
	/// through OnInputBack.
	/// </summary>
	protected void OnClickClose( ref POINTER_INFO ptr )
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		// <!-- call this method first -->
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );
		// <!-- call this method first --/>

		OnClickClose();
	}

	private void OnClickClose()
	{
		UIContainerRoot.PlayClickAction( _btnClose.transform );
		UIContainerRoot.PlayUISound( UIConstants.UISound.button_return );

		// Closing has two levels: while the language panel is open, it returns to the main panel
		// and restores the localized title instead of closing the popup.
		if(_tpLanguage.gameObject.activeSelf)
		{
			_txtTitle.Text = LocalizationUtil.GetMent(920270001);
			_btnInBg.gameObject.SetActive(true);
			_tpLanguage.gameObject.SetActive(false);
		}
		else{
			Close();
		}
	}

	// <!-- initialize -->
	private void SetAccountCode()
	{
		// The available width runs from the label's x to the copy button's left edge. For example,
		// with the label at x = -200, the copy button at x = 150 and width 80: totalRange = 200 +
		// (150 - 40) = 310. A label width of 100 then places the value at x = 110 with a maximum
		// width of 310 - 100 - 20 = 190.
		float totalRange = Mathf.Abs(_txtNumber.transform.localPosition.x) + (Mathf.Abs(_btnCopy.transform.localPosition.x) - Mathf.Abs(_btnCopy.width / 2.0f));
		float textWidth = _txtNumber.TotalWidth;
		float margin = 20.0f;
		_txtNumberValue.transform.localPosition = new Vector3(textWidth + 10, 0, -10);
		_txtNumberValue.SetMaxWidth(totalRange - textWidth - margin);
		_txtNumberValue.Text = SingletonGameObjectBase<CharacterManager>.Instance._HeroSerial;
	}

	public void SetState()
	{
		SetAccountCode();
		
		
		//구글로그인 버튼 제어
		switch(SingletonGameObjectBase<LoginManager>.Instance._PlatformType)
		{		
			case (int)LoginConstants.LoginType.None: //"Login";
				_btnLogin.gameObject.SetActive(true);
				_btnLogout.gameObject.SetActive(false);
				_txtLogin.Text = LocalizationUtil.GetMent(920270306);
				break;
			case (int)LoginConstants.LoginType.Google: //"Logout";
				_btnLogin.gameObject.SetActive(false);
				_btnLogout.gameObject.SetActive(true);
				_txtLogout.Text = LocalizationUtil.GetMent(920270305);
				_imgSns.PlayAnim("google");
				break;
			case (int)LoginConstants.LoginType.GameCenter: //"Logout";
				_btnLogin.gameObject.SetActive(false);
				_btnLogout.gameObject.SetActive(true);
				_txtLogout.Text = LocalizationUtil.GetMent(920270305);
				_imgSns.PlayAnim("gamecenter");
				break;
			case (int)LoginConstants.LoginType.Facebook: //"Logout";
				_btnLogin.gameObject.SetActive(false);
				_btnLogout.gameObject.SetActive(true);
				_txtLogout.Text = LocalizationUtil.GetMent(920270305);
				_imgSns.PlayAnim("facebook");
				break;
		}
		
		_btnCS.gameObject.SetActive(true);

		// The community button is hidden when the version info's _checkInspectionThings flag
		// equals 1 and shown otherwise.
		if( 1 == SingletonBase<GameInfo>.Instance._versionInfo._checkInspectionThings ){
			_btnCommunity.gameObject.SetActive(false);
		}else{
			_btnCommunity.gameObject.SetActive(true);
		}
	}

	public override void Refresh()
	{
		// Refresh rebuilds only the account code, login buttons and support buttons; it does not
		// touch the sliders, toggles or version text.
		SetState();
	}

}
