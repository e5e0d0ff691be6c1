/// <summary>
/// Gives typed access to one shop item row by _code, reading the table on each property access.
/// GetData returns one static instance and overwrites its _code on each call, so a reference kept
/// from an earlier call reads the latest row. Most properties return an int column through
/// GameUtil.GetTableDataToInt. GetPid and GetRewardCode read raw cells and cast them. GetName and
/// GetMent resolve name_code and description_code through LocalizationUtil and return an empty
/// string when the code is 0 or below.
/// </summary>
public class ShopItemDataTable
{
	public int _code;

	private static ShopItemDataTable _table_info;

	public ShopItemDataTable(int code)
	{
		_code = code;
	}

	/// <summary>
	/// Reward columns in index order for GetRewardCode; the offset it subtracts must land on an
	/// index from 0 to 4.
	/// </summary>
	private static string[] _getRewardTable = new string[] {
					"get_code_knight",
					"get_code_archer",
					"get_code_wizard",
					"get_code_hammerlin",
					"get_code_assassin",};

	public static ShopItemDataTable GetData(int code)
	{
		if (_table_info == null) {
			_table_info = new ShopItemDataTable(code);
		}
		else {
			_table_info._code = code;
		}

		return _table_info;
	}

	public bool HasData(string column)
	{
		return SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_code, column);
	}

	public int FirstShopItemCode
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "first_shop_item_code");
		}
	}

	public int ItemImgKey
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "item_img_key");
		}
	}

	public int AttendanceImgKey
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "attendance_img_key");
		}
	}

	public int NameCode
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "name_code");
		}
	}

	public int MentCode
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "description_code");
		}
	}

	public int RibbonType
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "ribbon_type");
		}
	}

	public int RibbonTextCode
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "ribbon_text_code");
		}
	}

	public int EventBadgeType
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "event_badge_type");
		}
	}

	public int EventBadgeTextCode
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "event_badge_text_code");
		}
	}

	public int BandTextCode
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "band_text_code");
		}
	}

	public int GetGemValue
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "get_gem");
		}
	}

	public int GetDailyGemValue
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "get_dailygem");
		}
	}

	public int BuyAbleCount
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "buy_repeat");
		}
	}

	public int NeedVipCode
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "need_vip_code");
		}
	}

	public int ProductType
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "product_type");
		}
	}

	public int PriceGemValue
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "price_gem");
		}
	}

	public bool IsGemBuyProduct
	{
		get
		{
			// True only when product_type equals 12 and price_gem is positive. The price column is
			// not read when the type differs.
			return ProductType == 12 && PriceGemValue > 0;
		}
	}

	public string GetPid
	{
		get {
			// The cell is cast to string, so it must hold a string or null; any other type throws
			// InvalidCastException.
			return (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code, "pid_google");
		}
	}

	public int NeedItemCode
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "need_item1_code");
		}
	}

	public int NeedItemCount
	{
		get
		{
			return GameUtil.GetTableDataToInt(_code, "need_item1_count");
		}
	}

	public int PriceGold
	{
		get {
			return GameUtil.GetTableDataToInt(_code, "price_gold");
		}
	}

	public string GetName
	{
		get {
			int name = NameCode;
			if (name > 0) {
				return LocalizationUtil.GetName(name);
			}

			return string.Empty;
		}
	}

	public string GetMent
	{
		get {
			int name = MentCode;
			if (name > 0) {
				return LocalizationUtil.GetMent(name);
			}

			return string.Empty;
		}
	}

	public int GetRewardCode(int classCode)
	{				
		// E.g. classCode 300000001 gives index 0 (get_code_knight) and 300000005 gives index 4
		// (get_code_assassin). Any value outside that range throws IndexOutOfRangeException.
		int index = classCode - 300000001;
		// The (int) cast unboxes the cell, so it must hold a boxed int; a null or any other type
		// throws.
		int rewardCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_code,
			 _getRewardTable[index]);

		return rewardCode;
	}
}
