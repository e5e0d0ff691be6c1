/// <summary>
/// Three languages: LAN_KOR is 0 and the default, LAN_CHN 1, LAN_ENG 2.
/// </summary>
public enum LanguageType
{
	LAN_KOR,
	LAN_CHN,
	LAN_ENG
}
