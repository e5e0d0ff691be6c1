/// <summary>
/// Small value structs, each pairing an item sequence with an amount (one adding gold and gem for a
/// sale), a material serial with a needed amount, or an item code with a needed amount. Being
/// structs, they are copied on assignment.
/// </summary>
public struct ItemAmountInfo
{
	public int _ItemSeq;
	public int _Amount;

	public ItemAmountInfo(int itemSeq, int amount)
	{
		_ItemSeq = itemSeq;
		_Amount = amount;
	}
}

public struct SellItemInfo
{
    public int _ItemSeq;
    public int _Amount;
    public int _Gold;
    public int _Gem;

    public SellItemInfo(int itemSeq, int amount, int gold, int gem)
    {
        _ItemSeq = itemSeq;
        _Amount = amount;
        _Gold = gold;
        _Gem = gem;
    }
}

public struct ResourceItemInfo
{
	public string _MaterialSerial;
	public int _NeedAmount;

	public ResourceItemInfo(string serial, int amount)
	{
		_MaterialSerial = serial;
		_NeedAmount = amount;
	}
}

public struct NeedItemInfo
{
	public int _NeedItemCode;
	public int _NeedAmount;

	public NeedItemInfo(int itemCode, int amount)
	{
		_NeedItemCode = itemCode;
		_NeedAmount = amount;
	}
}
