/// <summary>
/// Data holders for auction listings and search filters. The two listing types are read-only
/// records, filled through Init by a constructor or the static CreateInfo. The two option types are
/// mutable filters whose fields all start at 0 or an empty name.
/// </summary>
public class AuctionEmployInfo
{
	private int _employSeq;
	private int _state;
	private int _job;
	private int _level;
	private int _attackPower;
	private int _price;

	public int EmploySeq
	{
		get	{ return _employSeq; }
	}

	public int State
	{
		get { return _state; }
	}

	public int Job
	{
		get { return _job; }
	}

	public int Level
	{
		get { return _level; }
	}

	public int Attack
	{
		get { return _attackPower; }
	}

	public int Price
	{
		get { return _price; }
	}

	private int _remainTime;
	public int RemainTime
	{
		get { return _remainTime; }
	}

	private string _name;
	public string Name
	{
		get { return _name; }
	}

	/// <summary>
	/// Leaves every field at its default, 0 or null, until Init is called.
	/// </summary>
	public AuctionEmployInfo()
	{
	}


	public AuctionEmployInfo(int employSeq, int state, int job, string name, int level, int attackPower, int price, int remainTime)
	{
		Init(employSeq, state, job, name, level, attackPower, price, remainTime);
	}

	/// <summary>
	/// Same as calling the eight-argument constructor directly.
	/// </summary>
	public static AuctionEmployInfo CreateInfo(int employSeq, int state, int job, string name, int level, int attackPower, int price, int remainTime)
	{
		AuctionEmployInfo auctionEmployInfo = new AuctionEmployInfo(employSeq, state, job, name, level, attackPower, price, remainTime);
		
		return auctionEmployInfo;
	}

	/// <summary>
	/// The argument order puts name fourth, before level; Init can be called again to overwrite
	/// every field of an existing instance.
	/// </summary>
	public void Init(int employSeq, int state, int job, string name, int level, int attackPower, int price, int remainTime)
	{
		_employSeq = employSeq;
		_state = state;
		_job = job;
		_level = level;
		_attackPower = attackPower;
		_price = price;
		_remainTime = remainTime;
		_name = name;
	}
}

public class AuctionEmploySearchOption
{
	public int _classType;
	public int _minLevel;
	public int _maxLevel;
	public int _sortOrder;
	public string _name;

	/// <summary>
	/// All filters start at 0 and the name filter starts empty.
	/// </summary>
	public AuctionEmploySearchOption()
	{
		_classType = 0;
		_minLevel = 0;
		_maxLevel = 0;
		_sortOrder = 0;
		_name = string.Empty;
	}
};

public class AuctionItemInfo
{
	private int _auctionSeq;
	private int _state;
	private int _itemSeq;
	/// <summary>
	/// _code has no getter; it is kept only for the item-name lookup in Init.
	/// </summary>
	private int _code;
	private int _grade;
	private int _level;
	private int _price;

	public int AuctionSeq
	{
		get	{ return _auctionSeq; }
	}

	public int ItemSeq
	{
		get	{ return _itemSeq; }
	}
	
	public int Level
	{
		get { return _level; }
	}
	
	public int Price
	{
		get { return _price; }
	}
	
	public int State
	{
		get { return _state; }
	}

	public int Grade
	{
		get { return _grade; }
	}

	private int _remainTime;
	public int RemainTime
	{
		get { return _remainTime; }
	}

	private string _name;
	public string Name
	{
		get { return _name; }
	}
	
	public void Init(int auctionSeq, int state, int itemSeq, int code, int grade, int level, int price, int remainTime)
	{
		_auctionSeq = auctionSeq;
		_state = state;
		_itemSeq = itemSeq;
		_code = code;
		_grade = grade;
		_level = level;
		_price = price;
		_remainTime = remainTime;
		// The name comes from the item table by code, so Init depends on ItemTableInfo returning
		// an entry for that code.
		_name = ItemTableInfo.GetItemInfo(_code).ItemName;
	}

	/// <summary>
	/// Leaves _name null until Init runs.
	/// </summary>
	public AuctionItemInfo()
	{
	}

	public AuctionItemInfo(int auctionSeq, int state, int itemSeq, int code, int grade, int level, int price, int remainTime)
	{
		Init(auctionSeq, state, itemSeq, code, grade, level, price, remainTime);
	}

	/// <summary>
	/// Same as calling the eight-argument constructor directly.
	/// </summary>
	public static AuctionItemInfo CreateInfo(int auctionSeq, int state, int itemSeq, int code, int grade, int level, int price, int remainTime)
	{
		AuctionItemInfo auctionItemInfo = new AuctionItemInfo(auctionSeq, state, itemSeq, code, grade, level, price, remainTime);
		
		return auctionItemInfo;
	}
};

public class AuctionItemSearchOption
{
	public int _classType;
	public int _itemType;
	public int _minLevel;
	public int _maxLevel;
	public int _itemGrade;
	public string _name;

	/// <summary>
	/// Same defaults as the hired-listing filter, plus item type and grade at 0.
	/// </summary>
	public AuctionItemSearchOption()
	{
		_classType = 0;
		_itemType = 0;
		_minLevel = 0;
		_maxLevel = 0;
		_itemGrade = 0;
		_name = string.Empty;
	}
};
