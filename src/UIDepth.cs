/// <summary>
/// Resource path keys of containers named by the depth group they open in.
/// </summary>
public enum UIDepth
{
	NORMAL = 351105,
}
