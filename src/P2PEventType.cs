/// <summary>
/// The single member SmoothMove equals 0, so the default value is SmoothMove.
/// </summary>
public enum P2PEventType
{
	SmoothMove
}
