/*
 * Free camera mode driven by camera events: None halts the rigidbody, Move pushes it along the
 * ground plane, and Zoom slides it along its view direction between the controller's minimum and
 * maximum ground distance.
 */
using UnityEngine;

/// <summary>
/// X Y Z 축 카메라 자유이동
/// </summary>
public class ControlCameraModeBase : CameraModeBase
{
	public ControlCameraModeBase(CameraControllerBase owner)
		: base(owner)
	{
	}

	public override bool OnMessage(Object sender, BaseEvent evt)
	{
		switch (evt._commonEventType)
		{
			case CommonEventType.CameraEvent:
				CameraEventProcess(evt as CameraEventBase);
				break;

			case CommonEventType.CharacterEvent:
				break;
		}
		return false;
	}

	protected virtual void CameraEventProcess(CameraEventBase cameraEvent)
	{
		if (cameraEvent == null)
			return;

		switch (cameraEvent._cameraEventType)
		{
			case CameraEventType.None:
				CameraStopMoving();
				break;

			case CameraEventType.Move:
				CameraMoveEvent moveEvent = cameraEvent as CameraMoveEvent;
				if (moveEvent != null)
					CameraMove(moveEvent._deltaForce);
				break;

			case CameraEventType.Zoom:
				CameraZoomEvent zoomEvent = cameraEvent as CameraZoomEvent;
				if (zoomEvent != null)
					CameraZoom(zoomEvent._deltaZoom);
				break;

			default:
				break;
		}
	}

	protected void CameraStopMoving()
	{
		_owner.rigidbody.velocity = Vector3.zero;
	}

	protected void CameraMove(Vector2 deltaPosition)
	{
		// Input is scaled per axis by the resolution ratio, and the force is recomputed from the
		// current distance before it is applied.
		deltaPosition = Vector2.Scale(deltaPosition, SingletonBase<CameraManager>.Instance._ResolutionRatio);
		_owner.CalculateCameraMoveForce();
		
		// The flattened up vector serves as the ground-plane forward direction; y is zeroed before
		// normalizing so the push stays horizontal.
		Vector3 frontForce = _owner.transform.up;
		frontForce.y = 0;
		frontForce.Normalize();
		frontForce *= deltaPosition.y;
		
		Vector3 rightForce = _owner.transform.right;
		rightForce.y = 0;
		rightForce.Normalize();
		rightForce *= deltaPosition.x;

		_owner.rigidbody.AddForce(
			(frontForce + rightForce)
			* _owner._CameraMoveForce);
	}

	protected void CameraZoom(float deltaZoom)
	{
		Vector3 target = _owner.GetCameraCenterToLandPosition();
		
		float zoomForce = deltaZoom * _owner._CameraZoomForce;
		
		float currentCamDistance
			= Vector3.Distance(
				target,
				_owner.transform.position);
		
		// Clamp the resulting distance. At 1.5 with force 1.2 the check is 0.3, below a minimum of
		// 0.5, so the force drops by 0.2 to 1.0 and the camera ends exactly 0.5 away.
		float zoomPosCheckDist = currentCamDistance - zoomForce;
		
		if (zoomPosCheckDist < _owner._CameraMinView)
		{
			zoomForce -= (_owner._CameraMinView - zoomPosCheckDist);
		}
		
		else if (zoomPosCheckDist > _owner._CameraMaxView)
		{
			zoomForce -= (_owner._CameraMaxView - zoomPosCheckDist);
		}
		
		Vector3 focusPosition = _owner.transform.position;
		focusPosition +=
			(_owner.transform.forward * (zoomForce));
		_owner.transform.position = focusPosition;
		
		_owner.CalculateCameraMoveForce();
	}
}
