/*
 * Scroll-list item holding a single UIPetInfoSlotBase, created in _Awake at z -10. It forwards
 * enable, release and update calls to that slot only when it exists.
 */
using UnityEngine;

public class UIPetInfoSlotRoot : UILItemRoot
{
    public UIPetInfoSlotBase _itemSlot;

    #region

    public UIPetInfoSlotRoot()
    {
        
    }

    public static string GetDefaultName()
    {
        return "UIPetInfoSlotRoot";
    }

    public static UIPetInfoSlotRoot Create(UIScrollList targetScroll)
    {
        // Creates the root under its default name in the given scroll list, passing sizes 490 and
        // 110.
        UIPetInfoSlotRoot root = Create<UIPetInfoSlotRoot>(GetDefaultName(), targetScroll, 490f, 110f);
        return root;
    }
    #endregion

    protected override void _Awake()
    {
        _itemSlot = new UIPetInfoSlotBase("slot", this, new UnityEngine.Vector3(0, 0, -10));
    }

    protected override void EnableChildObject()
    {
        if (_itemSlot != null)
        {
            _itemSlot.EnableChildObject();
        }
    }

    protected override void ReleaseChildObject()
    {
        if (_itemSlot != null)
        {
            _itemSlot.ReleaseChildObject();
        }
    }

    protected override void _Upate()
    {
        if(_itemSlot != null)
        {
            _itemSlot.Update();
        }
        
    }
}
