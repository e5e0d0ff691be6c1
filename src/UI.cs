/// <summary>
/// Resource path keys of the containers shown over characters: speech balloons, the square's
/// player and guild names, the square's user menu.
/// </summary>
public static class UI
{
	public const uint eBalloon = 351181;
	public const uint eSquarePlayerName = 351182;
	public const uint eSquarePlayerGuildName = 351249;
	public const uint eSquareSelectUserMenu = 351183;
}
