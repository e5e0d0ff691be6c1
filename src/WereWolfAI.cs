/*
 * Provides the states registered by the werewolf classes. WereWolfGlobalState plays sounds for
 * PlaySound animation events and sends other messages to its base class. Most states only pass the
 * owner to their base. WereWolfSkillActionState runs a three-phase skill. Start plays the start
 * animation with body and hand effects and drops to ActorNextActionThink if the target moves out
 * of range. Loop moves the owner in a straight line toward where the target stood, timed by the
 * loop animation's length. End plays the end animation and then changes to ActorAttackDelay. The
 * effects it spawns are held in fields and deleted when a phase changes or in Leave.
 */
using UnityEngine;
using Nettention.Proud;

public class WereWolfGlobalState : MonsterGlobalState
{
	public WereWolfGlobalState(MonsterRootBase owner) : base(owner)
	{
	}

	/// <summary>
	/// Only a PlaySound animation event sets result. Every other event type, and every other
	/// animation event, goes on to MonsterGlobalState.OnMessage.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;

		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent animEvt = evt as AnimationEvent;

				switch(animEvt._AniEventType)
				{
					case AnimationEventType.PlaySound:	{
							_owner._ObjectAudioController.PlaySound(animEvt);
							result = true;
						}
						break;
				}
				break;
		}

		if(result == true)
			return	true;

		return	base.OnMessage(senderObj, evt);
	}
}

public class WereWolfIdleState : MonsterIdleState
{
	public WereWolfIdleState(MonsterRootBase owner) : base(owner)
	{}
}

public class WereWolfPatrolState : MonsterPatrolState
{
	public WereWolfPatrolState(MonsterRootBase owner) : base(owner)
	{}
}

public class WereWolfPrepareCombatState : MonsterPrepareCombatState
{
	public WereWolfPrepareCombatState(MonsterRootBase owner) : base(owner)
	{}
}

public class WereWolfMoveToPositionState : MonsterMoveToPositionState
{
	public WereWolfMoveToPositionState(MonsterRootBase owner) : base(owner)
	{}
}

public class WereWolfChaseState : MonsterChaseState
{
	public WereWolfChaseState(MonsterRootBase owner) : base(owner)
	{}
}

public class WereWolfNextActionThinkState : MonsterNextActionThinkState
{
	public WereWolfNextActionThinkState(MonsterRootBase owner) : base(owner)
	{}
}

public class WereWolfSkillActionState : MonsterSkillStateBase
{
	public	WereWolfSkillActionState(MonsterRootBase owner) : base(owner)
	{}

	/// <summary>
	/// These are the phases that Update switches on. They only move forward, from Start to Loop to
	/// End.
	/// </summary>
	protected enum State
	{
		Start,
		Loop,
		End,
	}

	protected State				_state;
	protected Vector3?			_targetPos = null;
	protected Vector3?			_startPos  = null;
	/// <summary>
	/// This distance is subtracted from the path length, so the dash stops this much short of the
	/// recorded target position.
	/// </summary>
	protected float             _changEndStateLength = 0.026f;
	/// <summary>
	/// _traceAniTime holds the loop animation length returned by Play, and _curTraceTime holds the
	/// time elapsed in the loop, clamped to that length.
	/// </summary>
	protected float				_traceAniTime = 0.0f;
	protected float				_curTraceTime = 0.0f;

	protected Transform			_leftHand	 = null;
	protected Transform			_rightHand	 = null;

	protected SimpleEffect		_startEffect		 = null;
	protected SimpleEffect		_startLeftEffect	 = null;
	protected SimpleEffect		_startRightEffect	 = null;
	protected SimpleEffect		_loopEffect			 = null;
	protected SimpleEffect		_endEffect			 = null;

	protected float				_maxRange = 0.0f;

	/// <summary>
	/// Both owner classes map slot 1 to _atk01.
	/// </summary>
	public override string		GetSkillAnimationName() { return _owner.GetSkillAnimationName(1); }

	public override void		SetActionValue(params object[] args) 
	{
		base.SetActionValue(args);

		// Only a float first argument sets the range, scaled by 0.01. For example, 600f gives 6.0.
		if (args[0] is float)
		{
			_maxRange = (float)args[0] * 0.01f;	// 스킬 `범형 * 0.01f
		}
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		// The hand bones are looked up by name once and cached for later casts.
		if(_leftHand == null)
			_leftHand = GameUtil.FindTransformByName(_owner.transform, "Bip001 L Hand");

		if(_rightHand == null)
			_rightHand = GameUtil.FindTransformByName(_owner.transform, "Bip001 R Hand");

		// The range is set to 6.0 each time the skill starts, replacing any value from
		// SetActionValue.
		_maxRange					= 6.0f;

		_state						= State.Start;

		_owner._MoveController.Stop();

		// The timers are reset so that each cast starts its loop timing from zero.
		_traceAniTime				= 0.0f;
		_curTraceTime				= 0.0f;


		_owner._AnimationController.Play(GetSkillAnimationName() + "_start", WrapMode.Once );
		// These three effects are held until CleanStartStateEffect removes them, either when the
		// loop begins or in Leave.
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1_start"), "AssetBundleCacheAutoDelete", _owner.transform, null);
		_startLeftEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1_lhand"), "AssetBundleCacheAutoDelete", _leftHand, null);
		_startRightEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1_rhand"), "AssetBundleCacheAutoDelete", _rightHand, null);
	}

