/*
 * Does nothing until the stage object reports _IsCompleteCreate. A missing spawn object, or a root
 * that is not a StageObjectBase, ends the direction at once. Step 0 applies the inherited
 * ChangeState before any camera work. Step 1 takes the camera out of its current mode and blocks
 * input before the first pan. Both pans report through CamDirectionComplete.
 */
using UnityEngine;
using Holoville.HOTween;
/// <summary>
/// Pans the camera to a dying stage object, destroys it, then pans back to the hero; steps 2 and 5
/// idle until tween callbacks advance _step.
/// </summary>
public class Direction_StageBossDie : Direction_ChangeStageObjectState {
    public GameObject _bossObj;
    /// <summary>
    /// Delay in seconds before the outgoing pan starts; _delayTimeEnd does the same for the return
    /// pan.
    /// </summary>
    public float _delayTimeStart;
    public float _delayTimeEnd;
 
    protected override void DirectionProccess() {

        if (_spawnObject == null) {
            _IsDirectionComplete = true;
            return;
        }

        StageObjectBase stageObject = _spawnObject._ObjectRoot as StageObjectBase;

        if (stageObject == null) {
            _IsDirectionComplete = true;
            return;   
        }

        if (stageObject._IsCompleteCreate == false) {
            return;   
        }

        Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;


        switch (_step) {
            case 0:
                stageObject.ChangeState(this.ChangeState, true);
                _step++;
                break;

            case 1:
                SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None);
                SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);

                // The camera is shifted by the hero-to-object offset, so it frames the object the
                // way it framed the hero. Example: with the hero at (0,0,0) and the object at
                // (6,0,2), the camera moves by (6,0,2) over 0.5 seconds.
                Vector3 pos = stageObject.transform.position - player.transform.position;
                HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 0.5f, new TweenParms().Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + pos).
                            Delay(_delayTimeStart).OnComplete(CamDirectionComplete));

                _step++;
                break;

            case 2:
                break;

            case 3:
                stageObject.ChangeState(Constants.ObjectState.StageObjectDestroy, true);
                _step++;
                break;

            case 4:
                // Reverses the offset so the camera returns to the hero; its OnComplete moves 5 to
                // 6, and 6 then advances to default, which ends the direction.
                pos = player.transform.position - stageObject.transform.position;
                HOTween.To(SingletonBase<CameraManager>.Instance._mainCamera.transform, 0.5f, new TweenParms().Prop("position", SingletonBase<CameraManager>.Instance._mainCamera.transform.position + pos).
                            Delay(_delayTimeEnd).OnComplete(CamDirectionComplete));

                _step++;
                break;

            case 5:
                break;

            case 6:
                _step++;
                break;

            default:
                _IsDirectionComplete = true;
                break;
        }
       
    }

    /// <summary>
    /// Shared tween callback: its first call moves _step from 2 to 3, its second from 5 to 6.
    /// </summary>
    private void CamDirectionComplete()
    {
        _step++;
    }

}
