/*
 * Plays a boss intro cutscene one step per StepProccess call, tracked by the inherited _step. It
 * puts the stage in Direction state and hides the HUD, then in solo play walks the player to
 * PlayerWayPoint. It then pans the camera to each entry of _bossObject in turn, showing the name
 * overlay and starting that boss's direction. Finally it pans back to the player, hides the
 * overlay, restores camera follow, HUD and Play state, and sets _IsDirectionComplete. A revive
 * popup that is open meanwhile is hidden and shown again at the end.
 */
using UnityEngine;
using Holoville.HOTween;
using CodeStage.AntiCheat.ObscuredTypes;

public class Direction_BossDefault : Direction_StageBossBase
{
    public WayPoint         PlayerWayPoint;

    #region Fields
    /// <summary>
    /// Name overlay, created on the first pass through step 2 and reused for later bosses.
    /// </summary>
    private UIBossDirection     _bossDirection;

    /// <summary>
    /// Index of the boss being introduced; step 4 raises it and jumps back to step 2 until the last
    /// index is reached.
    /// </summary>
    private int                 _bossStep = 0;

    private UIRevivePopup       _revivePopup;
    private string              _revivePopupName = string.Empty;
    #endregion

    #region Evironments
    protected override void StepProccess()
    {   
        base.StepProccess();

        if(string.IsNullOrEmpty(_revivePopupName) == true)
        {
            _revivePopupName = UIRevivePopup.GetDefaultName();
        }
        if(_revivePopup == null)
        {
            // While no popup is held, each call looks it up by name. A popup in Revive or
            // Revive_Party state is hidden and kept for step 8. Any other state gets
            // OnClickRevive(false) and the reference is dropped, so the lookup repeats on the next
            // call.
            if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(_revivePopupName) == true)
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
        }

        switch (_step)
        {
            case 0:
                if(SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null)
                {
                    SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController.SetStageState(Constants.StageState.Direction);
                }
                SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(false);
                // player moving
                if(SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == true ||
                    SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true)
                {
                    // Party and fake-party play park the player in ActorBossDirection instead of
                    // walking, so step 1 can pass on its next call.
                    _player.ChangeState(Constants.ObjectState.ActorBossDirection);
                }
                else
                {
                    _player._TargetPosition = PlayerWayPoint.transform.position;
                    // Solo play walks the player to PlayerWayPoint; step 1 waits for that move to
                    // end.
                    _player.ChangeState(Constants.ObjectState.ActorMoveToPosition, true, 0.05f);
                }
                _step++;
                break;

            // Polled until the player's state machine has left ActorMoveToPosition.
            case 1:
                // player moving completed
                if(Constants.ObjectState.ActorMoveToPosition != _player._StateMachine._CurrentKey)
                {
                    // bossbgm
                    SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.PlayBGM(454101, 4f);
                    // Mode None frees the camera for the tweens of steps 2 and 5; step 7 restores
                    // FieldFollowObject.
                    SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
                    _step++;
                }
                break;

            case 2:
                // 보스방향으로 카메라 이동.
                Vector3 mov;
                // Offsets chain: the first boss is measured from the player and later ones from
                // the previous boss, since the camera already sits shifted that far. Bosses at
                // x=10 and x=25 with the player at x=0 give pans of +10, then +15.
                if(_bossStep == 0)
                {   // 본인위치로부터 보스몬스터 이동값
                    mov = _bossObject[_bossStep].transform.position - _player.transform.position; 
                }
                else
                {   // 이전 보스몬스터로부터 현재 보스몬스터 이동값
                    mov = _bossObject[_bossStep].transform.position - _bossObject[(_bossStep - 1)].transform.position; 
                }
                HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.5f, new TweenParms
                    ().Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + mov)
                    );
                if (_bossDirection == null)
                {
                    // 카메라위에 보스연출 붙이기.
                    _bossDirection = UIBossDirection.Create();
                    _bossDirection.Show(() =>
                    {
                        // After Show, party and fake-party play move the hero past the next block
                        // trigger toward the boss. They then move the fake hero or every network
                        // puppet through the same trigger.
                        if(SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == true ||
                            SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party)
                        {
                            var blockTrigger = SingletonGameObjectBase<FieldPlayManager>.Instance.GetCurrentZoneController().GetNextBlockTrigger();
                            if(blockTrigger != null)
                            {
                                var monster = _bossObject[_bossStep]._ObjectRoot as MonsterRootBase;
                                blockTrigger.MovePositionPassOverTrigger(
                                    SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot, monster.transform.position);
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
                _step++;
                break;
                
            // Polled until the overlay is idle; then runs PreDirection and shows the name, whose
            // callback alone advances to step 4.
            case 3:
                // 보스몬스터의 대한 기술 출력 (움직임 및 기타등등)
                if (_bossDirection != null && _bossDirection.IsPlay == false)
                {
                    var boss = _bossObject[_bossStep]._ObjectRoot as MonsterRootBase;
                    boss.PreDirection();
                    _bossDirection.ShowName(boss._ObjectCode, () =>
                    {
                        _step++;
                    });
                }
                break;

            case 4:
                // 이후 연출 시작.
                
                var bossRoot = _bossObject[_bossStep]._ObjectRoot as MonsterRootBase;
                // With bosses left, steps 2 to 4 repeat for the next one; three bosses run them
                // three times before step 5.
                bossRoot.Direction();
                _step++;
                if(_bossStep < _bossObject.Length - 1)
                {
                    _bossStep++;
                    _step = 2;
                }
                break;

            case 5:

                var lastBoss = _bossObject[_bossStep]._ObjectRoot as MonsterRootBase;
                // Pans back by the last boss-to-player offset, undoing the chained pans of step 2.
                Vector3 toPlayer = _player.transform.position - lastBoss.transform.position;
                // 카메라 다시 플레이어 추적.
                HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.5f, new TweenParms()
                    .Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + toPlayer)
                    );
                _step++;
                break;

            // Advances only from the Hide callback.
            case 6:
                // 보스몬스터 연출 끄기.
                _bossDirection.Hide(() =>
                {
                    _step++;
                });
                break;

            case 7:
                // Waits until _bossDirection reads null before restoring camera follow.
                if (_bossDirection == null)
                {
                    // 카메라 원래대로.
                    SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
                    _step++;
                }
                break;

            // Final step: restores Play state and the HUD, reshows and refreshes the held revive
            // popup, and marks the direction complete.
            case 8:
                if(SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController != null)
                {
                    SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController.SetStageState(Constants.StageState.Play);
                }
                SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(true);
                if(_revivePopup != null)
                {
                    _revivePopup.IsVisible = true;
                    _revivePopup.Refresh();
                }
                _IsDirectionComplete = true;
                break;
        }
    }
    #endregion
}
