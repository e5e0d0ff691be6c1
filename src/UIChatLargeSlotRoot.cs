/*
 * Holds the cells of one row in the large chat scroll list. The row is as wide as the scroll's
 * viewable area and two units taller than the chat line height. Enable, release and update are
 * forwarded to every slot. GetEmptySlot returns the first slot whose _isInit is unset, or null
 * when all are taken, and GetSlot returns null for an index past the end.
 */
using UnityEngine;

public class UIChatLargeSlotRoot : UILItemRoot
{
	public static string GetDefaultName()
	{
		return "UIChatLargeSlotRoot";
	}

	public static UIChatLargeSlotRoot Create(UIScrollList targetScroll)
	{
		return UILItemRoot.Create<UIChatLargeSlotRoot>(UIChatLargeSlotRoot.GetDefaultName(), targetScroll, targetScroll.viewableArea.x, UIChatLargeBase._ChatHeight + 2f);
	}

	protected override void _Awake()
	{
		this._slot[0] = new UIChatLargeSlotBase("slot", this, new Vector3(0f, 0f, 0f));
	}

	protected override void EnableChildObject()
	{
		for (int i = 0; i < this._slot.Length; i++)
		{
			this._slot[i].EnableChildObject();
		}
	}

	protected override void ReleaseChildObject()
	{
		for (int i = 0; i < this._slot.Length; i++)
		{
			this._slot[i].ReleaseChildObject();
		}
	}

	public UIChatLargeSlotBase GetEmptySlot()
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

	public UIChatLargeSlotBase GetSlot(int idx = 0)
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

	public UIChatLargeSlotBase[] _slot = new UIChatLargeSlotBase[1];
}
