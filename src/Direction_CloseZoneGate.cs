/*
 * Puts a spawned stage object into StageObjectClose once it is fully created and completes on the
 * next call. A missing object or non-StageObjectBase root completes at once.
 */
using UnityEngine;
using Holoville.HOTween;
using CodeStage.AntiCheat.ObscuredTypes;

public class Direction_CloseZoneGate : ObjectDirectionBase
{


    protected override void DirectionProccess()
    {
        if (_spawnObject == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        StageObjectBase spawnActor = _spawnObject._ObjectRoot as StageObjectBase;
        if (spawnActor == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        // 객체 생성 완료 될때까지 대기 한다.
        if (!spawnActor._IsCompleteCreate)
        {
            // Creation is still pending, so this is retried on the next call without advancing.
            return;
        }

        switch (_step)
        {
            case 0:
                
                spawnActor.ChangeState(Constants.ObjectState.StageObjectClose);
                _step++;

                break;

            default:
                _IsDirectionComplete = true;
                break;
        }
    }
}
