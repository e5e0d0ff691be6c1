using System.Collections.Generic;

/// <summary>
/// LocalizationUtil: prices in the store currency of the billing service.
/// </summary>
public static partial class LocalizationUtil
{
	/// <summary>
	/// Price templates per store currency; [NAME] takes the price.
	/// </summary>
	private static readonly Dictionary<string, string> _moneySymbols = new Dictionary<string, string>()
	{
		{ "usd", "$[NAME]" },
		{ "eur", "€[NAME]" },
		{ "gbp", "£[NAME]" },
		{ "krw", "₩[NAME]" },
		{ "jpy", "¥[NAME]" },
		{ "cny", "¥[NAME]" },
		{ "twd", "NT$[NAME]" },
		{ "hkd", "HK$[NAME]" },
		{ "thb", "฿[NAME]" },
		{ "idr", "Rp [NAME]" },
		{ "try", "₺[NAME]" },
	};

	/// <summary>
	/// Currencies of the euro area before the euro, which stores may still report.
	/// </summary>
	private static readonly HashSet<string> _eurCurrencies = new HashSet<string>()
	{
		"eur", "ats", "bef", "cyp", "dem", "eek", "esp", "fim", "frf", "grd", "iep", "itl",
		"ltl", "luf", "lvl", "mtl", "nlg", "pte", "sit", "skk"
	};

	/// <summary>
	/// Price template of the store currency, with [NAME] for the price.
	/// </summary>
	public static string GetMoneySymbol()
	{
		string currency = SingletonGameObjectBase<BillingManager>.Instance._CurrencyCode;
		string symbol;
		if (currency != null && _moneySymbols.TryGetValue(currency.ToLower(), out symbol))
			return symbol;

		return "[NAME] " + (currency == null ? string.Empty : currency.ToUpper());
	}

	public static bool IsEURCurrency(string currencyCode)
	{
		return currencyCode != null && _eurCurrencies.Contains(currencyCode.ToLower());
	}

	public static bool IsValidCurrencyCode(string currencyCode)
	{
		return currencyCode != null && _moneySymbols.ContainsKey(currencyCode.ToLower());
	}
}
