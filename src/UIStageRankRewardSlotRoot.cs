/*
 * Scroll-list item root holding one UIStageRankRewardSlotBase, created in _Awake. Unlike the
 * fixed-size roots, its width and height come from the caller of Create. Enable, release and
 * update calls are all forwarded to the slot.
 */
using UnityEngine;

public class UIStageRankRewardSlotRoot : UILItemRoot
{
	public UIStageRankRewardSlotBase[] _itemSlots = new UIStageRankRewardSlotBase[1];

	public static string GetDefaultName()
	{
		return "UIStageRankRewardSlotRoot";
	}

	public static UIStageRankRewardSlotRoot Create(UIScrollList targetScroll, float w, float h)
	{
		UIStageRankRewardSlotRoot root = UILItemRoot.Create<UIStageRankRewardSlotRoot>(UIStageRankRewardSlotRoot.GetDefaultName(), targetScroll, w, h);
		return root;
	}

	protected override void _Awake()
	{
		this._itemSlots[0] = new UIStageRankRewardSlotBase("slot", this, new Vector3(0f, 0f, 0f));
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

	/// <summary>
	/// Returns the single slot while it has no reward type inserted, and null after that.
	/// </summary>
	public UIStageRankRewardSlotBase GetEmptySlot()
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

	/// <summary>
	/// An index at or past the array length returns null instead of throwing.
	/// </summary>
	public UIStageRankRewardSlotBase GetSlot(int idx = 0)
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
