/*
 * Scroll-list item root, 755 by 100, holding one UIStatueRankingSlotBase, created in _Awake. It
 * forwards enable, release and update calls to that slot. GetEmptySlot returns the slot until a
 * ranking has been inserted, and GetSlot returns null for an index at or past the array length.
 */
using UnityEngine;

public class UIStatueRankingSlotRoot : UILItemRoot
{
	public UIStatueRankingSlotBase[] _itemSlots = new UIStatueRankingSlotBase[1];

	public static string GetDefaultName()
	{
		return "UIStatueRankingSlotRoot";
	}

	public static UIStatueRankingSlotRoot Create(UIScrollList targetScroll)
	{
		UIStatueRankingSlotRoot root = UILItemRoot.Create<UIStatueRankingSlotRoot>(UIStatueRankingSlotRoot.GetDefaultName(), targetScroll, 755f, 100f);
		return root;
	}

	protected override void _Awake()
	{
		this._itemSlots[0] = new UIStatueRankingSlotBase("slot", this, new Vector3(0f, 0f, 0f));
	}

	protected override void EnableChildObject()
	{
		for (int i = 0; i < this._itemSlots.Length; i++)
		{
			this._itemSlots[i].EnableChildObject();
		}
	}

	protected override void ReleaseChildObject()
	{
		for (int i = 0; i < this._itemSlots.Length; i++)
		{
			this._itemSlots[i].ReleaseChildObject();
		}
	}

	public UIStatueRankingSlotBase GetEmptySlot()
	{
		for (int i = 0; i < this._itemSlots.Length; i++)
		{
			if (!this._itemSlots[i]._isInit)
			{
				return this._itemSlots[i];
			}
		}
		return null;
	}

	public UIStatueRankingSlotBase GetSlot(int idx = 0)
	{
		if (this._itemSlots.Length <= idx)
		{
			return null;
		}
		return this._itemSlots[idx];
	}

	protected override void _Upate()
	{
		for (int i = 0; i < this._itemSlots.Length; i++)
		{
			this._itemSlots[i].Update();
		}
	}
}
