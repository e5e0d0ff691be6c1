/*
 * Drives the guild form used both to found a new guild and to edit an existing guild's details.
 * Create builds the container and calls Setup, which picks one of two nested strategy classes by
 * management type and then has it fill the emblem, the localized labels and the starting field
 * values, always in that order. Each text field's value-change handler records which field is
 * being edited and mirrors its text into a private backing string. The commit handler filters only
 * that recorded field. The founding and save buttons validate these backing strings and send them
 * to GuildManager.
 */
using UnityEngine;
using System;

public class UIGuildInfoManagement : UIContainerBase
{
	#region PublicField
	/// <summary>
	/// Edited values live here as well as in the text fields; the create and save requests send
	/// these fields, while founding validation reads the text fields directly.
	/// </summary>
	private string _GuildName;
	/// <summary>
	/// Kept as a string so that "0" can be tested in OnClickGuildFounding; SetEmblem(0) stores "0",
	/// which blocks founding until an emblem is chosen.
	/// </summary>
	private string _GuildEmblemCode;
	private string _GuildDescription;
	private string _GuildWelcome;
	private string _GuildNotice;
	/// <summary>
	/// Sent to the save request as "1" when true and "0" when false.
	/// </summary>
	private bool _GuildOpenState = false;
	#endregion
	#region Set Ui
	//Inbase
	protected BTButton _btnOutBg;
	protected BTButton _btInBg;
	protected BTButton _btWelcomeBg;
	protected BTButton _btWelcomeTxtBg;
	protected UITextField _tefWelcome;
	protected SpriteText _txtWelcomeInput;
	protected SpriteText _txtWelcome;
	protected SpriteText _txtWelcomeTip;

	//Emblem
	protected BTButton _btEmblemBg;
	protected SpriteText _txtEmblem;
	protected SpriteText _txtEmblemTip;
	protected PackedSprite _imgEmblemBg;
	protected SimpleSprite _imgEmblem;
	protected UIButton _btnEmblemChange;
	protected SpriteText _txtEmblemChange;

	//Introduction
	protected BTButton _btIntroductionBg;
	protected BTButton _btIntroductionTxtBg;
	protected UITextField _tefIntroduction;
	protected SpriteText _txtIntroductionInput;
	protected SpriteText _txtIntroduction;
	protected SpriteText _txtIntroductionTip;

	//Notice
	protected BTButton _btNoticeBg;
	protected BTButton _btNoticeTxtBg;
	protected UITextField _tefNotice;
	protected SpriteText _txtNoticeInput;
	protected SpriteText _txtNotice;
	protected SpriteText _txtNoticeTip;

