/*
 * Shows a confirmation popup that keeps its OK button disabled until the player types an exact
 * phrase. In DropOut mode the phrase is the hero's name, and confirming closes the settings UI and
 * sends the account dropout request. In CharacterDelete mode the phrase is a localized text, and
 * confirming passes true to the caller's callback. The text field's focus, value-change and commit
 * handlers lead to the check that toggles OK. Closing by button or by back input just closes the
 * popup without calling the callback.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class UIDropOut : UIContainerBase
{
    public enum UIState
    {
        DropOut,
        CharacterDelete
    }

    protected UIButton _btnBg;

    protected BTButton _btnPopUpBg;

    protected SpriteText _txtTitle;

    protected UIButton _btnOk;

    protected SpriteText _txtOk;

    protected BTButton _btnMentBg;

    protected SpriteText _txtMent;

    protected UITextField _tefInput;

    protected BTButton _btnNameBg;

    protected SpriteText _txtInput;

    protected UIButton _btnClose;

    /// <summary>
    /// The text the player has to type. It stays empty until Setup picks it for the chosen mode.
    /// </summary>
    protected string _dropOutText = string.Empty;

    private Regex _dropOutTextCheck;

    protected UIDropOut.UIState _curUIState;

    /// <summary>
    /// Invoked at most once, only in CharacterDelete mode, and cleared after use.
    /// </summary>
    protected System.Action<bool> _afterAction;

    public static string GetDefaultName()
    {
        return "UIDropOut";
    }

    public static UIDropOut Create(UIDropOut.UIState uiState, System.Action<bool> afterAction = null)
    {
        UIDropOut ui = UIContainerBase.Create<UIDropOut>(UIDropOut.GetDefaultName(), 567703, false);
        ui.Setup(uiState, afterAction);
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        base._IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        this.OnClickClose();
    }

    protected override void _Awake()
    {
        // The popup opens as soon as it wakes, so Setup fills an already open container.
        this.Open();
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name, null);
    }

    protected override void SetChild()
    {
        base.SetChild();
        this._btnBg = UIContainerRoot.FindChildComponent<UIButton>(base.transform, "_btnBg");
        this._btnPopUpBg = UIContainerRoot.FindChildComponent<BTButton>(base.transform, "_btnPopUpBg");
        this._txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(this._btnPopUpBg.transform, "_txtTitle");
        this._btnOk = UIContainerRoot.AddInputDelegate<UIButton>(this._btnPopUpBg.transform, "_btnOk", new EZInputDelegate(this.OnClickOk));
        this._txtOk = UIContainerRoot.FindChildComponent<SpriteText>(this._btnOk.transform, "_txtOk");
        this._btnMentBg = UIContainerRoot.FindChildComponent<BTButton>(this._btnPopUpBg.transform, "_btnMentBg");
        this._txtMent = UIContainerRoot.FindChildComponent<SpriteText>(this._btnMentBg.transform, "_txtMent");
        this._tefInput = UIContainerRoot.FindChildComponent<UITextField>(this._btnMentBg.transform, "_tefInput");
        this._tefInput.SetFocusDelegate(new UITextField.FocusDelegate(this.OnFocusCharacterName));
        this._tefInput.SetCommitDelegate(new EZKeyboardCommitDelegate(this.OnSubmitCharacterName));
        this._tefInput.SetValueChangedDelegate(new EZValueChangedDelegate(this.OnValueChangeCharacterName));
        this._btnNameBg = UIContainerRoot.FindChildComponent<BTButton>(this._tefInput.transform, "_btnNameBg");
        this._txtInput = UIContainerRoot.FindChildComponent<SpriteText>(this._tefInput.transform, "_txtInput");
        this._btnClose = UIContainerRoot.AddInputDelegate<UIButton>(this._btnPopUpBg.transform, "_btnClose", new EZInputDelegate(this.OnClickClose));
        this._dropOutTextCheck = new Regex(LocalizationUtil.PatternStrict);
    }

    public void Setup(UIDropOut.UIState uiState, System.Action<bool> afterAction)
    {
        this._curUIState = uiState;
        this._afterAction = afterAction;
        StringBuilder stringBuilder = new StringBuilder();
        switch (uiState)
        {
            case UIDropOut.UIState.CharacterDelete:
                this._txtTitle.Text = LocalizationUtil.GetMent(920260301);
                this._dropOutText = LocalizationUtil.GetMent(920260302);
                // Builds the phrase followed by the instructions. The phrase sits in the FFF200
                // colour tag and the instructions go back to FFFFFF, so the player sees exactly
                // what to type.
                stringBuilder.Append("[#FFF200]");
                stringBuilder.Append(this._dropOutText);
                stringBuilder.Append(" [#FFFFFF]");
                stringBuilder.Append(LocalizationUtil.GetMent(920260303));
                this._txtMent.Text = stringBuilder.ToString();
                stringBuilder.Length = 0;
                break;

            case UIDropOut.UIState.DropOut:
                this._txtTitle.Text = LocalizationUtil.GetMent(920270307);
                this._dropOutText = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name;
                stringBuilder.Append("[#FFF200]");
                stringBuilder.Append(this._dropOutText);
                stringBuilder.Append(" [#FFFFFF]");
                stringBuilder.Append(LocalizationUtil.GetMent(920870402));
                this._txtMent.Text = stringBuilder.ToString();
                stringBuilder.Length = 0;
                break;
        }
        this._txtOk.Text = LocalizationUtil.GetMent(920800001);
        // OK starts disabled and is enabled only by CheckValidCharacterName.
        this._btnOk.controlIsEnabled = false;
    }

    private void OnFocusCharacterName(UITextField field)
    {
        // Focusing clears the field, so a match has to be typed in full each time.
        field.Text = string.Empty;
    }

    private void OnSubmitCharacterName(IKeyFocusable obj)
    {
        this.CheckValidCharacterName();
    }

    private void OnValueChangeCharacterName(IUIObject obj)
    {
        this.CheckValidCharacterName();
    }

    private void CheckValidCharacterName()
    {
        // Reads the displayed input text and enables OK only on a match.
        this._btnOk.controlIsEnabled = this.IsValidCharacterName(this._txtInput.Text);
    }

    private bool IsValidCharacterName(string inputTxt)
    {
        // The comparison is exact, case-sensitive and ordinal, and an empty or null input never
        // passes. For example, an expected "Hero" rejects both "hero" and "Hero ".
        if (!string.IsNullOrEmpty(inputTxt) && string.Equals(this._dropOutText, inputTxt))
        {
            return true;
        }
        return false;
    }

    protected void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
            // The popup is closed before the mode's action runs.
            this.Close();
            switch (this._curUIState)
            {
                case UIDropOut.UIState.CharacterDelete:
                    if (this._afterAction != null)
                    {
                        this._afterAction(true);
                    }
                    this._afterAction = null;
                    break;

                case UIDropOut.UIState.DropOut:
                    // The settings UI is destroyed before the request is sent. On failure nothing
                    // more happens here. On success, the popup's OK clears the stored account info
                    // and forces the Intro scene.
                    SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIEnvironmentSetting.GetDefaultName(), null);
                    ProtocolManager.Instance.userProtocol.RequestUserDropout(delegate (bool isSuccess)
                    {
                        if (isSuccess)
                        {
                            UISystemPopUp.Show(new SystemPopupInfo(920870002, delegate
                            {
                                SingletonGameObjectBase<LoginManager>.Instance.ClearAccountInfo();
                                SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro);
                            }, UISystemPopUp.ButtonTextCode.OK), false);
                        }
                    });
                    break;
            }
        }
    }

    protected void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            this.OnClickClose();
        }
    }

    private void OnClickClose()
    {
        // Shared by the close button and the back input. The callback is not called, so the caller
        // gets no result on cancel.
        UIContainerRoot.PlayClickAction(this._btnClose.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_return, 1f, false);
        this.Close();
    }
}
