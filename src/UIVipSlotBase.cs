/*
 * Shows one VIP benefit text on a UIVipSlot child taken from the PrefabPoolManager and given back
 * to it on detach. SetChildObject finds the background and text. InsertItem stores the text and
 * enables the child. Initialize copies the stored text into the label.
 */
using UnityEngine;

public class UIVipSlotBase : UILItemChildContainerBase
{
	protected UIVipSlot _uiRoot;

	private PackedSprite _bgBuff;

	private SpriteText _txtBuff;

	protected string _buffData;

	public UIVipSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	protected override void DetachChildObject()
	{
		if (this._uiRoot == null)
		{
			this._uiRoot = this._child.GetComponent<UIVipSlot>();
		}
		if (this._uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIVipSlot).ToString(), this._uiRoot);
			this._uiRoot.TryUnloadPathKey();
			// The cached root is cleared after it goes back to the pool, so the next detach looks
			// it up again from the current child.
			this._uiRoot = null;
		}
	}

	protected override GameObject GetChildResource()
	{
		UIVipSlot slot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIVipSlot).ToString()) as UIVipSlot;
		if (slot == null)
		{
			return null;
		}
		return slot.gameObject;
	}

	protected override int GetChildObjectPathKey()
	{
		return UIVipSlot.GetPrefabPathKey();
	}

	protected override void SetChildObject()
	{
		if (this._child == null)
		{
			return;
		}
		this._bgBuff = UIContainerRoot.FindChildComponent<PackedSprite>(this._child.transform, "_BgVipLvBenefitDescription");
		this._txtBuff = UIContainerRoot.FindChildComponent<SpriteText>(this._child.transform, "_txtVipLvBenefitDescription");
	}

	protected override void Initialize()
	{
		// Stops here when the text component was not found, using Unity's object truth test.
		if (!this._txtBuff)
		{
			return;
		}
		this._txtBuff.Text = this._buffData;
	}

	public void InsertItem(string buffData)
	{
		// The text is stored before EnableChildObject so that Initialize can show it.
		this._buffData = buffData;
		this._isInit = true;
		this.EnableChildObject();
		this._uiLitemRoot.RefreshClipedRect();
	}
}
