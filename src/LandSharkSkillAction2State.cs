/*
 * Runs the land shark's second skill as a three-phase charge: a start animation, a looping run
 * toward a point fixed during target delay, and an end animation that hands off to attack delay.
 * Update advances the phase through _state once the base start delay is over. During the run the
 * nav agent's obstacle avoidance is turned off and its priority changed; the original values are
 * kept in nullable fields and restored when the Attack animation event fires. The start, loop and
 * end effects are moved under the effect manager's object, and any that remain are deleted on
 * Leave.
 */
using UnityEngine;
using Network;
using System.Collections.Generic;
using ProtocolBuffer;

public class LandSharkSkillAction2State : MonsterSkillStateBase
{
	protected enum State
	{
		Start,
		Loop,
		End,
	}
		
	protected LandSharkSkillAction2State.State _state;	
	protected Vector3? _targetPos;
	/// <summary>
	/// Nullable so ChangeLoopState can tell whether the agent's original avoidance values were
	/// already saved; null means they have not been captured yet.
	/// </summary>
	protected ObstacleAvoidanceType? _oriObstacleAvoidanceType;
	protected int? _oriAvoidancePriority;
	
	//info
	protected float _maxRunTime = 5f;
	protected float _runSpeedRatio = 6f;
	
	protected float _runTime;
	/// <summary>
	/// Owner position from the previous loop update, used to detect that the charge has stalled.
	/// </summary>
	protected Vector3? _prevOwnerPosition;
	protected float _stayTime;
	protected SimpleEffect _startEffect;
	protected SimpleEffect _loopEffect;
	protected SimpleEffect _endEffect;
	
	//Constructor
	public LandSharkSkillAction2State(MonsterRootBase owner) : base(owner) { }
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	//Enter
	public override void Enter()
	{
		base.Enter();
	}
	/// <summary>
	/// Replaces the base start with ChangeStartState, which begins the three-phase charge.
	/// </summary>
	public override void StartSkillAnimation()
	{
		ChangeStartState();
	}
	public override void TargetDelayAfterAction()
	{
		// The default goal is 5 grid units ahead of the owner, converted with GameUtil's grid
		// ratio; a target's position replaces it when a target exists.
		_prevOwnerPosition = _targetPos = _owner.transform.position + (_owner.transform.forward * 5f * GameUtil._100GridTo1PointPositionRatio);
		if(_owner._TargetObject != null)
			_prevOwnerPosition = _targetPos = _owner._TargetObject.transform.position;
		
		NavMeshHit navMeshHit;
		// Snaps the goal to the nearest NavMesh point within one grid unit across all areas (mask
		// -1); if no point is found, the unsnapped goal is kept.
		if(NavMesh.SamplePosition(_targetPos.Value, out navMeshHit, GameUtil._100GridTo1PointPositionRatio, -1))
			_prevOwnerPosition = _targetPos = navMeshHit.position;

		// Turns the owner to face the goal before the base finishes the target delay.
		_owner.transform.LookAt(_targetPos.Value);
		
		base.TargetDelayAfterAction();
	}
	
	//Update
	public override void Update()
	{
		// While the base start delay is active, no phase logic runs.
		UpdateTargetDelay();
		if(_checkStartDelay)
		{
			UpdateDelay();
			return;
		}
		
		switch(_state)
		{
		case LandSharkSkillAction2State.State.Start: UpdateStart(); break;
		case LandSharkSkillAction2State.State.Loop: UpdateLoop(); break;
		case LandSharkSkillAction2State.State.End: UpdateEnd(); break;
		}		
	}	
	
	protected void ChangeStartState()
	{
		_state = LandSharkSkillAction2State.State.Start;
		
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop();
		
		_owner._AnimationController.Play(GetSkillAnimationName() + "_start", WrapMode.Once);

		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_start"), "AssetBundleCacheAutoDelete", _owner.transform);
		// Created at the owner, the effect is then moved under the effect manager's object, out of
		// the owner's hierarchy.
		_startEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
	}	
	protected void ChangeLoopState()
	{
		_state = LandSharkSkillAction2State.State.Loop;

		_owner._AnimationController.Play(GetSkillAnimationName() + "_loop_002", WrapMode.Loop);
		// Saved only while still null, so re-entering the loop never overwrites the original with
		// the already altered value.
		if(_oriObstacleAvoidanceType == null)
			_oriObstacleAvoidanceType = _owner._NavAgentController.obstacleAvoidanceType;
		_owner._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		if(_oriAvoidancePriority == null)
			_oriAvoidancePriority = _owner._NavAgentController.avoidancePriority;
		// With avoidance off, the agent does not steer around other agents; in Unity, 99 is the
		// lowest avoidance priority.
		_owner._NavAgentController.avoidancePriority = 99;
		_owner._MoveController.MoveToTargetPositionConstVel(_targetPos.Value, 0.003f, 0.2f);

		// Turning off looping on the start effect's particles lets them finish their current cycle
		// instead of repeating.
		if(_startEffect != null && _startEffect._ParticleController != null)
		{
			foreach(ParticleSystem particle in _startEffect._ParticleController._ParticleSystems)
				particle.loop = false;
			
			if(_startEffect.animation != null)
				_startEffect.animation.Stop();
		}
		
		_loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_loop"), "AssetBundleCacheAutoDelete", _owner.transform);
		_loopEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);

