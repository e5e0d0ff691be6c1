/*
 * Wraps one rune equip info slot as a scroll-list row. Create sizes the row to the scroll's
 * viewable width and 52 high, _Awake builds the slot at the row origin, and enable, release and
 * per-frame update calls are handed to that slot.
 */
using UnityEngine;
using Holoville.HOTween;
using ProtocolEnum;
using static Constants.Networks.Protocols;
using GameMessage;
using Constants;

public class UIRuneEquipInfoSlotRoot : UILItemRoot
{
    public UIRuneEquipInfoSlotBase _slot;

    public static string GetDefaultName()
    {
        return "UIRuneEquipInfoSlotRoot";
    }

    public UIRuneEquipInfoSlotRoot() : base()
    {
    }

    public static UIRuneEquipInfoSlotRoot Create(UIScrollList targetScroll)
    {
        var sizeX = targetScroll.viewableArea.x;
        return UILItemRoot.Create<UIRuneEquipInfoSlotRoot>(GetDefaultName(), targetScroll, sizeX, 52);
    }

    protected override void _Awake()
    {
        _slot = new UIRuneEquipInfoSlotBase("slot", this, new Vector3(0, 0, 0));
    }

    protected override void EnableChildObject()
    {
        _slot.EnableChildObject();
    }

    protected override void ReleaseChildObject()
    {
        _slot.ReleaseChildObject();
    }

    public UIRuneEquipInfoSlotBase GetEmptySlot() {
        // Returns the slot only while its _isInit flag is false, so a caller looking for room gets
        // null from a row that already holds data.
        return !_slot._isInit ? _slot : null;
    }

    protected override void _Upate()
    {
        if (_slot != null)
        {
            _slot.Update();
        }
    }
}
