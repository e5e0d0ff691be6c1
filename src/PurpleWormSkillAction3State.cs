/*
 * Runs the purple worm's third skill, in which it goes underground, travels to a fixed point and
 * comes back up. Update first lets the base class handle target and start delays, then drives
 * three phases. Start plays the opening animation. Loop moves the owner toward the point fixed in
 * TargetDelayAfterAction with obstacle avoidance turned off. End plays the closing animation
 * before the owner changes to ActorAttackDelay. The hole stone moves with the phases, effects are
 * created per phase and removed in Leave, the Attack event restores the saved avoidance settings
 * and sends the skill's buffs, and incoming buff events are swallowed during Loop.
 */
using System.Collections.Generic;
using UnityEngine;

public class PurpleWormSkillAction3State : MonsterSkillStateBase
{
	protected enum State
	{
		Start,
		Loop,
		End
	}

	/// <summary>
	/// Replaced by SetActionValue when its first argument is a positive float; Loop ends once
	/// _runTime passes this.
	/// </summary>
	protected float _maxRunTime = 5.0f; //구멍에서 돌아다니는 시간
	protected State _state = State.Start; //상태값
	protected float _runSpeedRatio = 2; //뛰어갈 때 속도
	/// <summary>
	/// Set in TargetDelayAfterAction and read with .Value when Loop starts, so that call must come
	/// before ChangeLoopState; Leave clears it.
	/// </summary>
	protected Vector3? _targetPos = null; //뛰어가야하는 위치값
	/// <summary>
	/// Saved in StartSkillAnimation and written back to the nav agent when the Attack event
	/// arrives.
	/// </summary>
	protected ObstacleAvoidanceType _oriObstacleAvoidanceType; //원래 회피 타입
	protected int _oriAvoidancePriority;  //원래 회피 우선도

	protected float _runTime = 0; //뛴 시간
	/// <summary>
	/// Starts out equal to _targetPos, then holds the owner's position from the previous Loop frame
	/// for the stuck check.
	/// </summary>
	protected Vector3? _prevOwnerPosition = null; //이전 위치
	protected float _stayTime = 0; //멈춰있는 시간

	protected SimpleEffect _startEffect = null; //시작 복수형 이펙트
	protected SimpleEffect _endEffect = null; //끝 복수형 이펙트
	protected SimpleEffect _endHoleEffect = null; //끝 지면 이펙트

