/*
 * Keeps the camera at the follow object's position plus the follow offset, shifted along a
 * smoothed copy of the object's forward direction, and runs any active shake first.
 */
using UnityEngine;

/// <summary>
/// 움직이는 유닛을 자동 추적
/// </summary>
public class FollowObjectCameraModeBase : CameraModeBase
{
	public FollowObjectCameraModeBase(CameraControllerBase owner) : base(owner)
	{
	}

	public override void LateUpdate()
	{
		if (_owner._followObject != null)
		{
			if (_owner._shakeOpt != ShakeOption.None)
			{
				_owner.ShakeCamera();
			}
			
			Vector3 nextTargetPos = _owner._followObject.transform.forward;
			// 카메라 가속
			float deltaForward = Vector3.Distance(_owner._FlolowObjectPrevFoward, nextTargetPos) *
				_owner._ForwardAccelerationMoveSpeed;
			
			// Step is the base speed plus acceleration times the gap; for example, gap 2,
			// acceleration 0.5 and base 0.1 give 1.1.
			Vector3 forward = Vector3.MoveTowards(_owner._FlolowObjectPrevFoward,
			                                      nextTargetPos, _owner._ForwardMoveSpeed + deltaForward);
			_owner.transform.position = _owner._followObject.transform.position +
				_owner._FollowOffset + forward * _owner._LookAtDistance;

     		_owner._FlolowObjectPrevFoward = forward;
		}
	}
}
