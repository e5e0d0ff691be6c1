/*
 * Boss-room entry sequence built as a step machine on top of the base boss direction. Enter reads
 * the boss's camera_key from the data table and starts loading that asset bundle; step 2 waits for
 * the load and step 12 unloads it. In between, the hero walks to PlayerWayPoint, or is held in
 * ActorBossDirection in party or fake-party play, and the boss UI appears. Party members are moved
 * past the next zone block. The boss name is shown, and on a first run outside party play so is
 * its speech. The boss then walks to _bossWayPoint and any boss camera mode is allowed to finish.
 * UI and camera callbacks advance _step, so many steps sit idle across frames.
 */
using UnityEngine;
using OBTARIX;
/// <summary>
/// 보스방 입장 연출
/// </summary>
public class Direction_StageMentBoss : Direction_StageBossBase
{
    /// <summary>
    /// The hero walks here in step 0; it is used only outside party and fake-party play.
    /// </summary>
    public WayPoint PlayerWayPoint;
    /// <summary>
    /// Optional; when it is null the boss does not move in step 7.
    /// </summary>
    public WayPoint _bossWayPoint;

    UIBossDirection _bossDirection;
    UIStageBossMent _bossMent;

    private UIRevivePopup _revivePopup = null;

    /// <summary>
    /// Filled on the first call so that GetDefaultName is queried only once.
    /// </summary>
    private string _revivePopupName = string.Empty;

    private BossDirectionMainCameraMode _bossDirectionMainCameraMode;

    /// <summary>
    /// Bundle key read in Enter and polled in step 2.
    /// </summary>
    private int _cameraResourceKey;

    protected override void Enter()
    {
        base.Enter();

        // Loading starts here so it can overlap the hero's walk in steps 0 and 1; step 2 only
        // proceeds once the load is complete.
        _cameraResourceKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_bossObject[0]._ObjectCode, "camera_key");

        SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(_cameraResourceKey);
    }

    protected override void StepProccess()
    {
        // The base handling runs first on every call and puts the hero back into
        // ActorBossDirection in party or fake-party play if it has left that state.
        base.StepProccess();

        if( string.IsNullOrEmpty( _revivePopupName ) == true )
        {
            _revivePopupName = UIRevivePopup.GetDefaultName();
        }
        // The existence check comes first, so no lookup is made while the popup is absent. A popup
        // in a revive state is hidden and kept for the final step; any other state is dismissed
        // and the lookup is tried again on a later call.
        if (_revivePopup == null && SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( _revivePopupName ) == true )
        {
            _revivePopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(_revivePopupName) as UIRevivePopup;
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

        switch (_step)
        {
            case 0:                
                if (SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null)
                    SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController.SetStageState(Constants.StageState.Direction);
                SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(false);

                // Party and fake-party heroes are not walked; they are held in ActorBossDirection
                // instead.
                if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == true ||
                    SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true)
                {
                    _player.ChangeState(Constants.ObjectState.ActorBossDirection);
                }
                else
                {
                    _player._TargetPosition = PlayerWayPoint.transform.position;
                    _player.ChangeState(Constants.ObjectState.ActorMoveToPosition, true, new object[] { 1f / 20f });
                }

                _step++;
                break;

            case 1:
                // A party hero is already in ActorBossDirection, so this passes on the next call;
                // a solo hero waits until its walk ends.
                if (_player._StateMachine._CurrentKey != Constants.ObjectState.ActorMoveToPosition)
                {
                    SingletonGameObjectBase<SoundManager>.Instance.PlayBGM(454103, 4f, true);
                    SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None, new object[] { });
                    _step++;
                }

                break;
            case 2:
                if( SingletonGameObjectBase<AssetBundleManager>.Instance.IsLoadedCompleteAssetBundle(_cameraResourceKey) == true )
                {
                    _step++;
                }

                break;
            case 3:
                // Tried again on each call until the boss root exists; the _bossDirection null
                // check keeps the UI from being created twice.
                if (_bossDirection == null && _bossObject[0]._ObjectRoot != null )
                {
                    _bossDirection = UIBossDirection.Create(_bossObject[0]._ObjectRoot);
                    // The Show callback is the only way out of step 3. In fake-party or party
                    // field play it also moves the hero past the next zone block trigger toward
                    // the boss position. It then moves the fake hero, or every party puppet, past
                    // that trigger with no target position.
                    _bossDirection.Show(() => {

                        _step++;
                        
                        // 보스방에 들어갔다면 다음 나올 다문 포인트는 pass
                        if (SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true ||
                            SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party)
                        {
                            ZoneBlockTrigger zoneBlockTrigger = SingletonGameObjectBase<FieldPlayManager>.Instance.GetCurrentZoneController().GetNextBlockTrigger();
                            if (zoneBlockTrigger != null)
                            {
                                MonsterRootBase bossRoot = _bossObject[0]._ObjectRoot as MonsterRootBase;
                                zoneBlockTrigger.MovePositionPassOverTrigger(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, bossRoot.transform.position);
                                if (SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true)
                                {
                                    zoneBlockTrigger.MovePositionPassOverTrigger(SingletonGameObjectBase<FieldPlayManager>.Instance._FakePartyHero._ActorRoot, null);
                                }
                                else
                                {
                                    foreach (var puppet in SingletonGameObjectBase<PartyNetManager>.Instance._Puppets)
                                    {
                                        zoneBlockTrigger.MovePositionPassOverTrigger(puppet.Value._ActorRoot, null);
                                    }
                                }
                            }
                        }                        
                    });
                }

                break;

            case 4:
                MonsterRootBase bossRoot2 = _bossObject[0]._ObjectRoot as MonsterRootBase;

                if (_bossDirection != null && !_bossDirection.IsPlay && bossRoot2 != null && bossRoot2._AnimationController != null)
                {
                    // The boss counts as ready when its current clip loops, or when it is a Once
                    // clip that has stopped playing; until then step 4 repeats.
                    bool bReady = false;
                    
                    if( bossRoot2._AnimationController._CurClip.wrapMode == WrapMode.Loop )
                    {
                        bReady = true;
                    }
                    
                    if( bossRoot2._AnimationController._CurClip.wrapMode == WrapMode.Once && 
                        bossRoot2._AnimationController._IsPlaying == false )
                    {
                        bReady = true;
                    }
                    
                    if( bReady == true )
                    {
                        // Solo: the boss loops atk_idle_001, or idle_001 when it lacks that clip.
                        // Party: a boss that is an ObdeniaMonsterRootBase starts its own direction
                        // instead.
                        if( SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay  == false )
                        {
                            string strAniName = Constants.ActorCommonAniName.atk_idle_001.FastToString();

                            if (bossRoot2._AnimationController.IsHaveClip(strAniName))
                            {
                                bossRoot2._AnimationController.Play(strAniName, WrapMode.Loop);
                            }
                            else
                            {
                                strAniName = Constants.ActorCommonAniName.idle_001.FastToString();
                                bossRoot2._AnimationController.Play(strAniName, WrapMode.Loop);
                            }
                        }
                        else
                        {
                            ObdeniaMonsterRootBase obdeniaMonsterRoot = bossRoot2 as ObdeniaMonsterRootBase;
                            if( obdeniaMonsterRoot != null )
                            {
                                obdeniaMonsterRoot.StartBossDirection();
                            }
                        }
                        // Only this callback moves on to step 5.
                        _bossDirection.ShowName(_bossObject[0]._ObjectCode, () => {
                            _step++;
                            });  
                    }
                }
                break;
            case 5:
                // The camera mode is looked up once and kept for step 9. When it is not a
                // BossDirectionMainCameraMode, the wait below passes at once.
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
                        MonsterRootBase bossRoot = _bossObject[0]._ObjectRoot as MonsterRootBase;
                        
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
                            // In party play the boss direction started in step 4 is ended before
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

                            if (bossRoot._AnimationController.IsHaveClip(strAniName))
                            {
                                bossRoot._AnimationController.Play(strAniName, WrapMode.Loop);
                            }
                            else
                            {
                                strAniName = Constants.ActorCommonAniName.idle_001.FastToString();
                                bossRoot._AnimationController.Play(strAniName, WrapMode.Loop);
                            }

                            // Step 6 follows only after the hide finishes.
                            _bossDirection.Hide(() => {
                                _step++;
                            });
                        }
                    }
                }

                break;
            case 6:
                {
                    // The speech plays only when the stage has no clear info yet and this is not
                    // party play; otherwise step 6 passes at once. The speech's close callback
                    // advances the step, and the _bossMent null check keeps it from being created
                    // twice.
                    bool bStageRunAlready = SingletonGameObjectBase<StageManager>.Instance.IsExistStageClearInfo();

                    if (bStageRunAlready == false &&
                        SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == false)
                    {
                        if (_bossObject[0] != null && _bossMent == null)
                        {
                            _bossMent = UIStageBossMent.Create(_bossObject[0]._ObjectCode, () => {
                                _step++;
                            });
                        }
                    }
                    else
                    {
                        _step++;
                    }
                }
                break;

            case 7:
                if (_bossWayPoint != null)
                {
                    // The boss root is treated as an Actor here so that its walk target can be
                    // set.
                    Actor boss = _bossObject[0]._ObjectRoot as Actor;
                    boss._TargetPosition = _bossWayPoint.transform.position;

                    _bossObject[0]._ObjectRoot.ChangeState(Constants.ObjectState.ActorMoveToPosition);
                }
                _step++;
                break;

            case 8:
                // Waits for the boss to leave ActorMoveToPosition. When step 7 issued no move,
                // this passes as soon as the boss is in any other state.
                if (_bossObject[0]._ObjectRoot._StateMachine._CurrentKey != Constants.ObjectState.ActorMoveToPosition)
                {
                    _step++;
                }
                break;

            case 9:
                // 연출용 카메라가 있다면 모션카메라가 끝난 다음 다시 원래 카메라로 돌아간다
                if (_bossDirectionMainCameraMode != null)
                {
                    // 모션카메라가 끝나는 시점에 동작하도록 콜백 전달
                    _bossDirectionMainCameraMode.SetFinishState(() => {
                        _step++;
                    });
                }
                else
                {
                    _step++;
                }
                // This works together with the increment above. With a boss camera mode, _step
                // goes from 9 to 10 here and the finish callback later makes it 11. Without one,
                // both increments run and _step jumps from 9 straight to 11.
                _step++;
                break;
            // Idles until the camera mode's finish callback fires.
            case 10:
                break;

            case 11:
                MonsterRootBase bossRoot3 = _bossObject[0]._ObjectRoot as MonsterRootBase;
                if (bossRoot3 != null)
                {
                    // The boss goes to idle and the camera returns to following only after the
                    // motion camera is done.
                    bossRoot3.ChangeState(Constants.ObjectState.ActorIdle);
                }
                SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
                _step++;
                break;

            case 12:
                if (_bossObject[0]._ObjectRoot != null)
                {
                    // The key is read again, this time from the boss root's own object code; when
                    // the root is gone no unload happens.
                    int cameraResourceKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_bossObject[0]._ObjectRoot._ObjectCode, "camera_key");
                    SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(cameraResourceKey, true);
                }
                _step++;
                break;

            // Any step past 12 restores the stage state, input, HUD and the kept revive popup,
            // then marks completion. _step is left as it is, so this repeats on later calls.
            default:
                if (SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null)
                    SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController.SetStageState(Constants.StageState.Play);

                SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);

                SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(true);

                if (_revivePopup != null)
                {
                    _revivePopup.IsVisible = true;
                    _revivePopup.Refresh();
                }

                _IsDirectionComplete = true;
                break;
        }
    }

    /// <summary>
    /// Lets callbacks or subclasses move the sequence forward one step.
    /// </summary>
    protected void AddStep()
    {
        _step++;
    }
}
