/// <summary>
/// Result of a boss raid as the server reports it (the raid's "status").
/// </summary>
public enum eBossRaidResult
{
	None,
	Clear,
	Fail,
}