	public PurpleWormSkillAction3State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(3);
	}

	public override void SetActionValue(params object[] args)
	{
		base.SetActionValue(args);

		//3번 : 시간
		if(args[0] is float && (float)args[0] > 0)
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
		// base.StartSkillAnimation is not called; this state plays its own phase animations.
		ChangeStartState();
		
		//회피 타입 저장
		_oriObstacleAvoidanceType = _owner._NavAgentController.obstacleAvoidanceType;
		_oriAvoidancePriority = _owner._NavAgentController.avoidancePriority;
	}

	public override void TargetDelayAfterAction()
	{
		// Fixes the destination once, so the worm heads where the target stood, not where it moves
		// later.
		// Without a target the point is a short way ahead of the owner.
		if(_owner._TargetObject != null)
			_prevOwnerPosition = _targetPos = _owner._TargetObject.transform.position;
		else
			_prevOwnerPosition = _targetPos = _owner.transform.position + (_owner.transform.forward * 5f * GameUtil._100GridTo1PointPositionRatio);
		
		// The point is snapped to a NavMesh position within 0.01 on any area (mask -1); if none is
		// that close, the unsnapped point is kept. Both fields get the same value, so the first
		// Loop frame measures movement from the destination.
		NavMeshHit navMeshHit;
		if(NavMesh.SamplePosition(_targetPos.Value , out navMeshHit , 0.01f , -1))
		{
			_prevOwnerPosition = _targetPos = navMeshHit.position;
		}
		
		base.TargetDelayAfterAction();
	}

	public override void Update()
	{
		// Base target-delay handling runs every frame; while _checkStartDelay is set, no phase
		// advances.
		UpdateTargetDelay();

		if(_checkStartDelay)
		{
			UpdateDelay();
			return;
		}

		switch(_state)
		{
			case State.Start :
				UpdateStart();
				break;
				
			case State.Loop :
				UpdateLoop();
				break;

			case State.End :
				UpdateEnd();
				break;
		}
	}

	//시작 삭제
	protected void DeleteStartEffect()
	{
		if(_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode() , 0);
			_startEffect = null;
		}
	}

	//끝 삭제
	protected void DeleteEndEffect()
	{
		if(_endEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode() , 0);
			_endEffect = null;
		}
		
		if(_endHoleEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endHoleEffect.GetHashCode() , 0);
			_endHoleEffect = null;
		}
	}

	//시작 상태로 상태값 바꾸기
	protected void ChangeStartState()
	{
		_state = State.Start;
		_owner._AnimationController.Play(GetSkillAnimationName() + "_start" , _owner._AtkSpeed , WrapMode.Once , false);

		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3_start") , "AssetBundleCacheAutoDelete" , _owner.transform);
		_startEffect.SetAnimationSpeed(_owner._AtkSpeed);
		
		//돌 부모 바꾸기
		PurpleWorm purpleWorm = _owner as PurpleWorm;
		// During Start the hole stone becomes a child of the owner at its local origin; for
		// ObdeniaPurpleWorm this happens only when it has a stone.
		if(purpleWorm != null)
		{
			purpleWorm._hole_stone.SetParent(_owner.transform);
			purpleWorm._hole_stone.transform.localPosition = Vector3.zero;
		}
		else
		{
			ObdeniaPurpleWorm obdeniaPurpleWorm = _owner as ObdeniaPurpleWorm;
			if(obdeniaPurpleWorm != null && obdeniaPurpleWorm._hole_stone != null)
			{
				obdeniaPurpleWorm._hole_stone.SetParent(_owner.transform);
				obdeniaPurpleWorm._hole_stone.transform.localPosition = Vector3.zero;
			}
		}
	}

	//계속 상태로 상태값 바꾸기
	protected void ChangeLoopState()
	{
		_state = State.Loop;
		_owner._AnimationController.Play(GetSkillAnimationName() + "_loop" , _owner._AtkSpeed , WrapMode.Loop , false);

		DeleteStartEffect();

		//돌 부모 바꾸기
		PurpleWorm purpleWorm = _owner as PurpleWorm;
		if(purpleWorm != null)
		{
			// During Loop the stone is moved under EffectManager's transform and hidden, so it
			// does not travel with the owner.
			purpleWorm._hole_stone.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
			purpleWorm._hole_stone._RootObject.SetActive(false);
		}
		else
		{
			ObdeniaPurpleWorm obdeniaPurpleWorm = _owner as ObdeniaPurpleWorm;
			if(obdeniaPurpleWorm != null && obdeniaPurpleWorm._hole_stone != null)
			{
				obdeniaPurpleWorm._hole_stone.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
				obdeniaPurpleWorm._hole_stone._RootObject.SetActive(false);
			}
		}

		// With avoidance off the owner steers around no one, and at priority 99 agents with a
		// smaller priority number ignore it in their own avoidance. Speed is the run speed times
		// _runSpeedRatio, 2 by default.
		_owner._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		_owner._NavAgentController.avoidancePriority = 99;
		_owner._MoveController.MoveToTargetPositionConstVel(_targetPos.Value , 0.003f , _owner._RunSpeed * _runSpeedRatio);
	}

	//끝 상태로 상태값 바꾸기
	protected void ChangeEndState()
	{
		_state = State.End;
		_owner._AnimationController.Play(GetSkillAnimationName() + "_end" , _owner._AtkSpeed , WrapMode.Once , false);

		_endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3_end") , "AssetBundleCacheAutoDelete" , _owner.transform);
		_endEffect.SetAnimationSpeed(_owner._AtkSpeed);
		_endHoleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("3_hole") , "AssetBundleCacheAutoDelete" , _owner.transform);
		_endHoleEffect.SetAnimationSpeed(_owner._AtkSpeed);

		//돌 부모 바꾸기
		PurpleWorm purpleWorm = _owner as PurpleWorm;
		if(purpleWorm != null)
		{
			// The stone is placed at the owner's current world position and shown again, still
			// parented under EffectManager.
			purpleWorm._hole_stone.transform.position = _owner.transform.position;
			purpleWorm._hole_stone._RootObject.SetActive(true);
		}
		else
		{
			ObdeniaPurpleWorm obdeniaPurpleWorm = _owner as ObdeniaPurpleWorm;
			if(obdeniaPurpleWorm != null && obdeniaPurpleWorm._hole_stone != null)
			{
				obdeniaPurpleWorm._hole_stone.transform.position = _owner.transform.position;
				obdeniaPurpleWorm._hole_stone._RootObject.SetActive(true);
			}
		}		

		// Movement stops whether End was reached by arrival, timeout, being stuck or a missing
		// target.
		_owner._MoveController.Stop();
	}

	//시작 상태 업데이트
	protected void UpdateStart()
	{
		if(_owner._AnimationController._IsPlaying == false)
		{
			// A missing or dead target sends Start straight to End, with no movement at all.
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

	//계속 상태 업데이트
	protected void UpdateLoop()
	{
		//정해진 시간이나 도착 했으면 끝 상태로
		if(_runTime > _maxRunTime || _owner._MoveController.IsMoving == false)
		{
			ChangeEndState();
		}
		else
		{
			_runTime += Time.deltaTime;
			
			//멈춰있으면 몇 초후 끝으로
			if(Vector3.Distance(_prevOwnerPosition.Value ,_owner.transform.position) <= 0.0005f)
			{
				_stayTime += Time.deltaTime;
				
				if(_stayTime > 1)
				{
					ChangeEndState();
				}
			}
			else
			{
				_stayTime = 0;
			}
			
			_prevOwnerPosition = _owner.transform.position;
		}
	}

	//끝 상태 업데이트
	protected void UpdateEnd()
	{
		if(_owner._AnimationController._IsPlaying == false)
		{
			// The state ends only after the End animation has finished.
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
		}
	}

	public override void Leave()
	{
		base.Leave();
		
		// Cleared so the next use depends on TargetDelayAfterAction setting them again.
		_targetPos = null;
		_prevOwnerPosition = null;
		_runTime = 0;
		_stayTime = 0; 

		_owner._MoveController.Stop();
		// Both the move controller and the nav agent are stopped, in case Leave comes in the
		// middle of Loop.
		_owner._NavAgentController.Stop(false);
		
		DeleteStartEffect();
		DeleteEndEffect();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent ae = evt as AnimationEvent;

				switch(ae._AniEventType)
				{
					//그림자 끄기
					case AnimationEventType.StartAni:
						// The shadow is hidden from StartAni until EndAni; both cases return
						// without calling base.OnMessage.
						if(_owner._Shadow != null)
						{
							_owner._Shadow.SetActive(false);
						}

						return true;

					//그림자 켜기
					case AnimationEventType.EndAni:
						if(_owner._Shadow != null)
						{
							_owner._Shadow.SetActive(true);
						}

						return true;

					//어택
					case AnimationEventType.Attack:
						//회피 우선도 등 원래 설정으로 되돌림
						_owner._NavAgentController.obstacleAvoidanceType = _oriObstacleAvoidanceType;
						// These undo the avoidance changes that ChangeLoopState made.
						_owner._NavAgentController.avoidancePriority = _oriAvoidancePriority;

						//버프 이벤트 분배
						List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents(buffEvents);
						// Sent through the one-argument AutoDistributionBuffs, with no position or
						// direction given.
						SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);

						return true;
				}
				break;

			case CommonEventType.BuffEvent:
				//계속상태에서는 버프 이벤트 비워버리기
				if(_state == State.Loop)
				{
					// Returning true here means base.OnMessage never sees buff events during Loop.
					return true;
				}
				break;
		}

		return base.OnMessage(senderObj , evt);
	}
}
