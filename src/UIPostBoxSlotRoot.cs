/*
 * Scroll-list row root that holds a single post slot, creates it in _Awake, and passes enable and
 * per-frame update calls on to it. GetEmptySlot returns the first slot whose _isInit is still
 * false. GetSlot returns null when idx is past the end of the array.
 */
using UnityEngine;
public class UIPostBoxSlotRoot : UILItemRoot
{
	public UIPostBoxSlotBase[] _itemSlots = new UIPostBoxSlotBase[1];

	public static string GetDefaultName()
	{
		return "UIPostBoxSlotRoot";
	}

	public static UIPostBoxSlotRoot Create(UIScrollList targetScroll, float w, float h)
	{
		UIPostBoxSlotRoot root = UILItemRoot.Create<UIPostBoxSlotRoot>(GetDefaultName(), targetScroll, w, h);
		return root;
	}

	protected override void _Awake()
	{
		_itemSlots[0] = new UIPostBoxSlotBase("slot", this, new Vector3(0f, 0f, 0f));
	}

	protected override void EnableChildObject()
	{
		for (int i = 0; i < _itemSlots.Length; i++)
		{
			if (_itemSlots[i] != null)
			{
				_itemSlots[i].EnableChildObject();
			}
		}
	}

	/// <summary>
	/// Left empty.
	/// </summary>
	protected override void ReleaseChildObject()
	{
	}

	public UIPostBoxSlotBase GetEmptySlot()
	{
		for (int i = 0; i < _itemSlots.Length; i++)
		{
			if (_itemSlots[i] != null && !_itemSlots[i]._isInit)
			{
				return _itemSlots[i];
			}
		}
		return null;
	}

	public UIPostBoxSlotBase GetSlot(int idx = 0)
	{
		if (_itemSlots == null || _itemSlots.Length <= idx)
		{
			return null;
		}
		return _itemSlots[idx];
	}

	protected override void _Upate()
	{
		for (int i = 0; i < _itemSlots.Length; i++)
		{
			if (_itemSlots[i] != null)
			{
				_itemSlots[i].Update();
			}
		}
	}
}
