/*
 * Holds one event's runtime state, parsed from string-keyed dictionaries, together with its items.
 * ParseEventInfo fills the event code, remaining time and purchase flag. ParseItemData turns each
 * dictionary in a list into an EventItemInfo and stores it in _dicItemList by item code, so a
 * later entry with the same code replaces the earlier one. ClearItemData empties that map. Product
 * codes come from the data table row of _code.
 */
using System;
using System.Collections.Generic;

public class EventInfo
{
	public Dictionary<int, EventItemInfo> _dicItemList = new Dictionary<int, EventItemInfo>();

	#region property
	public int _code
	{
		get;
		protected set;
	}

	public int _remianTime
	{
		get;
		protected set;
	}

	public bool _active
	{
		get;
		protected set;
	}

	public bool IsPurchase
	{
		get
		{
			return _active;
		}
	}
	#endregion

	public int GetProductCode(int index)
	{
		// The column name is built by appending the index, e.g. index 2 reads product_code2.
		return GameUtil.GetTableDataToInt(_code, "product_code" + index.ToString());
	}

	public void ParseEventInfo(Dictionary<string, object> data)
	{
		// A key that is absent leaves its field unchanged. Convert.ToInt32 throws on a value it
		// can't convert, and fields set before that point keep their new values.
		if (data.ContainsKey("event_code"))
		{
			_code = Convert.ToInt32(data["event_code"]);
		}

		if (data.ContainsKey("remain"))
		{
			_remianTime = Convert.ToInt32(data["remain"]);
		}

		if (data.ContainsKey("purchase"))
		{
			// Any positive purchase value sets the flag; IsPurchase returns this same flag.
			_active = Convert.ToInt32(data["purchase"]) > 0 ? true : false;
		}
	}


	public void ParseItemData(System.Collections.ArrayList ItemList)
	{
		// ItemList must not be null, because Count is read at once. Entries that are not
		// Dictionary<string, object> are skipped.
		for (int i = 0; i < ItemList.Count; i++)
		{
			var data = ItemList[i] as Dictionary<string, object>;
			if (data == null)
			{
				continue;
			}

			EventItemInfo eventItemInfo = new EventItemInfo(data);

			if (_dicItemList.ContainsKey(eventItemInfo._code))
			{
				_dicItemList[eventItemInfo._code] = eventItemInfo;
			}
			else
			{
				_dicItemList.Add(eventItemInfo._code, eventItemInfo);
			}
		}
	}

	public void ClearItemData()
	{
		_dicItemList.Clear();
	}
}

public class EventItemInfo
{
	#region property
	public int _code
	{
		get;
		protected set;
	}

	public int _status
	{
		get;
		protected set;
	}

	public int _count
	{
		get;
		protected set;
	}

	public int _remianTime
	{
		get;
		protected set;
	}

	public bool _purchase
	{
		get;
		protected set;
	}

	#endregion

	/// <summary>
	/// A null dictionary, or one without a code key, leaves _code at 0, so such items all share key
	/// 0 in _dicItemList.
	/// </summary>
	public EventItemInfo(Dictionary<string, object> info)
	{
		if (info == null)
		{
			return;
		}

		if(info.ContainsKey("code"))
		{
			_code = Convert.ToInt32(info["code"]);
		}

		if(info.ContainsKey("status"))
		{
			_status = Convert.ToInt32(info["status"]);
		}

		if(info.ContainsKey("count"))
		{
			_count = Convert.ToInt32(info["count"]);
		}

		if(info.ContainsKey("remain"))
		{
			_remianTime = Convert.ToInt32(info["remain"]);
		}

		if(info.ContainsKey("purchase"))
		{
			_purchase = Convert.ToInt32(info["purchase"]) > 0 ? true : false;
		}
	}
}
