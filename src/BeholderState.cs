/*
 * Holds the Beholder's state classes for the monster state machine, most of which only pass the
 * owner on to shared Monster base states. The global state consumes PlaySound animation events and
 * passes everything else to its base. The first skill runs its own start, loop and end phases and
 * sends timed attack events. The second spawns body and head casting effects, and the third moves
 * forward on animation cues while applying buffs to targets in front. The skill states delete the
 * effects they created in Leave and stop the nav agent.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

//------------------------------------------------------------------------------
public class BeholderGlobalState : MonsterGlobalState
{
	public BeholderGlobalState(MonsterRootBase owner) : base(owner) {}
	
	/// <summary>
	/// PlaySound events go to the owner's audio controller and return true, while every other
	/// event, other animation events included, reaches the base handler.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent aniEvt = evt as AnimationEvent;
			
			switch(aniEvt._AniEventType)
			{
			case AnimationEventType.PlaySound:
				_owner._ObjectAudioController.PlaySound(aniEvt);
				result = true;
				break;
			}
		}
			break;
		}
		
		if(result)
			return true;
		
		return base.OnMessage(senderObj, evt);
	}
}
//------------------------------------------------------------------------------

public class BeholderIdleState : MonsterIdleState
{
	public BeholderIdleState(MonsterRootBase owner) : base(owner) { }
	
}

public class BeholderPatrolState : MonsterPatrolState
{
	public BeholderPatrolState(MonsterRootBase owner) : base(owner) { }
}


public class BeholderPrepareCombatState : MonsterPrepareCombatState
{
	public BeholderPrepareCombatState(MonsterRootBase owner) : base(owner) { }
}

public class BeholderMoveToPositionState : MonsterMoveToPositionState
{
	public BeholderMoveToPositionState(MonsterRootBase owner) : base(owner) { }
}


//-------------------------------------------------------------------------------
// Normal Attack
//-------------------------------------------------------------------------------
public class BeholderChaseState : MonsterChaseState
{
	public BeholderChaseState(MonsterRootBase owner) : base(owner) { }
}


//-------------------------------------------------------------------------------
// Behavior
//-------------------------------------------------------------------------------
public class BeholderNextActionThinkState : MonsterNextActionThinkState
{
	public BeholderNextActionThinkState(MonsterRootBase owner) : base(owner) { }
}


public class BeholderRunAwayState : MonsterRunAwayState
{
	public BeholderRunAwayState(MonsterRootBase owner) : base(owner) { }
}


//-------------------------------------------------------------------------------
// Action
//-------------------------------------------------------------------------------

public class BeholderSkillActionState : MonsterSkillStateBase
{
	/// <summary>
	/// Phases of the first skill, advanced in order by Update. Start lasts until its clip ends,
	/// Loop runs for a time read from data, and End waits for its clip and any outside force to
	/// finish.
	/// </summary>
	protected enum State { Start, Loop, End }

	protected float? _oustDisatance = null; //밀릴 거리.
	protected float? _oustTime = null; //밀릴 시간.

	protected State _state;

	//LoopState
	protected float? _loopStateTime = null;
	/// <summary>
	/// Remaining loop time, reset from _loopStateTime on every skill start.
	/// </summary>
	protected float _curLoopStateTime;
	
	//Effect
	protected SimpleEffect _startEffect;
	protected SimpleEffect _loopEffect;
	protected SimpleEffect _endEffect;

	//Attack Term
	protected float _checkTerm = 0.0f;
	/// <summary>
	/// Seconds between attack events while looping; _checkTerm counts down toward the next event.
	/// </summary>
	protected float _attackTerm = 0.5f;

	public BeholderSkillActionState(MonsterRootBase owner) : base(owner) { }

	public override void Enter()
	{
		base.Enter();
	}

	/// <summary>
	/// Overrides the skill start to run the three-phase sequence, stopping movement first so the
	/// Beholder stays in place. Each effect field is filled only if it is null.
	/// </summary>
	public override void StartSkillAnimation()
	{
		_state = State.Start;

		_owner._MoveController.Stop();

		if(_startEffect == null)
		{
			_startEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk01_start")
				, "AssetBundleCacheAutoDelete", _owner.transform);
		}

		
		_owner._AnimationController.Play(GetSkillAnimationName() + "_start", WrapMode.Once);

		// The loop length is read once from the skill's proj_lifevalue and cached, so later casts
		// reuse it without querying DataTable.
		if(_loopStateTime == null)
		{
			int skillCode = (int)DataTable.Instance.GetData(_owner._ObjectCode, "monster_skill1_code");
			_loopStateTime = (float)DataTable.Instance.GetData(skillCode, "proj_lifevalue");
		}

		_curLoopStateTime = _loopStateTime.Value;
		// Zeroing the countdown makes the first attack fire on the first loop frame.
		_checkTerm = 0f;
	}
	
	protected void UpdateStart()
	{
		// Loop starts only after the once-mode start clip stops playing. The start effect is
		// cleared at that point and the loop clip plays in Loop mode.
		if(_owner._AnimationController._IsPlaying == false)
		{
			_state = State.Loop;
			
			ClearStartEffect();

			if(_loopEffect == null)
			{
				_loopEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk01_loop")
					, "AssetBundleCacheAutoDelete", _owner.transform);
			}

			_owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop);
		}
	}

	protected void UpdateLoop()
	{
		if(0 < _curLoopStateTime)
			_curLoopStateTime -= Time.deltaTime;

		// Attack still runs on the frame that switches to End, so that frame can send one last
		// hit.
		if(_curLoopStateTime <= 0f) {
			ChangeEndState();
		}

		Attack();
	}

	private void Attack()
	{
		// Counts down and, on reaching zero, sends an Attack animation event to the owner and
		// rearms with _attackTerm. For example, a 2 s loop with a 0.5 s term gives about four or
		// five events, depending on frame timing.
		_checkTerm -= Time.deltaTime;

		if(_checkTerm <= 0f) {
			_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack));
			_checkTerm = _attackTerm;
		}
	}

	protected void ChangeEndState()
	{
		_state = State.End;

		ClearLoopEffect();

		if(_endEffect == null)
		{
			_endEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk01_end")
				, "AssetBundleCacheAutoDelete", _owner.transform);
		}

		_owner._AnimationController.Play(GetSkillAnimationName() + "_end", WrapMode.Once);
	}

	protected void UpdateEnd()
	{
		// Leaving waits until the end clip stops and HasOutsideForce(0) reports false, and only
		// then enters the attack delay state.
		if(!_owner._AnimationController._IsPlaying && _owner._MoveController.HasOutsideForce(0) == false)
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay, true);
	}

	public override void Update()
	{
		UpdateTargetDelay();

		// While the start delay is active only UpdateDelay runs, so no phase advances and no
		// attack fires.
		if(_checkStartDelay)
		{
			UpdateDelay();
			return;
		}

		switch(_state)
		{
		case State.Start: UpdateStart(); break;
		case State.Loop: UpdateLoop(); break;
		case State.End: UpdateEnd(); break;
		}
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}

	/// <summary>
	/// Clearing all three effects covers leaving from any phase, since each Clear method skips a
	/// null field.
	/// </summary>
	public override void Leave()
	{
		base.Leave();
		
		_owner._NavAgentController.Stop(false);

		ClearStartEffect();
		ClearLoopEffect();
		ClearEndEffect();
	}

	private void ClearStartEffect()
	{
		if(_startEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_startEffect.GetHashCode());
			_startEffect = null;
		}
	}

	private void ClearLoopEffect()
	{
		if(_loopEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_loopEffect.GetHashCode());
			_loopEffect = null;
		}
	}

	private void ClearEndEffect()
	{
		if(_endEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_endEffect.GetHashCode());
			_endEffect = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;

		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent animationEvent = evt as AnimationEvent;
			// SpawnEffect events are matched but result stays false, so every event still reaches
			// the base handler.
			if(animationEvent == null) break;

			switch(animationEvent._AniEventType)
			{
			case AnimationEventType.SpawnEffect:
				break;
			}
		}
			break;
		}

		if(result)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}

public class BeholderSkillAction2State : MonsterSkillStateBase
{
	protected SimpleEffect _effect;
	protected SimpleEffect _castingEff;
	protected Transform _headTrans;

	public BeholderSkillAction2State(MonsterRootBase owner) : base(owner) { }

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	public override void Enter()
	{
		base.Enter();
	}

	/// <summary>
	/// Runs the base start and then spawns the atk02 effect on the body. The casting effect is
	/// attached only when a transform named head is found.
	/// </summary>
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		_effect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk02")
			, "AssetBundleCacheAutoDelete", _owner.transform);

		_headTrans = GameUtil.FindTransformByName(_owner.transform, "head");
		if(_headTrans != null)
		{
			_castingEff = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk02_casting")
				, "AssetBundleCacheAutoDelete", _headTrans);
		}
	}

	public override void Leave()
	{
		base.Leave();

		// Both effects are deleted by hash code and set to null, so a second Leave does nothing
		// for them.
		if(_effect != null)
		{
			EffectManager.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}

		if(_castingEff != null)
		{
			EffectManager.Instance.DeleteEffect(_castingEff.GetHashCode());
			_castingEff = null;
		}

		_owner._NavAgentController.Stop(false);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;

		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			break;
		}

		if(result)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}

public class BeholderSkillAction3State : MonsterSkillStateBase
{
	private bool _bMove;
	/// <summary>
	/// Buff list reused across hits; it is cloned again from _BuffEvents only when it is null or
	/// empty.
	/// </summary>
	private List<BuffEvent> _tempBuffs;

	protected SimpleEffect _lightningEffect;
	protected SimpleEffect _hitEffect;

	private Transform _spine01;

	/// <summary>
	/// Countdown between hits while moving, reset to 0.2 s after each hit that found targets.
	/// </summary>
	private float _atkDelay;

	public BeholderSkillAction3State(MonsterRootBase owner) : base(owner) { }

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(3);
	}

	public override void Enter()
	{
		base.Enter();
		// The spine01 transform is looked up on each entry and becomes the parent of the link
		// effect.
		_spine01 = GameUtil.FindTransformByName(_owner.transform, "spine01");
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		
		_lightningEffect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("atk03_link")
			, "AssetBundleCacheAutoDelete", _spine01);

		// Super armor stays on for the whole skill and is turned off in Leave.
		_owner.SetSuperArmor(true);
	}
	
	public override void Update()
	{
		base.Update();

		// While the move cue is active, the owner moves along its current facing at walk speed per
		// second.
		if(_bMove == true)
			_owner._MoveController.Move(_owner.transform.forward * _owner._WalkSpeed * 1f * Time.deltaTime);
	}

	public override void LateUpdate()
	{
		base.LateUpdate();

		// Hit checks run only while moving and with a target. When the search finds nobody, the
		// delay stays at or below zero, so the search repeats every frame until someone is in
		// front.
		if(_bMove == true && _owner._TargetObject != null)
		{
			_atkDelay -= Time.deltaTime;

			if(0f < _atkDelay)
				return;

			if(_tempBuffs == null || _tempBuffs.Count <= 0)
				_tempBuffs = GameUtil.CloneBuffList(_BuffEvents);

			List<ObjectBase> targetList = ObjectManager.Instance.SearchBuffsTargets(_tempBuffs, _owner.transform.position, _owner.transform.forward);

			if(0 < targetList.Count)
			{
				// Buffs are handed to the owner before distribution. For example, a hit at time t
				// blocks the next hit until 0.2 s of frame time has accumulated.
				_owner.SetSendBuffEvents(_tempBuffs);

				targetList = ObjectManager.Instance.AutoDistributionBuffs(_tempBuffs);
				_atkDelay = 0.2f;
			}
		}
	}

	public override void Leave()
	{
		base.Leave();

		_owner.SetSuperArmor(false);

		if(_lightningEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_lightningEffect.GetHashCode());
			_lightningEffect = null;
		}

		// The move flag and both controllers are reset, so the next entry starts stationary.
		_bMove = false;
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;

		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent astEvt = evt as AnimationEvent;
			
			// Attack events and the lookatend, move and moveend cues are consumed here. Other
			// event types and unknown Other keys fall through to the base handler.
			switch(astEvt._AniEventType)
			{
			case AnimationEventType.Attack:
				result = true;
				break;

			case AnimationEventType.Other:
				switch(astEvt._KeyName)
				{
					case "lookatend": result = true; break;
					case "move":
						_bMove = true;
						result = true; 
						break;
					case "moveend":
					{
						if(_bMove == true)
						{
							_bMove = false;
						}
					}
						result = true; 
						break;
				}
				break;
			}
		}
			break;
		}

		if(result)
			return true;

		return base.OnMessage(senderObj, evt);
	}
}


public class BeholderSkillAction0State : MonsterSkillAction5Base
{
	public BeholderSkillAction0State(MonsterRootBase owner) : base(owner) {}
}


public class BeholderAttackDelayState : MonsterAttackDelayState
{
	public BeholderAttackDelayState(MonsterRootBase owner) : base(owner) {
		_stateType = StateType.Animation;
	}
}


public class BeholderDamagedState : MonsterDamagedState
{
	public BeholderDamagedState(MonsterRootBase owner) : base(owner) {}
}
