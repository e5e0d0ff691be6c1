/*
 * Builds a route from a start to a destination over a graph of linked MovePointInfo points, and
 * holds a command to run when the move completes. FindPath picks a start point by nav path length
 * and an end point by straight-line distance to the destination. It then walks links greedily
 * toward the destination, never revisiting a position, and finishes the list with the destination.
 * The hero's nav agent controller is fetched at the start of each FindPath, and
 * GetMyNearPointIndex relies on it being set there.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AutomaticMovingPathList : MonoBehaviour
{
    public delegate void CmdComplete();

    [SerializeField]
    List<GameObject> _pathList;

    CmdComplete _cmd;  //이동 완료 커맨드

    NavAgentController _nav;

    /// <summary>
    /// 이동이 완료됬을 때 실행할 커맨드 설정
    /// </summary>
    /// <param name="cmd"></param>
    public void CmdMoveCompete(CmdComplete cmd)
    {
        _cmd = cmd;
    }


    /// <summary>
    /// 커멘드 실행
    /// </summary>
    public void execute()
    {
        // With no registered command, execute does nothing.
        if (_cmd == null)
            return;

        _cmd();
    }

    public List<Vector3> FindPath(Vector3 target, Vector3 destination)
    {
        _nav                            = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._NavAgentController;

        if (_nav == null)
        {
            return null;
        }

        int i                           = GetMyNearPointIndex(target, destination);
        int j                           = GetDestinationNearPointIndex(destination, target);
        List<Vector3> roots             = new List<Vector3>();

        // When no start point is found, or the start and end points coincide, the route is only
        // the destination.
        if(i <0 || i == j)
        {
            roots.Add(destination);
            return roots;
        }

        MovePointInfo prevPoint         = _pathList[i].GetComponent(typeof(MovePointInfo)) as MovePointInfo;
        roots.Add(prevPoint.GetPos);

        // Capped at one step per point so a walk that never reaches the end point still stops;
        // once no unvisited neighbour remains, the rest of the iterations add nothing.
        for (int k = 0; k < _pathList.Count; k++)
        {
            if( prevPoint == null)
                continue;

            prevPoint                   = GetNextPosition(prevPoint, destination, roots);

            if( prevPoint == null)
                continue;

            roots.Add(prevPoint.GetPos);

            // Arrival is detected by comparing positions, so GetPos must equal the end point's
            // transform position.
            if (prevPoint.GetPos == _pathList[j].gameObject.transform.position)
            {                    
                break;
            }
        }
               
        roots.Add(destination);

        return roots;
    }

    //가장 가까운 포탈 인덱스 찾기
    int GetMyNearPointIndex(Vector3 s, Vector3 e)
    {
        // Prefers the point with the shortest nav path from s among points no farther from e than
        // s is, and otherwise falls back to the shortest nav path overall; with s 10 units from e,
        // a point 12 units from e is skipped however short its path.
        int result = -1;

        float now = float.MaxValue;
        float nearLoad = float.MaxValue;
        float lostLoad = float.MaxValue;
        int lost = -1;

        float dis = Vector3.Distance(s, e);


        for (int i = 0; i < _pathList.Count; i++)
        {
            _nav.UpdatePath(_pathList[i].transform.position);
            now = _nav.remainingDistance;

            if (now < lostLoad)
            {
                lost = i;
                lostLoad = now;
            }

            if (now > nearLoad)
                continue;

            if (Vector3.Distance(_pathList[i].transform.position, e) > dis)
                continue;

            result = i;
            nearLoad = now;
        }

        if (result < 0)
            result = lost;


        return result;
    }

    /// <summary>
    /// Picks the point straight-line nearest to s, returning 0 for an empty list.
    /// </summary>
    int GetDestinationNearPointIndex(Vector3 s, Vector3 e)
    {
        int result = 0;

        float now = float.MaxValue;
        float lostLoad = float.MaxValue;


        for (int i = 0; i < _pathList.Count; i++)
        {
            now = Vector3.Distance(s, _pathList[i].transform.position);

            if (now < lostLoad)
            {
                result = i;
                lostLoad = now;
            }
        }

        return result;
    }

    /// <summary>
    /// Greedy step: among the points linked from s whose positions are not already in the route,
    /// picks the one straight-line nearest e, or returns null when none remain.
    /// </summary>
    MovePointInfo GetNextPosition(MovePointInfo s, Vector3 e, List<Vector3> list)
    {
        float dis = float.MaxValue;

        List<GameObject> goList = s.GetLink;

        MovePointInfo point = null;
        MovePointInfo nearPoint = null;

        if (goList == null)
            return null;

        for (int i = 0; i < goList.Count; i++)
        {
            point               = goList[i].GetComponent(typeof(MovePointInfo)) as MovePointInfo;
            if (point == null)
                continue;

            if (list.Contains(point.GetPos))
                continue;
            
            float calDis        = Vector3.Distance(point.GetPos, e);


            if (calDis < dis)
            {
                dis = calDis;
                nearPoint = point;
            }
        }

        return nearPoint;
    }
}
