/// <summary>
/// The first touch of a drag: tells the camera a move is starting, before the move deltas come.
/// </summary>
public class CameraStartMoving : CameraEventBase
{
	public CameraStartMoving()
	{
		this._cameraEventType = CameraEventType.StartMoving;
	}
}
