/*
 * Plays a single-boss intro, run from Update once StartDirection has supplied the boss and set
 * _bStart. Each Update runs one step of _step: hide the HUD and block input, pan the camera to the
 * boss while the name overlay appears, then play the boss's skill animation and return it to idle.
 * It then pans back and hides the overlay, and finally restores camera follow, input, HUD and Play
 * state and sets _IsDirectionComplete.
 */
using UnityEngine;
using Holoville.HOTween;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

public class Direction_Party_Boss : Direction_StageBossBase
{

    #region Fields
    private UIBossDirection     _bossDirection;
    /// <summary>
    /// Gate for Update. StartDirection must set it first, since every step reads _Boss.
    /// </summary>
    bool _bStart = false;

    MonsterRootBase _Boss;
    #endregion

    /// <summary>
    /// Restarts the step machine at 0 with the given boss and clears any earlier completion flag.
    /// </summary>
    public void StartDirection(MonsterRootBase tartgetBoss)
    {
        _Boss = tartgetBoss;
        _IsDirectionComplete = false;
        _step = 0;
        _bStart = true;
    }

    void Update()
    {
        if (_bStart)
        {
            StepProccess();
        }
    }

    #region Evironments
    protected override void StepProccess()
    {
        // The hero and stage controller are read again on every call rather than cached.
        var player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
        var mapcontroller = MapControllerBase.GetStageController();

        switch (_step)
        {
            case 0:
                if(mapcontroller != null)
                {
                    mapcontroller.SetStageState(Constants.StageState.Direction);
                }
                SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(false);
                SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);

                _step++;
                break;

            case 1:

                // Solo play waits until the hero leaves ActorMoveToPosition; party play moves on
                // at once.
                if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
                {
                    if(Constants.ObjectState.ActorMoveToPosition != player._StateMachine._CurrentKey)
                    {
                        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
                        _step++;
                    }
                }
                else
                {
                    SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
                    _step++;
                }
                break;

            case 2:
                // 보스방향으로 카메라 이동.
                Vector3 mov = _Boss.transform.position - player.transform.position; // 본인위치로부터 보스몬스터 이동값);
                HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.1f, new TweenParms()
                    .Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + mov)
                    );

                // The overlay is created only once.
                if (_bossDirection == null)
                {
                    // 카메라위에 보스연출 붙이기.
                    _bossDirection = UIBossDirection.Create();
                    _bossDirection.Show();
                }

                _step++;
                break;

            // Polled until the overlay stops playing; then plays skill animation 1 once and shows
            // the boss name, whose callback advances to step 4.
            case 3:
                // 보스몬스터의 대한 기술 출력 (움직임 및 기타등등)
                if (_bossDirection != null && _bossDirection.IsPlay == false)
                {
                    _Boss._AnimationController.Play(_Boss.GetSkillAnimationName(1), WrapMode.Once);
                    if (_bossDirection != null)
                    {
                        _bossDirection.ShowName(_Boss._ObjectCode, () =>
                        {
                            _step++;
                        });
                    }
                        
                }
                break;

            case 4:
                // Waits for the skill animation to finish, then loops the idle animation.
                if(!_Boss._AnimationController._IsPlaying)
                {
                    _Boss._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Loop);
                    _step++;
                }
                break;

            case 5:
                mov = player.transform.position - _Boss.transform.position;
                // 카메라 다시 플레이어 추적.
                HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 1.1f, new TweenParms()
                    .Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + mov)
                    );

                if (_bossDirection != null)
                    _bossDirection.Hide();

                _step++;
                break;

            // Waits until _bossDirection reads null before giving the camera back to
            // FieldFollowObject.
            case 6:
                if (_bossDirection == null)
                {
                    // 카메라 원래대로.
                    SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
                    _step++;
                }
                break;

            // Every step past 6 lands here: it restores Play state, HUD and full input, and marks
            // completion.
            default:
                if (mapcontroller != null)
                {
                    mapcontroller.SetStageState(Constants.StageState.Play);
                }
                SingletonGameObjectBase<UIControlManager>.Instance.VisibleHud(true);
                SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
                _IsDirectionComplete = true;
                break;
        }
    }
    #endregion
}
