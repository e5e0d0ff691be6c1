using UnityEngine;

/// <summary>
/// A pinch of two fingers. _deltaZoom is the change of the squared distance between the fingers
/// (in squared screen pixels): positive when they spread (zoom in), negative when they close.
/// </summary>
public class CameraZoomEvent : CameraEventBase
{
	public float _deltaZoom;

	public CameraZoomEvent(Vector2 prevPosition0, Vector2 prevPosition1, Vector2 currentPosition0, Vector2 currentPosition1)
	{
		this._cameraEventType = CameraEventType.Zoom;
		float prevDistance = (prevPosition0 - prevPosition1).sqrMagnitude;
		float currentDistance = (currentPosition0 - currentPosition1).sqrMagnitude;
		this._deltaZoom = currentDistance - prevDistance;
	}
}
