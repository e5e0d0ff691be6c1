/*
 * Defines a plain monster actor, its global message handler, thin subclasses of the shared monster
 * states and two custom skill states. InitStateMachine creates one instance of each state,
 * registers it under an ObjectState key and enters Idle. Skill 1 is a charge: it fixes a point on
 * the navmesh toward the target, plays start, loop and end clips, and sends attack events on a
 * timer until the charge connects, stalls or times out. Skill 2 turns a thorn effect into a
 * projectile with its own small state machine, and its play state deals the buffs when the effect
 * fires an attack event.
 */
using UnityEngine;
using System.Collections.Generic;
using Rand = UnityEngine.Random;
using Constants;
using Proj;

public class Spike : MonsterRootBase
{
	public Spike()
		:base()
	{		
	}

	/// <summary>
	/// Species effect table first; a key of zero or less falls back to the base lookup.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int key = SpikeEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)ActorExistType.Elite));
		if(0 < key)
			return key;

		return base.GetEffectPathKey(effectName);
	}

	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Normal;
		_ExistType |= ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// Set after the base setup returns, so it replaces any radius assigned there.
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();
		// With _Scale 2 the height is 0.0075 × 2 = 0.015.
		_Height = 0.0075f * _Scale;
	}

	/// <summary>
	/// Same key as ObdeniaSpikedFungus returns.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455400;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// With no mesh object, both the shadow and the animation controller are skipped.
		if(_PartsController._MeshObject == null)
			return;

		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1, 0, Constants.ShadowType.Default);

		// Reuses an existing animation controller and adds one only if none is found.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(null == _AnimationController)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		_AnimationController.Initialize(this, "spike_", "Characters/"+"Monster/spike/Animation/");
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new SpikeGlobalState(this));

		SpikeIdleState idle_state = new SpikeIdleState(this);
		_StateMachine.AddState(ObjectState.ActorIdle, idle_state);

		SpikePatrolState patrol_state = new SpikePatrolState(this);
		_StateMachine.AddState(ObjectState.ActorPatrol, patrol_state);

		SpikePrepareCombatState prepare_combat_state = new SpikePrepareCombatState(this);
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, prepare_combat_state);

		SpikeChaseState chase_state = new SpikeChaseState(this);
		_StateMachine.AddState(ObjectState.ActorChase, chase_state);

		MonsterDetourChaseState detour_chase_state = new MonsterDetourChaseState(this);
		_StateMachine.AddState(ObjectState.ActorDetourChase, detour_chase_state);

		SpikeMoveToPositionState move_to_position = new SpikeMoveToPositionState(this);
		_StateMachine.AddState(ObjectState.ActorMoveToPosition, move_to_position);

		// Only slots 1 and 2 are checked here. Spike_Elite adds slot 0 after this method returns.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			SpikeSkillActionState skill_state = new SpikeSkillActionState(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction, skill_state);
			skill_state.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));	
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			SpikeSkillAction2State skill_2state = new SpikeSkillAction2State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction2, skill_2state);
			skill_2state.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));	
		}

		SpikeAttackDelayState attack_delay_state = new SpikeAttackDelayState(this);
		_StateMachine.AddState(ObjectState.ActorAttackDelay, attack_delay_state);

		SpikeDamagedState damaged_state = new SpikeDamagedState(this);
		_StateMachine.AddState(ObjectState.ActorDamaged, damaged_state);

		SpikeKnockBackState knock_back_state = new SpikeKnockBackState(this);
		_StateMachine.AddState(ObjectState.ActorKnockBack, knock_back_state);

		SpikeStunState stun_state = new SpikeStunState(this);
		_StateMachine.AddState(ObjectState.ActorStun, stun_state);

		SpikeReturnToSpawnPosState go_to_spawn_state = new SpikeReturnToSpawnPosState(this);
		_StateMachine.AddState(ObjectState.ActorReturnPosition, go_to_spawn_state);

		SpikeDieState die_state = new SpikeDieState(this);
		_StateMachine.AddState(ObjectState.ActorDie, die_state);

		SpikeNextActionThinkState think_state = new SpikeNextActionThinkState(this);
		_StateMachine.AddState(ObjectState.ActorNextActionThink, think_state);

		MonsterMagnetState macnet_state = new MonsterMagnetState(this);
		_StateMachine.AddState(ObjectState.ActorMagnet, macnet_state);

		MonsterStoneState stone_state = new MonsterStoneState(this);
		_StateMachine.AddState(ObjectState.ActorStone, stone_state);

		MonsterFrozenState frozen_state = new MonsterFrozenState(this);
		_StateMachine.AddState(ObjectState.ActorFrozen, frozen_state);

		MonsterFearState fear_state = new MonsterFearState(this);
		_StateMachine.AddState(ObjectState.ActorFear, fear_state);

		MonsterSleepState sleep_state = new MonsterSleepState(this);
		_StateMachine.AddState(ObjectState.ActorSleep, sleep_state);

		MonsterArmorBreaked armor_breaked_state = new MonsterArmorBreaked(this);
		_StateMachine.AddState(ObjectState.ActorArmorBreak, armor_breaked_state);

		// Runs after every state is registered. Unlike the fungus, this actor starts in Idle in
		// every case.
		ChangeState(ObjectState.ActorIdle);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	/// <summary>
	/// Any slot other than 1 or 2 returns an empty string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string anim_name = string.Empty;

		switch(skillNum)
		{
		case 1:
			anim_name = _atk01;
			break;
		case 2:
			anim_name = _atk02;
			break;
		}
		
		return anim_name;
	}
}


