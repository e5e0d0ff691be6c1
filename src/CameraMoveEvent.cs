using UnityEngine;

/// <summary>
/// A drag of one finger: the camera pans by the finger's screen delta.
/// </summary>
public class CameraMoveEvent : CameraEventBase
{
	public Vector2 _deltaForce;
	public float _deltaTime;

	public CameraMoveEvent(Vector2 deltaPosition, float deltaTime)
	{
		this._cameraEventType = CameraEventType.Move;
		this._deltaForce = deltaPosition;
		this._deltaTime = deltaTime;
	}
}
