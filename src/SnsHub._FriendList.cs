/*
 * FriendInfo holds one user's profile for the social lists. It is built either from a
 * NearbyUserData or from a server dictionary, where a missing key falls back to 0 or an empty
 * name. FriendListBase keeps a list in which each _CharSeq appears at most once when entries come
 * in through AddFriend. It hands out sorted, optionally paged copies, so callers can reorder
 * results without touching the stored order. The subclasses reuse that store for separate lists,
 * and MyFriendList adds an in-place update.
 */
using System.Collections.Generic;

using UnityEngine;

using GameState;
using GameEvent;
using GameMessage;
using GameResource;
using GameContents;

public class FriendInfo
{
	// Properties ===============================================
	public int			_UserSeq			{ get; protected set; }
	public int			_CharSeq			{ get; protected set; }
	public string		_Name				{ get; protected set; }
	public int			_ClassCode			{ get; protected set; }
	public int[]		_Levels				{ get; protected set; }
	public bool			_IsSendEnergy		{ get; protected set; }
	public System.DateTime	_LoginTime			{ get; protected set; }
	public long				_PassedLoginDay		{ get; protected set; }
	public int			_MaxFriendCount		{ get; protected set; }
	public int			_CurrentFrindCount	{ get; protected set; }
	public int			_Vip				{ get; protected set; }
	public int			_HS					{ get; protected set; }
	public int			_Online				{ get; protected set; }
	public int			_RestTime			{ get; protected set; }
	public float	 	_SettingTime		{ get; protected set; }
	public int			_LastPacketTime		{ get; protected set; }
	public int			_Invite				{ get; protected set; }
	public int			_GiftDate			{ get; protected set; }


	// Methods ==================================================
	public FriendInfo() { }

	/// <summary>
	/// Only identity, levels, VIP and HS are copied. _SettingTime and _GiftDate stay 0, so
	/// GetGiftDate returns 0 for these entries, and the login fields keep their defaults.
	/// </summary>
	public FriendInfo(NearbyUserData info)
	{
		_Levels				= new int[2];
		
		_CharSeq		= info._CharSeq;
		_ClassCode		= info._ClassCode;
		_Name			= info._Name;
		_Levels[0]		= info._Levels[0];
		_Levels[1]		= info._Levels[1];
		_Vip			= System.Convert.ToInt32(info._Vip);
		_HS				= info._HS;
		
		_Invite			= 0;
		_LastPacketTime	= 0;
	}

	public FriendInfo(Dictionary<string, object> info)
	{
		_Levels = new int[2];
		_CharSeq		= 0;

		// Every field is set to a default before its key is checked, so a missing key leaves 0 or
		// an empty string.
		if (info.ContainsKey(Constants.Networks.ProtocolKey.CharacterSeq))
		{
			_CharSeq = System.Convert.ToInt32(info[Constants.Networks.ProtocolKey.CharacterSeq]);
		}

		_ClassCode		= 0;

		if (info.ContainsKey("character_code"))
		{
			_ClassCode = System.Convert.ToInt32(info["character_code"]);
		}

		_Name			= string.Empty;

		if (info.ContainsKey("character_name"))
		{
			_Name = System.Convert.ToString(info["character_name"]);
		}

		_Levels[0]		= 0;
		if (info.ContainsKey("character_level_code"))
		{
			// Level codes are converted through GameUtil.Level.GetLevel. Index 0 holds the main
			// level and index 1 the paragon level, which are the two indexes the sorters read.
			_Levels[0]	= GameUtil.Level.GetLevel(System.Convert.ToInt32(info["character_level_code"]));
		}
		
		_Levels[1]		= 0;
		if (info.ContainsKey("character_paragon_code"))
		{
			_Levels[1]	= GameUtil.Level.GetLevel(System.Convert.ToInt32(info["character_paragon_code"]));
		}

		_Vip			= 0;
		if (info.ContainsKey("vip_code"))
		{
			_Vip		= System.Convert.ToInt32(info["vip_code"]);
		}

		_HS				= 0;
		if (info.ContainsKey("character_gs"))
		{
			_HS			= System.Convert.ToInt32(info["character_gs"]);
		}

		_Invite			= 0;
		if (info.ContainsKey("invite"))
		{
			_Invite		= System.Convert.ToInt32(info["invite"]);
		}

		_GiftDate		= 0;
		if (info.ContainsKey("gift_date"))
		{
			_GiftDate = System.Convert.ToInt32(info["gift_date"]);
		}

		// The gift countdown is measured from this moment, so GetGiftDate counts down from
		// construction time until SetGiftDate resets it.
		_SettingTime	= Time.realtimeSinceStartup;

		string dateString = string.Empty;

		if (info.ContainsKey("login_date"))
		{
			dateString = System.Convert.ToString(info["login_date"]);
		}

		// A four-character prefix of 0 marks a missing login. In that case _LoginTime stays the
		// default DateTime and the day count is 0.
		if (dateString.Length >= 4 && System.Convert.ToInt32(dateString.Substring(0, 4)) != 0)
		{
			System.DateTime dateTime;
			System.IFormatProvider provider = new System.Globalization.CultureInfo("ko-KR");

			// With DateTimeStyles.None and no offset in the string, the parsed value has
			// Unspecified kind. ConvertTimeToUtc treats that as device local time before the
			// comparison with UtcNow.
			if (System.DateTime.TryParse(dateString, provider, System.Globalization.DateTimeStyles.None, out dateTime))
			{
				_LoginTime						= System.TimeZoneInfo.ConvertTimeToUtc(dateTime);
			}

			System.TimeSpan now					= System.DateTime.UtcNow - _LoginTime;
			// TimeSpan.Days truncates, so 2 days and 23 hours counts as 2.
			_PassedLoginDay							= now.Days;
		}
		else
		{
			_LoginTime							= new System.DateTime();
			_PassedLoginDay							= 0L;
		}

		_LastPacketTime	= 0;
		if (info.ContainsKey("online"))
		{
			_LastPacketTime = System.Convert.ToInt32(info["online"]);
		}
	}

