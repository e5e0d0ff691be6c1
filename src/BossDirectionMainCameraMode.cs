/*
 * Runs a boss intro cutscene. The camera fades to black and snaps onto a dummy transform inside an
 * animated camera-mover object placed at the boss. It then plays the boss's intro state or clip
 * along with the mover's animation, and follows the dummy until that animation ends.
 * SetActionValue must supply the boss, the mover and the clip name before Enter, which records the
 * camera pose and field of view and calls PlayDirection. Update advances the _curMoveType state
 * machine, gated by the owner's _IsDirection flag. SetFinishState starts a second fade that
 * returns the camera to the recorded pose and then runs the given callback once; Leave restores
 * everything and destroys the fade component and the mover.
 */
using UnityEngine;
using Constants;

#region M DIRECTIONMODE 보스 인트로
public class BossDirectionMainCameraMode : ControlCameraModeBase
{
    /// <summary>
    /// Stages read by Update; in None no stage is advanced.
    /// </summary>
    public enum MoveType
    {
        None,
        Move_StartDummy,
        Fade_FollowReady,
        Move_FollowDummy,
        Fade_FollowEnd,
        Move_StartPosition,
    }

    #region variable
    private string _prefabName = string.Empty;
    /// <summary>
    /// Same string as _prefabName; it is the clip name played and stopped on the mover's Animation
    /// component.
    /// </summary>
    private string _cameraAniName = string.Empty;
    GameObject _cameraMover = null;
    MoveType _curMoveType = MoveType.None;
    
    //카메라 타겟
    private ObjectBase _target;
    //카메라 무빙 transform
    private Transform _dummyTransform;
    //타겟지역의 nevmesh위의 위치
    private Vector3 _targetPosition;
    //현재 카메라의 최초 위치
    private Vector3 _orgPosition;
    private Quaternion _orgRotation;
    //연출 완료 후 돌아갈 좌표 부드럽게 보간을 위해...
    SmoothVector3 _startPositionSmooth = null;
    //연출 완료 후 호출한다.
    System.Action _afterAction = null;
    //화면페이드
    CameraFade _cameraFade;

    //페이드텍스쳐 대기시간
    float _fadeDelayTime = 0.5f;
    //페이드텍스쳐 처리 완료확인
    bool _checkFadeDelay = false;
    
    //페이드텍스처 연산에 막힐때 연산없이 강제 페이드 종료를 위한 체크 타임
    float _calcFadeDelayTime;
    /// <summary>
    /// _checkFadingTime is a minimum wait of 1.5 seconds set by SetFadeCamera. A fade stage goes on
    /// only when this has run out and the CameraFade component no longer reports fading.
    /// </summary>
    float _checkFadingTime;

    /// <summary>
    /// Public flag set by PlayDirection and SetFadeCamera, and cleared when the intro clip ends,
    /// the exit fade finishes or Leave runs.
    /// </summary>
    public bool _isPlaying = false;
    #endregion
    
    #region def method
    public BossDirectionMainCameraMode(CameraControllerBase owner) : base(owner)
    {
        return;
    }

    /// <summary>
    /// Field of view restored on Leave; captured on Enter and again just before the intro may
    /// narrow it.
    /// </summary>
    float _orgFOV = 0f;
    /// <summary>
    /// Expects at least three arguments: the target ObjectBase, the camera-mover GameObject and its
    /// clip name. With two or fewer the call is ignored and earlier values stay. A wrong type in
    /// any slot makes the cast throw InvalidCastException.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args.Length <= 2)
            return;
        
        _target = (ObjectBase)args[0];

        _cameraMover = (GameObject)args[1];
        _prefabName = (string)args[2];

