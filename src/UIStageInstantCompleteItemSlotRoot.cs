/*
 * Scroll-list item root, 95 by 92, holding one UIStageInstantCompleteItemSlotBase. The slot is
 * created by Setup, which Create calls, not in _Awake, and the root passes enable, release and
 * update calls on to it.
 */
using UnityEngine;

public class UIStageInstantCompleteItemSlotRoot : UILItemRoot
{
	private UIStageInstantCompleteItemSlotBase[] _slot = new UIStageInstantCompleteItemSlotBase[1];

	public UIStageInstantCompleteItemSlotBase _Slot
	{
		get
		{
			return this._slot[0];
		}
	}

	public static string GetDefaultName()
	{
		return "UIStageInstantCompleteItemSlotRoot";
	}

	public static UIStageInstantCompleteItemSlotRoot Create(UIScrollList targetScroll)
	{
		UIStageInstantCompleteItemSlotRoot root = UILItemRoot.Create<UIStageInstantCompleteItemSlotRoot>(UIStageInstantCompleteItemSlotRoot.GetDefaultName(), targetScroll, 95f, 92f);
		root.Setup();
		return root;
	}

	public void Setup()
	{
		this._slot[0] = new UIStageInstantCompleteItemSlotBase("slot", this, Vector3.zero);
	}

	/// <summary>
	/// Enable and release skip null entries, which covers a root whose Setup has not run.
	/// </summary>
	protected override void EnableChildObject()
	{
		int i = 0;
		int slotCount = this._slot.Length;
		while (i < slotCount)
		{
			if (this._slot[i] != null)
			{
				this._slot[i].EnableChildObject();
			}
			i++;
		}
	}

	protected override void ReleaseChildObject()
	{
		int i = 0;
		int slotCount = this._slot.Length;
		while (i < slotCount)
		{
			if (this._slot[i] != null)
			{
				this._slot[i].ReleaseChildObject();
			}
			i++;
		}
	}

	/// <summary>
	/// Returns the single slot until an item has been inserted into it, then returns null.
	/// </summary>
	public UIStageInstantCompleteItemSlotBase GetEmptySlot()
	{
		for (int i = 0; i < this._slot.Length; i++)
		{
			if (!this._slot[i]._isInit)
			{
				return this._slot[i];
			}
		}
		return null;
	}

	/// <summary>
	/// An index at or past the array length gives null, e.g. idx 1 with the single slot.
	/// </summary>
	public UIStageInstantCompleteItemSlotBase GetSlot(int idx = 0)
	{
		if (this._slot.Length <= idx)
		{
			return null;
		}
		return this._slot[idx];
	}

	protected override void _Upate()
	{
		for (int i = 0; i < this._slot.Length; i++)
		{
			this._slot[i].Update();
		}
	}
}
