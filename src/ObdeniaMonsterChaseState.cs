/*
 * Chases the monster's target into attack range and watches for getting stuck. Enter starts the
 * run animation, the move and a position check. Update goes to ActorReadyOrder when the target is
 * missing or dead. While a path exists and the bodies are at least 0.02 apart, it switches to
 * ActorDetourChase after two seconds of slow movement or when the position checker reports
 * staying. A MoveEvent either hands off to ActorNextActionThink or, when playing by order,
 * re-issues the move.
 */
using UnityEngine;

public class ObdeniaMonsterChaseState : ObdeniaBaseMonsterState
{
	protected float _curStayTime;

	protected float _curSlowTime;

	protected Vector3 _prevPosition = Vector3.zero;

	public ObdeniaMonsterChaseState(MonsterRootBase owner)
		: base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		if (args[0] is float)
		{
			// The first argument is scaled by 0.01, so 150 gives a range of 1.5. A non-float first
			// argument leaves the range unchanged.
			_owner._DetectAttackRange = (float)args[0] * 0.01f;
		}
	}

	public override void Enter()
	{
		if (_owner._TargetObject != null)
		{
			_owner._AnimationController.Play(EnumHelper.FastToString(Constants.ActorCommonAniName.run_001), _owner._AtkSpeed, WrapMode.Loop);
			_owner.transform.LookAt(_owner._TargetObject.transform);
			_owner._MoveController.MoveToTargetObject(_owner._TargetObject, _owner._DetectAttackRange);
		}
		// Resets the stuck timers and starts the position checker here, so every chase starts
		// fresh.
		_prevPosition = _owner.transform.position;
		_curStayTime = 0f;
		_curSlowTime = 0f;
		_owner._PositionChecker.StartCheck(_owner.transform.position);
	}

	public override void Update()
	{
		base.Update();
		if (_owner._TargetObject == null || _owner._TargetObject._IsDie)
		{
			_owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
			return;
		}
		if (_owner._TargetObject != null && _owner._NavAgentController._Agent.hasPath)
		{
			// Edge-to-edge gap: centre distance minus both radii. SpeedCheck only runs while this
			// gap is at least 0.02, so close frames neither add to nor reset _curSlowTime.
			float distance = Vector3.Distance(_owner._TargetObject.transform.position, _owner.transform.position) - _owner._Radius - _owner._TargetObject._Radius;
			if (distance >= 0.02f && (SpeedCheck() || StayCheck()))
			{
				_owner.ChangeState(Constants.ObjectState.ActorDetourChase);
			}
		}
		_prevPosition = _owner.transform.position;
	}

	protected bool SpeedCheck()
	{
		// Counts as slow when velocity falls below half the agent speed. For example, speed 4 and
		// velocity 1.5 gives a shortfall of 2.5, which is more than 2.
		if (_owner._NavAgentController._Agent.speed - _owner._NavAgentController._Agent.velocity.magnitude > _owner._NavAgentController._Agent.speed * 0.5f)
		{
			_curSlowTime += Time.deltaTime;
		}
		else
		{
			_curSlowTime = 0f;
		}
		if (_curSlowTime >= 2f)
		{
			return true;
		}
		return false;
	}

	protected bool StayCheck()
	{
		return _owner._PositionChecker._IsStay;
	}

	public override void Leave()
	{
		// Ends the position check started in Enter and stops movement.
		_owner._PositionChecker.CleanCheck();
		_owner._MoveController.Stop();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.MoveEvent:
		{
			bool isPlayingByOrder = _owner.IsPlayingByOrder();
			if (!isPlayingByOrder)
			{
				_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
			}
			else if (_owner._TargetObject != null)
			{
				_owner.transform.LookAt(_owner._TargetObject.transform);
				_owner._MoveController.MoveToTargetObject(_owner._TargetObject, _owner._DetectAttackRange);
			}
			result = true;
			break;
		}
		}
		return result;
	}
}