        _cameraAniName = _prefabName;
    }

    public override void Enter()
    {
        base.Enter();

        // A new CameraFade is added on each Enter and destroyed in Leave, so Enter and Leave must
        // come in pairs.
        _cameraFade = _owner.gameObject.AddComponent<CameraFade>();

        _orgPosition = _owner.transform.position;
        _orgRotation = _owner.transform.rotation;
        _orgFOV = _owner._camera.fieldOfView;

        // Without a target the direction flag is cleared, so Update does nothing, and Leave still
        // restores the recorded pose.
        if (_target == null)
        {
            _owner._IsDirection = false;
            return;
        }
        
        NavMeshHit hit;
        // Snaps the boss position onto the nav mesh within the given radius over all areas (mask
        // -1); if no point is found, the raw position is used.
        if (NavMesh.SamplePosition(_target.transform.position, out hit, 0.049999997f, -1))
        {
            _targetPosition = hit.position;
        }
        else
        {
            _targetPosition = _target.transform.position;
        }

        PlayDirection(_target);
    }

    /// <summary>
    /// Places the mover at the boss's nav-mesh position with the boss's rotation and starts the
    /// entry fade. Does nothing when no mover was supplied, and then leaves _IsDirection unchanged.
    /// </summary>
    public void PlayDirection(ObjectBase target)
    {
        _target = target;
        if (_cameraMover != null)
        {
            _isPlaying = true;
            
            //연출 시작 시점 정보
            _dummyTransform = GameUtil.FindTransformByName(_cameraMover.transform, "Dummy_camera");
            Camera cam = _dummyTransform.GetComponentInChildren<Camera>();
            if (cam != null)
            {
                // The XOR flips the HideEffect bit in the dummy camera's culling mask: it hides
                // that layer if it was shown and shows it if it was hidden.
                cam.cullingMask ^= 1 << LayerMask.NameToLayer("HideEffect");
            }
            
            _cameraMover.transform.position = _targetPosition;
            _cameraMover.transform.rotation = _target.transform.rotation;
            
            //연출 시작
            _owner._IsDirection = true;

            // _IsDirection is set just before, so SetFadeCamera takes the fading path instead of
            // finishing at once.
            SetFadeCamera(true);
        }
    }

    /// <summary>
    /// Starts a one-second fade to opaque black and arms the two waits read by Update. bStart picks
    /// the entry stage, which also stops the boss's animation controller, or the exit stage. If the
    /// direction flag is already off, it skips the fade, returns to None and runs the pending
    /// callback once.
    /// </summary>
    private void SetFadeCamera(bool bStart)
    {
        if (_owner._IsDirection == false)
        {
            _isPlaying = false;
            _curMoveType = MoveType.None;

            if (_afterAction != null)
            {
                _afterAction();
                _afterAction = null;
            }
            return;
        }
        
        _checkFadingTime = 1.5f;  //체크 풀림 대비 임시 페이드 체크 시간..

        // Fadeout/In 효과설정
        _calcFadeDelayTime = _fadeDelayTime;
        _cameraFade.StartFade(new Color(0.0f, 0.0f, 0.0f, 1f), 1f);
        _isPlaying = true;

        if (bStart)
        {
            if (_target != null && _target._AnimationController != null)
            {
                //카메라 추적 이동 애니 시작시 캐릭터속도 이동을 멈춰준다.
                _target._AnimationController.Stop();
            }
            _curMoveType = MoveType.Fade_FollowReady;
        }
        else
        {
            _curMoveType = MoveType.Fade_FollowEnd;
        }
    }
    
    public override void Update()
    {
        if (_owner._IsDirection == false)
            return;

        // Entry stage in two steps. First it waits for the fade and the 1.5-second minimum, then
        // moves the camera onto the dummy while the screen is black. After _fadeDelayTime (0.5 s)
        // it starts the boss intro.
        if (_curMoveType == MoveType.Fade_FollowReady)
        {
            if (_checkFadeDelay == false)
            {
                bool checkFadeThread = true;

                // Example: at 60 fps, with deltaTime near 0.0167, the 1.5-second minimum lasts
                // about 90 frames even if the fade ends sooner.
                _checkFadingTime -= Time.deltaTime;
                if ((_cameraFade != null && _cameraFade._fading == true) || _checkFadingTime > 0f)
                    checkFadeThread = false;

                if (checkFadeThread)
                {
                    // Re-places the mover using the current boss rotation, so the camera copies
                    // the dummy's pose from the freshly placed mover.
                    _cameraMover.transform.position = _targetPosition;
                    _cameraMover.transform.rotation = _target.transform.rotation;
                    _checkFadeDelay = true;
                    _owner.transform.position = _dummyTransform.position;
                    _owner.transform.rotation = _dummyTransform.rotation;
                }
            }
            else
            {
                _calcFadeDelayTime -= Time.deltaTime;
                if (_calcFadeDelayTime <= 0)
                {
                    // Prefers the boss's ActorBossIntro state; otherwise it plays start_002 once
                    // if the animation controller has that clip, else start_001. If neither is
                    // possible, the stage stays here and this check repeats every frame.
                    bool isPlayAni = false;

                    //보스 연출 예외 처리.
                    if (_target.IsAbleChangeState(ObjectState.ActorBossIntro))
                    {
                        isPlayAni = true;
                        _target.ChangeState(ObjectState.ActorBossIntro);
                    }
                    else if (_target._AnimationController != null)
                    {
                        string clipName = Constants.ActorCommonAniName.start_002.ToString();
                        if (_target._AnimationController.IsHaveClip(clipName))
                        {
                            _target._AnimationController.Play(Constants.ActorCommonAniName.start_002.ToString(), WrapMode.Once, false);
                        }
                        else
                        {
                            _target._AnimationController.Play(Constants.ActorCommonAniName.start_001.ToString(), WrapMode.Once, false);
                        }
                        isPlayAni = true;
                    }
                    
                    if (isPlayAni)
                    {
                        _orgFOV = _owner._camera.fieldOfView;
                        // In Field scenes the view narrows by 10 degrees, for example from 30 to
                        // 20, except for the four script names listed.
                        if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
                        {
                            string monsterName = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_target._ObjectCode, "script_name");
                            if(monsterName != "SpiderOrc"
                                && monsterName != "Drake_Elite"
                                && monsterName != "Lich"
                                && monsterName != "Kaius")
                            {
                                _owner._camera.fieldOfView = _orgFOV - 10f;
                            }
                        }
                        
                        isPlayAni = true;
                        //카메라 상태 전환.
                        _curMoveType = MoveType.Move_FollowDummy;
                        // The mover's clip drives the dummy transform that Move_FollowDummy copies
                        // each frame; the overlay is then cleared so black no longer covers the
                        // view.
                        _cameraMover.animation.Play(_cameraAniName);

                        _checkFadeDelay = false;
                        _calcFadeDelayTime = _fadeDelayTime;
                        _cameraFade.SetScreenOverlayColor(new Color(0f, 0f, 0f, 0f));
                    }
                }
            }
        }
        else if (_curMoveType == MoveType.Move_FollowDummy)
        {
            // Copies the dummy's pose onto the camera while the clip plays. When the clip stops,
            // the stage ends but _IsDirection stays true, and the camera holds its last pose until
            // SetFinishState or Leave.
            if (_dummyTransform != null)
            {
                if (_cameraMover.animation.isPlaying)
                {
                    _owner.transform.position = _dummyTransform.position;
                    _owner.transform.rotation = _dummyTransform.rotation;
                }
                else
                {
                    _isPlaying = false;
                    _curMoveType = MoveType.None;
                    _startPositionSmooth = null;
                }
            }
            else
            {
                Debug.LogError("_dummyTransform is null !!!!!");
            }
        }
        else if (_curMoveType == MoveType.Fade_FollowEnd)
        {
            if (_checkFadeDelay == false)
            {
                bool checkFadeThread = true;

                _checkFadingTime -= Time.deltaTime;
                if ((_cameraFade != null && _cameraFade._fading == true) || _checkFadingTime > 0f)
                    checkFadeThread = false;

                if (checkFadeThread)
                {
                    _checkFadeDelay = true;
                    _owner.transform.position = _orgPosition;
                    _owner.transform.rotation = _orgRotation;
                }
            }
            else
            {
                _calcFadeDelayTime -= Time.deltaTime;
                if (_calcFadeDelayTime <= 0)
                {
                    _isPlaying = false;
                    _curMoveType = MoveType.None;
                    _checkFadeDelay = false;
                    _calcFadeDelayTime = _fadeDelayTime;
                    _cameraFade.SetScreenOverlayColor(new Color(0f, 0f, 0f, 0f));

                    _isPlaying = false;
                    if (_afterAction != null)
                    {
                        _afterAction();
                        _afterAction = null;
                    }
                }
            }
        }
        else if (_curMoveType == MoveType.Move_StartPosition)
        {
            if (_startPositionSmooth.IsAllFinish() == false)
            {
                _startPositionSmooth.Update(Time.deltaTime * 8f);
                _owner.transform.localPosition = _startPositionSmooth.currentValue;
                _owner.transform.LookAt(_target.transform.position);
            }
            else
            {
                _isPlaying = false;
                _owner._IsDirection = false;
                _curMoveType = MoveType.None;

                if (_afterAction != null)
                {
                    _afterAction();
                    _afterAction = null;
                }
            }
        }
    }
    

    /// <summary>
    /// Fades back to the starting pose. afterAction runs once at the end of the exit fade, or at
    /// once if the direction flag is already off.
    /// </summary>
    public void SetFinishState(System.Action afterAction)
    {
        _afterAction = afterAction;
        SetFadeCamera(false);
    }

    public override void Leave()
    {
        // Restores the field of view saved on Enter or when the intro played.
        _owner._camera.fieldOfView = _orgFOV;
        // Returns the boss to ActorIdle whatever stage the intro reached.
        if (_target != null)
            _target.ChangeState(ObjectState.ActorIdle);
        base.Leave();
        
        _target = null;
        _curMoveType = MoveType.None;
        _afterAction = null;
        _checkFadeDelay = false;

        _calcFadeDelayTime = _fadeDelayTime;
        _cameraFade.SetScreenOverlayColor(new Color(0f, 0f, 0f, 0f));
        _isPlaying = false;

        // The overlay is cleared before the fade component is destroyed; after that the camera
        // pose recorded on Enter is restored.
        GameObject.Destroy(_cameraFade);
        _owner.transform.position = _orgPosition;
        _owner.transform.rotation = _orgRotation;

        _startPositionSmooth = null;

        // The mover is stopped and destroyed, so the next intro needs a new one passed through
        // SetActionValue.
        if (_cameraMover != null)
        {
            _cameraMover.animation.Stop(_cameraAniName);
            GameObject.Destroy(_cameraMover);
        }
    }
    #endregion
}
#endregion
