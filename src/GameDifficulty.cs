/// <summary>
/// Two difficulties: Easy is 0 and the default, and Hard is 1.
/// </summary>
public enum GameDifficulty
{
	Easy,
	Hard
}
