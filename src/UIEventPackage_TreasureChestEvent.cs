/*
 * Builds a treasure-chest panel with one UIEventSlotChestEvent per code in _chestList, in list
 * order. Each slot works out its own box and key counts from the inventory. Refresh forwards to
 * every slot. NeedNewBadge is true when any slot both holds a box and has enough keys. Both
 * methods walk the slots already in the scroll list, so before Setup has built them the badge
 * check returns false.
 */
using UnityEngine;

public class UIEventPackage_TreasureChestEvent : UIContainerRoot, INewBadgeChecker
{
    UIScrollListEx _scr;

    int _eventCode;
    EventInfo info;
    UIEventBase _parent;

    /// <summary>
    /// These are the three codes that UIEventSlotChestEvent.SetData maps to Bronze, Silver and
    /// Gold. A different code leaves that slot's tier unchanged.
    /// </summary>
    int[] _chestList = { 251110001, 251110101, 251110201};

    public static string GetDefaultName()
    {
        return "UIEventPackage_TreasureChestEvent";
    }

    public static UIEventPackage_TreasureChestEvent Create(UIEventBase parent, int eventCode)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351410, null, true) as GameObject;
        UIEventPackage_TreasureChestEvent ui = prefab.AddComponent<UIEventPackage_TreasureChestEvent>();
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

        transform.parent = _parent.transform;
        transform.localPosition = new Vector3(0f, 0f, -10f);
        transform.localScale = new Vector3(1f, 1f, 1f);

        SetUI();
    }

    void SetUI()
    {
        info = SingletonGameObjectBase<EventManager>.Instance._listEvent.GetInfo(_eventCode);
        _scr.ClearList(true);

        for (int i = 0; i < _chestList.Length; i++) 
        {
            UIEventSlotChestEvent slot = _scr.AddItem<UIEventSlotChestEvent>();
            slot.SetData(_eventCode, _chestList[i]);
        }
    }

    public override void Refresh()
    {
        for (int i = 0; i < _scr.Count; i++) 
        {
            // The cast to UIEventSlotChestEvent holds because SetUI adds no other slot type to
            // this list.
            _scr.GetChild<UIEventSlotChestEvent>(i).Refresh();
        }
    }

    public bool NeedNewBadge()
    {
        for (int i = 0; i < _scr.Count; i++) 
        {
            if (_scr.GetChild<UIEventSlotChestEvent>(i).CanOpenBox())
            {
                return true;
            }
        }
        return false;
    }
}
