/*
 * Runs a stage boss intro as a step machine that moves forward on each call to StepProccess. It
 * hides the HUD and locks input, and outside party play it walks the hero to PlayerWayPoint. It
 * then shows the boss UI, waits for the boss animation to settle, shows the boss name, waits for
 * any boss camera mode, and hides the UI. Finally it restores the follow camera, stage state, HUD
 * and input. Several steps advance only from UI callbacks, so _step can stay the same for many
 * frames. A revive popup found on screen is hidden for the sequence and shown again at the end.
 * This override does not call the base StepProccess.
 */
using UnityEngine;
using OBTARIX;

public class Direction_Stage001_Boss : Direction_StageBossBase
{
    /// <summary>
    /// The hero walks to this point in step 0; it is only read outside party play.
    /// </summary>
    public WayPoint PlayerWayPoint;

    UIBossDirection _bossDirection;

    /// <summary>
    /// Cached popup, kept only while it is in a revive state so step 6 can show and refresh it
    /// again.
    /// </summary>
    private UIRevivePopup _revivePopup = null;

    /// <summary>
    /// Looked up from the main camera's current mode in step 4; it stays null when that mode is not
    /// a BossDirectionMainCameraMode.
    /// </summary>
    private BossDirectionMainCameraMode _bossDirectionMainCameraMode;
    protected override void StepProccess()
    {
        Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
        MonsterRootBase bossRoot = _bossObject[0]._ObjectRoot as MonsterRootBase;

        // Runs on every call while no popup is cached. A popup in the Revive or Revive_Party state
        // is hidden and kept. Any other state is dismissed through OnClickRevive(false) and the
        // reference is dropped, so the lookup repeats on the next call.
        if (_revivePopup == null)
        {
            _revivePopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIRevivePopup.GetDefaultName()) as UIRevivePopup;
            if (_revivePopup != null)
            {
                if (_revivePopup.GetState() == UIRevivePopup.PopupState.Revive || _revivePopup.GetState() == UIRevivePopup.PopupState.Revive_Party)
                {
                    _revivePopup.IsVisible = false;

                }
                else
                {
                    //패배창 떠있을경우.

                    _revivePopup.OnClickRevive(false);
                    _revivePopup = null;
                }
            }
        }

        MapControllerBase mapControllerBase = MapControllerBase.GetStageController();        

