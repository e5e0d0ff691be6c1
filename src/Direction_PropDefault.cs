/*
 * Runs an intro cutscene over the props in _ProbObject, walking an eDirectionStep machine held in
 * the inherited _step. Each DirectionProccess call runs one step: move or park the player, pan the
 * camera to each prop and show its name, pan back, hide the overlay, reset the camera, then
 * restore HUD and Play state. Pans end asynchronously through a tween callback that clears
 * _IsCameraMoving, which the name step waits on. Overlay callbacks advance the other waiting
 * steps.
 */
using UnityEngine;
using Holoville.HOTween;
using CodeStage.AntiCheat.ObscuredTypes;

public class Direction_PropDefault : Direction_ZoneBase
{
    public WayPoint         PlayerWayPoint;
    /// <summary>
    /// Props are introduced in array order; _ProbCount indexes the current one.
    /// </summary>
    public SpawnObject[]    _ProbObject;
    
    #region Fields
    private int                 _ProbCount = 0;

    private UIBossDirection     _bossDirection;
    private UIRevivePopup       _revivePopup;
    
    /// <summary>
    /// Set from the start of a pan toward a prop until its tween completes; PropShowName waits
    /// while it is true.
    /// </summary>
    private bool                _IsCameraMoving = false;
    private Vector3             _movePos = Vector3.zero;

    private string              _revivePopupName = UIRevivePopup.GetDefaultName();

    /// <summary>
    /// Steps in run order; their integer values are what _step holds, so ChangeStep takes them cast
    /// to int.
    /// </summary>
    private enum eDirectionStep
    {
        MOVE_POINT,
        CHECK_MOVE_COMPLETE,
        CAMERA_MOVETO_TARGET,
        SHOW_NAME,
        DIRECTION_START,
        CAMERA_MOVETO_PLAYER,
        HIDE_DIRECTION_UI,
        CAMERA_RESET,
        DIRECTION_COMPLETE,
        MAX
    }
    #endregion

    #region Environments
    /// <summary>
    /// Clears the pan flag so the name step never starts blocked by an earlier value.
    /// </summary>
    protected override void Enter()
    {
        base.Enter();
        _IsCameraMoving = false;
    }

    protected override void Leave()
    {
        base.Leave();
    }

    protected override void DirectionProccess()
    {
        // Without a props array the direction completes at once.
        if(_ProbObject == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        StepProccess();

        // After each step, party and fake-party play force the player back into ActorBossDirection
        // if its state changed. Fake-party play also calls WaitFakeHero on every call.
        if(SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == true || 
            SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true)
        {
            if(_player._CurrentStateKey != Constants.ObjectState.ActorBossDirection)
            {
                _player.ChangeState(Constants.ObjectState.ActorBossDirection);
            }

            if(SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true)
            {
                SingletonGameObjectBase<FieldPlayManager>.Instance.WaitFakeHero();
            }
        }
    }
    #endregion

    #region Behaviours
    void StepProccess()
    {
        if(_revivePopup == null)
        {
            if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(_revivePopupName) == true)
            {
                RevivePopupSet();
            }
        }

        switch ((eDirectionStep)_step)
        {
            case eDirectionStep.MOVE_POINT :

                PlayerMoveToWayPoint();
                break;

            case eDirectionStep.CHECK_MOVE_COMPLETE :
                // player moving completed
                PlayerMoveCheck();
                break;

            case eDirectionStep.CAMERA_MOVETO_TARGET :
                CameraMoveToTarget();
                break;

            case eDirectionStep.SHOW_NAME :
                // 보스몬스터의 대한 기술 출력 (움직임 및 기타등등)
                PropShowName();
                break;

            case eDirectionStep.DIRECTION_START :
                // 이후 연출 시작.
                PropDirection();
                break;

            case eDirectionStep.CAMERA_MOVETO_PLAYER :
                // 카메라 다시 플레이어 추적.
                CameraMoveToPlayer();
                break;

            case eDirectionStep.HIDE_DIRECTION_UI :
                // 보스몬스터 연출 끄기.
                HideDirectionUI();
                break;

            case eDirectionStep.CAMERA_RESET :
                // 카메라 원래대로.
                CameraReset();
                break;

            case eDirectionStep.DIRECTION_COMPLETE :
                DirectionComplete();
                break;
        }
    }

