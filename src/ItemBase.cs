/*
 * Base item record holding index, sequence, code, serial and an amount kept in a
 * Constants.ProtectedIntVal, with table info loaded lazily from the code. Every constructor
 * funnels into the virtual InitBaseInfo. A command stored by SetCmdUseItem runs when UseItem is
 * called.
 */
using UnityEngine;

public class ItemBase
{
    public int _ItemIdx;
    public int _ItemSequence;
	public int _ItemCode;
	public string _ItemSerialCode;

    private UseableItemBase _useItem;
	private ItemTableInfo _itemTableInfo;
	private Constants.ProtectedIntVal _amount = new Constants.ProtectedIntVal();

	public ItemBase() { }

	public ItemBase(int itemCode, int amount = 0)
	{
		InitBaseInfo(0, 0, string.Empty, itemCode, amount);
	}

	/// <summary>
	/// Copies only the five base fields: the cached table info and the use command are not carried
	/// over. Clone relies on this.
	/// </summary>
	public ItemBase(ItemBase target)
		: this(target._ItemIdx, target._ItemSequence, target._ItemSerialCode, target._ItemCode, target._Amount)
	{ }

	public ItemBase(int itemIdx, int itemSeq, string itemSerialCode, int itemCode, int amount)
	{
		InitBaseInfo(itemIdx, itemSeq, itemSerialCode, itemCode, amount);
	}

	public int _Amount
	{
		get { return _amount._Value; }
		protected set { _amount._Value = value; }
	}

	/// <summary>
	/// Cached on first read. A later change to _ItemCode keeps the old cached info.
	/// </summary>
	public ItemTableInfo _ItemTableInfo
	{
		get
		{
			if (_itemTableInfo == null)
				_itemTableInfo = new ItemTableInfo(_ItemCode);

			return _itemTableInfo;
		}
	}

	/// <summary>
	/// Unlike _ItemTableInfo, this calls ItemTableInfo.GetItemInfo on every read.
	/// </summary>
	public Constants.EquipmentParts _EquipedParts
	{
		get { return ItemTableInfo.GetItemInfo(_ItemCode).EquipParts; }
	}

	public virtual int GetOptionCode(int idx)		{ return 0; }
	public virtual int GetOptionCount()				{ return 0; }

    public void SetCmdUseItem(UseableItemBase cmd)
    {
        _useItem = cmd;
    }
    public void UseItem(Actor actor)
    {
        if (_useItem == null)
            return;
        _useItem.Use(actor, this);
    }

	/// <summary>
	/// Virtual and called from constructors, so a subclass override runs before that subclass's own
	/// constructor body.
	/// </summary>
	public virtual void InitBaseInfo(int itemIdx, int itemSeq, string itemSerialCode, int itemCode, int amount)
	{
        _ItemIdx = itemIdx;
		_ItemSequence = itemSeq;
		_ItemSerialCode = itemSerialCode;
		_ItemCode = itemCode;
		_Amount = amount;
	}

	public void AddAmount(int deltaAmount)
	{
		_Amount += deltaAmount;
	}

	public void SetAmount(int amount)
	{
		_Amount = amount;
	}

	public virtual ItemBase Clone()
	{
		return new ItemBase(this);
	}

	public bool Compare(ItemBase item)
	{
		return item == null ? false : Compare(item._ItemSerialCode);
	}

	/// <summary>
	/// Uses a culture-sensitive, case-sensitive comparison. Two null serials count as equal.
	/// </summary>
	public bool Compare(string serial)
	{
		return string.Compare(_ItemSerialCode, serial) == 0;
	}
}