        switch (_step)
        {
            case 0:
                if (mapControllerBase != null)
                    mapControllerBase.SetStageState(Constants.StageState.Direction);                
                SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(false);
                if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
                {
                    player._TargetPosition = PlayerWayPoint.transform.position;
                    SingletonGameObjectBase<SoundManager>.Instance.PlayBGM(454101, 4f, true);
                    player.ChangeState(Constants.ObjectState.ActorMoveToPosition, true, new object[] { 1f / 20f });
                }
                SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
                _step++;
                break;
            case 1:
                // In party play the hero was not sent walking, so the camera switch happens at
                // once; otherwise it waits until the hero leaves ActorMoveToPosition.
                if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
                {
                    if (player._StateMachine._CurrentKey != Constants.ObjectState.ActorMoveToPosition)
                    {
                        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None, new object[] { });
                        _step++;
                    }
                }
                else
                {
                    SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None, new object[] { });
                    _step++;
                }
                break;
            case 2:
                if (_bossDirection == null)
                {
                    _bossDirection = UIBossDirection.Create(_bossObject[0]._ObjectRoot);
                    _bossDirection.Show();
                }
                _step++;
                break;
            case 3:
                if (_bossDirection != null && !_bossDirection.IsPlay && bossRoot != null && bossRoot._AnimationController != null)
                {
                    // The boss counts as ready when its current clip loops, or when it is a Once
                    // clip that has finished; a Once clip still playing keeps the sequence in step
                    // 3.
                    bool bReady = false;
                    
                    if( bossRoot._AnimationController._CurClip.wrapMode == WrapMode.Loop )
                    {
                        bReady = true;
                    }
                    
                    if( bossRoot._AnimationController._CurClip.wrapMode == WrapMode.Once && 
                        bossRoot._AnimationController._IsPlaying == false )
                    {
                        bReady = true;
                    }
                    
                    if( bReady == true )
                    {
                        // Solo: the boss is put into a looping atk_idle_001, or idle_001 when it
                        // lacks that clip. Party: a boss that is an ObdeniaMonsterRootBase starts
                        // its own boss direction instead.
                        if( SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay  == false )
                        {
                            string strAniName = Constants.ActorCommonAniName.atk_idle_001.FastToString();

                            if (bossRoot._AnimationController.IsHaveClip(strAniName)) {
                                bossRoot._AnimationController.Play(strAniName, WrapMode.Loop);
                            }
                            else {
                                strAniName = Constants.ActorCommonAniName.idle_001.FastToString();
                                bossRoot._AnimationController.Play(strAniName, WrapMode.Loop);
                            }
                        }
                        else
                        {
                            ObdeniaMonsterRootBase obdeniaMonsterRoot = bossRoot as ObdeniaMonsterRootBase;
                            if( obdeniaMonsterRoot != null )
                            {
                                obdeniaMonsterRoot.StartBossDirection();
                            }
                        }
                    // Only this callback leaves step 3, so the checks above keep running on each
                    // call until the name display finishes.
                    _bossDirection.ShowName(_bossObject[0]._ObjectCode, () => {
                        _step++;
                        });  
                    }
                }
                break;
            case 4:
                // A null mode lets the wait below pass at once, so when the first lookup finds no
                // boss camera mode there is nothing to wait for.
                if (_bossDirectionMainCameraMode == null)
                {
                    _bossDirectionMainCameraMode = SingletonBase<CameraManager>.Instance._mainCamera.GetCurrentStateAsCameraModeBase() as BossDirectionMainCameraMode;
                }
                // 메인카메라에 연출이 있으면 메인카메라가 끝나야 끝
                if ((_bossDirectionMainCameraMode != null && _bossDirectionMainCameraMode._isPlaying == false) || _bossDirectionMainCameraMode == null)
                {
                    if (_bossDirection != null && !_bossDirection.IsPlay)
                    {
                        bool bReady = false;

                        if (bossRoot._AnimationController._CurClip.wrapMode == WrapMode.Loop)
                        {
                            bReady = true;
                        }

                        if (bossRoot._AnimationController._CurClip.wrapMode == WrapMode.Once && 
                            bossRoot._AnimationController._IsPlaying == false)
                        {
                            bReady = true;
                        }

                        if (bReady == true)
                        {
                            // In party play the boss direction started in step 3 is ended before
                            // the idle loop is set.
                            if( SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == true )
                            {
                                ObdeniaMonsterRootBase obdeniaMonsterRoot = bossRoot as ObdeniaMonsterRootBase;
                                if( obdeniaMonsterRoot != null )
                                {
                                    obdeniaMonsterRoot.EndBossDirection();
                                }
                            }

                            string strAniName = Constants.ActorCommonAniName.atk_idle_001.FastToString();

                            if (bossRoot._AnimationController.IsHaveClip(strAniName)) {
                                bossRoot._AnimationController.Play(strAniName, WrapMode.Loop);
                            }
                            else {
                                strAniName = Constants.ActorCommonAniName.idle_001.FastToString();
                                bossRoot._AnimationController.Play(strAniName, WrapMode.Loop);
                            }
                            // Step 5 follows only after the hide finishes.
                            _bossDirection.Hide(() => {
                                _step++;
                            }); 
                        }
                    }
                }               
                
                break;
            case 5:
                // Waits until _bossDirection compares equal to null, then returns the camera to
                // following.
                if (_bossDirection == null)
                {
                    SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject, new object[] { });
                    _step++;
                }               
                break;
            case 6:
                if (mapControllerBase != null)
                    mapControllerBase.SetStageState(Constants.StageState.Play);                
                SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(true);

                if (_revivePopup != null)
                {
                    _revivePopup.IsVisible = true;
                    _revivePopup.Refresh();
                }
                
                SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
                // _step is not advanced here, so step 6 runs again on any later call.
                _IsDirectionComplete = true;

                // Under auto play the hero resumes from AutoPlayerIdle.
                if( SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto )
                {
                    player.ChangeState(Constants.ObjectState.AutoPlayerIdle, true);
                }

                break;
        }
    }

    public Direction_Stage001_Boss()
    {
    }
}
