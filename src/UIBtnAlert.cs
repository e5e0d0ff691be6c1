/*
 * Shows one alert as a tappable button and passes the tap on to AlertManager. Init must run first:
 * it binds the tap handler and finds the text and icon under the child named "UIBtnAlert". Setup
 * then fills them from the alert type, and Clear empties them. Each tap passes whichever type is
 * current to AlertManager.Action.
 */
using System;
using UnityEngine;
using definition;

public class UIBtnAlert : UIContainerRoot {

    //====================================================================
    // declartion
    //====================================================================
    #region declartion
    protected SimpleSprite _imgAlertIcon;
    protected SpriteText _textMent;

    /// <summary>
    /// Kept after Setup so OnClickBtn knows which alert to act on; Clear sets it to None.
    /// </summary>
    protected Constants.AlertType _alertType;
    protected UICtnAlert _alertContainer;
    #endregion

    #region init
    //====================================================================
    // init
    //====================================================================
    public void Init(UICtnAlert alertContainer) {
        // Setup and Clear use the references found below, so calling them before Init throws.
        _alertContainer = alertContainer;
        UIContainerRoot.AddInputDelegate<UIButton>(this.transform, "UIBtnAlert", new EZInputDelegate(this.OnClickBtn));
        _textMent = UIContainerRoot.FindChildComponent<SpriteText>(this.transform.FindChild("UIBtnAlert"), "_textMent");
        _imgAlertIcon = UIContainerRoot.FindChildComponent<SimpleSprite>(this.transform.FindChild("UIBtnAlert"), "_imgAlertIcon");
    }
    #endregion
    //====================================================================
    // setter
    //====================================================================
    #region setter
    public void Setup(Constants.AlertType alertType) 
    {
        _alertType = alertType;
        _textMent.Text = LocalizationUtil.FindDescription((int)_alertType);

        // auto resize text
        GameUtil.AutoChangeSpriteText(_textMent, 240f, 20f, 14f);

        // The alert type's integer value is the DataTable row key for this icon key, just as it is
        // the key for the description text above.
        int iconPathKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)_alertType, "icon_img_key");
        this.ChangeSimpleSprite(_imgAlertIcon, iconPathKey, 83, 76);

        UIContainerRoot.PlayClickAction(this.transform.FindChild("UIBtnAlert"), null);
    }
    public void Clear() {
        _alertType = Constants.AlertType.None;
        _textMent.Text = string.Empty;
        _imgAlertIcon.SetTexture(null);
    }
    #endregion

    #region input handler
    //====================================================================
    // input handler
    //====================================================================
    private void OnClickBtn(ref POINTER_INFO ptr) {
        // Any event other than TAP returns here, so the alert acts only on a tap.
        if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        
        // After Clear this passes AlertType.None.
        SingletonGameObjectBase<AlertManager>.Instance.Action(_alertType);
    }
    #endregion
}
