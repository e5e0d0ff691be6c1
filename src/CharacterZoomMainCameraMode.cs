/*
 * Zoom camera mode that moves the camera along a quadratic Bezier curve between a village follow
 * point and a close-up point around the current hero. Enter fixes the three curve points from the
 * hero's position and blocks input; Leave restores all input. Zoom events are scaled by screen
 * size and added to the main camera's CurZoomRate, clamped between _MinZoom and _MaxZoom. That
 * rate picks the point on the curve, and when no zoom change arrives the view controller handles
 * touch updates instead.
 */
using UnityEngine;

public class CharacterZoomMainCameraMode : ControlCameraModeBase
{
    private Vector3 _FromPos;
    private Vector3 _MiddlePos;
    private Vector3 _ToPos;
    private Vector3 _TargetOffset;
    private Vector3 _MiddlePosHeight;
    private float _CurDeltaZoom;

    // 스크롤로 조절 가능한 최소 값
    private readonly float _MinZoom;
    // 스크롤로 조절 가능한 최대 값
    private readonly float _MaxZoom = 1f;
    private bool _IsZoomIn = true;      // ZoomIn 가능(중심으로 당겨짐)
    private bool _IsZoomOut = true;     // zoomOut 가능(멀어짐)

    public CharacterZoomMainCameraMode(CameraControllerBase owner)
        : base(owner)
    {
        // 시점 조절 컨트롤러 생성
        _owner._viewController = new Constants.ViewController(owner);
    }

    public override void Enter()
    {
        base.Enter();

        // Curve endpoints are captured once on Enter, so a hero that moves afterwards does not
        // shift them until the mode is re-entered.
        _FromPos = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject.transform.position + Constants.GameCamera.VillageFollowLookAtPos;
        _ToPos = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject.transform.position + Constants.GameCamera.CharacterMaxZoomLookAtPos;
        // The control point starts halfway between the endpoints. It is then offset along the
        // local down axis of the from-to direction by a data-table factor times half their
        // distance, which bends the zoom path.
        _MiddlePos = (_ToPos - _FromPos) * 0.5f + _FromPos;

        float dist = Vector3.Distance(_ToPos, _FromPos) * 0.5f;
        Quaternion rotation = Quaternion.LookRotation((_ToPos - _FromPos).normalized);
        float height = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800109015, "value") * dist;
        _MiddlePosHeight = rotation * Vector3.down * height;
        _MiddlePos = _MiddlePos + (_MiddlePosHeight);

