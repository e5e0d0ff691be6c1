/*
 * Panel that lists one row per reward item of a package event; each row is a
 * UIEventSlotChargeEvent bound to the event code and that item's product code. Create loads the
 * prefab by resource key, adds this component and calls Setup, which parents and places the panel,
 * stores the code and fills the list. Refresh refills it, and NeedNewBadge reports whether any
 * item has status 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEventChargeEvent : UIContainerRoot, INewBadgeChecker
{
	private UIScrollListEx _scr;

	private int _eventCode;

	public static UIEventChargeEvent Create(Transform parent, int EventCode)
	{
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351404, null, true) as GameObject;
		UIEventChargeEvent ui = prefab.AddComponent<UIEventChargeEvent>();
		ui.Setup(parent, EventCode);
		return ui;
	}

	protected void Awake()
	{
		this.SetChild();
	}

	protected void SetChild()
	{
		this._scr = UIContainerRoot.FindChildComponent<UIScrollListEx>(base.transform, "_scr");
		if (this._scr != null)
		{
			this._scr.repositionOnEnable = false;
		}
	}

	public override void Refresh()
	{
		this.SetSlot();
	}

	private void SetSlot()
	{
		// Missing event info or a missing list leaves the existing rows untouched. Otherwise the
		// list is cleared first, so repeated refreshes never duplicate rows.
		EventInfo info = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(this._eventCode);
		if (info == null)
		{
			return;
		}
		if (this._scr == null)
		{
			return;
		}
		this._scr.ClearList(true);
		Dictionary<int, EventItemInfo>.Enumerator enumerator = info._dicItemList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<int, EventItemInfo> current = enumerator.Current;
			UIEventSlotChargeEvent slot = this._scr.AddItem<UIEventSlotChargeEvent>();
			slot.SetData(this._eventCode, current.Key);
		}
	}

	protected void OnEnable()
	{
	}

	public void Setup(Transform parent, int EventCode)
	{
		base.transform.name = "UIEventChargeEvent";
		base.transform.parent = parent;
		base.transform.localScale = new Vector3(1f, 1f, 1f);
		base.transform.localPosition = new Vector3(0f, 0f, -10f);
		// The code must be stored before SetSlot runs, because SetSlot reads it.
		this._eventCode = EventCode;
		this.SetSlot();
	}

	public bool NeedNewBadge()
	{
		EventInfo info = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(this._eventCode);
		Dictionary<int, EventItemInfo>.Enumerator enumerator = info._dicItemList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<int, EventItemInfo> current = enumerator.Current;
			if (current.Value._status == 1)
			{
				return true;
			}
		}
		return false;
	}
}
