/*
 * Shows one whisper-partner name as a tappable row. InsertItem stores the index and name, marks
 * the slot used and enables the child. Initialize greys or clears the name from the shared
 * online-state table, and a tap passes the stored name to _clickDelegate.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIChatSecretListSlotBase : UILItemChildContainerBase
{
	protected override void DetachChildObject()
	{
		if (this._uiRoot == null)
		{
			this._uiRoot = this._child.GetComponent<UIChatSecretListSlot>();
		}
		if (this._uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIChatSecretListSlot).ToString(), this._uiRoot);
			this._uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIChatSecretListSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		UIChatSecretListSlot uiChatSecretListSlot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIChatSecretListSlot).ToString()) as UIChatSecretListSlot;
		if (uiChatSecretListSlot == null)
		{
			return null;
		}
		return uiChatSecretListSlot.gameObject;
	}

	protected override void SetChildObject()
	{
		if (this._child == null)
		{
			return;
		}
		// A fresh UIChatSecretListSlot component is added each time a child is bound, rather than
		// an existing one being fetched.
		this._uiRoot = this._child.AddComponent<UIChatSecretListSlot>();
		this._btn = UIContainerRoot.FindChildComponent<BTButton>(this._child.transform, "_btn");
		this._btn.SetInputDelegate(new EZInputDelegate(this.OnClickListItem));
		this._txtName = UIContainerRoot.FindChildComponent<SpriteText>(this._btn.transform, "_txtName");
		this._txtName.Text = string.Empty;
	}

	protected override void Initialize()
	{
		this.RefreshOnline();
	}

	protected void OnClickListItem(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && this._clickDelegate != null)
		{
			// Taps are ignored when no click delegate is assigned.
			this._clickDelegate(this._playerStr);
		}
	}

	public UIChatSecretListSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	public void InsertItem(int index, string name)
	{
		this._index = index;
		this._playerStr = name;
		this._isInit = true;
		this.EnableChildObject();
		if (this._uiLitemRoot != null)
		{
			this._uiLitemRoot.RefreshClipedRect();
		}
	}

	public void RefreshOnline()
	{
		Dictionary<string, object> onlineState = UIChatSecretInfo._onlineState;
		// Nothing changes until both a name and its text component exist.
		if (this._playerStr == null || this._txtName == null)
		{
			return;
		}
		if (onlineState == null)
		{
			this._txtName.Text = this._playerStr;
			return;
		}
		// A name counts as online only when its entry holds the int 1, and a missing entry or any
		// other value greys it. A value that is not a boxed int makes the cast throw
		// InvalidCastException.
		if (onlineState.ContainsKey(this._playerStr) && (int)onlineState[this._playerStr] == 1)
		{
			this._txtName.Text = this._playerStr;
		}
		else
		{
			this._txtName.Text = "[#808080]" + this._playerStr;
		}
	}

	protected UIChatSecretListSlot _uiRoot;

	protected BTButton _btn;

	protected SpriteText _txtName;

	public int _index;

	public string _playerStr;

	public UIChatSecretListSlotBase.OnClickListItemDelegate _clickDelegate;

	public delegate void OnClickListItemDelegate(string nick);
}
