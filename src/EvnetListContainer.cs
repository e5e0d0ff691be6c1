/*
 * Keeps the events that are currently known, keyed by event code, plus a list of them sorted for
 * display. ParseListData builds a fresh EventInfo per event dictionary and replaces any earlier
 * entry with that code, items included. ParseUpdateItemData merges items into an event that is
 * already held and ignores unknown codes. _arrList changes only when RefreshListToArray runs after
 * parsing.
 */
using System;
using System.Collections.Generic;

public class EvnetListContainer
{
	private Dictionary<int, EventInfo> _dicList = new Dictionary<int, EventInfo>();

	public List<EventInfo> _arrList = new List<EventInfo>();

	public void ParseListData(Dictionary<string , object> data) 
	{
		if (data == null) {
			return;
		}

		EventInfo info = new EventInfo();
		info.ParseEventInfo(data);

		if (_dicList.ContainsKey(info._code)) {
			_dicList[info._code] = info;
		}
		else {
			_dicList.Add(info._code, info);
		}

		if (!data.ContainsKey("lists")) {
			return;
		}

		// lists must hold an ArrayList. Any other type becomes null here, and ParseItemData then
		// throws when it reads Count.
		var ItemList = data["lists"] as System.Collections.ArrayList;
		info.ParseItemData(ItemList);
	}

	public void ParseUpdateItemData(Dictionary<string, object> data)
	{
		if (data == null || !data.ContainsKey("event_code")) {
			return;
		}

		int eventCode = Convert.ToInt32(data["event_code"]);
		if (!_dicList.ContainsKey(eventCode)) {
			return;
		}

		if (!data.ContainsKey("lists")) {
			return;
		}
		var ItemList = data["lists"] as System.Collections.ArrayList;
		_dicList[eventCode].ParseItemData(ItemList);
	}

	public bool IsActiveEvent(int Code)
	{
		return _dicList.ContainsKey(Code);
	}

	public EventInfo GetInfo(int Code)
	{
		if (IsActiveEvent(Code)) {
			return _dicList[Code];
		}

		return null;
	}

	public void RefreshListToArray() {
		_arrList.Clear();

		_arrList.AddRange(GenericHelper.DicToArray(_dicList.Values));

		if (_arrList.Count > 0) {
			_arrList.Sort(new EventSort());
		}
	}

	public class EventSort : IComparer<EventInfo>
	{
		/// <summary>
		/// Sorts ascending by sort_order. GetData overwrites one shared instance, so SortOrder for
		/// x is read before y is looked up. Events with equal orders may end up in either order.
		/// </summary>
		public int Compare(EventInfo x, EventInfo y)
		{
			return EventDataTable.GetData(x._code).SortOrder.CompareTo(EventDataTable.GetData(y._code).SortOrder);
		}
	}
}
