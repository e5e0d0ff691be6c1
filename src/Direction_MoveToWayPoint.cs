/*
 * Sends a spawned actor toward TargetWayPoint by setting its target and switching it to
 * ActorMoveToPosition, then completes on the next call without waiting for arrival. A missing
 * spawn object, non-Actor root or unset waypoint completes at once.
 */
using UnityEngine;
using Holoville.HOTween;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// ExecuteInEditMode lets this component's Unity callbacks run in the editor too.
/// </summary>
[ExecuteInEditMode]
public class Direction_MoveToWayPoint : ObjectDirectionBase
{
    // 이동할 위치
    public WayPoint TargetWayPoint;

    protected override void DirectionProccess()
    {
        if (_spawnObject == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        Actor spawnActor = _spawnObject._ObjectRoot as Actor;
        if (spawnActor == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        if (TargetWayPoint == null)
        {
            _IsDirectionComplete = true;
            return;
        }

        switch (_step)
        {
            case 0:
                // 이동 위치 연출 {TargetWayPoint} 이동
                spawnActor._TargetPosition = TargetWayPoint.transform.position;
                // 초기화 될때 되돌아 가는것을 방지 하기위해, 스폰위치도 변경해준다.
                spawnActor._SpawnPosition = TargetWayPoint.transform.position;
                spawnActor.ChangeState(Constants.ObjectState.ActorMoveToPosition);
                _step++;
                break;

            default:
                _IsDirectionComplete = true;
                break;
        }
    }
}
