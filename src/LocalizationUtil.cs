using System;
using UnityEngine;

/// <summary>
/// Texts and values from the data table of the current language (the table file is
/// 1_[language].dat). A text code is a row of table 92: its "title" column is the name, "sub_title"
/// the subtitle and "description" the ment. Other rows point at their texts through "name_code",
/// "description_code" and "ment_code". A missing code or column gives an empty text instead of the
/// table's missing-data popup, and is logged as the table's own reads log a missing row.
/// </summary>
public static partial class LocalizationUtil
{
	public enum e_Language
	{
		none = 0,
		kr,
		us,
		cn,
		tw,
		th,
		id,
		jp,
		tr,
		COUNT
	}

	/// <summary>
	/// Characters allowed in a player-typed name: letters of the supported languages and digits.
	/// </summary>
	public const string PatternStrict = @"^[0-9a-zA-Z\u3131-\u318E\uAC00-\uD7A3\u4E00-\u9FFF\u3040-\u30FF\u0E00-\u0E7F\u00C0-\u024F]*$";

	private const string NameColumn = "title";
	private const string SubTitleColumn = "sub_title";
	private const string MentColumn = "description";
	private const string ValueColumn = "value";

	private static string _language = string.Empty;

	/// <summary>
	/// Language of the loaded data table (e_Language name); set at the start from GetLanguage.
	/// </summary>
	public static string Language
	{
		get { return _language; }
		set { _language = value == null ? string.Empty : value; }
	}

	/// <summary>
	/// The chosen language (saved as "Language"), or else the device language; a language the game
	/// has no texts for gives us.
	/// </summary>
	public static string GetLanguage()
	{
		string saved = PlayerPrefs.GetString("Language", string.Empty);
		if (string.IsNullOrEmpty(saved) == false && Enum.IsDefined(typeof(e_Language), saved)
			&& saved != e_Language.none.ToString() && saved != e_Language.COUNT.ToString())
		{
			return saved;
		}

		switch (Application.systemLanguage)
		{
			case SystemLanguage.Korean: return e_Language.kr.ToString();
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.Chinese: return e_Language.cn.ToString();
			case SystemLanguage.ChineseTraditional: return e_Language.tw.ToString();
			case SystemLanguage.Thai: return e_Language.th.ToString();
			case SystemLanguage.Indonesian: return e_Language.id.ToString();
			case SystemLanguage.Japanese: return e_Language.jp.ToString();
			case SystemLanguage.Turkish: return e_Language.tr.ToString();
			default: return e_Language.us.ToString();
		}
	}

	public static string GetMent(int code)
	{
		return GetText(code, MentColumn);
	}

	public static string GetName(int code)
	{
		return GetText(code, NameColumn);
	}

	/// <summary>
	/// The subtitle of a text row; a row without one gives its name.
	/// </summary>
	public static string GetSubTitle(int code)
	{
		if (OBTARIX.DataTable.Instance.HasData(code, SubTitleColumn))
			return GetText(code, SubTitleColumn);

		return GetText(code, NameColumn);
	}

	/// <summary>
	/// The "value" column of a setting row (table 80); 0 when the row has none.
	/// </summary>
	public static float GetValue(int code)
	{
		if (OBTARIX.DataTable.Instance.HasData(code, ValueColumn) == false)
			return 0f;

		object value = OBTARIX.DataTable.Instance.GetData(code, ValueColumn);
		if (value == null || value is DBNull)
			return 0f;

		return Convert.ToSingle(value);
	}

	/// <summary>
	/// The name of a stage, item, building or other row, through its name_code.
	/// </summary>
	public static string FindName(int code)
	{
		return GetName(GetTextCode(code, "name_code"));
	}

	/// <summary>
	/// The ment of a row's description_code.
	/// </summary>
	public static string FindDescription(int code)
	{
		return GetMent(GetTextCode(code, "description_code"));
	}

	/// <summary>
	/// The ment of a row's ment_code.
	/// </summary>
	public static string FindMent(int code)
	{
		return GetMent(GetTextCode(code, "ment_code"));
	}

	private static int GetTextCode(int code, string column)
	{
		if (OBTARIX.DataTable.Instance.HasData(code, column) == false)
			return 0;

		object value = OBTARIX.DataTable.Instance.GetData(code, column);
		if (value == null || value is DBNull)
			return 0;

		return Convert.ToInt32(value);
	}

	private static string GetText(int code, string column)
	{
		if (OBTARIX.DataTable.Instance.HasData(code, column) == false)
		{
			if (code != 0)
				Debug.LogError("LocalizationUtil GetText() : text code doesn't exist " + code + " (" + column + ")");
			return string.Empty;
		}

		object value = OBTARIX.DataTable.Instance.GetData(code, column);
		if (value == null || value is DBNull)
			return string.Empty;

		return value.ToString();
	}
}