        SingletonGameObjectBase< InputController>.Instance.SetMovementSpace();
        // Input stays disabled while this mode is active and is re-enabled in Leave.
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);

        // camera Rotate 시 터치 위치 초기화.
        if (null != _owner._viewController)
        {
            _owner._viewController.Reset();
        }
    }

    protected override void CameraEventProcess(CameraEventBase cameraEvent)
    {
        if (null == cameraEvent)
            return;

        switch (cameraEvent._cameraEventType)
        {
            case CameraEventType.None:
                {

                }
                break;
            case CameraEventType.Move:
                {
                    // 뷰 모드에서는 move 작동 X.
                }
                break;
            case CameraEventType.Zoom:
                {
                    CameraZoomEvent zoomEvent = cameraEvent as CameraZoomEvent;
                    if (null != zoomEvent)
                    {
                        ZoomValueRevision(zoomEvent._deltaZoom);
                    }
                }
                break;
            default:
                break;
        }
    }

    private void ZoomValueRevision(float deltaZoom)
    {
        Vector2 displayResolution = new Vector2(SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth,  SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight);
        float hypotenuse = Vector2.SqrMagnitude(displayResolution);
        // Divides by the squared screen diagonal, then scales by 10. For example, on 1920x1080 the
        // divisor is 4,852,800, so a delta of 48,528 becomes 0.1.
        float deltaZoomRate = deltaZoom / hypotenuse;

        // 스크롤 속도 조절을 위해 추가.
        deltaZoomRate *= 10f;

        UpdateZoom(deltaZoomRate);
    }

    public void UpdateZoom(float zoomSize)
    {
        // A zero delta skips zooming and lets the view controller process touch input, but only
        // once it has been initialised.
        if (0f != zoomSize)
        {
            // 중앙으로 당겨질 수 있을 경우. 또는 멀어질 수 있을 경우. ▶ 그만 당겨지거나 멀어짐.
            if ((zoomSize > 0f && _IsZoomIn) || (zoomSize < 0 && _IsZoomOut))
            {
                // 스크롤로 당겨져야 하는 값을 이미 정해진 터치 위치의 offset에 계산을 진행.
                SingletonBase<CameraManager>.Instance._mainCamera.CurZoomRate += zoomSize;

                // The two flags block further steps toward a limit already reached, while a step
                // the other way is still accepted and clears the flag. _MinZoom is never assigned
                // and keeps its default of 0, so the rate stays within 0 to 1.
                float zoomRate = 0f;

                // zoom In의 최대치룰 넘을 수 없게.
                if (SingletonBase<CameraManager>.Instance._mainCamera.CurZoomRate >= _MaxZoom)
                {
                    SingletonBase<CameraManager>.Instance._mainCamera.CurZoomRate = _MaxZoom;
                    _IsZoomIn = false;
                }
                else
                {
                    _IsZoomIn = true;
                }

                // zoom out이 최소치를 넘지 않게.
                if (SingletonBase<CameraManager>.Instance._mainCamera.CurZoomRate <= _MinZoom)
                {
                    SingletonBase<CameraManager>.Instance._mainCamera.CurZoomRate = _MinZoom;
                    _IsZoomOut = false;
                }
                else
                {
                    _IsZoomOut = true;
                }

                zoomRate = SingletonBase<CameraManager>.Instance._mainCamera.CurZoomRate;

                // Dividing by _MaxZoom maps the clamped rate onto the curve parameter. For
                // example, a rate of 0.5 weights the from, middle and to points by 0.25, 0.5 and
                // 0.25.
                Vector3 nextPos = GetBezierPointAtTime(zoomRate / _MaxZoom);
                
                _owner.transform.localPosition = nextPos;
                // Aims at the hero's mid-height: its position plus half its _Height along its own
                // up axis.
                _owner.transform.LookAt(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position + SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.rotation * Vector3.up * SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._Height * 0.5f);

                // 다시 원복.
                SingletonBase<CameraManager>.Instance._mainCamera.CurZoomRate = zoomRate;
                // Stores the camera position relative to the hero and hands the same offset to the
                // owner.
                SingletonBase<CameraManager>.Instance._mainCamera.ZoomPos = nextPos - SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject.transform.position;
                _owner.SetOffset(SingletonBase<CameraManager>.Instance._mainCamera.ZoomPos);
            }
            else
            {
                // At a limit in the requested direction, the camera stays put and the view
                // controller is reinitialised.
                if (null != _owner._viewController) _owner._viewController.Init();
            }
        }
        else
        {
            // 그냥 현재 시점에 대한 터치 컨트롤 진행.
            if (null != _owner._viewController && true == _owner._viewController._IsInit)
            {
                _owner._viewController.HandleUpdate();
            }
        }
    }

    // 베지어 곡선을 만들어 낼 메소드.(원래는 t를 이용해서 만들었으나, 입체 곡선에 대해서의 손쉬운 만듬을 위해 곡선 길이를 1로 두어 speed를 통한 곡선을 만듬.)
    public Vector3 GetBezierPointAtTime(float speed)
    {
        // This is a quadratic Bezier with speed as the parameter: 0 returns _FromPos, 1 returns
        // _ToPos, and _MiddlePos is weighted by 2 times t times speed.
        float t = 1 - speed;
        float cost = speed * speed;
        float squarT = t * t;
        float cubeT = squarT * t;

        Vector3 p = squarT * _FromPos;
        p += 2 * t * speed * _MiddlePos;
        p += cost * _ToPos;
        return p;
    }

    public override void Leave()
    {
        base.Leave();

        SingletonGameObjectBase<InputController>.Instance.SetMovementSpace();
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
    }

    public override bool OnMessage(UnityEngine.Object sender, BaseEvent evt)
    {
        // Adds no handling of its own and returns whatever the base mode returns.
        bool res = base.OnMessage(sender, evt);

        return res;
    }
}
