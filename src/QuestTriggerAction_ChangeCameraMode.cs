/*
 * Changes the mode of one camera held by the camera manager, picked by number.
 */
using UnityEngine;

public class QuestTriggerAction_ChangeCameraMode : QuestTriggerActionBase
{
    [SerializeField]
    protected Constants.CameraModeState _cameraModeState;

    [SerializeField]
    protected int _cameraNum = 0;

    protected override void TriggerActionProccess()
    {
        // Number 0 selects the main camera and 1 the UI camera; any other number changes nothing.
        switch (_cameraNum)
        {
            case 0:
                SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(_cameraModeState);
                break;
            case 1:
                SingletonBase<CameraManager>.Instance._uiCamera.ChangeMode(_cameraModeState);
                break;
        }
    }
}
