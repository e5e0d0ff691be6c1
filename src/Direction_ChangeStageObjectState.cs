/*
 * Switches a spawned stage object to the inspector-chosen ChangeState once it has finished
 * creation, then completes on the following call.
 */
using UnityEngine;
using Holoville.HOTween;
using CodeStage.AntiCheat.ObscuredTypes;

public class Direction_ChangeStageObjectState : ObjectDirectionBase
{
    // 변경할 상태
    public Constants.ObjectState ChangeState = Constants.ObjectState.None;


    protected override void DirectionProccess()
    {
        if (_spawnObject == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        // A missing spawn object, or a root that is not a StageObjectBase, completes without any
        // change.
        StageObjectBase spawnActor = _spawnObject._ObjectRoot as StageObjectBase;
        if (spawnActor == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        // 객체 생성 완료 될때까지 대기 한다.
        if (!spawnActor._IsCompleteCreate)
        {
            return;
        }

        // Step 0 applies the state once; every later call completes.
        switch (_step)
        {
            case 0:

                spawnActor.ChangeState(ChangeState);
                _step++;

                break;

            default:
                _IsDirectionComplete = true;
                break;
        }
    }
}
