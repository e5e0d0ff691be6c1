/// <summary>
/// One rune the player holds: its sequence (server index), table code, whether it sits in the
/// inventory or on a page (RuneInventoryType as an int) and its slot there (-1: none).
/// </summary>
public class Rune
{
	public int _Sequence;
	public int _Code;
	public int _Equip;
	public int _Pos;

	RuneTableInfo _tableInfo;

	public Rune(int sequence, int code, int equip, int pos)
	{
		_Sequence = sequence;
		_Code = code;
		_Equip = equip;
		_Pos = pos;
	}

	public Rune(int sequence, RuneTableInfo tableInfo, int equip, int pos)
		: this(sequence, tableInfo.GetTableCode(), equip, pos)
	{
		_tableInfo = tableInfo;
	}

	public Rune(Rune rhs)
		: this(rhs._Sequence, rhs._Code, rhs._Equip, rhs._Pos)
	{
		_tableInfo = rhs._tableInfo;
	}

	public RuneTableInfo GetTableInfo()
	{
		if (_tableInfo == null || _tableInfo.GetTableCode() != _Code)
			_tableInfo = new RuneTableInfo(_Code);
		return _tableInfo;
	}

	public bool IsEquip()
	{
		return _Equip == (int)RuneConstant.RuneConstantType.EQUIP;
	}

	/// <summary>
	/// True when the rune sits on this page.
	/// </summary>
	public bool IsEquip(int page)
	{
		return IsEquip() && GetEquippedPage() == page;
	}

	/// <summary>
	/// The slot (over all pages) the rune sits in (-1: none).
	/// </summary>
	public int GetEquippedPos()
	{
		return IsEquip() ? _Pos : -1;
	}

	/// <summary>
	/// The page whose slots hold this rune's slot (-1: not on a page).
	/// </summary>
	public int GetEquippedPage()
	{
		if (_Pos < 0)
			return -1;
		return SingletonBase<RuneManager>.Instance.GetRunePageNumber(_Pos);
	}
}
