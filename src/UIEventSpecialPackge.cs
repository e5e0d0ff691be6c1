/*
 * Shows a special-package event as a scroll list of UIEventSpecialPackage slots, one per item key
 * from EventManager's package list. Setup names, parents and positions the object, stores the
 * event code and builds the list. Refresh rebuilds it. If the event info or the scroll list is
 * missing, the existing list is left as it is.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEventSpecialPackge : UIContainerRoot
{
    UIScrollListEx _scr;
    int _eventCode;

    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _scr = UIContainerRoot.FindChildComponent<UIScrollListEx>(transform, "_scr");
        if (_scr != null)
        {
            // Turns off repositioning when the scroll list is enabled.
            _scr.repositionOnEnable = false;
        }
    }

    public override void Refresh()
    {
        SetSlot();
    }

    void SetSlot()
    {
        EventInfo info = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(_eventCode);

        if (info == null) 
        {
            return;
        }

        if (_scr == null)
        {
            return;
        }

        // Clearing first makes each Refresh replace the slots instead of adding more.
        _scr.ClearList(true);
        //info의 _dicItemList를 순회하면서, 아이템의 key 값을 넘겨준다.
        foreach (KeyValuePair<int, EventItemInfo> pair in info._dicItemList)
        {
            UIEventSlotSpecialPackage slot = _scr.AddItem<UIEventSlotSpecialPackage>();
            slot.SetData(_eventCode, pair.Key);
        }
    }

    protected void OnEnable()
    {

    }

    public static UIEventSpecialPackge Create(Transform parent, int EventCode)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351409, null, true) as GameObject;
        UIEventSpecialPackge ui = prefab.AddComponent<UIEventSpecialPackge>();
        ui.Setup(parent, EventCode);
        return ui;
    }

    public void Setup(Transform parent, int EventCode)
    {
        gameObject.name = "UIEventSpecialPackge";
        transform.parent = parent;
        transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = new Vector3(0f, 0f, -10f);
        // The code must be stored before SetSlot, which uses it to look up the event.
        _eventCode = EventCode;
        SetSlot();
    }
}
