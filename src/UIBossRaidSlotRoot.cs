/*
 * List-item root for a boss-raid scroll list. Create adds a 750 by 95 item to the given scroll
 * list, and _Awake builds a single UIBossRaidSlotBase named "slot" at z -10. Enable, release and
 * per-frame update calls all go to that slot.
 */
using UnityEngine;

public class UIBossRaidSlotRoot : UILItemRoot
{
	public UIBossRaidSlotBase _itemSlot;

	public UIBossRaidSlotRoot(){}

	public static string GetDefaultName()
	{
		return "UIBossRaidSlotRoot";
	}

	public static UIBossRaidSlotRoot Create(UIScrollList targetScroll)
	{
		UIBossRaidSlotRoot root = UILItemRoot.Create<UIBossRaidSlotRoot>(GetDefaultName(), targetScroll, 750f, 95f);
		return root;
	}

	protected override void _Awake()
	{
		_itemSlot = new UIBossRaidSlotBase("slot", this, new Vector3(0, 0, -10));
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
}
