/*
 * Hosts a single UIGuildSlotBase in a scroll list row and passes enable, release and per-frame
 * update calls on to it.
 */
using UnityEngine;

public class UIGuildSlotRoot : UILItemRoot
{
    public UIGuildSlotRoot()
    {
    }

    public static string GetDefaultName()
    {
        return "UIGuildSlotRoot";
    }
    
    public static new UIGuildSlotRoot Create( UIScrollList targetScroll )
    {
        // Builds the root through the generic base factory with this class's default name and a
        // fixed row size.
        UIGuildSlotRoot t = UILItemRoot.Create<UIGuildSlotRoot>( GetDefaultName(), targetScroll, 755.0f, 100.0f );
        return t;
    }

    protected override void _Awake()
    {
        // The slot is created here, so _itemSlot is null until _Awake has run.
        _itemSlot = new UIGuildSlotBase( "slot", this, new Vector3( 0.0f, 0.0f, -10.0f ) );
    }

    protected override void EnableChildObject()
    {
        _itemSlot.EnableChildObject();
    }

    protected override void ReleaseChildObject()
    {
        _itemSlot.ReleaseChildObject();
    }

	protected override void _Upate()
    {
        _itemSlot.Update();
	}

    public UIGuildSlotBase _itemSlot;
}