		// The loop effect is placed at the charge goal, not at the owner.
		_loopEffect.transform.position = _targetPos.Value;
	}
	protected void ChangeEndState()
	{
		_state = LandSharkSkillAction2State.State.End;
		
		_owner._AnimationController.Play(GetSkillAnimationName() + "_end", WrapMode.Once);
		_owner._MoveController.Stop();
		
		if(_loopEffect != null)
		{
			// The loop effect is removed as the end effect replaces it; deletion passes the
			// effect's hash code.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode());
			_loopEffect = null;
		}
		
		_endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_end"), "AssetBundleCacheAutoDelete", _owner.transform);
		_endEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
	}

	protected void UpdateStart()
	{
		// When the start clip finishes, the run begins only against a live target; without one the
		// state skips straight to the end phase.
		if(_owner._AnimationController._IsPlaying == false)
		{
			if(_owner._TargetObject == null || _owner._TargetObject._IsDie)
			{
				ChangeEndState();
				return;
			}

			ChangeLoopState();
		}		
	}
	protected void UpdateLoop()
	{
		// Either limit ends the run: total run time above _maxRunTime, or the move controller
		// reporting that it is no longer moving.
		if(_maxRunTime < _runTime || _owner._MoveController.IsMoving == false)
		{
			ChangeEndState();
			return;
		}
		
		_runTime += Time.deltaTime;
		
		// Movement of 0.0005 or less since the last update counts as standing still. More than 1 s
		// of this (about 61 updates at 60 fps) ends the run, and any real movement resets the
		// timer.
		if(Vector3.Distance(_prevOwnerPosition.Value, _owner.transform.position) <= 0.0005f)
		{
			_stayTime += Time.deltaTime;
			if(_stayTime > 1f)
				ChangeEndState();
		}
		else
			_stayTime = 0f;
		
		// Runs even after a stall ends the phase, refreshing the reference point for the next
		// comparison.
		_prevOwnerPosition = _owner.transform.position;
	}
	protected void UpdateEnd()
	{
		if(_owner._AnimationController._IsPlaying == false)
		{
			// When the end clip finishes, control passes to the attack delay state.
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay, true);
		}
	}	
	
	//Leave
	public override void Leave()
	{
		base.Leave();
		
		// Clearing the saved avoidance type lets the next charge capture the agent's value afresh;
		// _state needs no reset because ChangeStartState sets it.
		_targetPos = null;
		_prevOwnerPosition = null;
		_oriObstacleAvoidanceType = null;
		_runTime = 0;
		_stayTime = 0;

		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop();
		
		// Deletes any effect still alive, for example when the state is left in the middle of a
		// charge.
		if(_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
			_startEffect = null;
		}
		if(_loopEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode());
			_loopEffect = null;
		}
		if(_endEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode());
			_endEffect = null;
		}
	}	
	
	//This is Events
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool ret = false;
		
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvent = evt as AnimationEvent;
			switch(aniEvent._AniEventType)
			{
			case AnimationEventType.StartAni:
				// The shadow stays hidden between the StartAni and EndAni events of the animation.
				if(_owner._Shadow != null)
					_owner._Shadow.SetActive(false);
				ret = true;
				break;
				
			case AnimationEventType.EndAni: 
				if(_owner._Shadow != null)
					_owner._Shadow.SetActive(true);
				ret = true;
				break;
				
			case AnimationEventType.Attack:
				{
					// The Attack event restores the avoidance settings saved in ChangeLoopState,
					// where they were saved.
					if(_oriObstacleAvoidanceType != null)
						_owner._NavAgentController.obstacleAvoidanceType = (ObstacleAvoidanceType)_oriObstacleAvoidanceType;
					if(_oriAvoidancePriority != null)
						_owner._NavAgentController.avoidancePriority = (int)_oriAvoidancePriority;
					
					// The buff list comes from GameUtil.CloneBuffList over _BuffEvents; it is
					// passed to SetSendBuffEvents and then distributed with no position or
					// direction given.
					List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_BuffEvents);
					_owner.SetSendBuffEvents(buffEvents);
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents, null, null);
					ret = true;
				}
				break;
			}
			break;
			
		case CommonEventType.BuffEvent:
			// During the loop phase, incoming buff events are reported as handled and never reach
			// the base handler.
			if(_state == LandSharkSkillAction2State.State.Loop)
				ret = true;
			break;
		}		
		
		if(ret)
			return true;
		
		return base.OnMessage(senderObj, evt);		
	}
}
