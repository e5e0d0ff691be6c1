using System;

/// <summary>
/// Named ment codes of the localization table, for LocalizationUtil.GetMent.
/// </summary>
public static class Localize
{
	public const int MENT_920291057 = 920291057;
	public const int MENT_920291058 = 920291058;
}
