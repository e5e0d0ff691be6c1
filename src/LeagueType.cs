/// <summary>
/// League tiers: None is 0, then Junior through Master are numbered 1 to 5.
/// </summary>
public enum LeagueType
{
	None,
	Junior,
	Veteran,
	Hero,
	Grand,
	Master
}
