// Stand-in for the EZ GUI kit (absent): a text field. It keeps its text; a change of the text calls
// its value-changed delegates; a tap gives it the keyboard focus (UIManager.FocusObject), which
// calls its focus delegates and callbacks; losing the focus calls the focus-off callbacks and, with
// commitOnLostFocus, commits. Nothing is drawn and no keyboard is shown.
using System;
using UnityEngine;

public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
    public delegate void FocusDelegate(UITextField field);

    public string text = "";
    // Most characters the field takes (0: no limit).
    public int maxLength;
    public bool alert;
    public bool commitOnLostFocus;

    protected EZKeyboardCommitDelegate commitDelegate;
    protected FocusDelegate focusDelegate;
    Action focusOnCallBack;
    Action focusOffCallBack;

    public override string Text
    {
        get { return text; }
        set
        {
            string s = value ?? "";
            if (maxLength > 0 && s.Length > maxLength)
                s = s.Substring(0, maxLength);
            if (s == text)
                return;
            text = s;
            spriteText.Text = s;
            ValueChanged();
        }
    }

    /// <summary>The text as the field shows it (its font shows every character here).</summary>
    public string DisplayString => text;

    public string GetInputText(ref KEYBOARD_INFO info) => text;

    public void SetCommitDelegate(EZKeyboardCommitDelegate del) => commitDelegate = del;

    public void AddCommitDelegate(EZKeyboardCommitDelegate del) => commitDelegate += del;

    public void SetFocusDelegate(FocusDelegate del) => focusDelegate = del;

    public void AddFocusDelegate(FocusDelegate del) => focusDelegate += del;

    public void RegisterFocusOnCallBack(Action callBack) => focusOnCallBack += callBack;

    public void RegisterFocusOffCallBack(Action callBack) => focusOffCallBack += callBack;

    /// <summary>Ends the input: calls the commit delegates with this field.</summary>
    public void Commit() => commitDelegate?.Invoke(this);

    public void GotFocus()
    {
        focusDelegate?.Invoke(this);
        focusOnCallBack?.Invoke();
    }

    public void LostFocus()
    {
        focusOffCallBack?.Invoke();
        if (commitOnLostFocus)
            Commit();
    }

    protected override void React(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            UIManager.instance.FocusObject = this;
    }
}
