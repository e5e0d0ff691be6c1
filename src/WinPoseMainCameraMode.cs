/*
 * Victory-pose camera. Enter stops any HOTween tweens on the camera, sets the field of view to
 * 25.3 and places the camera behind the hero with the field follow offset. It then turns the hero
 * to face the camera and starts a slow glide to a point 0.015 in front of the hero. LateUpdate
 * moves the camera and switches the hero into ActorWinpose after 0.2 seconds. It then adds a quick
 * glide up and to the camera's left, and clears the direction flag once X settles and the hero's
 * animation has stopped.
 */
using UnityEngine;
using Constants;
using Holoville.HOTween;

#region M WIN POSE
public class WinPoseMainCameraMode : ControlCameraModeBase
{
    SmoothVector3 _posSmooth;
    Vector3 _targetPos;
    Vector3 _lookatPos;
    Vector3 _destPos;
    float _playAniDelay = 0.2f;
    bool _secondMove = false;

    public WinPoseMainCameraMode(CameraControllerBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();

        _owner._IsDirection = true;
        
        // Killing the camera's tweens first keeps a running tween from overwriting the field of
        // view set next.
        HOTween.Kill(_owner._camera);
        _owner._camera.fieldOfView = 25.3f;
        _owner.SetFollowObject(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject, false);

        _owner.SetOffset(GameCamera.FieldFollowLookAtPos);
        _owner.transform.position = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position + _owner._FollowOffset;

        // 타겟 캐릭터를 바라봄
        _owner.transform.LookAt(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position);

        // 카메라를 바라봄
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.LookAt(_owner.transform.localPosition);

        Transform heroTr = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject.transform;
        _targetPos = heroTr.position;
        Vector3 heroForward = heroTr.forward * 0.015f;
        _targetPos += heroForward;
        _lookatPos = heroTr.position + Vector3.up * 0.01f;

        _destPos = _targetPos;
        _posSmooth = new SmoothVector3(_owner.transform.localPosition, _destPos);
    }

    public override void LateUpdate()
    {
        if (_owner._IsDirection == true)
        {
            if (_posSmooth.IsAllFinish() == false)
            {
                if(_secondMove == false)
                {
                    // The first glide is slow, at 1.2 times deltaTime per frame, with the camera
                    // aimed at the hero; the second runs at eight times and keeps the current
                    // facing.
                    _posSmooth.Update(Time.deltaTime * 1.2f, 0.01f);
                }
                else
                {
                    _posSmooth.Update(Time.deltaTime * 8f, 0.01f);
                }
                _owner.transform.localPosition = _posSmooth.currentValue;
                if(_secondMove == false)
                    _owner.transform.LookAt(_lookatPos);
            }

            if (_playAniDelay > 0f)
            {
                _playAniDelay -= Time.deltaTime;
                if (_playAniDelay <= 0f)
                {
                    SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(ObjectState.ActorWinpose);
                    _playAniDelay = 0f;
                }
            }
            else
            {
                if (_posSmooth.IsFinishX() && _secondMove == false)
                {
                    // The second target is 0.022 to the camera's left and 0.01 up, in camera axes,
                    // from where the first glide stopped along X.
                    Vector3 upOfsset = _owner.transform.up;
                    Vector3 rightOffset = _owner.transform.right * -1f;
                    Vector3 move = _owner.transform.localPosition + rightOffset * 0.022f + upOfsset * 0.01f;
                    _posSmooth = new SmoothVector3(_owner.transform.localPosition, move);
                    _secondMove = true;

                }
                else if(_posSmooth.IsFinishX() && SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._AnimationController._IsPlay == false)
                {
                    _owner._IsDirection = false;
                }
            }
        }
    }

    public override void Leave()
    {
        base.Leave();
        _posSmooth = null;

        // Reset so the next Enter replays the delay and both glides.
        _playAniDelay = 0.2f;
        _secondMove = false;
    }
}
#endregion
