/// <summary>
/// Four list kinds numbered 0 to 3; League is the default.
/// </summary>
public enum ModeListType
{
	League,
	Friend,
	Guild,
	Season
}
