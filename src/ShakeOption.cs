/// <summary>
/// Shake options: None 0, UpDown 1, LeftRight 2, Randomize 3.
/// </summary>
public enum ShakeOption
{
	None,
	UpDown,
	LeftRight,
	Randomize
}
