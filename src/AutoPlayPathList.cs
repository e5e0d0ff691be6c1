/*
 * Keeps an ordered list of waypoint objects and a cursor into it, used to walk a user along the
 * waypoints in sequence. UpdatePath snaps the cursor to the waypoint nearest a position,
 * GetNextWaypoint advances it through NextPath and then reads it, and GetCurrentWaypoint reads it
 * without moving it. Both readers report success through a ref flag and fall back to the user
 * position. Nearness is ranked by squared distance, using WayPointInfo records sorted with
 * SortDistanceCompare. Init resets the cursor and the last-waypoint flag, and creates the list
 * only if none was assigned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Sorting record for one waypoint: its index in _wayPoint, its position when the record was built,
/// and the distance key, which callers here fill with a squared distance.
/// </summary>
public class WayPointInfo
{
    public float _distFromUser;
    public int _index;
    public Vector3 _position;

    public void Init(int idx, Vector3 pos, float dist = 0.0f)
    {
        _index = idx;
        _position = pos;
        _distFromUser = dist;
    }
}

/// <summary>
/// Orders records ascending by _distFromUser, so after sorting element 0 is the nearest; the
/// non-generic overload casts both arguments and forwards.
/// </summary>
public class SortDistanceCompare : IComparer<WayPointInfo>, IComparer   // 거리순 소팅 
{
    public int Compare(WayPointInfo x, WayPointInfo y)
    {
        return x._distFromUser.CompareTo(y._distFromUser);
    }

    public int Compare(object x, object y)
    {
        return Compare((WayPointInfo)x, (WayPointInfo)y);
    }
}

public class AutoPlayPathList : MonoBehaviour
{
    public List<GameObject> _wayPoint;
    /// <summary>
    /// Cursor into _wayPoint; NextPath sets it to -1 when the list is empty and otherwise never
    /// moves it past Count-1.
    /// </summary>
    int _curWaypointIndex ;
    /// <summary>
    /// Set by SetUseLastWayPoint and cleared by Init; UseableLastWayPoint reports its inverse.
    /// </summary>
    bool _useLastWaypoint ;

    public void Init()
    {
        // A list assigned in the inspector is kept; only a missing one is replaced with an empty
        // list.
        if (null == _wayPoint)
            _wayPoint = new List<GameObject>();

        _curWaypointIndex = 0;
        _useLastWaypoint = false;
    }

    public void UpdatePath(Vector3 userPos)
    {
        int nearWayPointIndex = GetNearWayPointIndex(userPos);
        // On an empty list, or one holding only null entries, the cursor keeps its previous value.
        if ( nearWayPointIndex < 0 )
        {
            return;
        }

        _curWaypointIndex = nearWayPointIndex;
    }

    /// <summary>
    /// Null entries are skipped but keep their indices, so the result indexes the original list,
    /// not the filtered one.
    /// </summary>
    public int GetNearWayPointIndex(Vector3 fromPos)
    {
        if (CheckMovable(fromPos) == false)
            return -1;

        List<WayPointInfo> waypointList = new List<WayPointInfo>();

        int maxLength = _wayPoint.Count;
        for (int i = 0; i < maxLength; i++)
        {
            GameObject wpObj = _wayPoint[i];
            if (wpObj == null)
                continue;

            Vector3 waypointPos = wpObj.transform.position;
            // Squared distance ranks the same as true distance without a square root; distances 3
            // and 4 become keys 9 and 16.
            float dist = (fromPos - waypointPos).sqrMagnitude;

            WayPointInfo wpInfo = new WayPointInfo();
            wpInfo.Init(i, wpObj.transform.position, dist);
            waypointList.Add(wpInfo);
        }

        if (waypointList.Count > 0)
        {
            // List.Sort is not stable, so among equally distant waypoints the returned index is
            // not fixed.
            waypointList.Sort(0, waypointList.Count, new SortDistanceCompare());
            return waypointList[0]._index;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Reads a waypoint by explicit index without touching the cursor; a negative, past-the-end or
    /// null entry returns the origin with bMovable false.
    /// </summary>
    public Vector3 GetWaypoint(int idx, ref bool bMovable)
    {       
        if (idx < 0)
        {
            bMovable = false;
            return new Vector3(0, 0, 0);
        }
            
        // way point 종료라면
        if (_wayPoint.Count <= idx)
        {
            bMovable = false;
            return new Vector3(0, 0, 0);
        }
        if (_wayPoint[idx] == null)
        {
            bMovable = false;
            return new Vector3(0, 0, 0);
        }

        bMovable = true;
        return _wayPoint[idx].transform.position;
    }

    public Vector3 GetCurrentWaypoint(Vector3 userPos, ref bool bMovable)
    {
        // Like GetWaypoint, a null or destroyed waypoint at the cursor reports not movable.
        if (0 <= _curWaypointIndex
           && _curWaypointIndex < _wayPoint.Count
           && _wayPoint[_curWaypointIndex] != null)
        {
            bMovable = true;
            return _wayPoint[_curWaypointIndex].transform.position;
        }
        else 
        {                                                
            bMovable = false;
            // Returning userPos lets GetDistace detect this case by comparing against the user
            // position.
            return userPos;
        }
    }

    /// <summary>
    /// Because the cursor stops at the last index, calling this at the last waypoint returns that
    /// waypoint again with bMovable true.
    /// </summary>
    public Vector3 GetNextWaypoint(Vector3 userPos, ref bool bMovable)
    {
        NextPath();

        // Reached when NextPath has just found an empty list and set the cursor to -1.
        if (_curWaypointIndex < 0)
        {
            bMovable = false;
            return userPos;
        }
            

        if (_curWaypointIndex >= _wayPoint.Count)
        {
            bMovable = false;
            return userPos;
        }

        if (_wayPoint[_curWaypointIndex] == null)
        {
            bMovable = false;
            return userPos;
        }

        bMovable = true;
        return _wayPoint[_curWaypointIndex].transform.position;
    }

    public void NextPath()
    {
        if (_wayPoint.Count <= 0)
        {
            _curWaypointIndex = -1;
            return;
        }
        // With 3 waypoints and the cursor at 0, repeated calls give 1, 2, 2.
        if (_wayPoint.Count - 1 > _curWaypointIndex)
        {
            _curWaypointIndex++;
        }
                
    }

    public float GetDistace(Vector3 userPos, Vector3 targetPos)
    {
        float dist = 0;
        dist = Vector3.Distance(userPos, targetPos);
        return dist;
    }

    /// <summary>
    /// Returns 0 both when there is no current waypoint and when the waypoint lies exactly at
    /// userPos, since failure is detected by position equality and not by the move flag.
    /// </summary>
    public float GetDistace(Vector3 userPos)
    {
        float dist = 0;
        bool move = false;
        Vector3 waypointPos = GetCurrentWaypoint(userPos, ref move);
        if (waypointPos != userPos)
        {
            dist = Vector3.Distance(userPos, waypointPos);
        }

        return dist;
    }

    public bool CheckMovable(Vector3 userPos)
    {
        // Null entries still count toward the list having waypoints.
        if (null != _wayPoint)
            if (_wayPoint.Count > 0)
                return true;
        return false;
    }

    /// <summary>
    /// Same ranking as GetNearWayPointIndex, but returns the whole sorted list, which is empty when
    /// no live waypoint exists.
    /// </summary>
    List<WayPointInfo> GetNearWaypointList(Vector3 fromPos) 
    {
        List<WayPointInfo> waypointList = new List<WayPointInfo>();

        int maxLength = _wayPoint.Count;
        for (int i = 0; i < maxLength; i++)
        {
            GameObject wpObj = _wayPoint[i];
            if (wpObj == null)
                continue;

            Vector3 waypointPos = wpObj.transform.position;
            float dist = (fromPos - waypointPos).sqrMagnitude;

            WayPointInfo wpInfo = new WayPointInfo();
            wpInfo.Init(i, wpObj.transform.position, dist);
            waypointList.Add(wpInfo);
        }

        if (waypointList.Count > 0)
        {
            waypointList.Sort(0, waypointList.Count, new SortDistanceCompare());
        }

        return waypointList;
    }

    /// <summary>
    /// Of the two waypoints nearest targetPos, returns the one nearer userPos, with ties going to
    /// the one nearer targetPos; with one waypoint it is returned, and with none targetPos itself.
    /// </summary>
    public Vector3 GetNearWaypointByTwoPoint(Vector3 targetPos, Vector3 userPos)
    {
        List<WayPointInfo> waypointList = GetNearWaypointList(targetPos);

        if(null == waypointList || waypointList.Count == 0)
            return targetPos;

        Vector3 fromPos;
        if (waypointList.Count == 1)
        {
            fromPos = waypointList[0]._position;
        }
        else
        {
            float distUserFromWP1 = Vector3.Distance(waypointList[0]._position, userPos);
            float distUserFromWP2 = Vector3.Distance(waypointList[1]._position, userPos);
            if (distUserFromWP1 <= distUserFromWP2)
                fromPos = waypointList[0]._position;
            else
                fromPos = waypointList[1]._position;            
        }
        return fromPos;
    }

    public bool IsLastWayPointIndex(int index)
    {
        // On an empty list any index from -1 upward counts as last.
        return _wayPoint.Count - 1 <= index;
    }


    public void SetUseLastWayPoint()
    {
        _useLastWaypoint = true;
    }

    public bool UseableLastWayPoint()
    {
        return !_useLastWaypoint;
    }
}
