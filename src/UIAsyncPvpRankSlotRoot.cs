/*
 * Wraps one UIAsyncPvpRankSlotBase as a scroll-list item: Create registers the root with a
 * UIScrollList using sizes 750 and 95, _Awake builds the slot, and the enable, release and _Upate
 * hooks forward to it.
 */
using UnityEngine;

public class UIAsyncPvpRankSlotRoot : UILItemRoot
{
	public UIAsyncPvpRankSlotBase			_itemSlot;
	
	public static string  GetDefaultName() { return "UIBossRaidSlotRoot"; }
	public static UIAsyncPvpRankSlotRoot Create(UIScrollList targetScroll)
	{
		UIAsyncPvpRankSlotRoot newRoot = UILItemRoot.Create<UIAsyncPvpRankSlotRoot>(GetDefaultName(), targetScroll, 750.0f, 95.0f);		
		return newRoot;
	}
	protected override	void	_Awake()
	{
		_itemSlot		= new UIAsyncPvpRankSlotBase("slot", this, new Vector3(0.0f, 0.0f, -10.0f));	
	}
	protected override	void	EnableChildObject()
	{
		_itemSlot.EnableChildObject();
	}
	protected override	void	ReleaseChildObject()
	{
		_itemSlot.ReleaseChildObject();
	}
	protected override	void	_Upate()
	{
		_itemSlot.Update();
	}
}
