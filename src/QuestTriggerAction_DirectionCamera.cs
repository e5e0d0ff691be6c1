/*
 * Turns a quest trigger into a camera sequence. When the trigger fires, the main camera from the
 * camera manager is switched to direction mode. It then receives one event for each enabled slot
 * among four serialized settings: move, rotate, look-to and play animation.
 * MakeCameraDirectionEvent turns each serialized DirectionCameraInfo into a CameraDirectionEvent.
 * It resolves an object target into a follow-pointer transform and copies the change value, delay
 * and easing settings.
 */
using UnityEngine;

public class QuestTriggerAction_DirectionCamera : QuestTriggerActionBase
{
    /// <summary>
    /// Serialized description of what a camera step aims at. The target type decides how the rest
    /// is read: the parameters are read only for TargetObject, while the vector is forwarded to the
    /// event for every type and is also used to build the follow pointer.
    /// </summary>
    [System.Serializable]
    public class TargetInfo
    {
        public CameraDirectionEvent.TargetType _TargetType = CameraDirectionEvent.TargetType.None;
        public QuestTriggerParameters _questTriggerPrameters;
        public Vector3 _VectorValue;
    }

    /// <summary>
    /// One camera step as set in the inspector. _UseAble decides whether TriggerActionProccess
    /// sends the step at all, and MakeCameraDirectionEvent copies the remaining fields into the
    /// event.
    /// </summary>
    [System.Serializable]
    public class DirectionCameraInfo
    {
        public bool _UseAble;
        public TargetInfo _TargetInfo;
        public CameraDirectionEvent.ChangeValueInfo _ChangeValueInfo;
        public float _DelayTime;
        public Holoville.HOTween.EaseType _EasingType;
        public int _playAnimationKey;
    }

    [SerializeField]
    protected DirectionCameraInfo _moveDirectionCameraInfo;

    [SerializeField]
    protected DirectionCameraInfo _rotateDirectionCameraInfo;

    [SerializeField]
    protected DirectionCameraInfo _lookToDirectionCameraInfo;

    [SerializeField]
    protected DirectionCameraInfo _playAnimationCameraInfo;

    protected override void InitStart()
    {

    }

    protected override void TriggerActionProccess()
    {
        MainCameraController camera = SingletonBase<CameraManager>.Instance._mainCamera;
        // The mode changes before any event is sent, so every event below arrives while the camera
        // is already in direction mode; the empty array passes no mode arguments.
        camera.ChangeMode(Constants.CameraModeState.DirectionMode, new object[0]);

        // The four slots are checked independently in a fixed order: position, rotation, look-to,
        // then animation. Any combination may be sent, and when none is enabled only the mode
        // change happens.
        if (_moveDirectionCameraInfo._UseAble == true)
        {
            CameraDirectionEvent moveCameraDirectionEvent = MakeCameraDirectionEvent(CameraDirectionEvent.DirectionType.Position, _moveDirectionCameraInfo);
            camera.OnMessage(this, moveCameraDirectionEvent);
        }

        if (_rotateDirectionCameraInfo._UseAble == true)
        {
            CameraDirectionEvent moveCameraDirectionEvent = MakeCameraDirectionEvent(CameraDirectionEvent.DirectionType.Rotation, _rotateDirectionCameraInfo);
            camera.OnMessage(this, moveCameraDirectionEvent);
        }

        if (_lookToDirectionCameraInfo._UseAble == true)
        {
            CameraDirectionEvent moveCameraDirectionEvent = MakeCameraDirectionEvent(CameraDirectionEvent.DirectionType.LookTo, _lookToDirectionCameraInfo);
            camera.OnMessage(this, moveCameraDirectionEvent);
        }

        if (_playAnimationCameraInfo._UseAble == true)
        {
            CameraDirectionEvent moveCameraDirectionEvent = MakeCameraDirectionEvent(CameraDirectionEvent.DirectionType.PlayAnimation, _playAnimationCameraInfo);
            camera.OnMessage(this, moveCameraDirectionEvent);
        }
    }

    protected CameraDirectionEvent MakeCameraDirectionEvent(CameraDirectionEvent.DirectionType directionType, DirectionCameraInfo directionInfo)
    {
        CameraDirectionEvent result = null;

        // Stays null unless the target type is TargetObject and both the first parameter and the
        // created pointer exist; in every other case the typed target infos below receive a null
        // transform.
        Transform target = null;

        switch (directionInfo._TargetInfo._TargetType)
        {
            case CameraDirectionEvent.TargetType.TargetObject:
                {
                    // Each call creates a new FollowCameraPointer from the first parameter's
                    // transform and the serialized vector. For example, a TargetObject step with
                    // vector (0, 2, 0) yields a pointer built from that object's transform and (0,
                    // 2, 0), and the event later carries both the pointer's transform and the same
                    // vector.
                    MonoBehaviour createTarget = directionInfo._TargetInfo._questTriggerPrameters.GetFirstParameter() as MonoBehaviour;
                    if (createTarget != null)
                    {
                        FollowCameraPointer pointer = FollowCameraPointer.Create(createTarget.transform, directionInfo._TargetInfo._VectorValue);
                        if (pointer != null)
                        {
                            target = pointer.transform;
                        }
                    }
                }
                break;
        }

        CameraDirectionEvent.TargetInfo targetInfo = null;
        // PlayAnimation leaves targetInfo null; the other three types wrap the same target type,
        // transform and vector in their matching info class.
        switch (directionType)
        {
            case CameraDirectionEvent.DirectionType.Position:
                targetInfo = new CameraDirectionEvent.PositionTargetInfo(directionInfo._TargetInfo._TargetType, target, directionInfo._TargetInfo._VectorValue);
                break;
            case CameraDirectionEvent.DirectionType.Rotation:
                targetInfo = new CameraDirectionEvent.RotationTargetInfo(directionInfo._TargetInfo._TargetType, target, directionInfo._TargetInfo._VectorValue);
                break;
            case CameraDirectionEvent.DirectionType.LookTo:
                targetInfo = new CameraDirectionEvent.LookToTargetInfo(directionInfo._TargetInfo._TargetType, target, directionInfo._TargetInfo._VectorValue);
                break;
            case CameraDirectionEvent.DirectionType.PlayAnimation:
                break;
        }

        // A fresh ChangeValueInfo is built from the serialized speed-base flag and value instead
        // of passing the serialized instance along.
        CameraDirectionEvent.ChangeValueInfo changeValueInfo = 
            new CameraDirectionEvent.ChangeValueInfo(directionInfo._ChangeValueInfo._IsSpeedBase, directionInfo._ChangeValueInfo._Value);

        result = new CameraDirectionEvent(directionType, targetInfo, changeValueInfo, directionInfo._DelayTime, directionInfo._EasingType, _playAnimationCameraInfo._playAnimationKey);

        return result;
    }
}
