/*
 * Victory-pose camera in two moves. Enter turns the hero to face the camera and starts a slow
 * glide to a point 0.03 in front of the hero, aimed just above the hero's feet. After 0.2 seconds
 * LateUpdate plays skill_006 for one hero class code. Once the first glide's X is done, it adds a
 * quick sideways glide along world right without re-aiming. The direction flag clears when X is
 * done again and the hero's animation has stopped.
 */
using UnityEngine;
using Constants;

#region M WIN POSE
public class OldWinPoseMainCameraMode : ControlCameraModeBase
{
    SmoothVector3 _posSmooth;
    Vector3 _targetPos;
    Vector3 _lookatPos;
    Vector3 _destPos;
    float _playAniDelay = 0.2f;
    bool _secondMove = false;

    public OldWinPoseMainCameraMode(CameraControllerBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();

        _owner._IsDirection = true;
        
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.LookAt(_owner.transform.localPosition);

        Transform heroTr = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject.transform;
        _targetPos = heroTr.position;
        Vector3 heroForward = heroTr.forward * 0.03f;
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
                if (_secondMove == false)
                {
                    // The first glide steps twice deltaTime and the second eight times; for
                    // example, at deltaTime 0.02 the steps are 0.04 and 0.16.
                    _posSmooth.Update(Time.deltaTime * 2f, 0.01f);
                }
                else
                {
                    _posSmooth.Update(Time.deltaTime * 8f, 0.01f);
                }
                _owner.transform.localPosition = _posSmooth.currentValue;
                if (_secondMove == false)
                    _owner.transform.LookAt(_lookatPos);
            }

            if (_playAniDelay > 0f)
            {
                _playAniDelay -= Time.deltaTime;
                if (_playAniDelay <= 0f)
                {
                    if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode == 300000001)
                        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._AnimationController.Play("skill_006", 1f, WrapMode.Once, false);
                    _playAniDelay = 0f;
                }
            }
            else
            {
                // These checks start only after the 0.2-second delay has elapsed, so the sideways
                // move never begins before the animation is triggered.
                if (_posSmooth.IsFinishX() && _secondMove == false)
                {
                    Vector3 move = _owner.transform.localPosition + Vector3.right * 0.025f;
                    _posSmooth = new SmoothVector3(_owner.transform.localPosition, move);
                    _secondMove = true;
                }
                else if (_posSmooth.IsFinishX() && SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._AnimationController._IsPlay == false)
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

        // Restoring the delay and flag lets the next Enter replay the whole sequence.
        _playAniDelay = 0.2f;
        _secondMove = false;
    }
}
#endregion
