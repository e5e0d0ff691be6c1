/*
 * A tab page listing the attendance rewards of one event from EventManager's event list. Create
 * loads a prefab, adds this component and calls Setup, which parents the page under the given
 * UIEventBase and fills the scroll list. Items with status 2 are listed after all others, each
 * group keeping dictionary order. NeedNewBadge reports whether any item has status 1, and Refresh
 * rebuilds the list from the cached info.
 */
using UnityEngine;

public class UIEventPackage_AttendanceEvent : UIContainerRoot, INewBadgeChecker
{
	private UIScrollListEx _scr;
	private int		_eventCode = 0;
	private EventInfo info = null;
	private UIEventBase _parent = null;

	public UIEventPackage_AttendanceEvent()
	{
	}

	public static string GetDefaultName()
	{
		return "UIEventPackage_AttendanceEvent";
	}

	public static UIEventPackage_AttendanceEvent Create(UIEventBase parent, int eventCode)
	{
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351412) as GameObject;
		UIEventPackage_AttendanceEvent newObject = prefab.AddComponent<UIEventPackage_AttendanceEvent>();
		// Setup uses _scr, which Awake resolves through SetChild when the component is added.
		newObject.Setup(parent, eventCode);
		return newObject;
	}

	protected void Awake()
	{
		SetChild();
	}

	private void SetChild()
	{
		_scr = UIContainerRoot.FindChildComponent<UIScrollListEx>(transform, "_scr");
	}

	public void Setup(UIEventBase parent, int eventCode)
	{
		_parent = parent;
		_eventCode = eventCode;
		transform.parent = _parent.transform;
		transform.localPosition = new Vector3(0, 0, -10);
		transform.localScale = new Vector3(1, 1, 1);
		SetUI();
	}

	private void SetUI()
	{
		info = SingletonGameObjectBase<EventManager>.Instance._listEvent.GetInfo(_eventCode);
		SetScr();
	}

	public void SetScr()
	{
		_scr.ClearList(true);

		// Two passes over the same items. Status 2 items go last; for statuses 2, 0, 1 the list
		// shows 0, 1, 2.
		foreach (var item in info._dicItemList)
		{
			if (item.Value._status != 2)
			{
				UIEventSlotAttendanceEvent slot = _scr.AddItem<UIEventSlotAttendanceEvent>();
				slot.SetData(_eventCode, item.Key);
			}
		}

		foreach (var item in info._dicItemList)
		{
			if (item.Value._status == 2)
			{
				UIEventSlotAttendanceEvent slot = _scr.AddItem<UIEventSlotAttendanceEvent>();
				slot.SetData(_eventCode, item.Key);
			}
		}
	}

	public bool NeedNewBadge()
	{
		// Reads the event info again rather than the cached field, so the badge reflects current
		// statuses.
		EventInfo eventinfo = SingletonGameObjectBase<EventManager>.Instance._listEvent.GetInfo(_eventCode);
		foreach(EventItemInfo Item in eventinfo._dicItemList.Values)
		{
			if (Item._status == 1)
				return true;
		}
		return false;
	}

	public override void Refresh()
	{
		SetScr();
	}
}
