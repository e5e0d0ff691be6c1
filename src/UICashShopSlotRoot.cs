/*
 * Makes one cash shop column, picks the slot class from the tab's SlotType, and then forwards
 * enabling, release and per-frame update to that slot, each guarded against a missing slot. _slot
 * is set only by Create, so a root made any other way forwards nothing.
 */
using UnityEngine;

/// <summary>
/// One product column of the cash shop's list; the kind of its slot follows the shop tab
/// (SlotType).
/// </summary>
public class UICashShopSlotRoot : UILItemRoot
{
	public enum SlotType
	{
		Gem,
		Gold,
		Summon,
		Rune,
		EquipMent,
		Expend,
		HeroCoin,
	}

	protected const float SlotWidth = 250f;

	protected UICashShopSlotBase _slot;
	protected SlotType _slotType;
	protected int _index;

	public UICashShopSlotBase _Slot
	{
		get { return _slot; }
	}

	public static string GetDefaultName()
	{
		return "UICashShopSlotRoot";
	}

	public static UICashShopSlotRoot Create(UIScrollList targetScroll, SlotType slotType, int index, string name)
	{
		if (targetScroll == null)
		{
			return null;
		}

		// The name joins the default name, the caller's name and the index, e.g. "Gem" and 3 give
		// "UICashShopSlotRootGem3"; each column is 250 wide and as high as the scroll's visible
		// area.
		UICashShopSlotRoot root = UILItemRoot.Create<UICashShopSlotRoot>(GetDefaultName() + name + index.ToString(), targetScroll, SlotWidth, targetScroll.viewableArea.y);
		root._slotType = slotType;
		root._index = index;
		root._slot = CreateSlot(slotType, root);
		return root;
	}

	protected static UICashShopSlotBase CreateSlot(SlotType slotType, UILItemRoot root)
	{
		Vector3 position = new Vector3(0f, 0f, -10f);
		switch (slotType)
		{
			case SlotType.Gem:
				return new UICashShopGemSlotBase("slot", root, position);
			case SlotType.Gold:
				return new UICashShopGoldSlotBase("slot", root, position);
			case SlotType.Summon:
				return new UICashShopSummonSlotBase("slot", root, position);
			case SlotType.Rune:
				return new UICashShopRuneSlotBase("slot", root, position);
			case SlotType.EquipMent:
				// EquipMent columns use the black market slot class.
				return new UICashShopBlackMarcketSlotBase("slot", root, position);
			case SlotType.Expend:
				return new UICashShopExpendSlotBase("slot", root, position);
			case SlotType.HeroCoin:
				return new UICashShopHeroCoinSlotBase("slot", root, position);
		}
		// A SlotType with no case here falls back to the plain base slot.
		return new UICashShopSlotBase("slot", root, position);
	}

	/// <summary>
	/// The slot if it is not filled yet, else null.
	/// </summary>
	public UICashShopSlotBase GetEmptySlot()
	{
		// Also returns null when Create never set a slot.
		if (_slot != null && !_slot._isInit)
		{
			return _slot;
		}
		return null;
	}

	protected override void EnableChildObject()
	{
		if (_slot != null)
		{
			_slot.EnableChildObject();
		}
	}

	protected override void ReleaseChildObject()
	{
		if (_slot != null)
		{
			_slot.ReleaseChildObject();
		}
	}

	protected override void _Upate()
	{
		if (_slot != null)
		{
			_slot.Update();
		}
	}
}
