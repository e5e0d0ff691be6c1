using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Waypoint movement shared by move states; _targets is a queue of destinations consumed front
/// first.
/// </summary>
public class AutoBattlePlayerMoveStateBase : AutoBattlePlayerStateBase
{
	protected List<Vector3> _targets;

	protected Transform _ownerTransform;
	
	protected float _detectDistance = 3.5f;
	
	public AutoBattlePlayerMoveStateBase(Player owner) : base(owner)
	{
	}

	/// <summary>
	/// Queues the nearest waypoint and possibly the next one. The flag from GetWaypoint must be
	/// true to move at all; otherwise it falls back to idle.
	/// </summary>
	protected void CalculateDestination()
	{
		bool endOfWayPointAndDestroyMap = false;
		
		int nearWaypointIndex = SingletonGameObjectBase<FieldPlayManager>.Instance._autoPlayPathList.GetNearWayPointIndex(_owner.transform.position);
		bool isLastWayPoint = SingletonGameObjectBase<FieldPlayManager>.Instance._autoPlayPathList.IsLastWayPointIndex(nearWaypointIndex);
		
		Vector3 waypoint = SingletonGameObjectBase<FieldPlayManager>.Instance._autoPlayPathList.GetWaypoint( nearWaypointIndex, ref endOfWayPointAndDestroyMap );

		//마지막 WayPoint 이면서
		//LastWayPoint 를 사용할 수 없는 경우
		if (isLastWayPoint && !SingletonGameObjectBase<FieldPlayManager>.Instance._autoPlayPathList.UseableLastWayPoint())
		{
			float distance = Vector3.Distance(_owner.transform.position, waypoint);
			//WayPoint 와 너무 가까울 경우
			//Destination 이 될 수 없다.
			if (distance <= _owner._Radius + _owner._NavAgentController.stoppingDistance)
			{
				_owner.ChangeState(Constants.ObjectState.AutoPlayerIdle, true, 0f);
				
				return;
			}
		}
		
		if (endOfWayPointAndDestroyMap)
		{
			_targets.Clear();
			
			if (isLastWayPoint)
			{
				SingletonGameObjectBase<FieldPlayManager>.Instance._autoPlayPathList.SetUseLastWayPoint();	
			}

			Vector3 nextWayPoint = SingletonGameObjectBase<FieldPlayManager>.Instance._autoPlayPathList.GetWaypoint( nearWaypointIndex + 1, ref endOfWayPointAndDestroyMap );
			
			//다음 목표가 있을 때
			if (endOfWayPointAndDestroyMap)
			{
				//목표 사이에 있는 선의 시작 점
				Vector3 originToNext = nextWayPoint - _owner._NavAgentController._Agent.transform.position;
				//목표 사이 선분의 벡터
				Vector3 originToWaypoint = nextWayPoint - waypoint;
				
				//목표사이 선분의 벡터보다 currentPos to nextWaypoint의 벡터가 더 길 경우
				if (originToNext.sqrMagnitude > originToWaypoint.sqrMagnitude)
				{
					_targets.Add(waypoint);
				}
				//다음 WayPoint 이전에 후퇴하는 경우가 생겨서 WayPoint를 건너뛰는 것을 방지
				_targets.Add(nextWayPoint);
			}
			else
			{
				_targets.Add(waypoint);
			}
		}
		else
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerIdle);
			
			return;
		}
		
		if (_targets.Count > 0)
		{
			SetNextDestination();
		}
		else
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerIdle);
			
			
		}
	}
	
	protected void SetNextDestination()
	{
		Vector3 dest = _targets[0];
		//처음 목표를 삭제.
		_targets.RemoveAt(0);
		
		//패스를 계산.
		NavMeshPath path = new NavMeshPath();
		_owner._NavAgentController._Agent.CalculatePath(dest, path);
		//path를 set
		_owner._NavAgentController._Agent.SetPath(path);
		
		//이동할 방향
		Vector3 diff = new Vector3(
			_owner._NavAgentController._Agent.pathEndPosition.x
			, _owner.transform.position.y
			, _owner._NavAgentController._Agent.pathEndPosition.z) - _owner.transform.position;
		
		// A destination straight above or below gives a zero vector; the current facing is used
		// then.
		if (diff == new Vector3(0, 0, 0))
		{
			diff = _owner.transform.forward;
		}
		
		diff = diff.normalized;
		// Only the direction counts; angularSpeed just scales how far along it LookAt aims.
		_owner.transform.LookAt(_owner.transform.position + diff * _owner._NavAgentController._Agent.angularSpeed);
	}
	
	/// <summary>
	/// Tests z within [min, max) and x left of the line interpolated by z.
	/// </summary>
	protected bool IsPointOnLine(Vector3 point, Vector3 linePoint1, Vector3 linePoint2)
	{
		float maxZ = linePoint1.z > linePoint2.z ? linePoint1.z : linePoint2.z;
		float minZ = linePoint1.z < linePoint2.z ? linePoint1.z : linePoint2.z;
		
		if (point.z < maxZ && point.z >= minZ)
		{
			if (point.x <= linePoint1.x + (linePoint2.x - linePoint1.x) * (point.z - linePoint1.z) / (linePoint2.z - linePoint1.z))
			{
				return true;
			}
		}
		
		return false;
	}

}
