/// <summary>
/// Count is 2, the number of level kinds; keep it after the kinds (the names after it are aliases).
/// </summary>
public enum LevelType
{
	Normal,
	Paragon,
	Count,
	/// <summary>Other names of the two kinds in some callers (a hard stage gives paragon levels).</summary>
	NormalLevel = Normal,
	HardLevel = Paragon,
	NORAML = Normal,
	PARAGON = Paragon,
}
