/// <summary>
/// Orientations: Portrait is 0 and the default, and LandScape is 1.
/// </summary>
public enum UniWebViewOrientation
{
	Portrait,
	LandScape
}
