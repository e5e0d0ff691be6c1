/*
 * Makes a monster back away a short distance from its target. Enter plays the run clip at attack
 * speed and steps outward from the target in 0.005 increments, sampling the NavMesh to find the
 * farthest reachable point within _runAwayLength. It then issues a single MoveToTargetPosition.
 * The state returns to ActorNextActionThink after two seconds, after 0.2 seconds without movement,
 * or on a move cancel or completion. IsAbleChange refuses entry while _awayCount is zero or less.
 */
using UnityEngine;

public class MonsterRunAwayState : BaseMonsterState
{
	protected const float _MaxBlockedTime = 0.2f;
	protected readonly float _LimitRunAwayTime = 2f;

	protected int _awayCount = 1; // 몬스터가 회피 해야 하는 남은 횟수.
	protected bool _checkMoveBlocked = true; // 최초 설정 이후 몬스터의 위치가 바뀌지 않은 시간으로 행동을 제한한다.

	protected float _currentRunAwayTime;
	protected float _runAwayLength = 0.02f; // 몬스터가 공격받아 도망 쳐야 하는 거리. 단위는 Meter.
	protected Vector3 _oldPosition;
	protected float _positionBlockedTime;
	
	public MonsterRunAwayState(MonsterRootBase owner)
		: base(owner)
	{
	}

	public override bool IsAbleChange()
	{
		bool isAble = true;

		// Only this counter decides; it starts at 1 and is not changed in this class.
		if (_awayCount <= 0)
		{
			isAble = false;
		}

		return isAble;
	}

	public override void SetActionValue(params object[] args)
	{
		// 몬스터가 이동해야하는 기본이동속도 대비 이동할 거리 비. (50% -> 0.5f 일때 기본속도에 50%소비해서 움직일 거리)

		_runAwayLength = (float)args[0] * 0.01f;
	}

	public override void Enter()
	{
		base.Enter();

		_currentRunAwayTime = 0f;

		if (_owner._TargetObject == null)
		{
			// Without a target there is no direction to flee, so it leaves before any animation or
			// movement.
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
			return;
		}
		_owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString(), _owner._AtkSpeed);

		// 전체 이동량을 하나로 만들어 최대한 짧은 거리로 잡는다.
		Vector3 currentPos = _owner.transform.position;
		Vector3 oldPos = currentPos;
		Vector3 dir = (_owner.transform.position - _owner._TargetObject.transform.position).normalized;
		float accumulatedLength = 0.0f;
		float checkUnit = 0.005f;

		// Each step samples within one step's radius. The loop stops when a sample misses the mesh
		// or returns the same point as the previous sample. A length of 0.02 takes about five
		// samples.
		while (accumulatedLength <= _runAwayLength)
		{
			accumulatedLength += checkUnit;

			Vector3 targetPoint = _owner.transform.position + ((dir) * accumulatedLength);

			NavMeshHit hit;
			if (NavMesh.SamplePosition(targetPoint, out hit, checkUnit, _owner._NavAgentController.walkableMask))
			{
				oldPos = currentPos;
				currentPos = hit.position;

				if (oldPos == currentPos)
				{
					break;
				}
			}
			else
			{
				break;
			}
		}

		// The single move is issued to the last valid point, with a 0.005 stop distance.
		_owner._MoveController.MoveToTargetPosition(currentPos, 0.005f, null);
	}

	public override void Update()
	{
		if (_currentRunAwayTime >= _LimitRunAwayTime)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
		}
		else
		{
			_currentRunAwayTime += Time.deltaTime;

			if (CheckMoveBlocked())
			{
				_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
			}
		}
	}

	protected bool CheckMoveBlocked()
	{
		Transform myTrans = _owner.transform;

		// This is the squared distance moved since the previous check, not a true speed.
		float moveSpeed = (myTrans.position - _oldPosition).sqrMagnitude;

		// Movement below 1e-7 squared counts as standing still, and 0.2 seconds of that in a row
		// counts as blocked.
		if (moveSpeed < 0.0000001f)
		{
			_positionBlockedTime += Time.deltaTime;

			float maxTimer = _MaxBlockedTime;

			if (_positionBlockedTime < maxTimer)
			{
				_oldPosition = myTrans.position;
				return false;
			}
			else
			{
				_positionBlockedTime = 0f;
				_oldPosition = myTrans.position;
				return true;
			}
		}
		else
		{
			_positionBlockedTime = 0f;
			_oldPosition = myTrans.position;
			return false;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isConsumed = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.MoveEvent:
				MoveEvent moveEvent = evt as MoveEvent;

				switch (moveEvent._moveEventType)
				{
					// Both a cancelled move and a finished move end the run-away.
					case MoveEventType.Cancel:
					case MoveEventType.Complete:
						_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
						isConsumed = true;
						break;
				}
				break;
		}

		if (isConsumed)
		{
			return true;
		}

		return base.OnMessage(senderObj, evt);
	}
}
