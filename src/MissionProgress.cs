/// <summary>
/// Mission results: None is 0 and the default, Success 1, Fail 2.
/// </summary>
public enum MissionProgress
{
	None,
	Success,
	Fail
}
