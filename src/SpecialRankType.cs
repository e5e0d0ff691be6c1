/// <summary>
/// Win starts at 1, so Draw is 4 and zero is unnamed.
/// </summary>
public enum SpecialRankType
{
	Win = 1,
	Lose,
	Winnings,
	Draw
}
