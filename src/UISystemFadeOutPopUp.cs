/*
 * Shows a short system notice in confirm or warning style that closes by itself about 1.2 seconds
 * of real time after it is set up. Each static factory reuses the open container of this name if
 * there is one, otherwise creates it, and then calls a Setup overload; calling a factory while a
 * notice is showing replaces its text, restarts its timer and replaces its callback, so the
 * earlier callback never runs. Setup records the start time and opens the container, Update polls
 * the elapsed time and calls Close, and CloseProccess destroys the container and then runs the
 * callback.
 */
using UnityEngine;
using Constants;
using System;

public class UISystemFadeOutPopUp : UIContainerBase
{
    #region Consts

    /// <summary>
    /// Seconds measured with Time.realtimeSinceStartup, so the countdown ignores Time.timeScale and
    /// keeps running while the game is paused. Example: set up at 10.0, the notice closes on the
    /// first frame after 11.2.
    /// </summary>
    protected const float _delay = 1.2f;

    #endregion Consts

    #region Members

    protected Transform _upperCenterContainer;
    protected SpriteText _txtSystem;
    protected SpriteText _txtSystem_dynamic;
    protected BTButton _btnConfirm;
    protected BTButton _btnWarning;

    /// <summary>
    /// Real-time timestamp taken by Setup just before Open; Update compares against it.
    /// </summary>
    protected float _initTime;
    /// <summary>
    /// Set false at the start of each Setup and true after Open, so Update closes nothing before a
    /// Setup has completed.
    /// </summary>
    protected bool _isInit;

    protected bool _isConfirm;

    /// <summary>
    /// Runs once when the notice closes; it is cleared before the call so a later close cannot run
    /// it again.
    /// </summary>
    protected System.Action _afterEvent;

    /// <summary>
    /// Chooses which of the two text labels Setup writes; the other label is not cleared and keeps
    /// any earlier text.
    /// </summary>
    bool _isDynamic;
    #endregion Members

    #region Method

    public static string GetDefaultName()
    {
        return "UISystemFadeOutPopUp";
    }

