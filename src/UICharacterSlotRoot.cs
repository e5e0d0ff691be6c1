using UnityEngine;

/// <summary>
/// One row of the character select list (UICharacterSelect), holding one character slot.
/// </summary>
public class UICharacterSlotRoot : UILItemRoot
{
	public UICharacterSlotBase[] _itemSlots = new UICharacterSlotBase[1];

	public static string GetDefaultName()
	{
		return "UICharacterSlotRoot";
	}

	public static UICharacterSlotRoot Create(UIScrollList targetScroll)
	{
		return UILItemRoot.Create<UICharacterSlotRoot>(UICharacterSlotRoot.GetDefaultName(), targetScroll, 250f, 110f);
	}

	protected override void _Awake()
	{
		for (int i = 0; i < this._itemSlots.Length; i++)
		{
			this._itemSlots[i] = new UICharacterSlotBase("slot", this, new Vector3(0f, 0f, -10f));
		}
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

	protected override void _Upate()
	{
		for (int i = 0; i < this._itemSlots.Length; i++)
		{
			this._itemSlots[i].Update();
		}
	}

	/// <summary>
	/// The first slot not yet filled, or null when all are.
	/// </summary>
	public UICharacterSlotBase GetEmptySlot()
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
}
