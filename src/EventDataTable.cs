/// <summary>
/// Gives typed access to one event row, keyed by _code. Each property passes _code and a column
/// name to GameUtil.GetTableDataToInt on every read, so nothing is cached, and HasData asks the
/// OBTARIX.DataTable singleton whether a column exists. GetData hands back one static instance and
/// only overwrites its _code, so a reference kept from an earlier call now reads the row of the
/// latest code. Read every value you need before calling GetData again.
/// </summary>
public class EventDataTable
{
	public int _code;

	private static EventDataTable _table_info;

	public EventDataTable(int code)
	{
		_code = code;
	}

	public static EventDataTable GetData(int code)
	{
		if (_table_info == null)
		{
			_table_info = new EventDataTable(code);
		}
		else
		{
			_table_info._code = code;
		}

		return _table_info;
	}

	public bool HasData(string column)
	{
		return SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_code, column);
	}


	public string GetName
	{
		get
		{
			int name = NameCode;
			// A name_code of 0 or below returns an empty string and skips the localization lookup.
			if (name > 0)
			{
				return LocalizationUtil.GetName(name);
			}

			return string.Empty;
		}
	}

	public int EventGroup
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "event_group");
		}
	}

	public int Type
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "event_type");
		}
	}

	public int NeedMinLevel
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "need_min_level");
		}
	}

	public int NeedMaxLevel
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "need_max_level");
		}
	}

	public int IconPathKey
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "icon_img_key");
		}
	}

	public int ImgBannerKey
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "img_banner_key");
		}
	}	

	public int ImgEventKey
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "img_event_key");
		}
	}

	public int Value
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "event_value");
		}
	}

	public int SortOrder
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "sort_order");
		}
	}

	public int NameCode
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "name_code");
		}
	}

	public int MentCode
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "ment_code");
		}
	}

	public int NpcMentCode
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "balloon_text_code");
		}
	}

	public bool IsUseAble
	{
		get {
			// Any use_able value above zero counts as usable; 0 and negative values give false.
			return GameUtil.GetTableDataToInt(_code, "use_able") > 0 ? true : false;
		}
	}
}