	public void SetGiftDate(int giftTime)
	{
		_SettingTime = Time.realtimeSinceStartup;
		_GiftDate = giftTime;
	}

	/// <summary>
	/// This returns the remaining time in the units of realtimeSinceStartup. After
	/// SetGiftDate(3600), 600 seconds later it returns 3000, and past 3600 seconds the result is
	/// clamped to 0.
	/// </summary>
	public float GetGiftDate()
	{
		float currentTime = _GiftDate - (Time.realtimeSinceStartup - _SettingTime);

		if(currentTime < 0)	currentTime = 0;

		return currentTime;
	}

	public void SendedEnergy()
	{
		_IsSendEnergy = true;
	}
}


public class FriendListBase
{
	// Properties ===============================================
	public int _friendCount { get { return _friendList.Count; } }
	public const int	_NotExistIndex 	= -1;

	// Service ==================================================
	protected List<FriendInfo> _friendList = new List<FriendInfo>();


	// Methods ==================================================
	public int GetFriendIndex(int charSeq)
	{
		// This is a linear scan from the front, and the first entry with a matching _CharSeq wins.
		for (int i = 0; i < _friendList.Count; ++i)
		{
			if (_friendList[i]._CharSeq == charSeq)
			{
				return i;
			}
		}

		return _NotExistIndex;
	}

	public bool IsExistFriend(int charSeq)
	{
		return GetFriendIndex(charSeq) == _NotExistIndex ? false : true;
	}

	public FriendInfo GetFriend(int charSeq)
	{
		int index = GetFriendIndex(charSeq);

		if (index == _NotExistIndex)
		{
			return null;
		}

		return _friendList[index];
	}

	/// <summary>
	/// Names are matched by exact string equality; if two entries share a name, the earliest one is
	/// returned.
	/// </summary>
	public FriendInfo GetFriend(string name)
	{
		for (int i = 0; i < _friendList.Count; ++i)
		{
			if (_friendList[i]._Name == name)	return _friendList[i];
		}

		return null;
	}
	 
	public void AddFriends(List<FriendInfo> friendInfos)
	{
		if(friendInfos == null)	return;

		for (int i = 0; i < friendInfos.Count; ++i)
		{
			AddFriend(friendInfos[i]);
		}
	}

	/// <summary>
	/// This is an upsert keyed by _CharSeq: an existing entry is replaced at its current position
	/// and a new one is appended, so repeated adds don't grow the list.
	/// </summary>
	public void AddFriend(FriendInfo friendInfo)
	{
		int index = GetFriendIndex(friendInfo._CharSeq);

		if (index == _NotExistIndex)
		{
			_friendList.Add(friendInfo);
		}
		else
		{
			_friendList[index] = friendInfo;
		}
	}

	public void RemoveFriends(List<FriendInfo> friendInfos)
	{
		if(friendInfos == null)	return;

		for (int i = 0; i < friendInfos.Count; ++i)
		{
			RemoveFriend(friendInfos[i]._CharSeq);
		}
	}

