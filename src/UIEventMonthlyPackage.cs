/*
 * Shows a monthly subscription package event as a scroll list with one UIEventSlotMonthlypackage
 * per package item. Create loads the prefab and attaches the component. Setup parents it, stores
 * the event code and builds the list, and Refresh builds it again. NeedNewBadge scans the same
 * package items from EventManager and reports true when any of them is READY_REWARD.
 */
using UnityEngine;
using System.Collections;    // IEnumerator
using System.Collections.Generic;

/// <summary>
/// 월정액 구독 패키지 이벤트
/// </summary>
public class UIEventMonthlyPackage : UIContainerRoot, INewBadgeChecker
{
    #region UnityInspector

    private UIScrollListEx _scr;

    #endregion

    private int _eventCode;

    public UIEventMonthlyPackage() { }

    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _scr = FindChildComponent<UIScrollListEx>(this.transform, "_scr");
        if (_scr != null)
            _scr.repositionOnEnable = false;
    }

    public override void Refresh()
    {
        SetSlot();
    }

    private void SetSlot()
    {
        var item = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(_eventCode);
        // Without info the existing slots are kept; the list is cleared only when data is present.
        if (item == null) // 데이터가 없어.
            return;

        if (_scr == null)
            return;

        // Clearing before adding keeps one slot per item across repeated Refresh calls.
        _scr.ClearList(true);

        var dicItemList = item._dicItemList;
        var enumerator = dicItemList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var slot = _scr.AddItem<UIEventSlotMonthlypackage>();
            // Each dictionary key becomes one slot's product code; the slot reads its own state
            // from EventManager.
            slot.SetData(_eventCode, enumerator.Current.Key);
        }
    }

    protected void OnEnable()
    {
        
    }

    
    public static UIEventMonthlyPackage Create(Transform parent, int EventCode)
    {
        GameObject prefab = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351408, null, true);
        UIEventMonthlyPackage retVal = prefab.AddComponent<UIEventMonthlyPackage>();
        retVal.Setup(parent, EventCode);
        return retVal;
    }

    public void Setup(Transform parent, int EventCode)
    {
        name = "UIEventMonthlyPackage";
        transform.parent = parent;
        transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = new Vector3(0f, 0f, -10f);
        _eventCode = EventCode;

        SetSlot();
    }

    /// <summary>
    /// 새벳지 표시여부 반환
    /// </summary>
    public bool NeedNewBadge()
    {
        var item = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(_eventCode);
        if (item == null)
            return false;
        var dicItemList = item._dicItemList;

        var enumerator = dicItemList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Stops at the first item ready for reward. Missing info or no such item gives false.
            if (enumerator.Current.Value._status == (int)eMonthlyItem_Status.READY_REWARD)
            {
                return true;
            }
        }
        return false;
    }
}
