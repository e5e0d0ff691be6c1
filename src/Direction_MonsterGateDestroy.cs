/*
 * Puts a spawned stage object into StageObjectDestroy on the first call and completes on the next,
 * without waiting for creation to finish.
 */
using UnityEngine;
using Holoville.HOTween;
using CodeStage.AntiCheat.ObscuredTypes;

public class Direction_MonsterGateDestroy : ObjectDirectionBase
{

    protected override void DirectionProccess()
    {
        if (_spawnObject == null)
        {
            return;
        }

        StageObjectBase spawnActor = _spawnObject._ObjectRoot as StageObjectBase;
        // A root that is not a StageObjectBase completes at once.
        if (spawnActor == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        switch (_step)
        {
            case 0:

                // 몬스터 파괴
                spawnActor.ChangeState(Constants.ObjectState.StageObjectDestroy);

                _step++;
                break;

            default:
                _IsDirectionComplete = true;
                break;
        }
    }
}
