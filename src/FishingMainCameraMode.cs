/*
 * Fishing camera. Enter records the main camera's field of view. Each LateUpdate aims at the hero
 * raised by its height and pulled back along the camera's forward axis, and forces the field of
 * view to 23. Leave restores the saved value and switches the main camera to VillageFollowObject.
 */
using UnityEngine;
using Constants;

public class FishingMainCameraMode : FollowObjectCameraModeBase
{
    protected float originalFieldOfView = 0f;

    public FishingMainCameraMode(CameraControllerBase owner)
        : base(owner)
    {
        return;
    }

    public override void Enter()
    {
        //이전상태
        this.originalFieldOfView = SingletonBase<CameraManager>.Instance._mainCamera._camera.fieldOfView;
    }

    public override void Leave()
    {
        base.Leave();

        _owner._camera.fieldOfView = this.originalFieldOfView;
        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.VillageFollowObject);
    }

    public override void LateUpdate()
    {
        Vector3 targetPos = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position - _owner.transform.forward * 0.01f + Vector3.up * SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._Height;
        _owner.transform.LookAt(targetPos);
        SingletonBase<CameraManager>.Instance._mainCamera._camera.fieldOfView = 23f;
    }
}