public class SpikeGlobalState : MonsterGlobalState
{
	public SpikeGlobalState(MonsterRootBase owner) : base(owner)
	{
	}
	
	/// <summary>
	/// Consumes PlaySound animation events by passing them to the owner's audio controller. Any
	/// other event, including other animation events, goes to the base global state.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent :
			{
				AnimationEvent ani_evt = evt as AnimationEvent;
				switch(ani_evt._AniEventType)
				{
					case AnimationEventType.PlaySound :
					{
						_owner._ObjectAudioController.PlaySound(ani_evt);
						result = true;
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


/// <summary>
/// The Spike state classes that declare only a constructor add no behaviour of their own; they pass
/// the owner to the shared monster state they extend.
/// </summary>
public class SpikeIdleState : MonsterIdleState
{
	public SpikeIdleState(MonsterRootBase owner) : base(owner)
	{
	}
}


public class SpikePatrolState : MonsterPatrolState
{
	public SpikePatrolState(MonsterRootBase owner) : base(owner)
	{
	}
}


public class SpikePrepareCombatState : MonsterPrepareCombatState
{
	public SpikePrepareCombatState(MonsterRootBase owner) : base(owner)
	{
	}
}


public class SpikeMoveToPositionState : MonsterMoveToPositionState
{
	public SpikeMoveToPositionState(MonsterRootBase owner) : base(owner)
	{
	}
}


public class SpikeChaseState : MonsterChaseState
{
	public SpikeChaseState(MonsterRootBase owner) : base(owner)
	{
	}
}


public class SpikeNextActionThinkState : MonsterNextActionThinkState
{
	public SpikeNextActionThinkState(MonsterRootBase owner) : base(owner)
	{
	}
}

/// <summary>
/// Charge skill. Update moves it through Start, Loop and End, and it reuses the same instance each
/// time the skill fires, so StartSkillAnimation resets the per-run fields.
/// </summary>
public class SpikeSkillActionState : MonsterSkillStateBase
{
	/// <summary>
	/// Seconds the loop phase may run before the charge is ended.
	/// </summary>
	protected float _maxRunTime = 10;

	/// <summary>
	/// Multiplier on the owner's run speed while charging.
	/// </summary>
	protected float _runSpeedRatio = 1.2f;

	/// <summary>
	/// Scaled by 0.01 in SetTargetPosition, so 15 allows at most about 0.15 of travel along the
	/// navmesh.
	/// </summary>
	protected float _maxLength = 15f;

	/// <summary>
	/// Interval between attack events in the loop. When the charge ends, a final hit is sent only
	/// if at least half this interval has passed since the last one.
	/// </summary>
	protected float _attackTime = 0.1f;

	protected State _state;

	protected float _runTime;
	protected float _curatkTime;

	/// <summary>
	/// Null outside the loop phase. UpdateStart sets it before switching to Loop, so UpdateLoop can
	/// read .Value.
	/// </summary>
	protected Vector3? _prevPos;
	/// <summary>
	/// Seconds the owner has moved no more than 0.001 per frame. Over 1 second ends the charge.
	/// </summary>
	protected float _stayTime;

	/// <summary>
	/// Time left during which the owner re-steers toward the target between hits. It is set only
	/// for bosses (0.7). For other actors it starts at 0 and only decreases, so they never
	/// re-steer.
	/// </summary>
	protected float _followTime;

	/// <summary>
	/// Both effects are removed through DeleteStartEffect and DeleteLoopEffect, which null the
	/// field so a later call does nothing.
	/// </summary>
	protected SimpleParticle _startParticle;
	protected SimpleEffect _loopEffect;

	protected enum State
	{
		Start,
		Loop,
		End,
	}
	
	public SpikeSkillActionState(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}

	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		_state = State.Start;

		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);
		_runTime = 0f;
		_prevPos = null;

		_curatkTime = 0f;

		_stayTime = 0f;

		bool is_boss = GameUtil.IsMarked((int)_owner._ExistType, (int)ActorExistType.Boss);
		if(is_boss)
			_followTime = 0.7f;

		_startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("start"), "AssetBundleCacheAutoDelete", _owner.transform);

		_owner._AnimationController.Play(GetSkillAnimationName()+"_start");
		
		_loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("loop"), "AssetBundleCacheAutoDelete", _owner.transform);
		// The loop effect sits one unit up during the start clip and moves to the owner's origin
		// when the loop begins.
		_loopEffect._RootObject.transform.localPosition = Vector3.up;

		// Keeps the owner from turning toward attackers during the charge; Leave sets this back to
		// true.
		_owner._IsLookAttacker = false;
	}

