/*
 * Scroll list item of 110 by 110 that owns a single item slot at its origin and passes enable,
 * release and per-frame update to each slot. GetEmptySlot hands out the first slot whose _isInit
 * is false, so a slot counts as taken from InsertItem until RemoveItem.
 */
using UnityEngine;

public class UIGetItemInStageRoot : UILItemRoot
{
    public UIGetItemInStageSlot[] _itemSlots = new UIGetItemInStageSlot[1];

    public static string GetDefaultName()
    {
        return "UIGetItemInStageRoot";
    }

    public static UIGetItemInStageRoot Create(UIScrollList targetScroll)
    {
        UIGetItemInStageRoot r = UIGetItemInStageRoot.Create<UIGetItemInStageRoot>(GetDefaultName(), targetScroll, 110f, 110f);

        return r;
    }

    protected override void _Awake()
    {
        _itemSlots[0] = new UIGetItemInStageSlot("slot", this, new Vector3(0, 0, 0f));
    }

    protected override void EnableChildObject()
    {
        for (int i = 0; i < _itemSlots.Length; i++)
            _itemSlots[i].EnableChildObject();
    }

    protected override void ReleaseChildObject()
    {
        for (int i = 0; i < _itemSlots.Length; i++)
            _itemSlots[i].ReleaseChildObject();
    }

    /// <summary>
    /// Returns null when every slot is in use; with one slot, that happens after a single insert.
    /// </summary>
    public UIGetItemInStageSlot GetEmptySlot()
    {
        for (int i = 0; i < _itemSlots.Length; i++)
        {
            if (!_itemSlots[i]._isInit)
                return _itemSlots[i];
        }

        return null;
    }

    protected override void _Upate()
    {
        for (int i = 0; i < _itemSlots.Length; i++)
            _itemSlots[i].Update();
    }
}
