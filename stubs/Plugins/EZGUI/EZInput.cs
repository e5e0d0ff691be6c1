// Stand-in for the EZ GUI kit (absent): the pointer and keyboard records, the delegates and the
// interfaces its controls share. Nothing is drawn; see UIManager.Tap for feeding a press.
using UnityEngine;

/// <summary>One pointer's input as it is handed to a control's input delegates.</summary>
public struct POINTER_INFO
{
    public enum INPUT_EVENT
    {
        NO_CHANGE,
        PRESS,
        RELEASE,
        TAP,
        TAP_UP,
        MOVE,
        NO_MOVE,
        DRAG,
        RELEASE_OUTSIDE,
        RELEASE_UPSIDE,
    }

    public int id;
    public INPUT_EVENT evt;
    public Vector3 devicePos;
    public Vector3 inputDelta;
    public RaycastHit hitInfo;
    public IUIObject targetObj;
}

/// <summary>Keyboard settings a text field hands out with its text.</summary>
public struct KEYBOARD_INFO
{
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);

/// <summary>What every control of the kit offers.</summary>
public interface IUIObject
{
    GameObject gameObject { get; }
    Transform transform { get; }
    string name { get; }
    bool controlIsEnabled { get; }
    void OnInput(ref POINTER_INFO ptr);
}

/// <summary>A control that can hold the keyboard focus (a text field).</summary>
public interface IKeyFocusable
{
    string GetInputText(ref KEYBOARD_INFO info);
    void Commit();
    void GotFocus();
    void LostFocus();
}

/// <summary>An item of a UIScrollList.</summary>
public interface IUIListObject
{
    GameObject gameObject { get; }
    Transform transform { get; }
    string name { get; }
    int Index { get; set; }
    void SetList(UIScrollList list);
}
