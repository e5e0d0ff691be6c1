/*
 * Shows one channel number on a pooled prefab row and reports taps to whoever set _clickDelegate.
 * InsertItem stores the channel and attaches the prefab. SetChildObject binds the button and text,
 * and Initialize writes the stored number into the text.
 */
using UnityEngine;

/// <summary>
/// One pooled channel row: the channel's number; a tap hands the channel to the click delegate.
/// </summary>
public class UIChatChannelListSlotBase : UILItemChildContainerBase
{
	protected UIChatGroundChannelListSlot _uiRoot;

	protected BTButton _btn;

	protected SpriteText _txtChannel;

	public int _channel;

	public UIChatChannelListSlotBase.OnClickListItemDelegate _clickDelegate;

	public delegate void OnClickListItemDelegate(int channel);

	public UIChatChannelListSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	protected override void DetachChildObject()
	{
		if (this._uiRoot == null)
		{
			this._uiRoot = this._child.GetComponent<UIChatGroundChannelListSlot>();
		}
		if (this._uiRoot != null)
		{
			// Goes back to the pool under the type-name key that GetChildResource uses.
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIChatGroundChannelListSlot).ToString(), this._uiRoot);
			this._uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIChatGroundChannelListSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		UIChatGroundChannelListSlot slot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIChatGroundChannelListSlot).ToString()) as UIChatGroundChannelListSlot;
		if (slot == null)
		{
			return null;
		}
		return slot.gameObject;
	}

	protected override void SetChildObject()
	{
		if (this._child == null)
		{
			return;
		}
		this._uiRoot = this._child.GetComponent<UIChatGroundChannelListSlot>();
		if (this._uiRoot == null)
		{
			this._uiRoot = this._child.AddComponent<UIChatGroundChannelListSlot>();
		}
		this._btn = UIContainerRoot.FindChildComponent<BTButton>(this._child.transform, "_btn");
		this._btn.SetInputDelegate(new EZInputDelegate(this.OnClickListItem));
		this._txtChannel = UIContainerRoot.FindChildComponent<SpriteText>(this._btn.transform, "_txtChannel");
		// Cleared at bind time; the number itself comes from Initialize.
		this._txtChannel.Text = string.Empty;
	}

	protected override void Initialize()
	{
		this._txtChannel.Text = this._channel.ToString();
	}

	public void InsertItem(int channel)
	{
		// Set before EnableChildObject so the number is in place when the prefab is bound and
		// drawn.
		this._channel = channel;
		this._isInit = true;
		this.EnableChildObject();
		if (this._uiLitemRoot != null)
		{
			this._uiLitemRoot.RefreshClipedRect();
		}
	}

	protected void OnClickListItem(ref POINTER_INFO ptr)
	{
		// Only taps are passed on, and only when a delegate is set; unlike the other slots, this
		// one plays no sound and detargets nothing itself.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && this._clickDelegate != null)
		{
			this._clickDelegate(this._channel);
		}
	}
}
