/// <summary>
/// Count is 2, the number of level kinds; keep it last.
/// </summary>
public enum LevelType
{
	Normal,
	Paragon,
	Count
}
