/*
 * Runs a popup that collects a new character name for a rename item and sends it to the server.
 * Create builds the container and Setup attaches it, fills the localized texts, disables OK and
 * builds the validation regex; Setup must run before any validation because the regex is null
 * until then. The text field's delegates trim the input, cap it and enable OK only for a valid
 * name. An OK tap runs the validity check, the word filter and a same-as-current-name check, then
 * shows a confirmation whose confirm button calls Rename. Back, cancel and close all just close
 * the popup.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class UIRenamePopup : UIContainerBase
{
    /// <summary>
    /// Cap applied to the trimmed input, e.g. "  ABCDEFGHIJ" becomes "ABCDEFGH".
    /// </summary>
    const int MAX_NAME_LENGTH = 8;


    // Image Component //-------------------------------------------------
    private BTButton _imgPopupBg;
    private BTButton _imgFrame;
    private BTButton _imgInputBg;
    //--------------------------------------------------------------------

    // Input Component //--------------------------------------------------
    private UITextField _inputName;
    //--------------------------------------------------------------------

    //--------------------------------------------------------------------
    private SpriteText _txtNotice;
    private SpriteText _txtTitle;
    
    //--------------------------------------------------------------------
    private UIButton _btnClose;

    private UIButton _btnCancel;
    private SpriteText _txtCancel;

    private UIButton _btnOk;
    private SpriteText _txtOk;
    //--------------------------------------------------------------------

    Regex _regexCheckValidate;

    /// <summary>
    /// Item whose index and code are sent in the use-item request after a successful rename.
    /// </summary>
    ItemBase _targetItem;

    #region ASSET_NAME
    public static string GetDefaultName()
    {
        return "UIRenamePopup";
    }
    #endregion

    #region CREATE
    public static UIRenamePopup Create(Transform parent, ItemBase item)
    {
        UIRenamePopup instance = UIContainerBase.Create<UIRenamePopup>(GetDefaultName(), 351242);

        instance.Setup(parent, item);

        return instance;
    }
    #endregion CREATE

    #region INPUT
    /// <summary>
    /// Turns on back-key handling; OnInputBack then routes to the cancel path.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        OnClickCancel();
    }
    #endregion INPUT

    #region CLOSE
    /// <summary>
    /// Besides the base close steps, the container is destroyed by name, so each Create makes a
    /// fresh instance.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }
    #endregion CLOSE

    #region SET_CHILD
    protected override void SetChild()
    {
        base.SetChild();

        // Each lookup searches under the previous result's transform, so the prefab must nest
        // background, frame, input background and field in that order; a missing level breaks
        // every later lookup.
        _imgPopupBg = FindChildComponent<BTButton>(transform, "_imgPopupBg");

        _imgFrame = FindChildComponent<BTButton>(_imgPopupBg.transform, "_imgFrame");

        _imgInputBg = FindChildComponent<BTButton>(_imgFrame.transform, "_imgInputBg");
        _inputName = FindChildComponent<UITextField>(_imgInputBg.transform, "_inputName");
        
        _inputName.alert = true;

        _txtNotice = FindChildComponent<SpriteText>(_imgFrame.transform, "_txtNotice");

        _txtTitle = FindChildComponent<SpriteText>(_imgPopupBg.transform, "_txtTitle");

        
        _btnClose = AddInputDelegate<UIButton>(_imgPopupBg.transform, "_btnClose", OnClickClose);

        _btnCancel = AddInputDelegate<UIButton>(_imgPopupBg.transform, "_btnCancel", OnClickCancel);
        _txtCancel = FindChildComponent<SpriteText>(_btnCancel.transform, "_txtCancel");

        _btnOk = AddInputDelegate<UIButton>(_imgPopupBg.transform, "_btnOk", OnClickOk);
        _txtOk = FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");

        // The focus, commit and value-change delegates all drive the OK button's enabled state or
        // the field text.
        _inputName.SetFocusDelegate(OnFocusInputName);
        _inputName.SetCommitDelegate(OnCommitInputName);
        _inputName.SetValueChangedDelegate(OnValueChangeInputName);
    }
    #endregion SET_CHILD

    public void Setup(Transform parent, ItemBase item)
    {
        // On a null parent, or a missing item or empty serial code, this logs and returns before
        // Open, so the popup is never shown.
        if (parent == null)
        {
            Debug.LogError("parent is null");
            return;
        }

        _targetItem = item;

        if (_targetItem == null || _targetItem._ItemSerialCode == string.Empty)
        {
            Debug.LogError("ItemSerialCode is empty");
            return;
        }

        transform.parent = parent;
        transform.localPosition = new Vector3(0, 0, -2000);

        _txtTitle.Text = LocalizationUtil.GetMent(920211001);
        _txtNotice.Text = LocalizationUtil.GetMent(920211002);
        _txtOk.Text = LocalizationUtil.GetMent(920800001);
        _txtCancel.Text = LocalizationUtil.GetMent(920800002);

        // OK stays disabled until CheckValidName approves the current text.
        _btnOk.controlIsEnabled = false;

        string pattern = LocalizationUtil.PatternStrict;

        _regexCheckValidate = new Regex(pattern);

        Open();
    }

    #region INPUT
    void OnCommitInputName(IKeyFocusable obj)
    {
        CheckValidName();
    }

    void OnFocusInputName(UITextField field)
    {
        // Focusing the field discards whatever was typed before.
        field.Text = string.Empty;
    }

    /// <summary>
    /// Validation runs only when the text is already trimmed and within the cap; the other two
    /// branches only rewrite the text, e.g. "ab " is rewritten to "ab" without a check here.
    /// </summary>
    void OnValueChangeInputName(IUIObject obj)
    {
        string name = _inputName.Text.Trim();

        if (name.Length > MAX_NAME_LENGTH)
        {
            _inputName.Text = name.Substring(0, MAX_NAME_LENGTH);
        }
        else if (name != _inputName.Text)
        {
            _inputName.Text = name;
        }
        else
        {
            CheckValidName();
        }
    }

    void CheckValidName()
    {
        _btnOk.controlIsEnabled = IsValidCharacterName(_inputName.Text);
    }

    /// <summary>
    /// Null, empty or whitespace-only names are rejected; otherwise the name passes only if nothing
    /// is left once the strict pattern's characters are removed.
    /// </summary>
    bool IsValidCharacterName(string name)
    {
        if (!string.IsNullOrEmpty(name))
        {
            string validateStr = name.Trim();
            // Inner spaces become '\0' characters, so a name like "ab cd" passes only if the
            // pattern also matches '\0'.
            validateStr = validateStr.Replace(' ', '\0');

            // Matching is done on the lowercased text, so letter case never affects the result.
            validateStr = validateStr.ToLower();

            if (string.IsNullOrEmpty(validateStr))
                return false;

            return string.IsNullOrEmpty(_regexCheckValidate.Replace(validateStr, string.Empty));
        }

        return false;
    }

    void Rename()
    {
        // The popup is hidden while the request is pending; the callback either closes it or shows
        // it again.
        gameObject.SetActive(false);

        ProtocolManager.Instance.characterProtocol.RequestRename(_inputName.Text, (isSuccess) =>
        {
            if (isSuccess)
            {
                UISystemPopUp.Show(new SystemPopupInfo(920811003, null, UISystemPopUp.ButtonTextCode.OK), false);

                // After a successful rename, one unit of the target item is consumed, with no
                // completion callback.
                ProtocolManager.Instance.itemProtocol.RequestUseItem(_targetItem._ItemIdx, _targetItem._ItemCode, 1, null);

                
                Close();
            }
            else
            {
                // On failure the field is cleared and the popup reappears so the user can try
                // another name.
                _inputName.Text = string.Empty;
                gameObject.SetActive(true);
            }
        });
    }
    #endregion

    #region CLICK_EVENT
    void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            Close();
        }
    }

    void OnClickCancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            OnClickCancel();
        }
    }

    /// <summary>
    /// Has no pointer argument so the back key can reuse it; the click effect is played on the
    /// cancel button itself.
    /// </summary>
    void OnClickCancel()
    {
        UIContainerRoot.PlayClickAction(_btnCancel.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        Close();
    }

    void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            // Any failed check clears the field. A name caught by the word filter is cleared
            // without a message; only a name equal to the hero's current name shows a warning.
            if (IsValidCharacterName(_inputName.Text))
            {
                if (!SingletonBase<WordFilterManager>.Instance.IsNickNameMatch(_inputName.Text))
                {
                    if (_inputName.Text.Equals(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name))
                    {
                        _inputName.Text = string.Empty;

                        UISystemFadeOutPopUp.Warning(920811001);
                    }
                    else
                    {
                        // The confirmation receives the typed name as its text argument; confirm
                        // calls Rename, cancel clears the field.
                        UISystemPopUp.Show(new SystemPopupInfo(920811002, Rename, () => _inputName.Text = string.Empty, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, new string[] { _inputName.Text }), false);
                    }                    
                }
                else
                {
                    _inputName.Text = string.Empty;
                }
            }
            else
            {
                _inputName.Text = string.Empty;
            }
        }
    }
    #endregion CLICK_EVENT
}