    public static UISystemFadeOutPopUp Confirm(int textCode, System.Action afterEvent = null, params string[] textReplaces)
    {
        // Every factory looks up the same default name, so an open notice is reused and its
        // content replaced instead of a second one being created.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UISystemFadeOutPopUp retFadeOutPopUp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UISystemFadeOutPopUp;
            retFadeOutPopUp.Setup(textCode, textReplaces, true, afterEvent, false);
            return retFadeOutPopUp;
        }
        else
        {
            UISystemFadeOutPopUp fadeOutPopUp = UIContainerBase.Create<UISystemFadeOutPopUp>(GetDefaultName(), 351192, false, null);
            fadeOutPopUp.Setup(textCode, textReplaces, true, afterEvent, false);
            return fadeOutPopUp;
        }
    }

    /// <summary>
    /// Same flow as Confirm with a text code, except that isDynamic is passed on, so the text goes
    /// to the dynamic-font label when it is true.
    /// </summary>
    public static UISystemFadeOutPopUp ConfirmDynamicFont(int textCode, bool isDynamic = false, System.Action afterEvent = null, params string[] textReplaces)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UISystemFadeOutPopUp retFadeOutPopUp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UISystemFadeOutPopUp;
            retFadeOutPopUp.Setup(textCode, textReplaces, true, afterEvent, isDynamic);
            return retFadeOutPopUp;
        }
        else
        {
            UISystemFadeOutPopUp fadeOutPopUp = UIContainerBase.Create<UISystemFadeOutPopUp>(GetDefaultName(), 351192, false, null);
            fadeOutPopUp.Setup(textCode, textReplaces, true, afterEvent, isDynamic);
            return fadeOutPopUp;
        }
    }

    public static UISystemFadeOutPopUp Confirm(string txt, System.Action afterEvent = null)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UISystemFadeOutPopUp retFadeOutPopUp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UISystemFadeOutPopUp;
            retFadeOutPopUp.Setup(txt, true, afterEvent);
            return retFadeOutPopUp;
        }
        else
        {
            UISystemFadeOutPopUp fadeOutPopUp = UIContainerBase.Create<UISystemFadeOutPopUp>(GetDefaultName(), 351192, false, null);
            fadeOutPopUp.Setup(txt, true, afterEvent);
            return fadeOutPopUp;
        }
    }

    /// <summary>
    /// Warning passes isConfirm as false, which shows the warning button instead of the confirm
    /// button.
    /// </summary>
    public static UISystemFadeOutPopUp Warning(int textCode, System.Action afterEvent = null, params string[] textReplaces)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UISystemFadeOutPopUp retFadeOutPopUp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UISystemFadeOutPopUp;
            retFadeOutPopUp.Setup(textCode, textReplaces, false, afterEvent, false);
            return retFadeOutPopUp;
        }
        else
        {
            UISystemFadeOutPopUp fadeOutPopUp = UIContainerBase.Create<UISystemFadeOutPopUp>(GetDefaultName(), 351192, false, null);
            fadeOutPopUp.Setup(textCode, textReplaces, false, afterEvent, false);
            return fadeOutPopUp;
        }
    }

    public static UISystemFadeOutPopUp Warning(string txt, System.Action afterEvent = null)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UISystemFadeOutPopUp retFadeOutPopUp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UISystemFadeOutPopUp;
            retFadeOutPopUp.Setup(txt, false, afterEvent:afterEvent);
            return retFadeOutPopUp;
        }
        else
        {
            UISystemFadeOutPopUp fadeOutPopUp = UIContainerBase.Create<UISystemFadeOutPopUp>(GetDefaultName(), 351192, false, null);
            fadeOutPopUp.Setup(txt, false, afterEvent: afterEvent);
            return fadeOutPopUp;
        }
    }

    #region Protected

    protected override void SetActivatedInputBack()
    {
        // Clears the back-input flag; in the shown code the notice closes only from Update's
        // timer.
        this._IsActivatedInputBack = false;
    }

    /// <summary>
    /// The callback runs after the container is destroyed, so it may open another notice, which
    /// then builds a new container.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();
        System.Action afterEvent = _afterEvent;
        _afterEvent = null;
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
        if (afterEvent != null)
        {
			afterEvent();
        }
    }

    protected override void SetChild()
    {
        base.SetChild();
        // The four lookups below all search under this container, which Setup also anchors to the
        // upper center.
        _upperCenterContainer = transform.FindChild("_upperCenterContainer");
        _txtSystem = UIContainerRoot.FindChildComponent<SpriteText>(_upperCenterContainer, "_txtSystem");
        _txtSystem_dynamic = UIContainerRoot.FindChildComponent<SpriteText>(_upperCenterContainer, "_txtSystem_dynamic");
        _btnConfirm = UIContainerRoot.FindChildComponent<BTButton>(_upperCenterContainer, "_btnConfirm");
        _btnWarning = UIContainerRoot.FindChildComponent<BTButton>(_upperCenterContainer, "_btnWarning");
    }

    #endregion Protected

    #region Public

    public void Setup(int textCode, string[] textReplaces, bool isConfirm, System.Action afterEvent, bool isDynamic = false)
    {
        _isDynamic = isDynamic;
        _isInit = false;
        _isConfirm = isConfirm;
        _afterEvent = afterEvent;
        // Anchoring is redone on every Setup, so a reused container is placed again before it
        // reopens.
        UIContainerBase.SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
        // Exactly one of the two buttons is active, chosen by isConfirm.
        _btnConfirm.gameObject.SetActive(isConfirm);
        _btnWarning.gameObject.SetActive(!isConfirm);

        string txt = LocalizationUtil.GetMent(textCode);

        // An empty array is treated like null and the localized text is shown unchanged; otherwise
        // StringReplace fills in the given strings and its _NewText is shown.
        if (textReplaces != null && textReplaces.Length > 0)
        {
            StringReplace entry = new StringReplace(txt, textReplaces);
            if (!_isDynamic)
                _txtSystem.Text = entry._NewText;
            else
                _txtSystem_dynamic.Text = entry._NewText;
        }
        else
        {
            if (!_isDynamic)
                _txtSystem.Text = txt;
            else
                _txtSystem_dynamic.Text = txt;
        }
        // The timer restarts here, so a reused notice gets the full delay again.
        _initTime = Time.realtimeSinceStartup;
        Open();
        _isInit = true;


        PopupEffect();
    }

    /// <summary>
    /// Same state reset as the overload above, but the text is shown as given, with no localization
    /// or replacement.
    /// </summary>
    public void Setup(string text, bool isConfirm, System.Action afterEvent, bool isDynamic = false)
    {
        _isDynamic = isDynamic;
        _isInit = false;
        _isConfirm = isConfirm;
        _afterEvent = afterEvent;
        UIContainerBase.SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
        _btnConfirm.gameObject.SetActive(isConfirm);
        _btnWarning.gameObject.SetActive(!isConfirm);

        if (!_isDynamic)
            _txtSystem.Text = text;
        else
            _txtSystem_dynamic.Text = text;

        _initTime = Time.realtimeSinceStartup;
        Open();
        _isInit = true;
        PopupEffect();
    }

    #endregion Public

    #region Custom


    private void Update()
    {
        // Both flags must hold; the elapsed real time is then compared with _delay on every frame.
        if ( _isInit && _isOpened)
        {
            if ( Time.realtimeSinceStartup - _initTime > _delay )
            {
                Close();
            }
        }
    }

    private void PopupEffect()
    {
        // The effect runs on every Setup, so a reused notice animates in again.
        UIContainerRoot.TransformEffect( transform );
    }

    #endregion Custom

    #endregion Method
}
