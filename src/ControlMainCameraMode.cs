/*
 * Village editor camera. Enter starts a glide from the current local position to
 * GameCamera.VillageEditorModePos. LateUpdate moves the camera four times deltaTime per frame
 * while aiming it at the world origin, and does nothing more once the glide finishes.
 */
using UnityEngine;
using Constants;


#region M CONTROL
public class ControlMainCameraMode : ControlCameraModeBase
{
    private SmoothVector3 _posSmooth;

    public ControlMainCameraMode(CameraControllerBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();
        _posSmooth = new SmoothVector3(_owner.transform.localPosition, GameCamera.VillageEditorModePos);
    }

    public override void LateUpdate()
    {
        if (_posSmooth.IsAllFinish() == false)
        {
            _posSmooth.Update(Time.deltaTime * 4f);
            _owner.transform.localPosition = _posSmooth.currentValue;
            _owner.transform.LookAt(new Vector3(0f, 0f, 0f));
        }
    }

    public override void Leave()
    {
        base.Leave();
        _posSmooth = null;
    }
}
#endregion
