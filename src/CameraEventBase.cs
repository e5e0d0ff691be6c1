/// <summary>
/// Base of the events sent to a camera mode (CommonEventType.CameraEvent); _cameraEventType tells
/// the mode which subclass it holds.
/// </summary>
public class CameraEventBase : BaseEvent
{
	public CameraEventType _cameraEventType;

	public CameraEventBase()
	{
		this._commonEventType = CommonEventType.CameraEvent;
		this._cameraEventType = CameraEventType.None;
	}
}