	//Name
	protected BTButton _btNameBg;
	protected BTButton _btNameTxtBg;
	protected UITextField _tefName;
	protected SpriteText _txtNameInput;
	protected SpriteText _txtName;
	protected SpriteText _txtNameTip;
	//Create
	protected UIButton _btnFoundingGuild;
	protected SpriteText _txtPrice;
	protected PackedSprite _imgPrice;
	protected SpriteText _txtGuildCreate;
	//top
	protected UICommonBase _uiTitle;
	//JoinState
	protected BTButton _btJoinableBg;
	protected BTButton _btJoinableOptionBg;
	protected UIButton _btnOn;
	protected PackedSprite _imgOn;
	protected SpriteText _txtOn;
	protected UIButton _btnOff;
	protected PackedSprite _imgOff;
	protected SpriteText _txtOff;
	protected SpriteText _txtJoinable;
	protected SpriteText _txtJoinableTip;
	//Button
	protected UIButton _btnRevert;
	protected SpriteText _txtRevert;
	protected UIButton _btnSave;
	protected SpriteText _txtSave;
	#endregion
	#region FieldInput
	/// <summary>
	/// Set only by the value-change handlers, so it names the field edited most recently; Setup
	/// resets it to None.
	/// </summary>
	private GuildUtil.InputFormType _currentInputFormType = GuildUtil.InputFormType.None;
	/// <summary>
	/// Paired with _currentInputFormType; OnCommitInputInfo writes its filtered result back through
	/// this reference.
	/// </summary>
	private UITextField _currentInputTextField;
	#endregion
    /// <summary>
    /// One instance is reused and passed by ref to each GetInputText call in OnCommitInputInfo.
    /// </summary>
    private KEYBOARD_INFO kbInfo = new KEYBOARD_INFO();
	#region Interface
	/// <summary>
	/// Adds the label and emblem steps to the shared guild action contract so Setup and
	/// OnClickRevert can drive either mode through one reference.
	/// </summary>
	private interface IUIGuildInfoAction<T> : IUIGuildAction<T>
	{
		void SetText();
		void SetEmblem();
	}
	#endregion
	#region Class
	/// <summary>
	/// Founding strategy: it starts every field empty with emblem code 0 and uses the founding
	/// label set.
	/// </summary>
	public class UIGuildFounding : IUIGuildAction<UIGuildInfoManagement>,
	UIGuildInfoManagement.IUIGuildInfoAction<UIGuildInfoManagement>
	{
		#region Field
		UIGuildInfoManagement _uiGuildInfoManagement;
		#endregion
		#region MainInterface
		public void SetInstance(UIGuildInfoManagement uiGuildManagement)
		{
			_uiGuildInfoManagement = uiGuildManagement;
		}
		public UIGuildInfoManagement GetInstance()
		{
			return _uiGuildInfoManagement;
		}
		#endregion
		#region SubInterface
		public void Initialize()
		{
			// The emblem code 0 here overwrites whatever SetEmblem stored, so a founding form
			// always starts with "0" and must pick an emblem before creating.
			GetInstance().SetDefaultInfo(string.Empty, 0, string.Empty, string.Empty, string.Empty);
		}
		public void SetText()
		{//920275002	문양
			GetInstance().SetTextEmblem(920275002, 920275003, 920275004);
			//길른
			GetInstance().SetTextName(920275005, 920275006, 920275007);
			//환영
			GetInstance().SetTextWelcome(920275008, 920275009, 920275010);
			GetInstance().SetTextIntroduce(920275011, 920275012, 920275013);
			//920275014공지사항
			GetInstance().SetNotice(920275014, 920275015, 920275016);
		}
		public void SetEmblem()
		{
			GetInstance().SetEmblem(0);
		}
		#endregion
	}
	/// <summary>
	/// Edit strategy: it loads the current open state and guild info from GuildManager, so running
	/// Initialize again after edits restores the saved values.
	/// </summary>
	public class UIGuildInfoChange : IUIGuildAction<UIGuildInfoManagement>,
	UIGuildInfoManagement.IUIGuildInfoAction<UIGuildInfoManagement>
	{
		#region Field
		UIGuildInfoManagement _uiGuildInfoManagement;
		#endregion
		#region MainInterface
		public void SetInstance(UIGuildInfoManagement uiGuildInfoManagement)
		{
			_uiGuildInfoManagement = uiGuildInfoManagement;
		}
		public UIGuildInfoManagement GetInstance()
		{
			return _uiGuildInfoManagement;
		}
		#endregion
		#region SubInterface
		public void Initialize()
		{
			// Setup has already set the join state in Change mode; repeating it here lets
			// OnClickRevert also restore the join toggle.
			GetInstance().SetGuildJoinState(SingletonBase<GuildManager>.Instance._guildManagement.IsOpen());
			GuildUtil.GuildInfo guildInfo = SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo();
			GetInstance().SetDefaultInfo(guildInfo._name, guildInfo._emblemCode, guildInfo._welcome, guildInfo._description, guildInfo._notice);
		}
		public void SetText()
		{
			// Only the emblem labels differ from the founding set; the other four label groups use
			// the same ids.
			GetInstance().SetTextEmblem(920275917, 920275918, 920275919);
			GetInstance().SetTextName(920275005, 920275006, 920275007);
			GetInstance().SetTextWelcome(920275008, 920275009, 920275010);
			GetInstance().SetTextIntroduce(920275011, 920275012, 920275013);
			GetInstance().SetNotice(920275014, 920275015, 920275016);
		}
		public void SetEmblem()
		{
			// Reads the stored emblem again so a revert after choosing a new emblem redraws the
			// saved one.
			GetInstance().SetEmblem(SingletonBase<GuildManager>.Instance._guildManagement.GetGuildInfo()._emblemCode);
		}
		#endregion
	}
	#endregion
	#region Field
	/// <summary>
	/// Strategy chosen in Setup; every later call through it depends on SetInstance having run
	/// first.
	/// </summary>
	private UIGuildInfoManagement.IUIGuildInfoAction<UIGuildInfoManagement> iuiGuildManagement;
	#endregion
	#region UIEvent
    /// <summary>
    /// Turns on back-input handling so that OnInputBack receives the back event and closes the
    /// form.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }
    public override void OnInputBack()
    {
        Close();
    }

