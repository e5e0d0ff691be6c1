/*
 * A three-phase charge skill: Start, Loop, End. Start plays its animation and effect with the hole
 * stone attached to the owner. Loop hides the stone and runs the owner at twice its run speed
 * toward a destination fixed after the target delay, with obstacle avoidance turned off. End stops
 * movement, plays the end and hole effects and drops the stone at the owner's position, then
 * switches to ActorAttackDelay. Update runs the current phase only after the start delay, and the
 * Attack event restores the avoidance settings and distributes buffs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagmaLavaSkillAction3State : MonsterSkillStateBase
{
	public MagmaLavaSkillAction3State(MonsterRootBase owner) : base(owner) { }

	protected enum State
	{
		Start = 0,
		Loop = 1,
		End = 2,
	}

	protected State _state = State.Start;
	protected Vector3? _targetPos;
	protected ObstacleAvoidanceType _oriObstacleAvoidanceType;
	protected int _oriAvoidancePriority;
	/// <summary>
	/// Upper limit in seconds for the Loop phase. SetActionValue can override it.
	/// </summary>
	protected float _maxRunTime = 5f;
	protected float _runSpeedRatio = 2f;
	protected float _runTime = 0f;
	protected Vector3? _prevOwnerPosition;
	protected float _stayTime = 0f;
	protected SimpleEffect _startEffect;
	protected SimpleEffect _endEffect;
	protected SimpleEffect _endHoleEffect;

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(3);
	}

	public override void SetActionValue(params object[] args)
	{
		base.SetActionValue(args);
		// args[0] replaces the limit only if it is a boxed float above zero. For example, 3f sets
		// 3 seconds, while 0f or an int 3 leaves 5 seconds.
		if(args[0] is float && (float)args[0] > 0f)
		{
			_maxRunTime = (float)args[0];
		}
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		ChangeStartState();
		// Saved before Loop changes them, so the Attack event can put them back.
		_oriObstacleAvoidanceType = _owner._NavAgentController.obstacleAvoidanceType;
		_oriAvoidancePriority = _owner._NavAgentController.avoidancePriority;		
	}

	public override void TargetDelayAfterAction()
	{
		// The destination is fixed once, after the target delay. Later movement by the target does
		// not change it.
		// Without a target the point is a short way ahead of the owner.
		if(_owner._TargetObject != null)
			_prevOwnerPosition = _targetPos = _owner._TargetObject.transform.position;
		else
			_prevOwnerPosition = _targetPos = _owner.transform.position + (_owner.transform.forward * 5f * GameUtil._100GridTo1PointPositionRatio);
		NavMeshHit hit;
		if(NavMesh.SamplePosition(_targetPos.Value, out hit, 0.01f, NavMesh.AllAreas))	// 오차
		{
			// The previous-position tracker is seeded with the destination, so the first Loop
			// frame compares the owner against that point.
			_prevOwnerPosition = _targetPos = hit.position;
		}
		base.TargetDelayAfterAction();
	}

	public override void Update()
	{
		UpdateTargetDelay();
		// While the start delay is pending, no phase logic runs.
		if(_checkStartDelay)
		{
			UpdateDelay();
			return;
		}
		switch(_state)
		{
			case State.Start:
				UpdateStart();
				break;
			case State.Loop:
				UpdateLoop();
				break;
			case State.End:
				UpdateEnd();
				break;
		}
	}

	protected void DeleteStartEffect()
	{
		if(_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
			_startEffect = null;
		}
	}

	protected void DeleteEndEffect()
	{
		if(_endEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode());
			_endEffect = null;
		}
		if(_endHoleEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endHoleEffect.GetHashCode());
			_endHoleEffect = null;
		}
	}

	protected void ChangeStartState()
	{
		_state = State.Start;
		_owner._AnimationController.Play(GetSkillAnimationName() + "_start", _owner._AtkSpeed, WrapMode.Once, false);
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3_start"), "AssetBundleCacheAutoDelete", _owner.transform);
		_startEffect.SetAnimationSpeed(_owner._AtkSpeed);
		MagmaLava magmaLava = _owner as MagmaLava;
		if(magmaLava != null)
		{
			if(magmaLava._hole_stone != null)
			{
				// Attached at the owner's local origin, the stone follows the owner during Start.
				magmaLava._hole_stone.SetParent(_owner.transform);
				magmaLava._hole_stone.transform.localPosition = Vector3.zero;
			}
		}
		else
		{
			ObdeniaMagmaLava obdeniaMagmaLava = _owner as ObdeniaMagmaLava;
			if(obdeniaMagmaLava != null && obdeniaMagmaLava._hole_stone != null)
			{
				obdeniaMagmaLava._hole_stone.SetParent(_owner.transform);
				obdeniaMagmaLava._hole_stone.transform.localPosition = Vector3.zero;
			}
		}
	}

	protected void ChangeLoopState()
	{
		_state = State.Loop;
		_owner._AnimationController.Play(GetSkillAnimationName() + "_loop", _owner._AtkSpeed, WrapMode.Loop, false);
		DeleteStartEffect();
		MagmaLava magmaLava = _owner as MagmaLava;
		if(magmaLava != null)
		{
			if(magmaLava._hole_stone != null)
			{
				// The stone is moved under the effect manager and hidden, so the owner's charge
				// does not carry it along.
				magmaLava._hole_stone.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
				magmaLava._hole_stone._RootObject.SetActive(false);
			}
		}
		else
		{
			ObdeniaMagmaLava obdeniaMagmaLava = _owner as ObdeniaMagmaLava;
			if(obdeniaMagmaLava != null && obdeniaMagmaLava._hole_stone != null)
			{
				obdeniaMagmaLava._hole_stone.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
				obdeniaMagmaLava._hole_stone._RootObject.SetActive(false);
			}
		}
		_owner._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		// With no avoidance and priority 99, the agent neither steers around nor yields to other
		// agents during the charge.
		_owner._NavAgentController.avoidancePriority = 99;
		_owner._MoveController.MoveToTargetPositionConstVel(_targetPos.Value, 0.003f, _owner._RunSpeed * _runSpeedRatio);
	}

	protected void ChangeEndState()
	{
		_state = State.End;
		_owner._AnimationController.Play(GetSkillAnimationName() + "_end", _owner._AtkSpeed, WrapMode.Once, false);
		_endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3_end"), "AssetBundleCacheAutoDelete", _owner.transform);
		_endEffect.SetAnimationSpeed(_owner._AtkSpeed);
		_endHoleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3_hole"), "AssetBundleCacheAutoDelete", _owner.transform);
		_endHoleEffect.SetAnimationSpeed(_owner._AtkSpeed);
		MagmaLava magmaLava = _owner as MagmaLava;
		if(magmaLava != null)
		{
			if(magmaLava._hole_stone != null)
			{
				// The stone reappears wherever the charge stopped.
				magmaLava._hole_stone.transform.position = _owner.transform.position;
				magmaLava._hole_stone._RootObject.SetActive(true);
			}
		}
		else
		{
			ObdeniaMagmaLava obdeniaMagmaLava = _owner as ObdeniaMagmaLava;
			if(obdeniaMagmaLava != null && obdeniaMagmaLava._hole_stone != null)
			{
				obdeniaMagmaLava._hole_stone.transform.position = _owner.transform.position;
				obdeniaMagmaLava._hole_stone._RootObject.SetActive(true);
			}
		}
		_owner._MoveController.Stop();
	}

	protected void UpdateStart()
	{
		if(!_owner._AnimationController._IsPlaying)
		{
			// Without a live target the charge is skipped and the skill goes straight to End.
			if(_owner._TargetObject == null || _owner._TargetObject._IsDie)
			{
				ChangeEndState();
			}
			else
			{
				ChangeLoopState();
			}
		}
	}

	protected void UpdateLoop()
	{
		// The charge ends when the run time passes the limit or the move controller stops. Because
		// _runTime grows after this check, a 5-second limit can run one frame past 5.
		if(_runTime > _maxRunTime || !_owner._MoveController.IsMoving)
		{
			ChangeEndState();
		}
		else
		{
			_runTime += Time.deltaTime;
			// The owner counts as stuck when it moves 0.0005 or less in a frame. After more than 1
			// second of such frames in a row, the charge ends, and any real movement resets the
			// count.
			if(Vector3.Distance(_prevOwnerPosition.Value, _owner.transform.position) <= 0.0005f)
			{
				_stayTime += Time.deltaTime;
				if(_stayTime > 1f)
				{
					ChangeEndState();
				}
			}
			else
			{
				_stayTime = 0f;
			}
			_prevOwnerPosition = _owner.transform.position;
		}
	}

	protected void UpdateEnd()
	{
		if(!_owner._AnimationController._IsPlaying)
		{
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
		}
	}

	public override void Leave()
	{
		base.Leave();
		_targetPos = null;
		_prevOwnerPosition = null;
		_runTime = 0f;
		_stayTime = 0f;
		// Movement is stopped and the position trackers cleared, so a later use starts from the
		// Start phase with fresh values.
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);
		DeleteStartEffect();
		DeleteEndEffect();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch(animationEvent._AniEventType)
				{
					case AnimationEventType.StartAni:
						// The shadow is hidden from StartAni until EndAni.
						if(_owner._Shadow != null)
						{
							_owner._Shadow.SetActive(false);
						}
						result = true;
						break;
					case AnimationEventType.EndAni:
						if(_owner._Shadow != null)
						{
							_owner._Shadow.SetActive(true);
						}
						result = true;
						break;
					case AnimationEventType.Attack:
						_owner._NavAgentController.obstacleAvoidanceType = _oriObstacleAvoidanceType;
						_owner._NavAgentController.avoidancePriority = _oriAvoidancePriority;
						List<BuffEvent> attackBuffEvents = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents(attackBuffEvents);
						// This overload takes only the buff list, unlike the positioned call used
						// by the line-sweep skill.
						SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(attackBuffEvents);
						result = true;
						break;
				}
				break;
			case CommonEventType.BuffEvent:
				// Buff events during the charge are reported as handled, so base.OnMessage never
				// sees them.
				if(_state == State.Loop)
				{
					result = true;
				}
				break;
		}
		if(result)
		{
			return true;
		}
		return base.OnMessage(senderObj, evt);
	}
}