	protected void UpdateStart()
	{
		// During the start phase, the distance to the target is checked every frame. Going beyond
		// _maxRange abandons the skill.
		if(Vector3.Distance(_owner.transform.position, _owner._TargetObject.transform.position) > _maxRange)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
			return;
		}

		// When the start animation ends, both positions are captured once. The dash heads to where
		// the target stood at that moment and does not follow it afterward.
		if(_owner._AnimationController._IsPlaying == false)
		{
			_state                     = State.Loop;
			CleanStartStateEffect();

			_targetPos                  = _owner._TargetObject.transform.position;
			_startPos                   = _owner.transform.position;
			// Play's return value is kept as the loop duration that UpdateLoop interpolates over.
			_traceAniTime              = _owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Once);
		}
	}

	protected void UpdateLoop()
	{
		// For example, with a duration of 0.5, a start at (0,0,0) and a target at (0,0,2), the
		// length is 1.974. At 0.25 s the point nx is (0,0,0.987). Moving by nx minus the current
		// position keeps the owner on that line.
		_curTraceTime             += Time.deltaTime;
		if(_curTraceTime > _traceAniTime)
			_curTraceTime           = _traceAniTime;

		Vector3 dir               = (_targetPos.Value - _startPos.Value).normalized;
		float  length             = Vector3.Distance(_targetPos.Value, _startPos.Value) - _changEndStateLength;
		Vector3 nx                = _startPos.Value + dir * (_curTraceTime / _traceAniTime) * length;

		_owner._NavAgentController.Move(nx - _owner.transform.position);
		
		// Clamping makes the final frame land exactly on fraction 1 before the end phase begins.
		if(_curTraceTime >= _traceAniTime)
		{
			ChangeEndState();
		}
	}

	/// <summary>
	/// Each effect is deleted by its hash code and its field set to null, so a later call skips it.
	/// </summary>
	protected void CleanStartStateEffect()
	{
		if(_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
			_startEffect = null;
		}

		if(_startLeftEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startLeftEffect.GetHashCode());
			_startLeftEffect = null;
		}

		if(_startRightEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startRightEffect.GetHashCode());
			_startRightEffect = null;
		}
	}

	protected void CleanLoopStateEffect()
	{
		if(_loopEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode());
			_loopEffect = null;
		}
	}

	/// <summary>
	/// The loop effect is not removed here. It stays until Leave.
	/// </summary>
	protected void ChangeEndState()
	{
		_state = State.End;
		_owner._AnimationController.Play(GetSkillAnimationName() + "_end", WrapMode.Once);
	}

	protected void UpdateEnd()
	{
		if(_owner._AnimationController._IsPlaying == false)
		{
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
		}
	}

	/// <summary>
	/// UpdateTargetDelay runs every frame. While the inherited start delay is active, only
	/// UpdateDelay runs and the phases wait.
	/// </summary>
	public override void Update()
	{
		UpdateTargetDelay();

		if(_checkStartDelay)	{
			UpdateDelay();
			return;
		}

		switch (_state)
		{
			case State.Start:	UpdateStart();	break;
			case State.Loop:	UpdateLoop();	break;
			case State.End:		UpdateEnd();	break;
		}
	}

	/// <summary>
	/// Leave clears every effect and both positions and stops both movers, whichever phase was
	/// active.
	/// </summary>
	public override void Leave()
	{
		base.Leave();

		CleanStartStateEffect();
		CleanLoopStateEffect();

		if(_endEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode());
			_endEffect = null;
		}

		_targetPos = null;
		_startPos  = null;

		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);
	}

	/// <summary>
	/// EndAni events are consumed with no action. The SpawnEffect keys are lower-cased, so "1_loop"
	/// and "1_end" match in any case, and other keys go to the base class.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool	result = false;
		
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent	animEvt = evt as AnimationEvent;

				switch(animEvt._AniEventType)
				{
					case AnimationEventType.EndAni:
						result	= true;
						break;
						
					case AnimationEventType.SpawnEffect:
						switch(animEvt._KeyName.ToLower())
						{
							case "1_loop":	{
									_loopEffect   = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(animEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform, null);
									result	      = true;
								}
								break;

							case "1_end":	{
									_endEffect   = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(animEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform, null);
									result	      = true;
								}
								break;
						}
						break;
				}
				break;
		}

		if(result == true)
			return	true;
		
		return base.OnMessage(senderObj, evt);
	}
}