	protected override void _Awake ()
	{
		BackStepUI();
	}

	/// <summary>
	/// Closing destroys this container by name instead of hiding it, so each Create builds a fresh
	/// instance.
	/// </summary>
	protected override void CloseProccess ()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static string GetDefaultName ()
	{
		return "UIGuildInfoManagement";
	}

	/// <summary>
	/// Setup runs immediately after creation, and the form opens only at the end of Setup.
	/// </summary>
	public static UIGuildInfoManagement Create (GuildUtil.GuildInfoManagementType guildInfoManagementType)
	{
		UIGuildInfoManagement element = UIGuildInfoManagement.Create<UIGuildInfoManagement>( GetDefaultName (), 4036, false);
		element.Setup(guildInfoManagementType);
		return element;
	}

	/// <summary>
	/// Each lookup searches under a parent found earlier, so a parent must be resolved before its
	/// children; renaming a node in the prefab breaks every lookup below it.
	/// </summary>
	protected override void SetChild ()
	{
		base.SetChild ();
		//Inbase
		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBg");
		_btInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btInBg");

		//Emblem
		_btEmblemBg = UIContainerRoot.FindChildComponent<BTButton>(_btInBg.transform, "_btEmblemBg");
		_txtEmblem = UIContainerRoot.FindChildComponent<SpriteText>(_btEmblemBg.transform, "_txtEmblem");
		_txtEmblemTip = UIContainerRoot.FindChildComponent<SpriteText>(_btEmblemBg.transform, "_txtEmblemTip");
		_imgEmblemBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btEmblemBg.transform, "_imgEmblemBg");
		_imgEmblem = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgEmblemBg.transform, "_imgEmblem");
		// AddInputDelegate both finds the button and attaches its tap handler; the same pattern
		// wires founding, join on/off, revert and save.
		_btnEmblemChange = UIContainerRoot.AddInputDelegate<UIButton>(_imgEmblemBg.transform, "_btnEmblemChange", OnClickEmblemChange);
		_txtEmblemChange = UIContainerRoot.FindChildComponent<SpriteText>(_btnEmblemChange.transform, "_txtEmblemChange");

		//Name
		_btNameBg = UIContainerRoot.FindChildComponent<BTButton >(_btInBg.transform, "_btNameBg");
		_btNameTxtBg = UIContainerRoot.FindChildComponent<BTButton>(_btNameBg.transform, "_btNameTxtBg");
		_tefName = UIContainerRoot.FindChildComponent<UITextField>(_btNameTxtBg.transform, "_tefName");
		// Each of the four text fields has its own value-change handler but all share
		// OnCommitInputInfo, which tells them apart through _currentInputTextField.
		_tefName.SetValueChangedDelegate(OnValueChangeGuildName);
        _tefName.SetCommitDelegate(OnCommitInputInfo);
		_txtNameInput = UIContainerRoot.FindChildComponent<SpriteText>(_tefName.transform, "_txtNameInput");
		_txtName = UIContainerRoot.FindChildComponent<SpriteText>(_btNameBg.transform, "_txtName");
		_txtNameTip = UIContainerRoot.FindChildComponent<SpriteText>(_btNameBg.transform, "_txtNameTip");

		//Welcome
		_btWelcomeBg = UIContainerRoot.FindChildComponent<BTButton>(_btInBg.transform, "_btWelcomeBg");
		_btWelcomeTxtBg = UIContainerRoot.FindChildComponent<BTButton>(_btWelcomeBg.transform, "_btWelcomeTxtBg");
		_tefWelcome = UIContainerRoot.FindChildComponent<UITextField>(_btWelcomeTxtBg.transform, "_tefWelcome");
		_tefWelcome.SetValueChangedDelegate(OnValueChangeWelCome);
        _tefWelcome.SetCommitDelegate(OnCommitInputInfo);
		_txtWelcomeInput = UIContainerRoot.FindChildComponent<SpriteText>(_tefWelcome.transform, "_txtWelcomeInput");
		_txtWelcome = UIContainerRoot.FindChildComponent<SpriteText>(_btWelcomeBg.transform, "_txtWelcome");
		_txtWelcomeTip = UIContainerRoot.FindChildComponent<SpriteText>(_btWelcomeBg.transform, "_txtWelcomeTip");

		//Introduction
		_btIntroductionBg = UIContainerRoot.FindChildComponent<BTButton>(_btInBg.transform, "_btIntroductionBg");
		_btIntroductionTxtBg = UIContainerRoot.FindChildComponent<BTButton>(_btIntroductionBg.transform, "_btIntroductionTxtBg");
		_tefIntroduction = UIContainerRoot.FindChildComponent<UITextField>(_btIntroductionTxtBg.transform, "_tefIntroduction");
		_tefIntroduction.SetValueChangedDelegate(OnValueChangeIntroduction);
        _tefIntroduction.SetCommitDelegate(OnCommitInputInfo);
		_txtIntroductionInput = UIContainerRoot.FindChildComponent<SpriteText>(_tefIntroduction.transform, "_txtIntroductionInput");
		_txtIntroduction = UIContainerRoot.FindChildComponent<SpriteText>(_btIntroductionBg.transform, "_txtIntroduction");
		_txtIntroductionTip = UIContainerRoot.FindChildComponent<SpriteText>(_btIntroductionBg.transform, "_txtIntroductionTip");

		//Notice
		_btNoticeBg = UIContainerRoot.FindChildComponent<BTButton>(_btInBg.transform, "_btNoticeBg");
		_btNoticeTxtBg = UIContainerRoot.FindChildComponent<BTButton>(_btNoticeBg.transform, "_btNoticeTxtBg");
		_tefNotice = UIContainerRoot.FindChildComponent<UITextField>(_btNoticeTxtBg.transform, "_tefNotice");
		_tefNotice.SetValueChangedDelegate(OnValueChangeNotice);
        _tefNotice.SetCommitDelegate(OnCommitInputInfo);
		_txtNoticeInput = UIContainerRoot.FindChildComponent<SpriteText>(_tefNotice.transform, "_txtNoticeInput");
		_txtNotice = UIContainerRoot.FindChildComponent<SpriteText>(_btNoticeBg.transform, "_txtNotice");
		_txtNoticeTip = UIContainerRoot.FindChildComponent<SpriteText>(_btNoticeBg.transform, "_txtNoticeTip");

		//Create
		_btnFoundingGuild = UIContainerRoot.AddInputDelegate< UIButton>(_btInBg.transform, "_btnGuildCreate", OnClickGuildFounding);
		_txtPrice = UIContainerRoot.FindChildComponent<SpriteText>(_btnFoundingGuild.transform, "_txtPrice");
		_imgPrice = UIContainerRoot.FindChildComponent< PackedSprite>(_txtPrice.transform, "_imgPrice");
		_txtGuildCreate = UIContainerRoot.FindChildComponent<SpriteText>(_btnFoundingGuild.transform, "_txtGuildCreate");

		//JoinState
		_btJoinableBg = UIContainerRoot.FindChildComponent<BTButton>(_btInBg.transform, "_btJoinableBg");
		_btJoinableOptionBg = UIContainerRoot.FindChildComponent<BTButton>(_btJoinableBg.transform, "_btJoinableOptionBg");
		_btnOn = UIContainerRoot.AddInputDelegate< UIButton>(_btJoinableOptionBg.transform, "_btnOn", OnClickJoinOn);
		_imgOn = UIContainerRoot.FindChildComponent<PackedSprite>(_btnOn.transform, "_imgOn");
		_txtOn = UIContainerRoot.FindChildComponent<SpriteText>(_imgOn.transform, "_txtOn");
		_btnOff = UIContainerRoot.AddInputDelegate<UIButton>(_btJoinableOptionBg.transform, "_btnOff", OnClickJoinOff);
		_imgOff = UIContainerRoot.FindChildComponent<PackedSprite>(_btnOff.transform, "_imgOff");
		_txtOff = UIContainerRoot.FindChildComponent<SpriteText>(_imgOff.transform, "_txtOff");
		_txtJoinable = UIContainerRoot.FindChildComponent<SpriteText>(_btJoinableBg.transform, "_txtJoinable");
		_txtJoinableTip = UIContainerRoot.FindChildComponent<SpriteText>(_btJoinableBg.transform, "_txtJoinableTip");

		//Button
		_btnRevert = UIContainerRoot.AddInputDelegate<UIButton>(_btInBg.transform, "_btnRevert", OnClickRevert);
		_txtRevert = UIContainerRoot.FindChildComponent<SpriteText>(_btnRevert.transform, "_txtRevert");
		_btnSave = UIContainerRoot.AddInputDelegate<UIButton>(_btInBg.transform, "_btnSave", OnClickSave);
		_txtSave = UIContainerRoot.FindChildComponent<SpriteText>(_btnSave.transform, "_txtSave");

        _tefName.alert = true;
        _tefNotice.alert = true;
	}
	#endregion

	#region PublicMethod
	/// <summary>
	/// Order matters: SetInstance must come before any strategy call, the emblem is set before
	/// Initialize, and SetTexts runs before Initialize, so SetDefaultInfo's values replace the
	/// input prompt texts that SetText wrote.
	/// </summary>
	public void Setup(GuildUtil.GuildInfoManagementType guildInfoManagementType)
	{
		// The title is created only once per instance; it is built with the Gold property, which
		// Refresh updates.
		if( _uiTitle == null )
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIGuildInfoManagement, UIConstants.Property.Gold);

		// Clearing the tracked field means a commit that arrives before any value change is
		// ignored.
		_currentInputFormType = GuildUtil.InputFormType.None;
		_currentInputTextField = null;
		switch( guildInfoManagementType )
		{
		case GuildUtil.GuildInfoManagementType.Founding:
			iuiGuildManagement = new UIGuildInfoManagement.UIGuildFounding();
			// The price label is filled only in Founding mode, where the create button is visible.
			SetFoundingPrice();
			break;
		case GuildUtil.GuildInfoManagementType.Change:
			iuiGuildManagement = new UIGuildInfoManagement.UIGuildInfoChange();
			SetGuildJoinState(SingletonBase<GuildManager>.Instance._guildManagement.IsOpen());
			break;
		default:
			break;
		}
		iuiGuildManagement.SetInstance(this);
		iuiGuildManagement.SetEmblem();
		SetManagementType(guildInfoManagementType);
		SetTexts();
		iuiGuildManagement.Initialize();
		Open();
	}
	public override void Refresh ()
	{
		base.Refresh ();
		if( _uiTitle != null )
			_uiTitle.RefreshProperty();
	}
	/// <summary>
	/// Takes an int emblem code and stores it as text, so emblem code 0 becomes "0". Each value is
	/// written to the backing field, the text field and its input SpriteText so all three agree.
	/// </summary>
	public void SetDefaultInfo(string name, int emblemCode, string welCome, string introdution,string notice)
	{
		_GuildName = name;
		_GuildEmblemCode = emblemCode.ToString();
		_GuildWelcome = welCome;
		_GuildDescription = introdution;
		_GuildNotice = notice;
		_tefName.Text = _GuildName;
		_txtNameInput.Text = _GuildName;
		_tefWelcome.Text = _GuildWelcome;
		_txtWelcomeInput.Text = _GuildWelcome;
		_tefIntroduction.Text = _GuildDescription;
		_txtIntroductionInput.Text = _GuildDescription;
		_tefNotice.Text = _GuildNotice;
		_txtNoticeInput.Text = _GuildNotice;
	}
	/// <summary>
	/// Founding shows the create button and the name row; Change shows revert, save and the join
	/// toggle. Because the name row is hidden in Change mode, the save request does not send a
	/// name.
	/// </summary>
	public void SetManagementType(GuildUtil.GuildInfoManagementType type)
	{
		_btnFoundingGuild.gameObject.SetActive(type == GuildUtil.GuildInfoManagementType.Founding);
		_btNameBg.gameObject.SetActive(type == GuildUtil.GuildInfoManagementType.Founding);
		_btnRevert.gameObject.SetActive(type == GuildUtil.GuildInfoManagementType.Change);
		_btnSave.gameObject.SetActive (type == GuildUtil.GuildInfoManagementType.Change);
		_btJoinableBg.gameObject.SetActive(type == GuildUtil.GuildInfoManagementType.Change);
	}
	/// <summary>
	/// Each SetText* method turns three localization ids into the label, the input prompt and the
	/// tip of one form row.
	/// </summary>
	public void SetTextEmblem(int emblem, int emblemChange, int emblemTip)
	{
		_txtEmblem.Text = LocalizationUtil.GetMent(emblem);
		_txtEmblemChange.Text = LocalizationUtil.GetMent(emblemChange);
		_txtEmblemTip.Text = LocalizationUtil.GetMent(emblemTip);
	}
	public void SetTextName(int name, int nameInput, int nameTip)
	{
		_txtName.Text = LocalizationUtil.GetMent(name);
		_txtNameInput.Text = LocalizationUtil.GetMent(nameInput);
		_txtNameTip.Text = LocalizationUtil.GetMent(nameTip);
	}
	public void SetTextWelcome(int welcome, int welcomeInput, int welcomeTip)
	{
		_txtWelcome.Text = LocalizationUtil.GetMent(welcome);
		_txtWelcomeInput.Text = LocalizationUtil.GetMent(welcomeInput);
		_txtWelcomeTip.Text = LocalizationUtil.GetMent(welcomeTip);
	}
	public void SetTextIntroduce(int introduce, int introduceInput, int introduceTip)
	{
		_txtIntroduction.Text = LocalizationUtil.GetMent(introduce);
		_txtIntroductionInput.Text = LocalizationUtil.GetMent(introduceInput);
		_txtIntroductionTip.Text = LocalizationUtil.GetMent(introduceTip);
	}
	public void SetNotice(int notice, int noticeInput, int noticeTip)
	{
		_txtNotice.Text = LocalizationUtil.GetMent(notice);
		_txtNoticeInput.Text = LocalizationUtil.GetMent(noticeInput);
		_txtNoticeTip.Text = LocalizationUtil.GetMent(noticeTip);
	}
	/// <summary>
	/// The code is stored before the check, so a value of 0 or less still updates _GuildEmblemCode
	/// but leaves the current sprite as it was.
	/// </summary>
	public void SetEmblem(int selectedEmblemCode)
	{
		_GuildEmblemCode = selectedEmblemCode.ToString();
		if( selectedEmblemCode <= 0)
			return;
		// The emblem id is used as a DataTable row key, and its icon_img_key column selects the
		// sprite, drawn at 117 by 117.
		int tempInvenIconKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(selectedEmblemCode, "icon_img_key" );
		ChangeSimpleSprite(_imgEmblem, tempInvenIconKey, 117, 117);
	}
	/// <summary>
	/// The two sprites always play opposite animations: isOn true plays "1" on _imgOn and "0" on
	/// _imgOff, and false swaps them.
	/// </summary>
	public void SetGuildJoinState(bool isOn)
	{
		_GuildOpenState = isOn;
		_imgOn.PlayAnim(isOn ? "1" : "0");
		_imgOff.PlayAnim(isOn ? "0" : "1");
	}
	#endregion
	#region PrivateMethod
	/// <summary>
	/// The strategy's mode-specific labels are set first, then the labels that are the same in both
	/// modes.
	/// </summary>
	private void SetTexts()
	{
		iuiGuildManagement.SetText();
		_txtGuildCreate.Text = LocalizationUtil.GetMent(920275017);
		_txtRevert.Text = LocalizationUtil.GetMent(920275930);
		_txtSave.Text = LocalizationUtil.GetMent(920275931);
		_txtOn.Text = LocalizationUtil.GetMent(920275921);
		_txtOff.Text = LocalizationUtil.GetMent(920275922);
		_txtJoinable.Text = LocalizationUtil.GetMent(920275920);
		//920275923가입 허용 여부를 결정합니다.<\n>가입이 불가능해도 이미 신청 한 길드원의 경우는 가입이 가능합니다.
		_txtJoinableTip.Text = LocalizationUtil.GetMent(920275923);
	}
	/// <summary>
	/// Shows or hides the row label for one input type; None and any type not listed leave every
	/// label as it is.
	/// </summary>
	private void SetActiveMessage(GuildUtil.InputFormType type, bool isActive)
	{
		switch( type )
		{
		case GuildUtil.InputFormType.Name:
			_txtName.gameObject.SetActive(isActive);
			break;
		case GuildUtil.InputFormType.WelCome:
			_txtWelcome.gameObject.SetActive(isActive);
			break;
		case GuildUtil.InputFormType.Introdution:
			_txtIntroduction.gameObject.SetActive(isActive);
			break;
		case GuildUtil.InputFormType.Notice:
			_txtNotice.gameObject.SetActive(isActive);
			break;
		}
	}
	/// <summary>
	/// "N0" formats with group separators and no decimals, so 1500000 becomes "1,500,000" in an
	/// English culture. The icon is then placed left of the text by the text width plus 5; a width
	/// of 80 puts it at x = -85, with z = -10.
	/// </summary>
	private void SetFoundingPrice()
	{
		int price = SingletonBase<GuildManager>.Instance.GetFoundingPrice();
		_txtPrice.Text = price.ToString("N0");
		_imgPrice.transform.localPosition = new Vector3(- (_txtPrice.TotalWidth + 5.0f), 0.0f, -10f);
	}

    private void OnCommitInputInfo(IKeyFocusable obj)
    {
        // Returns early when this instance compares equal to null.
        if (this == null)
            return;

        // Reads the committed text from the keyboard through the shared kbInfo.
        string inputWord = obj.GetInputText(ref kbInfo);

        // An empty commit leaves the field unchanged; the empty value is rejected later by
        // IsValidate when founding.
        if (String.IsNullOrEmpty(inputWord))
            return;

        // The target is the field whose value-change handler ran last; a commit from any other
        // field is ignored. The value-change handlers must keep setting both _currentInputFormType
        // and _currentInputTextField.
        if (!ReferenceEquals(obj, _currentInputTextField))
            return;
        switch (_currentInputFormType)
        {
            case GuildUtil.InputFormType.Name:
                // A guild name that IsNickNameMatch flags is cleared from the field rather than
                // rewritten.
                if (SingletonBase<WordFilterManager>.Instance.IsNickNameMatch(inputWord))
                {
                    _tefName.Text = string.Empty;
                }
                break;

            case GuildUtil.InputFormType.WelCome:
            case GuildUtil.InputFormType.Introdution:
            case GuildUtil.InputFormType.Notice:
                // The other three rows receive GuildManager's filtered version of the input, which
                // replaces the field text.
                _currentInputTextField.Text = SingletonBase<GuildManager>.Instance.SetFilter(inputWord, _currentInputFormType);
                break;
        }
    }
	#endregion
	#region OnDelegate
	/// <summary>
	/// Every value-change handler follows the same three steps: record the edited field and type,
	/// let GuildManager check the text, then copy the text into the backing string that the
	/// requests send.
	/// </summary>
	protected void OnValueChangeGuildName(IUIObject obj)
	{
		_currentInputTextField = _tefName;
		_currentInputFormType = GuildUtil.InputFormType.Name;
		SingletonBase<GuildManager>.Instance.CheckInputText(_tefName, _currentInputFormType);
		_GuildName = _tefName.text;
	}
	protected void OnValueChangeWelCome(IUIObject obj)
	{
		_currentInputTextField = _tefWelcome;
		_currentInputFormType = GuildUtil.InputFormType.WelCome;
		SingletonBase<GuildManager>.Instance.CheckInputText(_tefWelcome, _currentInputFormType);
		_GuildWelcome = _tefWelcome.text;
	}
	protected void OnValueChangeIntroduction(IUIObject obj)
	{
		_currentInputTextField = _tefIntroduction;
		_currentInputFormType = GuildUtil.InputFormType.Introdution;
		SingletonBase<GuildManager>.Instance.CheckInputText(_tefIntroduction, _currentInputFormType);
		_GuildDescription = _tefIntroduction.text;
	}
	protected void OnValueChangeNotice(IUIObject obj)
	{
		_currentInputTextField = _tefNotice;
		_currentInputFormType = GuildUtil.InputFormType.Notice;
		SingletonBase<GuildManager>.Instance.CheckInputText(_tefNotice, _currentInputFormType);
		_GuildNotice = _tefNotice.text;
	}
	/// <summary>
	/// Opens the emblem picker; the chosen emblem is expected to come back through SetEmblem.
	/// </summary>
	protected void OnClickEmblemChange(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
			UIGuildSelectEmblem.Create();
		}
	}
	/// <summary>
	/// The checks run in a fixed order, and the first failure stops: emblem chosen, then name,
	/// welcome, introduction and notice validity, then gold. Only after all pass is the create
	/// request sent.
	/// </summary>
	protected void OnClickGuildFounding(ref POINTER_INFO ptr)
	{//Msg & guild Create
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);

			// Compares against the string form set by SetDefaultInfo or SetEmblem, so code 0 shows
			// the emblem popup.
			if (string.Equals(_GuildEmblemCode, "0"))
			{
				SystemPopupInfo sysPopInfo = new SystemPopupInfo(920875053 /*길드 문양을 선택하지 않았습니다*/);
				UISystemPopUp.Show(sysPopInfo);
				return;
			}

			if (!SingletonBase<GuildManager>.Instance.IsValidate(_tefName.text, GuildUtil.InputFormType.Name)) return;
			if (!SingletonBase<GuildManager>.Instance.IsValidate(_tefWelcome.text, GuildUtil.InputFormType.WelCome)) return;
			if (!SingletonBase<GuildManager>.Instance.IsValidate(_tefIntroduction.text, GuildUtil.InputFormType.Introdution)) return;
			if (!SingletonBase<GuildManager>.Instance.IsValidate(_tefNotice.text, GuildUtil.InputFormType.Notice)) return;

			// The not-enough-gold popup gets GoCashShopGoldTab as its callback to open the gold
			// shop.
			if (!IsEnoughGold())
			{
				UISystemPopUp.ShowNotEnoughGold(GoCashShopGoldTab);
				return;
			}
			// The request sends the backing strings instead of the text fields, and the completion
			// screen opens only on success; on failure nothing happens here.
			SingletonBase<GuildManager>.Instance.RequestGuildCreate(_GuildName, _GuildEmblemCode, _GuildDescription, _GuildWelcome, _GuildNotice, (isSuccess) =>
				{
					if (isSuccess)
					{
						UIGuildFoundingComplete.Create();
					}
				});
		}
	}
	/// <summary>
	/// Equality counts as enough: with a price of 100000 and exactly 100000 gold it returns true.
	/// </summary>
	private bool IsEnoughGold()
	{
		return (SingletonBase<GuildManager>.Instance.GetFoundingPrice() <= SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value);
    }
	private void GoCashShopGoldTab()
	{
		UICashShop.PopupGoldShop();
	}
	/// <summary>
	/// The join toggles only change local state; nothing is sent until Save.
	/// </summary>
	private void OnClickJoinOn(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
			SetGuildJoinState(true);
		}
	}
	private void OnClickJoinOff(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
			SetGuildJoinState(false);
		}
	}
	/// <summary>
	/// Runs the strategy's emblem and Initialize steps again; in Change mode, the only mode that
	/// shows this button, this reloads the saved emblem, open state and texts.
	/// </summary>
	private void OnClickRevert(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_return, 1f, false);
			iuiGuildManagement.SetEmblem();
			iuiGuildManagement.Initialize();
		}
	}
	/// <summary>
	/// The request goes out only after the player confirms the popup. On success the guild window
	/// is reset to its info tab if it is open, and then this form closes; on failure the form stays
	/// open with the edits intact.
	/// </summary>
	private void OnClickSave(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
			// 저장 Msg
			UISystemPopUp.Show(
				new SystemPopupInfo(920875038, 
			        () => {
						// The join state is sent as "1" or "0", and the guild name is left out
						// because it cannot be edited in this mode.
						SingletonBase<GuildManager>.Instance.RequestGuildManage(_GuildEmblemCode, (_GuildOpenState ? "1" : "0"), _GuildDescription, _GuildWelcome, _GuildNotice, (isSuccess) => {
		                    if (isSuccess)
		                    {
		                        UISystemPopUp.Show(new SystemPopupInfo(920875039), false);//"Save Normally Complete
		                        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIGuild.GetDefaultName()))
		                        {
		                            UIGuild guildWindow = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIGuild>(UIGuild.GetDefaultName());
		                            guildWindow.Setup(GuildUtil.eGuildTab.GuildInfo);
		                        }
		                        Close();
		                    }
		                });

					},null, 
					UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel));
		}
	}
	#endregion
}
