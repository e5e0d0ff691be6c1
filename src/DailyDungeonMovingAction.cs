using Holoville.HOTween;
using _Scripts.Models;
using UnityEngine;

/// <summary>
/// DailyDungeonMovingAction는 데일리 던전에서 크리스탈을 업그레이드 / 노가다 벌이 할 때 인게임의 연출을 담당하는 코드입니다.
/// </summary>
public class DailyDungeonMovingAction
{
    public DailyDungeonMovingAction()
    {
    }

     public enum CrystalAction
    {
        MoveCameraToCrystal, /// <summary> 카메라를 크리스탈 방향으로 이동 </summary>
        CrystalAction, /// <summary> 크리스탈 동작 </summary>
        MoveCameraToCharacter, /// <summary> 연출이 끝나고 캐릭터 방향으로 이동 </summary>
        End, /// <summary> 마무리 상태 </summary>
        None,
    };

    private Constants.ObjectState _ObjectState;

    private CrystalAction _CrystalAction = CrystalAction.None;

    /// <summary>
    /// Seconds to wait before each 0.5 second camera pan.
    /// </summary>
    private float _delayTimeStart = 2.0f;

    private float _delayTimeEnd = 2.0f;

    /// <summary>
    /// StartAction 메서드는 크리스탈 Action 연출을 시작하는 진입 메서드입니다.
    /// </summary>
    public void StartAction(Constants.ObjectState objectState)
    {
        _ObjectState = objectState;
        StartCameraMove(CrystalAction.MoveCameraToCrystal);
    }

    /// <summary>
    /// StartCameraMove 메서드는 상태값을 체크해 실행시킬 코드를 구별해 동작합니다.
    /// </summary>
    public void StartCameraMove(CrystalAction crystalAction)
    {
        // Re-entry guard: asking for the step already running returns at once, so a repeated call
        // cannot start a second tween or rerun the crystal action. After End, the sequence can
        // only restart because StartAction first requests MoveCameraToCrystal.
        if(_CrystalAction == crystalAction)
        {
            return;
        }
        _CrystalAction = crystalAction;

        var player = CharacterManager.Instance._Hero._ActorRoot;

        switch (_CrystalAction)
        {
            case CrystalAction.MoveCameraToCrystal:
                // 크리스탈로 향하는 카메라 연출 추가
                CameraManager.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);

                // Input stays locked for the rest of the scene; nothing here restores it.
                InputController.Instance.SetAllowedInput(AllowInputType.None);

                // Offset from hero to crystal, added to the camera's current position, so the
                // camera keeps its framing and only slides across. Example: hero at (0,0,0),
                // crystal at (10,0,4) moves the camera by (10,0,4).
                var moveVector = SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._DefenseObject.transform.position - player.transform.position;
                var cameraMoveTween = HOTween.To(CameraManager.Instance._mainCamera.transform, 0.5f, new TweenParms().Prop("position", CameraManager.Instance._mainCamera.transform.position + moveVector)
                    .Delay(_delayTimeStart) // 게이지가 차는 연출이 보여지고 이동
                    .OnComplete(() =>
                    {
                        StartCameraMove(CrystalAction.CrystalAction);
                    }));
                break;
            case CrystalAction.CrystalAction: // 크리스탈동작
                // A destroyed crystal keeps its current state; only the completion callback below
                // runs for it.
                if (_ObjectState != Constants.ObjectState.StageObjectDestroy)
                {
                    SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._DefenseObject.ChangeState(_ObjectState);
                }
                if (SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._DefenseObject._CompleteAction != null)
                {
                    SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._DefenseObject._CompleteAction();
                }
                break;
            // Nothing in this class enters this step; it runs only when requested from outside,
            // after the crystal action.
            case CrystalAction.MoveCameraToCharacter:
                // 캐릭터로 다시 돌아가는 카메라 연출 추가
                var moveVector2 = player.transform.position - SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._DefenseObject.transform.position;
                var cameraMoveTween2 = HOTween.To(CameraManager.Instance._mainCamera.transform, 0.5f, new TweenParms().Prop("position", CameraManager.Instance._mainCamera.transform.position + moveVector2)
                    .Delay(_delayTimeEnd) 
                    .OnComplete(() =>
                    {
                        StartCameraMove(CrystalAction.End);
                    }));
                break;
            case CrystalAction.End:
                // 상태 설정
                SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.ChangeState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.GameOver);
                break;
        }
    }
}