	public void RemoveFriend(int charSeq)
	{
		int index = GetFriendIndex(charSeq);

		if (index == _NotExistIndex)
		{
			return;
		}
		else
		{
			_friendList.RemoveAt(index);
		}
	}

	/// <summary>
	/// A null argument leaves the current list untouched, while an empty list clears it. Going
	/// through AddFriend collapses duplicate _CharSeq values, keeping the later entry at the
	/// earlier position.
	/// </summary>
	public void SetFriendList(List<FriendInfo> friendList)
	{
		if(friendList == null)	return;
		
		_friendList.Clear();

		for (int i = 0; i < friendList.Count; ++i)
		{
			AddFriend(friendList[i]);
		}
	}

	public void ClearList()
	{
		_friendList.Clear();
	}

	/// <summary>
	/// This returns a new list, so sorting never changes _friendList. None, or a combined value
	/// such as Level | Name, matches no case and keeps insertion order.
	/// </summary>
	public List<FriendInfo> GetList(SortType sortType)
	{
		List<FriendInfo> list = new List<FriendInfo>();
		list.AddRange(_friendList);

		switch (sortType)
		{
			case SortType.Level:			list.Sort(new LevelSorter());			break;
			case SortType.Name:				list.Sort(new NameSorter());			break;
			case SortType.ParagonLevel:		list.Sort(new ParagonLevelSorter());	break;
			case SortType.LastPacektTime:	list.Sort(new LastPacketTimeSorter());	break;
		}

		return list;
	}

	/// <summary>
	/// For a countPerPage of 10, page 2 of 25 entries gives indices 20 to 24. A negative start, or
	/// a start past the end, returns null rather than an empty list, and that includes page 0 of an
	/// empty list.
	/// </summary>
	public List<FriendInfo> GetList(SortType sortType, int countPerPage, int pageIndex)
	{
		List<FriendInfo> sortedList = GetList(sortType);
		List<FriendInfo> list = new List<FriendInfo>();

		int startIndex = countPerPage * pageIndex;
		int endIndex = (countPerPage * pageIndex) + countPerPage;

		if (startIndex < 0 || startIndex >= sortedList.Count)
		{
			return null;
		}
		else
		{
			if (endIndex > sortedList.Count)
			{
				endIndex = sortedList.Count;
			}
		}

		for (int i = startIndex; i < endIndex; ++i)
		{
			list.Add(sortedList[i]);
		}

		return list;
	}

	
	// Definitions ==============================================
	public enum SortType
	{
		None			= 0,
		Level			= 1,
		Name			= 2,
		ParagonLevel	= 4,
		LastPacektTime	= 8
	}

	/// <summary>
	/// Negating CompareTo puts the highest level first; the name and last-packet sorters below are
	/// ascending.
	/// </summary>
	public class ParagonLevelSorter : IComparer<FriendInfo>
	{
		public int Compare(FriendInfo a, FriendInfo b)
		{
			return -(a._Levels[1].CompareTo(b._Levels[1]));
		}
	}

	public class LevelSorter : IComparer<FriendInfo>
	{
		public int Compare(FriendInfo a, FriendInfo b)
		{
			return -(a._Levels[0].CompareTo(b._Levels[0]));
		}
	}

	public class NameSorter : IComparer<FriendInfo>
	{
		public int Compare(FriendInfo a, FriendInfo b)
		{
			return a._Name.CompareTo(b._Name);
		}
	}

	public class LastPacketTimeSorter : IComparer<FriendInfo>
	{
		public int Compare(FriendInfo a, FriendInfo b)
		{
			return a._LastPacketTime.CompareTo(b._LastPacketTime);
		}
	}
}

public class MyFriendList : FriendListBase
{
	public bool _isSet;

	// Methods ==================================================
	public void UpdateList(FriendInfo targetFriend)
	{
		// The walk runs backward so that RemoveAt does not shift entries not yet visited. A
		// matching entry is replaced by targetFriend and moved to the end, and if nothing matches,
		// nothing is added.
		for (int i = _friendList.Count - 1; i >= 0; --i)
		{
			if (_friendList[i]._CharSeq == targetFriend._CharSeq)
			{
				_friendList.RemoveAt(i);
				_friendList.Add(targetFriend);
			}
		}
	}
}

/// <summary>
/// These empty subclasses give each list its own type while keeping the FriendListBase behavior.
/// </summary>
public class SearchCharacterList : FriendListBase
{
}

public class WaitConfirmFriendList : FriendListBase
{
}

public class RequestedFirendList : FriendListBase
{
}

public class OnlineGameFriendList : FriendListBase
{
}

public class RecommendFriendList : FriendListBase
{
}

public class BluetoothFindList : FriendListBase
{
}
