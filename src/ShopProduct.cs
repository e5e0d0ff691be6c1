using System.Collections.Generic;

/// <summary>
/// One product of the shop as the server lists it: its table code and the values the server
/// sends for it (prices, limits, gacha counts...).
/// </summary>
public class ShopProduct
{
	public int							_Code	{ get; private set; }
	public Dictionary<string, object>	_Data	{ get; private set; }

	public ShopProduct(int code, Dictionary<string, object> data)
	{
		_Code = code;
		_Data = data;
	}
}
