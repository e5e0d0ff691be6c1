namespace Constants
{
	/// <summary>
	/// One item a quest trigger asks the item manager to create: the item code, how many, and
	/// whether it is equipped at once.
	/// </summary>
	public class RequestCreateItemInfo
	{
		public int _ItemCode;
		public int _Amount;
		public bool _IsEquip;

		public RequestCreateItemInfo(int itemCode, int amount, bool isEquip)
		{
			_ItemCode = itemCode;
			_Amount = amount;
			_IsEquip = isEquip;
		}
	}
}
