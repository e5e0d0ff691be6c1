/*
 * Short sidestep used when the owner is stuck, lasting at most 0.3 seconds. The owner runs
 * forward, and if the navmesh edge ahead is closer than one frame's step, it commits to a sideways
 * or backward escape direction. The detour ends when time runs out or when a path can be
 * calculated from a point ahead of the owner. It also ends at once if there is no nav controller
 * or its destination is the zero vector. Each ending switches back to the state given through
 * SetActionValue. Leave clears that state, so entering without an ObjectState argument returns to
 * None.
 */
using System;
using UnityEngine;
using Constants;



public class AutoBattlePlayerDetourState : AutoBattlePlayerStateBase
{
	//탈출시 이동 시간
	protected float				_moveTime			= 0.0f;
	protected bool				_bEscapeMove		= false;
	protected Vector3			_dir				= Vector3.zero;
	//돌아갈때 하던 행동
	protected Constants.ObjectState	_returnState		= ObjectState.None;

	public AutoBattlePlayerDetourState(Player owner) : base(owner)
	{
		
	}

	public override void SetActionValue(params object[] args)
    {
        // Only an ObjectState first argument is taken; anything else keeps the current return
        // state. An empty args array throws on the index.
        if (args[0] is ObjectState)
        {
			_returnState = (ObjectState)args[0];
        }
    }

	public override void Enter()
	{
		// Enter does not call base.Enter. The 0.3 s budget also sizes the sideways probes below.
		_moveTime = 0.3f;

		_owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString());
		_owner._NavAgentController.speed = _owner._RunSpeed;
	}

	public override void Update()
	{
		if ( _owner._NavAgentController == null || _owner._NavAgentController.destination == Vector3.zero)
		{
			DetourChaseEnd();
			return;
		}

		// 회피를 위한 움직임을 계산한다.
		float Movement = _owner._RunSpeed * Time.deltaTime;
		// The escape direction is chosen once per detour; after that every frame moves along _dir.
		if (_bEscapeMove == false)
		{
			Vector3 nextMoveDirection = Vector3.zero;
			nextMoveDirection = (_owner._NavAgentController.destination - _owner.transform.position);
			if (nextMoveDirection == Vector3.zero)
				nextMoveDirection = _owner.transform.forward;
			nextMoveDirection = nextMoveDirection.normalized;

			Vector3 navEndPoint = Vector3.zero;
			// Probe point one frame's run ahead of the owner; e.g. _RunSpeed 5 at 60 fps puts it
			// about 0.083 units forward.
			navEndPoint = _owner.transform.position + _owner._RunSpeed * Time.deltaTime * _owner.transform.forward;
            UnityEngine.NavMeshHit hit;
			if (UnityEngine.NavMesh.FindClosestEdge(navEndPoint, out hit, _owner._NavAgentController.walkableMask))
			{
				float dist = Vector3.Distance(hit.position, _owner._NavAgentController._Agent.transform.position);
				// Escape only when the nearest navmesh edge is nearer than this frame's step.
				if (Movement > dist)
				{
					// Side probes reach _RunSpeed * _moveTime to the right and left, e.g. 5 * 0.3
					// = 1.5 units. Each is then snapped to the navmesh within one frame's step.
					Vector3 leftEndPos = _owner.transform.position + _owner._RunSpeed * _moveTime * _owner.transform.right;
					Vector3 rightEndPos = _owner.transform.position + _owner._RunSpeed * _moveTime * (-_owner.transform.right);

					UnityEngine.NavMeshHit outLeft;
                    UnityEngine.NavMesh.SamplePosition(leftEndPos, out outLeft, Movement, _owner._NavAgentController.walkableMask);

					UnityEngine.NavMeshHit outRight;
                    UnityEngine.NavMesh.SamplePosition(rightEndPos, out outRight, Movement, _owner._NavAgentController.walkableMask);

					float leftDist = Vector3.Distance(outLeft.position, _owner._NavAgentController.destination);
					float rightDist = Vector3.Distance(outRight.position, _owner._NavAgentController.destination);
					// Take the side whose snapped point is closer to the nav destination; an exact
					// tie backs straight away.
					if (rightDist < leftDist)
					{
						_dir = (outRight.position - _owner.transform.position);
					}
					else if (rightDist > leftDist)
					{
						_dir = (outLeft.position - _owner.transform.position);
					}
					else
					{
						_dir = -_owner.transform.forward;
					}

					_dir.Normalize();
					_bEscapeMove = true;
				}
			}
		}

        if (_bEscapeMove)
        {
            // _dir is normalized, so either branch moves Movement units this frame.
            _owner._MoveController.Move(_dir * Movement);
        }
        else
        {
            _owner._MoveController.Move(_owner.transform.forward * Movement);
        }

		// 탈출 시간을 감소 시킨다.
		_moveTime -= Time.deltaTime;

		// 바로 붙어 있어서 컨트롤러의 길찾기가 실패했거나. 벽에 붙어있으면 탈출 상태를 종료한다.
		if (_moveTime <= 0.0f || IsAbleMove())
		{
			// Runs after this frame's move, so the owner always takes at least one step before
			// leaving.
			DetourChaseEnd();
		}

	}

	protected void DetourChaseEnd()
	{
		// Resets the escape data so the next detour picks a fresh direction.
		_bEscapeMove = false;
		_dir = Vector3.zero;
		_owner.ChangeState(_returnState);
	}

	protected bool IsAbleMove()
	{
        UnityEngine.NavMeshPath navPath = new UnityEngine.NavMeshPath();
        // A successful path calculation from _Radius + 1 units ahead ends the detour early.
        if (_owner._NavAgentController._Agent.CalculatePath(_owner.transform.position + _owner.transform.forward * (_owner._Radius + 1.0f), navPath))
        {
            return true;
        }

		return false;
	}


	public override void Leave()
	{
		_returnState = ObjectState.None;
	}

}
