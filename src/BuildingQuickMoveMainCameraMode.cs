/*
 * Quick-move camera for buildings. Enter starts a smooth glide from the current local position to
 * a preset point and sets the direction flag. LateUpdate moves and aims the camera until the glide
 * ends, then hands control to the owner's ViewController, which is initialised once and updated
 * each frame after that.
 */
using UnityEngine;
using Constants;

#region M BUILDING
public class BuildingQuickMoveMainCameraMode : ControlCameraModeBase
{
    SmoothVector3 _posSmooth;

    public BuildingQuickMoveMainCameraMode(CameraControllerBase owner)
        : base(owner)
    {
        // Installs a new ViewController on the owner; this mode resets it on Enter, initialises it
        // after the glide and then updates it.
        _owner._viewController = new ViewController(owner);
    }

    public override void Enter()
    {
        base.Enter();
        _posSmooth = new SmoothVector3(_owner.transform.localPosition, GameCamera.DefaultQuickMoveModeLookAtPos);

        _owner._IsDirection = true;

        if (_owner._viewController != null)
            _owner._viewController.Reset();
    }

    public override void LateUpdate()
    {
        if (_owner._IsDirection == true)
        {
            //이동
            if (_posSmooth.IsAllFinish() == false)
            {
                // The step is five times deltaTime per frame, and the camera is aimed at a fixed
                // world point only while the glide runs.
                _posSmooth.Update(Time.deltaTime * 5f);
                _owner.transform.localPosition = _posSmooth.currentValue;
                _owner.transform.LookAt(new Vector3(0.000203723f, -0.02935565f, -0.04018645f));
            }
            else
            {//이후
                _owner._IsDirection = false;

                if (_owner._viewController != null)
                    _owner._viewController.Init();
            }
        }
        else
        {
            if (_owner._viewController != null && _owner._viewController._IsInit == true)
                _owner._viewController.HandleUpdate();
        }
    }

    public override void Leave()
    {
        base.Leave();
        _posSmooth = null;
    }

    public override bool OnMessage(Object sender, BaseEvent evt)
    {
        bool ret = base.OnMessage(sender, evt);

        return ret;
    }


}
#endregion
