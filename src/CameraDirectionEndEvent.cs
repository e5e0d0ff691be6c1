/// <summary>
/// Camera event that marks the end of a direction sequence, typed DirectionEnd.
/// </summary>
public class CameraDirectionEndEvent : CameraEventBase
{
	public CameraDirectionEndEvent()
	{
		this._cameraEventType = CameraEventType.DirectionEnd;
	}
}
