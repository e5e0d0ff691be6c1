/// <summary>
/// Shake amplitude options: Constant is 0 and the default, and Decrease is 1.
/// </summary>
public enum ShakeAmpOption
{
	Constant,
	Decrease
}
