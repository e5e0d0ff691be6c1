/*
 * Camera controller for the UI camera. It registers a none mode and a follow-object mode, then
 * starts in the none mode.
 */
using UnityEngine;

public class UICameraController : CameraControllerBase
{
    public UICameraController()
        : base()
    {

    }

    protected override void Initialize()
    {
        base.Initialize();
    }

    protected override void AddState()
    {
        NoneUICameraMode noneUICameraMode = new NoneUICameraMode(this);
        _stateMachine.AddState(Constants.CameraModeState.UINone, noneUICameraMode);

        FollowObjectUICameraMode mainCameraCinimativeMode = new FollowObjectUICameraMode(this);
        _stateMachine.AddState(Constants.CameraModeState.UIFollowObject, mainCameraCinimativeMode);
        
        // Both modes are registered before this first switch, so UINone exists in the state
        // machine when it is requested.
        ChangeMode(Constants.CameraModeState.UINone);
    }

    public override void ChangeMode(Constants.CameraModeState newMode)
    {
        // A request for the current mode is ignored, so that state is not entered again.
        if (_cameraModeType == newMode) return;

        _cameraModeType = newMode;
        _stateMachine.ChangeState(newMode);
    }
}
