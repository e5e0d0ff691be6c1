using UnityEngine;

/// <summary>
/// Self move of an actor. A move given a speed goes straight, as for any object (through the
/// actor's move controller, so on its nav agent); a move to a target or a position without a
/// speed goes along the nav mesh path at the actor's move speed, following a moving target, and
/// ends (MoveEvent Complete) within the complete distance.
/// </summary>
public class ActorSelfMove : ObjectSelfMove, ObjectMove.ISelfMove
{
	protected Actor _actor;

	//! 네비 경로 이동 중.
	protected bool _isPathMove;

	public ActorSelfMove(Actor actor) : base(actor)
	{
		_actor = actor;
	}

	public new void MoveToTargetObject(ObjectBase targetObject, float completeDistance, float? speed = null)
	{
		if (speed.HasValue || targetObject == null)
		{
			StopPath();
			base.MoveToTargetObject(targetObject, completeDistance, speed);
			return;
		}

		Stop();
		_moveType = ObjectMove.MoveType.MoveToTargetObject;
		_targetObject = targetObject;
		Actor targetActor = targetObject as Actor;
		_completeValue = targetActor != null ? targetActor._Radius + completeDistance : completeDistance;
		StartPath(targetObject.transform.position);
	}

	public new void MoveToTargetPosition(Vector3 targetPos, float completeDistance, float? speed = null, bool isLookAt = true)
	{
		if (speed.HasValue)
		{
			StopPath();
			base.MoveToTargetPosition(targetPos, completeDistance, speed, isLookAt);
			return;
		}

		Stop();
		_moveType = ObjectMove.MoveType.MoveToTargetPosition;
		_targetPos = targetPos;
		_completeValue = completeDistance;
		StartPath(targetPos);
	}

	protected void StartPath(Vector3 destination)
	{
		NavAgentController agent = _actor._NavAgentController;
		if (agent == null || !agent.enabled)
		{
			Stop();
			return;
		}

		agent.speed = _actor._MoveSpeed;
		agent.Resume();
		agent.SetDestination(destination);
		_isPathMove = true;
		_isMoving = true;
	}

	protected void StopPath()
	{
		if (_isPathMove && _actor._NavAgentController != null)
		{
			_actor._NavAgentController.ResetPath();
		}
		_isPathMove = false;
	}

	public new void Update()
	{
		if (!_isPathMove)
		{
			base.Update();
			return;
		}

		if (_moveType == ObjectMove.MoveType.MoveToTargetObject)
		{
			// 타겟 오브젝트 삭제로 이동 중단
			if (_targetObject == null)
			{
				Stop();
				_owner.OnMessage(_owner, new MoveEvent(MoveEventType.Cancel));
				return;
			}

			_targetPos = _targetObject.transform.position;
			_actor._NavAgentController.SetDestination(_targetPos);
		}

		if (Vector3.Distance(_owner.transform.position, _targetPos) <= _completeValue)
		{
			Stop();
			_owner.OnMessage(_owner, new MoveEvent(MoveEventType.Complete));
		}
	}

	public new void Stop()
	{
		StopPath();
		base.Stop();
	}
}
