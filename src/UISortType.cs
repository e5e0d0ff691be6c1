/// <summary>
/// The single member UISquarePlayerName is 0, which is also the default.
/// </summary>
public enum UISortType
{
	UISquarePlayerName
}
