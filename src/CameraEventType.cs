/// <summary>
/// Six camera event kinds, from None at 0 up to StartMoving at 5.
/// </summary>
public enum CameraEventType
{
	None,
	Move,
	Zoom,
	Direction,
	DirectionEnd,
	StartMoving
}
