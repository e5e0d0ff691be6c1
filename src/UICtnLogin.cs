/*
 * Shows a login panel with ID and password fields and sends a login request when the player taps
 * the login button or presses Return with a non-empty ID. Both paths copy the field texts into
 * _loginId and _loginPassword and go through RequestLogin, whose reply comes back to
 * ReceiveLoginComplete. On success the panel closes and the callback given to Create runs; on
 * failure both fields are cleared. CallGetInfo lets other code read the stored ID or password
 * while the container exists.
 */
using System;
using UnityEngine;
using Holoville.HOTween.Core;
using SettingOption;
using StringConstants;

public class UICtnLogin : UIContainerBase
{
    // control field
    private UIButton _uiBtnLogin;
    private SpriteText _txtLogin;
    private UITextField _uiTextFieldName;
    private UITextField _uiTextFieldPassword;
    private SimpleSprite _uiSimpleSpriteLoginBg;
    private SpriteText _uiSpriteTextName;
    private SpriteText _uiSpriteTextPassword;

    // private field
    private bool _bInit;
    private string _loginId;
    private string _loginPassword;
    private Transform _transUIlogin;
    private Action _requestSuccessEvent;

    // method
    public static new string GetDefaultName()
    {
        return "UICtnLogin";
    }

    public static UICtnLogin Create(Action requestSuccessEvent = null)
    {
        // Each call builds and opens a new container, with no check for an existing one.
        UICtnLogin _uiContainer = Create<UICtnLogin>(GetDefaultName(), (int)UIPrefabKeys.UICTN_LOGIN);
        _uiContainer.Setup(requestSuccessEvent);
        return _uiContainer;
    }

    // implement UIContainerBase virtual methods
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _transUIlogin = transform.FindChild("UILogin");
        _uiSimpleSpriteLoginBg = UIContainerRoot.FindChildComponent<SimpleSprite>(transform, "UISimpleSpriteLoginBg");
        _uiBtnLogin = UIContainerRoot.AddInputDelegate<UIButton>(_transUIlogin, "UIBtnLogin", OnClickLogin);
        _txtLogin = UIContainerRoot.FindChildComponent<SpriteText>(_uiBtnLogin.transform, "_txtLogin");
        _uiTextFieldName = UIContainerRoot.FindChildComponent<UITextField>(_transUIlogin, "UITextFieldName");
        _uiTextFieldPassword = UIContainerRoot.FindChildComponent<UITextField>(_transUIlogin, "UITextFieldPassword");
        _uiSpriteTextName = UIContainerRoot.FindChildComponent<SpriteText>(_transUIlogin, "UISpriteTextName");
        _uiSpriteTextPassword = UIContainerRoot.FindChildComponent<SpriteText>(_transUIlogin, "UISpriteTextPassword");

        // While the ID field has focus, the panel moves up by 0.1125 of the screen height (0.15 *
        // 0.75), for example 121.5 for a height of 1080. Losing focus puts it back at the origin.
        _uiTextFieldName.RegisterFocusOnCallBack(delegate
        {
            _transUIlogin.localPosition = new Vector3(0, (SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight) * (0.15f * 0.75f), 0);
        });

        _uiTextFieldName.RegisterFocusOffCallBack(delegate
        {
            _transUIlogin.localPosition = new Vector3(0, 0, 0);
        });
    }

    public void Setup(Action requestSuccessEvent)
    {
        _requestSuccessEvent = requestSuccessEvent;

        ChangeSimpleSprite(_uiSimpleSpriteLoginBg, 150050, 1500, 1500, false);
        _uiSpriteTextName.Text = LocalizationUtil.GetMent((int)StringEnum.Login_MemberID);
        _uiSpriteTextPassword.Text = LocalizationUtil.GetMent((int)StringEnum.Login_MemberPwd);
        _txtLogin.Text = LocalizationUtil.GetMent((int)StringEnum.Login_Login);

        _loginId = string.Empty;
        _loginPassword = string.Empty;

        // Both values were just set to empty, so this test fails and the else branch runs, leaving
        // both fields blank.
        if (string.IsNullOrEmpty(_loginId) == false && string.IsNullOrEmpty(_loginPassword) == false)
        {
            _uiTextFieldName.Text = _loginId;
            _uiTextFieldPassword.Text = _loginPassword;
        }
        else
        {
            _loginId = string.Empty;
            _loginPassword = string.Empty;
            _uiTextFieldName.Text = string.Empty;
            _uiTextFieldPassword.Text = string.Empty;
        }

        UIManager.instance.FocusObject = _uiTextFieldName;

        this.Open();
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    // private methods
    private void Update()
    {
        if (_bInit == false)
        {
            _bInit = true;
        }

        // Polled every frame because the Return key is read directly rather than through a UI
        // callback.
        this.KeyInputEnter();
    }

    private void LateUpdate()
    {
        if (_uiBtnLogin != null)
        {
            // The login button is usable only while the ID field has text; the password may be
            // empty.
            _uiBtnLogin.controlIsEnabled = !string.IsNullOrEmpty(_uiTextFieldName.Text);
        }
    }

    public void KeyInputEnter()
    {
        // Acts like a tap on the login button, but without the click animation or sound, and does
        // nothing while the ID field is empty.
        if (Input.GetKeyDown(KeyCode.Return))
        {

            if (string.IsNullOrEmpty(_uiTextFieldName.Text))
            {
                return;
            }

            _loginId = _uiTextFieldName.Text;
            _loginPassword = _uiTextFieldPassword.Text;

            this.RequestLogin();
        }
    }

    private void OnClickLogin(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            _loginId = _uiTextFieldName.Text;
            _loginPassword = _uiTextFieldPassword.Text;

            this.RequestLogin();
        }
    }

    private void RequestLogin()
    {
        if (string.IsNullOrEmpty(_loginId) == false)
        {
            // Only the ID field text is sent, together with a fixed second argument of 99; the
            // password is stored locally but is not part of this call.
            ProtocolManager.Instance.userProtocol.RequestLoginInform(_uiTextFieldName.Text, 99, ReceiveLoginComplete);
        }
        else
        {
            // An empty ID sends nothing and blanks both fields.
            _uiTextFieldName.Text = string.Empty;
            _uiTextFieldPassword.Text = string.Empty;
        }
    }

    private void ReceiveLoginComplete(bool isSuccess)
    {
        if (isSuccess)
        {
            // Close runs before the success callback, and the button is disabled after the
            // callback.
            Close();

            if (_requestSuccessEvent != null)
            {
                _requestSuccessEvent();
                _uiBtnLogin.controlIsEnabled = false;
            }
        }
        else
        {
            // A failed login also clears the stored values, so CallGetInfo returns empty strings
            // afterwards.
            _loginId = string.Empty;
            _loginPassword = string.Empty;
            _uiTextFieldName.Text = string.Empty;
            _uiTextFieldPassword.Text = string.Empty;
        }
    }

    /// <summary>
    /// Returns an empty string when no login container exists or when the one found is not a
    /// UICtnLogin.
    /// </summary>
    public static string CallGetInfo(bool isId)
    {
        string str = string.Empty;
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
        {
            UICtnLogin uiContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICtnLogin;
            if (uiContainer != null)
            {
                str = uiContainer.GetInfo(isId);
            }
        }

        return str;
    }

    /// <summary>
    /// true returns the ID and false the password, both as taken at the last submit.
    /// </summary>
    public string GetInfo(bool isId)
    {
        if (isId == true)
        {
            return _loginId;
        }
        else
        {
            return _loginPassword;
        }
    }
}