	public override void TargetDelayAfterAction()
	{
		// The charge point is fixed when the target delay ends, and the owner turns to face it
		// before the base continues.
		SetTargetPosition();
		_owner.transform.LookAt(_owner._TargetPosition);
		base.TargetDelayAfterAction();
	}

	protected void DeleteStartEffect()
	{
		if(_startParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_startParticle.GetHashCode());
			_startParticle = null;
		}
	}

	/// <summary>
	/// Steps from the owner toward the target in 0.001 increments up to the 0.15 limit, about 150
	/// samples. It keeps the last point found on the navmesh within 0.001 and stops at the first
	/// miss, so the charge ends before a gap. If the first step already misses, the owner's own
	/// position becomes the target.
	/// </summary>
	void SetTargetPosition()
	{
		// Only the direction is kept, so how far away the target stands doesn't change the charge
		// length. A target object is required here.
		Vector3 dir = (_owner._TargetObject.transform.position - _owner.transform.position).normalized;

		float max_distance = _maxLength*0.01f;
		float distance = 0;
		float dis_inv = 0.001f;

		Vector3 best_pos = _owner.transform.position;

		while(distance <= max_distance)
		{
			distance += dis_inv;
			Vector3 test_pos = _owner.transform.position + (dir*distance);

			NavMeshHit navmesh_hit;
			if(NavMesh.SamplePosition(test_pos, out navmesh_hit, dis_inv, -1))
			{
				best_pos = navmesh_hit.position;
			}	
			else
			{
				break;
			}
		}

		_owner._TargetPosition = best_pos;
	}
	
	protected void UpdateStart()
	{
		// Waits for the start clip to finish. It then starts a constant-speed move to the fixed
		// point at run speed × 1.2, loops the clip and drops the start particle.
		if(!_owner._AnimationController._IsPlaying)
		{
			_state = State.Loop;
			_prevPos = _owner.transform.position;

			_owner._MoveController.MoveToTargetPositionConstVel(_owner._TargetPosition, 0.003f, _owner._RunSpeed*_runSpeedRatio);

			_owner._AnimationController.Play(GetSkillAnimationName()+"_loop", WrapMode.Loop);

			DeleteStartEffect();

			_loopEffect._RootObject.transform.localPosition = new Vector3(0, 0, 0);
		}
	}

	protected void DeleteLoopEffect()
	{
		if(_loopEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode());
			_loopEffect = null;
		}
	}
	
	/// <summary>
	/// Attack events fire on a countdown. _curatkTime starts at 0, so the first loop frame brings
	/// it below 0, sends a hit and resets it to 0.1. The next hit comes once frame times have
	/// counted it back to 0 or below.
	/// </summary>
	protected void UpdateLoop()
	{
		if(_runTime > _maxRunTime || !_owner._MoveController.IsMoving)
		{
			ChangeEndState();

			// For example, a charge that stops 0.03 s after a hit has _curatkTime near 0.07, above
			// 0.05, so no extra hit is sent. At 0.06 s it is near 0.04, so one is sent.
			if(_curatkTime <= _attackTime*0.5f)
			{
				_owner.OnMessage(_owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack));
			}

			return;
		}

		_runTime += Time.deltaTime;
		_curatkTime -= Time.deltaTime;

		// A frame with at most 0.001 of movement adds to the stall time. Any larger step resets
		// it.
		if(Vector3.Distance(_prevPos.Value, _owner.transform.position) <= 0.001f)
		{
			_stayTime += Time.deltaTime;
			if(_stayTime > 1)
			{
				ChangeEndState();
				return;
			}
		}
		else
		{
			_stayTime = 0;
		}

		_prevPos = _owner.transform.position;

		if(_curatkTime <= 0f)
		{
			_curatkTime = _attackTime;
			_owner.OnMessage(_owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack));
		}
		else
		{
			// Between hits, a boss keeps re-issuing the move toward the fixed point until its 0.7
			// seconds run out.
			_followTime -= Time.deltaTime;
			if(_followTime > 0)
				_owner._MoveController.MoveToTargetPositionConstVel(_owner._TargetPosition, 0.003f, _owner._RunSpeed*_runSpeedRatio);
		}
	}

	/// <summary>
	/// Shared by the timeout, the stop, the stall and a hit that finds targets. It removes the loop
	/// effect, stops movement and plays the end clip.
	/// </summary>
	protected void ChangeEndState()
	{
		DeleteLoopEffect();

		_state = State.End;
		_owner._MoveController.Stop();

		_owner._AnimationController.Play(GetSkillAnimationName()+"_end");
	}
	
	protected void UpdateEnd()
	{
		if(!_owner._AnimationController._IsPlaying)
		{
			// Once the end clip finishes, the skill hands control to the attack delay state.
			_owner.ChangeState(ObjectState.ActorAttackDelay);
		}
	}

	public override void Update()
	{
		// The target delay is updated every frame. While _checkStartDelay is set only the delay
		// runs, and the phase handlers wait.
		UpdateTargetDelay();

		if(_checkStartDelay)
		{
			UpdateDelay();
		}
		else
		{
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
	}

	public override void Leave()
	{
		// Runs however the state is left, interruptions included. It stops movement, resets the
		// phase and the stall tracking, removes both effects and lets the owner face attackers
		// again.
		base.Leave();
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);
		_state = State.Start;
		_prevPos = null;
		_stayTime = 0;

		DeleteStartEffect();
		DeleteLoopEffect();

		_owner._IsLookAttacker = true;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent :
		{
			AnimationEvent ani_evt = evt as AnimationEvent;
			switch(ani_evt._AniEventType)
			{
			case AnimationEventType.Attack :
			{
				List<BuffEvent> buff_events = GameUtil.CloneBuffList(_BuffEvents);

				_owner.SetSendBuffEvents(buff_events);

				// The charge stops as soon as a hit finds any target. The buffs are distributed
				// whether or not targets were found.
				if(SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buff_events).Count > 0)
				{
					ChangeEndState();
				}

				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buff_events);

				result = true;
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


public class SpikeSkillAction2State : MonsterSkillStateBase
{
	/// <summary>
	/// Every projectile spawned by this state is kept here, so Leave can mark any that remain as
	/// finished. Leave also empties the list.
	/// </summary>
	protected List<Projectile> _projectiles = new List<Projectile>();

	public SpikeSkillAction2State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	public override void Leave()
	{
		base.Leave();
		for(int i=0; i<_projectiles.Count; i++)
		{
			if(_projectiles[i] != null)
				_projectiles[i].SetFinished(true);
		}
		_projectiles.Clear();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent :
		{
			AnimationEvent ani_evt = evt as AnimationEvent;
			switch(ani_evt._AniEventType)
			{
				case AnimationEventType.Attack :
				{
					// Each attack event builds a new state machine for its projectile, with the
					// play state below registered under CommonMove between the ready and finish
					// states.
					EffectProjectileInfo effect_proj_info = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);
					StateMachine<ObjectState, object> projectile_statemachine = new StateMachine<ObjectState, object>();
					projectile_statemachine.SetGlobalState(new EffectProjectileGlobalState());
					projectile_statemachine.AddState(ObjectState.CommonStart, new EffectProjectileReadyState());
					projectile_statemachine.AddState(ObjectState.CommonMove, new SpikeProjectilePlayState());
					projectile_statemachine.AddState(ObjectState.CommonEnd, new EffectProjectileFinishState());
					// The thorn effect is created stopped and handed to the projectile info.
					// SpikeProjectilePlayState starts it in Enter.
					SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("thorn"), "AssetBundleCacheAutoDelete", _owner.transform);
					effect.Stop();
					SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
					effect_proj_info._Effect = effect;
					// The projectile starts at the owner's position.
					_projectiles.Add(SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, _owner.transform.position, effect_proj_info, projectile_statemachine, _owner.transform, true));
					result = true;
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

	/// <summary>
	/// Runs while the thorn effect plays. It moves the projectile to CommonEnd once the effect's
	/// animation stops, and it deals the buffs when the effect sends an attack event.
	/// </summary>
	public class SpikeProjectilePlayState : BaseProjectileState
	{
		protected EffectProjectile _effectProjectile;
		
		/// <summary>
		/// Used when the state machine is built before a projectile exists. SetOwner fills in
		/// _effectProjectile later.
		/// </summary>
		public SpikeProjectilePlayState()
			: base()
		{
			
		}
		
		public SpikeProjectilePlayState(Projectile owner)
			: base(owner)
		{
			_effectProjectile = _owner as EffectProjectile;
		}
		
		public override void SetOwner(Projectile owner)
		{
			base.SetOwner(owner);
			_effectProjectile = _owner as EffectProjectile;
		}
		
		public override void Enter()
		{
			base.Enter();
			_effectProjectile._Effect.Play();
		}
		
		public override void Update()
		{
			if(!_effectProjectile._Effect._IsAnimationPlaying)
				_effectProjectile.ChangeState(ObjectState.CommonEnd);
		}
		
		public override bool OnMessage(object sender, BaseEvent evt)
		{
			switch(evt._commonEventType)
			{
			case CommonEventType.AnimationEvent :
				{
					AnimationEvent ani_evt = evt as AnimationEvent;
					switch(ani_evt._AniEventType)
					{
						case AnimationEventType.Attack :
						{
							// Buffs come from the joint named Pyramid001 inside the effect when it
							// exists, otherwise from the effect's root, and are sent along the
							// projectile's forward direction.
							Transform attack_joint = GameUtil.FindTransformByName(_effectProjectile._Effect.transform, "Pyramid001");

							if(attack_joint == null) attack_joint = _effectProjectile._Effect.transform;

							List<BuffEvent> buff_events = GameUtil.CloneBuffList(_owner._Buffs);

							SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buff_events, attack_joint.position, _effectProjectile.transform.forward);
							
							return true;
						}
					}
				}
				break;
			}
			
			// Any other event is reported as unhandled; there is no base call.
			return false;
		}
	}
}

/// <summary>
/// Skill 0 state registered by Spike_Elite. All of its behaviour is inherited.
/// </summary>
public class SpikeSkillAction0State : MonsterSkillAction5Base
{
	public SpikeSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}


public class SpikeAttackDelayState : MonsterAttackDelayState
{
	public SpikeAttackDelayState(MonsterRootBase owner) : base(owner)
	{
	}
}


public class SpikeDamagedState : MonsterDamagedState
{
	public SpikeDamagedState(MonsterRootBase owner) : base(owner)
	{
	}
}


public class SpikeKnockBackState : MonsterKnockBackState
{
	public SpikeKnockBackState(MonsterRootBase owner) : base(owner)
	{
	}
}


public class SpikeStunState : MonsterStunState
{
	public SpikeStunState(MonsterRootBase owner) : base(owner)
	{
	}
}


public class SpikeReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public SpikeReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
	}
}


public class SpikeDieState : MonsterDieState
{
	public SpikeDieState(MonsterRootBase owner) : base(owner)
	{
	}
}
