/// <summary>
/// Camera states None, Shake and Directing, numbered 0 to 2; None is the default.
/// </summary>
public enum CameraState
{
	None,
	Shake,
	Directing
}
