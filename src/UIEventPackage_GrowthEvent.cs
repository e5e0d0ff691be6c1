/*
 * A tab page for one growth event, built like the attendance page. Setup parents it under a
 * UIEventBase, then SetUI caches the event's info from EventManager's event list. SetUI also sets
 * the title from the event's name code and the list background from its image key in
 * EventDataTable, then fills the scroll list. Items with status 2 are listed after all others,
 * each group keeping dictionary order. NeedNewBadge is true while any item has status 1. Refresh
 * repopulates the list from the cached info.
 */
using UnityEngine;

public class UIEventPackage_GrowthEvent : UIContainerRoot, INewBadgeChecker
{
	private SimpleSprite _bgScrList;
	private UIScrollListEx _scr;
	private int _eventCode = 0;
	private EventInfo info = null;
	private UIEventBase _parent = null;
	private UIText _txtEventTip;
	private UIText _txtTitle;

	private int _bgWidth = 740;
	private int _bgHeight = 740;

	public UIEventPackage_GrowthEvent()
	{
	}

	public static string GetDefaultName()
	{
		return "UIEventPackage_GrowthEvent";
	}

	public static UIEventPackage_GrowthEvent Create(UIEventBase parent, int eventCode)
	{
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351406) as GameObject;
		UIEventPackage_GrowthEvent newObject = prefab.AddComponent<UIEventPackage_GrowthEvent>();
		// Setup relies on the child references that Awake resolved when the component was added.
		newObject.Setup(parent, eventCode);
		return newObject;
	}

	protected void Awake()
	{
		SetChild();
	}

	private void SetChild()
	{
		_bgScrList = UIContainerRoot.FindChildComponent<SimpleSprite>(transform, "_bgScrList");
		// The scroll list is looked up under the background sprite, so _bgScrList must be found
		// first.
		_scr = UIContainerRoot.FindChildComponent<UIScrollListEx>(_bgScrList.transform, "_scr");
		_txtEventTip = UIContainerRoot.FindChildComponent<UIText>(transform, "_txtEventTip");
		_txtTitle = UIContainerRoot.FindChildComponent<UIText>(transform, "_txtTitle");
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
		int stringCode = EventDataTable.GetData(_eventCode).NameCode;
		_txtTitle.Text = LocalizationUtil.GetMent(stringCode);
		int imageKey = EventDataTable.GetData(_eventCode).ImgEventKey;
		// Width and height both come from the 740 field, giving a square background keyed by the
		// event's image code.
		ChangeSimpleSprite(_bgScrList, imageKey, _bgWidth, _bgWidth);
		SetScr();
	}

	public void SetScr()
	{
		_scr.ClearList(true);

		// Items with status 2 are added in a second pass so they sit at the end; for statuses 2, 1
		// the list shows 1, then 2.
		foreach (var item in info._dicItemList)
		{
			if (item.Value._status != 2)
			{
				UIEventSlotGrowthEvent slot = _scr.AddItem<UIEventSlotGrowthEvent>();
				slot.SetData(_eventCode, item.Key);
			}
		}

		foreach (var item in info._dicItemList)
		{
			if (item.Value._status == 2)
			{
				UIEventSlotGrowthEvent slot = _scr.AddItem<UIEventSlotGrowthEvent>();
				slot.SetData(_eventCode, item.Key);
			}
		}
	}

	public bool NeedNewBadge()
	{
		// Fetches fresh event info instead of the cached field, so a status changed after setup is
		// still counted.
		EventInfo eventinfo = SingletonGameObjectBase<EventManager>.Instance._listEvent.GetInfo(_eventCode);
		foreach (EventItemInfo Item in eventinfo._dicItemList.Values)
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
