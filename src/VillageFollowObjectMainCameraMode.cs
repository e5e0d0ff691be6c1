/*
 * Main-camera mode that follows the hero in the village, optionally after a smooth glide in. Enter
 * makes the hero's actor root the follow object and starts a SmoothVector3 toward the hero plus
 * either the village look-at offset or the saved zoom position; input is locked meanwhile. The
 * glide is skipped when a zoom rate is set and the previous mode was character zoom. LateUpdate
 * steps the glide and keeps the camera looking at the hero. Once the glide finishes, the reached
 * position becomes the follow offset, input is restored, and normal following takes over.
 */
using UnityEngine;

public class VillageFollowObjectMainCameraMode : FollowObjectCameraModeBase
{
	/// <summary>
	/// Drives the entry glide; Leave drops it.
	/// </summary>
	SmoothVector3 _posSmooth;
	/// <summary>
	/// True once the glide is done or skipped; until then, LateUpdate runs the glide instead of
	/// normal following.
	/// </summary>
	bool _smoothFinish;

	public VillageFollowObjectMainCameraMode(CameraControllerBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();

		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
		{
			_owner.SetFollowObject(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject, false);

			// A zoom rate of zero or less selects the fixed village offset as the glide target;
			// otherwise the saved ZoomPos is used.
			if(SingletonBase<CameraManager>.Instance._mainCamera.CurZoomRate <= 0)
			{
				// 마을 시작 최초 부드러운 연출
				_posSmooth = new SmoothVector3(_owner.transform.localPosition, 
				                               SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject.transform.position 
				               + Constants.GameCamera.VillageFollowLookAtPos);
				_smoothFinish = false;
			}
			else
			{
				_posSmooth = new SmoothVector3(_owner.transform.localPosition, 
				                               SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject.transform.position 
				               + SingletonBase<CameraManager>.Instance._mainCamera.ZoomPos);

				// 캐릭터 보기에서 Village로 Quickmove 할 경우 SmoothFinish 표시
				if(SingletonBase<CameraManager>.Instance._mainCamera.GetPreviousCameraMode() == Constants.CameraModeState.CharacterZoom)
				{
					_smoothFinish = true;
				}
				else
				{
					_smoothFinish = false;
				}

			}
		}
		else
		{
			_smoothFinish = true;	// 캐릭터 없으면 스무스 필요 X
		}

		if(_smoothFinish == false)
		{
			// Input stays blocked during the glide until automatic moving, the end of the glide,
			// or ForceFinishSmoothCamera allows it again.
			SingletonGameObjectBase<InputController>.Instance.SetMovementSpace();
			SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
		}
	}

	public override void LateUpdate()
	{
		// 마을 진입시 Smooth 연출
		if(_smoothFinish == true)
		{
			base.LateUpdate();	// Follow Object mode update
		}
		else
		{
			if(_posSmooth.IsAllFinish() == false)
			{
				// During automatic moving, input is allowed and the glide restarts each frame from
				// the current position toward the hero's current position.
				if(SingletonBase<AutomaticMovingManager>.Instance._automaticMove)
				{
					SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);

					if(SingletonBase<CameraManager>.Instance._mainCamera.CurZoomRate <= 0)
					{
						_posSmooth.Init(_owner.transform.localPosition, 
						                SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject.transform.position 
						               + Constants.GameCamera.VillageFollowLookAtPos);
					}
					else
					{
						_posSmooth.Init(_owner.transform.localPosition, 
						                SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject.transform.position 
						                + SingletonBase<CameraManager>.Instance._mainCamera.ZoomPos);
					}
				}

				_posSmooth.Update(Time.deltaTime * 7, 0.003f);
				_owner.transform.localPosition = _posSmooth.currentValue;

				if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
				{
					// Aims at a point half the hero's height along its up axis.
					_owner.transform.LookAt(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position
					                        + SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.rotation * Vector3.up 
					                        * SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._Height * 0.5f);
				}
			}
			else if(_owner._followObject != null)
			{
				// The offset is taken from where the glide stopped, so following continues without
				// a jump. Stopping at (0,5,-3) with the hero at the origin gives an offset of
				// (0,5,-3).
				_owner.SetOffset(_posSmooth.currentValue - _owner._followObject.transform.position);
				SingletonGameObjectBase<InputController>.Instance.SetMovementSpace();
				SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);

				_smoothFinish = true;
			}
		}
	}

	public override void Leave()
	{
		base.Leave();

		_posSmooth = null;
	}

	// 마을 스무스시 다른 ServerEvent 들어왔을 때 강제로 스무스 종료
	public void ForceFinishSmoothCamera()
	{
		if(_smoothFinish == true)
		{
			return;
		}

		// Skipping the glide uses the fixed village offset rather than the glide's current
		// position.
		_owner.SetOffset(Constants.GameCamera.VillageFollowLookAtPos);

		SingletonGameObjectBase<InputController>.Instance.SetMovementSpace();
		SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);

		_smoothFinish = true;
	}
}
