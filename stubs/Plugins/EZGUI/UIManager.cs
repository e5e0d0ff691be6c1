// Stand-in for the EZ GUI kit (absent): the manager that routes pointers to controls and holds the
// keyboard focus. Nothing is read from a screen; a host feeds a press with UIManager.Tap.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A camera the kit casts its pointer rays from, with the layers it hits.</summary>
[Serializable]
public class EZCameraSettings
{
    public Camera camera;
    public int mask = -1;
}

public class UIManager : MonoBehaviour
{
    static UIManager s_instance;

    public Camera rayCamera;
    public EZCameraSettings[] uiCameras = { new EZCameraSettings() };

    /// <summary>Set by the game's open tooltip: told of each input that lands outside it.</summary>
    public EZInputDelegate _tooltipClose;

    // The control each pointer pressed and has not released yet, by pointer id.
    readonly Dictionary<int, IUIObject> targets = new Dictionary<int, IUIObject>();
    IKeyFocusable focusObject;
    string language;

    public static UIManager instance
    {
        get
        {
            if (s_instance == null)
                s_instance = FindObjectOfType(typeof(UIManager)) as UIManager;
            if (s_instance == null)
                s_instance = new GameObject("UIManager").AddComponent<UIManager>();
            return s_instance;
        }
    }

    public static bool Exists() => s_instance != null;

    protected virtual void Awake()
    {
        if (s_instance == null)
            s_instance = this;
    }

    protected virtual void OnDestroy()
    {
        if (s_instance == this)
            s_instance = null;
    }

    /// <summary>The control that takes the keyboard; the one that had it loses the focus.</summary>
    public IKeyFocusable FocusObject
    {
        get { return focusObject; }
        set
        {
            if (focusObject == value)
                return;
            IKeyFocusable old = focusObject;
            focusObject = value;
            old?.LostFocus();
            value?.GotFocus();
        }
    }

    /// <summary>The language the kit's texts are shown in (an id such as "us" or "kr").</summary>
    public void ChangeLanguage(string lang)
    {
        language = lang;
    }

    /// <summary>Drops what every pointer but the given one is holding.</summary>
    public void DetargetAllExcept(int pointerID)
    {
        List<int> others = new List<int>();
        foreach (int id in targets.Keys)
            if (id != pointerID)
                others.Add(id);
        foreach (int id in others)
            targets.Remove(id);
    }

    /// <summary>Hands the pointers that hold obj to the first control found under newTarget.</summary>
    public void Retarget(IUIObject obj, Transform newTarget)
    {
        IUIObject next = newTarget != null ? newTarget.GetComponentInChildren<AutoSpriteControlBase>() : null;
        List<int> ids = new List<int>();
        foreach (KeyValuePair<int, IUIObject> pair in targets)
            if (pair.Value == obj)
                ids.Add(pair.Key);
        foreach (int id in ids)
        {
            if (next != null)
                targets[id] = next;
            else
                targets.Remove(id);
        }
    }

    public bool DidAnyPointerHitUI() => targets.Count > 0;

    public bool DidPointerHitUI(int pointerID) => targets.ContainsKey(pointerID);

    /// <summary>
    /// Feeds one event of pointer pointerID to a control, as the kit does for a real touch: the
    /// control gets it in OnInput and passes it to its input delegates.
    /// </summary>
    void Feed(IUIObject control, POINTER_INFO.INPUT_EVENT evt, int pointerID, Vector3? screenPos = null)
    {
        if (control == null || (control is UnityEngine.Object o && !o))
            return;
        if (evt == POINTER_INFO.INPUT_EVENT.PRESS)
            targets[pointerID] = control;
        POINTER_INFO ptr = new POINTER_INFO
        {
            id = pointerID,
            evt = evt,
            targetObj = control,
            devicePos = screenPos ?? (control.transform != null ? control.transform.position : Vector3.zero),
        };
        if (screenPos.HasValue && lastPos.TryGetValue(pointerID, out Vector3 last))
            ptr.inputDelta = screenPos.Value - last;
        if (screenPos.HasValue)
            lastPos[pointerID] = screenPos.Value;
        if (_tooltipClose != null && !IsUnder(control.transform, _tooltipClose.Target as Component))
        {
            POINTER_INFO outside = ptr;
            _tooltipClose(ref outside);
        }
        control.OnInput(ref ptr);
        if (evt == POINTER_INFO.INPUT_EVENT.TAP_UP)
        {
            targets.Remove(pointerID);
            lastPos.Remove(pointerID);
        }
    }

    // The screen position each held pointer was last fed at, by pointer id.
    readonly Dictionary<int, Vector3> lastPos = new Dictionary<int, Vector3>();

    static bool IsUnder(Transform t, Component root)
    {
        if (root == null)
            return false;
        for (; t != null; t = t.parent)
            if (t == root.transform)
                return true;
        return false;
    }

    /// <summary>
    /// Taps a control as a finger would: it is pressed (PRESS), held still (NO_MOVE), tapped (TAP),
    /// released over it (RELEASE) and let go (TAP_UP); each handler of the game acts on the one it
    /// waits for. The one way for a host to press a button, toggle, radio button or text field of a
    /// screen that nobody sees.
    /// </summary>
    public static void Tap(IUIObject control, int pointerID = 0)
    {
        UIManager manager = instance;
        foreach (POINTER_INFO.INPUT_EVENT evt in TapEvents)
            manager.Feed(control, evt, pointerID);
    }

    static readonly POINTER_INFO.INPUT_EVENT[] TapEvents =
    {
        POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.NO_MOVE, POINTER_INFO.INPUT_EVENT.TAP,
        POINTER_INFO.INPUT_EVENT.RELEASE, POINTER_INFO.INPUT_EVENT.TAP_UP,
    };

    /// <summary>Where a control is on the screen, in pixels, seen through the kit's ray camera.</summary>
    public static Vector3 ScreenPosition(IUIObject control)
    {
        Camera cam = instance.rayCamera;
        Vector3 world = control.transform.position;
        return cam != null ? cam.WorldToScreenPoint(world) : world;
    }

    /// <summary>
    /// A finger put down on a control (PRESS) at its place on the screen, in pixels. While it is held,
    /// Drag moves it: the control gets DRAG where the pointer moved and NO_CHANGE where it stayed;
    /// Release lifts it (RELEASE, TAP_UP). Each event carries devicePos in screen pixels and
    /// inputDelta, the move since the last event of that pointer.
    /// </summary>
    public static void Press(IUIObject control, int pointerID = 0)
        => instance.Feed(control, POINTER_INFO.INPUT_EVENT.PRESS, pointerID, ScreenPosition(control));

    public static void Drag(IUIObject control, Vector3 screenPos, int pointerID = 0)
    {
        UIManager manager = instance;
        bool moved = !manager.lastPos.TryGetValue(pointerID, out Vector3 last) || last != screenPos;
        manager.Feed(control, moved ? POINTER_INFO.INPUT_EVENT.DRAG : POINTER_INFO.INPUT_EVENT.NO_CHANGE, pointerID, screenPos);
    }

    public static void Release(IUIObject control, int pointerID = 0)
    {
        UIManager manager = instance;
        Vector3 at = manager.lastPos.TryGetValue(pointerID, out Vector3 last) ? last : ScreenPosition(control);
        manager.Feed(control, POINTER_INFO.INPUT_EVENT.RELEASE, pointerID, at);
        manager.Feed(control, POINTER_INFO.INPUT_EVENT.TAP_UP, pointerID, at);
    }
}