    /// <summary>
    /// The single point for step changes, used directly and from tween and overlay callbacks.
    /// </summary>
    void ChangeStep(int step)
    {
        _step = step;
    }

    /// <summary>
    /// Moves to the next prop's pan, or back to the player after the last. With three props,
    /// _ProbCount goes 0, 1, 2, and the third call selects CAMERA_MOVETO_PLAYER.
    /// </summary>
    void CheckNextCameraStep()
    {
        if(_ProbCount < _ProbObject.Length - 1)
        {
            _ProbCount++;
            ChangeStep((int)eDirectionStep.CAMERA_MOVETO_TARGET);
        }
        else
        {
            ChangeStep((int)eDirectionStep.CAMERA_MOVETO_PLAYER);
        }
    }

    /// <summary>
    /// A popup in Revive or Revive_Party state is hidden and kept for DirectionComplete to reshow.
    /// Any other state gets OnClickRevive(false), and the reference is dropped so the lookup
    /// repeats.
    /// </summary>
    void RevivePopupSet()
    {
        _revivePopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(_revivePopupName) as UIRevivePopup;
        if(_revivePopup != null)
        {
            switch(_revivePopup.GetState())
            {
                case UIRevivePopup.PopupState.Revive:
                case UIRevivePopup.PopupState.Revive_Party:
                    _revivePopup.IsVisible = false;
                    break;
                    
                default:
                    _revivePopup.OnClickRevive(false);
                    _revivePopup = null;
                    break;
            }
        }
    }

    /// <summary>
    /// Runs once: sets Direction stage state, hides the HUD and blocks all input. Solo play walks
    /// the player to PlayerWayPoint; party play parks them in ActorBossDirection.
    /// </summary>
    void PlayerMoveToWayPoint()
    {
        MapControllerBase mapController = MapControllerBase.GetStageController();
        if(mapController != null)
        {
            mapController.SetStageState(Constants.StageState.Direction);
        }
        SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(false);

        // player moving
        if(SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == true || 
            SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true)
        {
            _player.ChangeState(Constants.ObjectState.ActorBossDirection);
        }
        else
        {
            _player._TargetPosition = PlayerWayPoint.transform.position;
            _player.ChangeState(Constants.ObjectState.ActorMoveToPosition, true, 0.05f);
        }

        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
        ChangeStep((int)eDirectionStep.CHECK_MOVE_COMPLETE);
    }

