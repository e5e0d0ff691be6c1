/*
 * Implements a gate obstacle that starts open and switches by toggling every NavMeshObstacle
 * beneath it. Opening disables the obstacles and closing enables them. Each switch first waits one
 * frame and then updates the gate state.
 */
using UnityEngine;
using System.Collections;

public class ZoneGateObstacle : GateObstacleBase
{
    protected override void Init()
    {
        // Opening during Init means the obstacles start disabled until Close is called.
        Open();
    }

    protected override IEnumerator Openning()
    {
        yield return 0;
        _GateObstacleState = GateObstacleState.Opened;
        
        // 장애물끄기
        var obstacles = transform.GetComponentsInChildren<NavMeshObstacle>();
        for (int i = 0; i < obstacles.Length; ++i)
            obstacles[i].enabled = false;
    }

    protected override IEnumerator Closing()
    {
        yield return 0;
        _GateObstacleState = GateObstacleState.Closed;

        // 장애물켜기
        var obstacles = transform.GetComponentsInChildren<NavMeshObstacle>();
        for (int i=0; i<obstacles.Length; ++i)
            obstacles[i].enabled = true;
    }
}
