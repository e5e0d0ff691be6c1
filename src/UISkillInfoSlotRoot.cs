/*
 * Scroll-list item root holding exactly one UISkillInfoSlotBase, created in _Awake. It forwards
 * enable and per-frame update calls to that slot, and its release hook does nothing.
 */
using UnityEngine;

public class UISkillInfoSlotRoot : UILItemRoot
{
	public UISkillInfoSlotBase[] _itemSlots = new UISkillInfoSlotBase[1];

	public static string GetDefaultName()
	{
		return "UISkillInfoSlotRoot";
	}

	public static UISkillInfoSlotRoot Create(UIScrollList targetScroll, int i)
	{
		UISkillInfoSlotRoot root = UILItemRoot.Create<UISkillInfoSlotRoot>(UISkillInfoSlotRoot.GetDefaultName(), targetScroll, 700f, 160f);
		// The index is added to the name as two digits, e.g. i = 3 gives "UISkillInfoSlotRoot03".
		root.name = UISkillInfoSlotRoot.GetDefaultName() + i.ToString("D2");
		return root;
	}

	protected override void _Awake()
	{
		this._itemSlots[0] = new UISkillInfoSlotBase("slot", this, new Vector3(0f, 0f, -10f));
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
	}

	/// <summary>
	/// Returns the only slot while it is not yet initialised, and null once it is.
	/// </summary>
	public UISkillInfoSlotBase GetEmptySlot()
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

	protected override void _Upate()
	{
		for (int i = 0; i < this._itemSlots.Length; i++)
		{
			this._itemSlots[i].Update();
		}
	}
}