    /// <summary>
    /// Polled until the player leaves ActorMoveToPosition; then starts the boss music and takes the
    /// camera out of follow mode.
    /// </summary>
    void PlayerMoveCheck()
    {
        // player moving completed
        if(Constants.ObjectState.ActorMoveToPosition != _player._StateMachine._CurrentKey)
        {
            // bossbgm
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454101, 4f);
            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
            ChangeStep((int)eDirectionStep.CAMERA_MOVETO_TARGET);
        }
    }

    /// <summary>
    /// Offsets chain: the first is measured from the player and each later one from the previous
    /// prop, since the camera already sits shifted toward it. Props at x=5 and x=12 with the player
    /// at x=0 give pans of +5, then +7.
    /// </summary>
    void CameraMoveToTarget()
    {
        // 보스방향으로 카메라 이동.
        // 본인위치로부터 첫번째 몬스터 이동값
        // 이전 몬스터로부터 현재 몬스터 이동값
        _movePos = (_ProbCount == 0) ? _ProbObject[_ProbCount].transform.position - _player.transform.position : _ProbObject[_ProbCount].transform.position - _ProbObject[_ProbCount - 1].transform.position; 
        _IsCameraMoving = true;
        HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.5f, new TweenParms()
            .Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + _movePos)
            .OnComplete(CreateUIDirection)
            );

        // Advances right away; the tween's OnComplete, not this step change, is what lets the name
        // step proceed.
        ChangeStep((int)eDirectionStep.SHOW_NAME);
    }

    /// <summary>
    /// Tween completion callback. The flag is cleared before the early return, so pans to later
    /// props, where the overlay already exists, still release PropShowName.
    /// </summary>
    void CreateUIDirection()
    {
        // 카메라위에 보스연출 붙이기. Create UI boss direction
        _IsCameraMoving = false;
        if(_bossDirection != null){ return; }

        _bossDirection = UIBossDirection.Create();

        // When Show finishes, party and fake-party play move the hero toward the current prop
        // through the next block trigger. They then move the fake hero or each network puppet
        // through it too.
        _bossDirection.Show(() =>
        {
            if(SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true ||
                SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party)
            {
                var blockTrigger = SingletonGameObjectBase<FieldPlayManager>.Instance.GetCurrentZoneController().GetNextBlockTrigger();
                if(blockTrigger != null)
                {
                    blockTrigger.MovePositionPassOverTrigger(
                        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, _ProbObject[_ProbCount]._ObjectRoot.transform.position);
                    if(SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true)
                    {
                        blockTrigger.MovePositionPassOverTrigger(
                            SingletonGameObjectBase<FieldPlayManager>.Instance._FakePartyHero._ActorRoot);
                    }
                    else
                    {
                        var enumerator = SingletonGameObjectBase<PartyNetManager>.Instance._Puppets.GetEnumerator();
                        while(enumerator.MoveNext())
                        {
                            blockTrigger.MovePositionPassOverTrigger(
                                enumerator.Current.Value._ActorRoot);
                        }
                    }
                }
            }
        });
    }

    /// <summary>
    /// Polled until the pan has ended and the overlay is idle; the ShowPropName callback moves on.
    /// </summary>
    void PropShowName()
    {
        if(_IsCameraMoving == true){ return; }
        
        if (_bossDirection != null && _bossDirection.IsPlay == false)
        {
            _bossDirection.ShowPropName(_ProbObject[_ProbCount]._ObjectRoot._ObjectCode, () =>
            {
                ChangeStep((int)eDirectionStep.DIRECTION_START);
            });
        }
    }

    /// <summary>
    /// No prop-specific action runs here; this step only chooses the next pan.
    /// </summary>
    void PropDirection()
    {   
        CheckNextCameraStep();
    }

    /// <summary>
    /// Measured from the last prop's object root to the player, undoing the chained pans.
    /// </summary>
    void CameraMoveToPlayer()
    {
        // 카메라 다시 플레이어 추적.
        _movePos = _player.transform.position - _ProbObject[_ProbCount]._ObjectRoot.transform.position;
        HOTween.To(
            SingletonBase<CameraManager>.Instance._mainCamera.transform, 
            1.5f, 
            new TweenParms().Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + _movePos)
            );

        ChangeStep((int)eDirectionStep.HIDE_DIRECTION_UI);
    }

    /// <summary>
    /// The Hide callback advances to CAMERA_RESET.
    /// </summary>
    void HideDirectionUI()
    {
        _bossDirection.Hide(()=>
        {
            ChangeStep((int)eDirectionStep.CAMERA_RESET);
        });
    }

    /// <summary>
    /// Waits until _bossDirection reads null before returning the camera to FieldFollowObject.
    /// </summary>
    void CameraReset()
    {
        if (_bossDirection == null)
        {
            // 카메라 원래대로.
            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
            ChangeStep((int)eDirectionStep.DIRECTION_COMPLETE);
        }
    }

    /// <summary>
    /// Final step: restores Play state and the HUD, reshows and refreshes the held revive popup,
    /// sets completion and clears the pan flag.
    /// </summary>
    void DirectionComplete()
    {
        MapControllerBase mapController = MapControllerBase.GetStageController();
        if (mapController != null)
        {
            mapController.SetStageState(Constants.StageState.Play);
        }
        SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(true);
        if (_revivePopup != null)
        {
            _revivePopup.IsVisible = true;
            _revivePopup.Refresh();
        }
        _IsDirectionComplete = true;
        _IsCameraMoving = false;
    }
    #endregion
}
