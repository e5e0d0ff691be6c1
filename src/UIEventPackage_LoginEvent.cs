/*
 * Builds a login-event panel from a prefab resource, attaches itself to that object and parents it
 * under a UIEventBase. It then fills the scroll list with one UIEventSlotLoginEvent per entry in
 * the event's item dictionary. SetUI needs _scr, which Awake looks up. NeedNewBadge re-reads the
 * event from EventManager rather than using the cached info, so it reflects the current item
 * statuses.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEventPackage_LoginEvent : UIContainerRoot, INewBadgeChecker
{
    UIScrollListEx _scr;

    int _eventCode;
    EventInfo info;
    UIEventBase _parent;

    public static string GetDefaultName()
    {
        return "UIEventPackage_LoginEvent";
    }

    public static UIEventPackage_LoginEvent Create(UIEventBase parent, int eventCode)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351413, null, true) as GameObject;
        UIEventPackage_LoginEvent ui = prefab.AddComponent<UIEventPackage_LoginEvent>();
        ui.Setup(parent, eventCode);
        return ui;
    }

    protected void Awake()
    {
        SetChild();
    }

    void SetChild()
    {
        _scr = UIContainerRoot.FindChildComponent<UIScrollListEx>(transform, "_scr");
    }

    public void Setup(UIEventBase parent, int eventCode)
    {
        _parent = parent;
        _eventCode = eventCode;

        // Position and scale are set after reparenting, so they are local to the parent; z is
        // fixed at -10.
        transform.parent = _parent.transform;
        transform.localPosition = new Vector3(0f, 0f, -10f);
        transform.localScale = new Vector3(1f, 1f, 1f);

        SetUI();
    }

    void SetUI()
    {
        info = SingletonGameObjectBase<EventManager>.Instance._listEvent.GetInfo(_eventCode);
        // Clearing first keeps a repeated SetUI from appending a second set of slots.
        _scr.ClearList(true);

        foreach (KeyValuePair<int, EventItemInfo> pair in info._dicItemList)
        {
            UIEventSlotLoginEvent slot = _scr.AddItem<UIEventSlotLoginEvent>();
            // Each slot gets only the event code and the dictionary key and looks up its own item
            // status later.
            slot.SetData(_eventCode, pair.Key);
        }
    }

    public bool NeedNewBadge()
    {
        EventInfo info = SingletonGameObjectBase<EventManager>.Instance._listEvent.GetInfo(_eventCode);
        foreach (KeyValuePair<int, EventItemInfo> pair in info._dicItemList)
        {
            // Status 1 is the value the login slot treats as Confirm (claimable), so the badge
            // shows while any item can be claimed.
            if (pair.Value._status == 1)
            {
                return true;
            }
        }
        return false;
    }
}
