/// <summary>
/// Resource path keys of the large chat windows.
/// </summary>
public enum DefaultUI
{
	chat_large_roll = 351378,
	chat_large_secret = 351071,
	chat_large_squ = 351922,
}
