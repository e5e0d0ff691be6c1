/*
 * An escort NPC on the players' side, driven by a state machine that is built in InitStateMachine
 * and starts in ActorIdle. SetObjectCode must run before the mesh and states are set up, because
 * it loads the npc_type that selects every clip name and the skill1 attack info. Idle follows the
 * hero and switches to attack when an enemy is in range and the attack delay has run out. Attack
 * sends the skill's buffs and goes back to idle. A special action moves, plays a clip, then hands
 * AfterAction over through ActorActionComplete. The global state forces death and accepts buffs in
 * any state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An NPC the players escort through a stage. It is on the players' side: it follows the hero,
/// attacks the enemies in its attack range with its skill (EscortNpcAttackInfo), and plays the
/// special actions that stage directions hand it (_SpecialInfo: go to a point, play the action
/// clip for a time, then the after-action). Its type (npc_type) picks its animation set.
/// </summary>
public class EscortNpc : NpcRootBase
{
	//! 주인공을 따라갈 때 떨어지는 거리.
	protected const float _FollowDistance = 0.02f;

	/// <summary>
	/// _SpecialInfo is created once in Awake and never replaced. Its point, time and after-action
	/// must be filled in before ActorSpecialAction is entered.
	/// </summary>
	public EscortNpcSpecialActionInfo _SpecialInfo { get; protected set; }
	public EscortNpcAttackInfo _AttackInfo { get; protected set; }
	public int _NpcType { get; protected set; }

	protected override void Awake()
	{
		base.Awake();
		_SpecialInfo = new EscortNpcSpecialActionInfo();
	}

	protected override void SetTypes()
	{
		_ExistType = Constants.ActorExistType.Undefined;
		// Starting from Undefined and then OR-ing in Npc leaves Npc as the only flag set.
		_ExistType |= Constants.ActorExistType.Npc;
	}

	protected override void SetForceGroup()
	{
		// Targets are searched in _HostileForceGroup, so this NPC attacks the Npc group and is
		// grouped with the players.
		_ForceGroup = Constants.ForceGroupType.Player;
		_HostileForceGroup = Constants.ForceGroupType.Npc;
	}

	public override void SetObjectCode(int code)
	{
		base.SetObjectCode(code);

		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		// An object with no npc_type column gets type 0, and that type is used for every clip name
		// lookup.
		_NpcType = table.HasData(_ObjectCode, "npc_type") ? (int)table.GetData(_ObjectCode, "npc_type") : 0;

		// Clearing first means a new code without skill1_code does not keep the previous code's
		// attack info.
		_AttackInfo = null;
		if (table.HasData(_ObjectCode, "skill1_code"))
		{
			_AttackInfo = new EscortNpcAttackInfo();
			_AttackInfo.SetupInfo(_ObjectCode, _NpcType, "skill1_code", this);
		}
	}

	public override void InitMeshObjectComponent()
	{
		_AnimationController = _PartsController._MeshObject.GetComponentInChildren<AnimationControllerBase>();
		// An existing animation controller under the mesh is reused; one is added only when none
		// is found.
		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		_AnimationController.Initialize(this, EscortNpcUtil.GetEscortNpcAniControllPreFix(_NpcType), EscortNpcUtil.GetEscortNpcAniControllPath(_NpcType));
	}

	public override string GetIdleAnimationName()
	{
		string name = GetActionAniName(eEscortNpcActionType.IDLE);
		// When the type has no idle clip name, the base class's idle clip is used.
		return string.IsNullOrEmpty(name) ? base.GetIdleAnimationName() : name;
	}

	public string GetActionAniName(eEscortNpcActionType action)
	{
		return EscortNpcUtil.GetActionAniString(_NpcType, action);
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new EscortGlobalState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new EscortIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorAttack, new EscortAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorSpecialAction, new EscortSpecialActionState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorActionComplete, new EscortActionSuccessState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorDie, new EscortDieState(this));

		ChangeState(Constants.ObjectState.ActorIdle);
	}

	/// <summary>
	/// The zone is cleared: the NPC stops fighting and follows the hero again.
	/// </summary>
	public void ZoneClear()
	{
		// Only an NPC that is alive and currently attacking is sent back to idle. Other states,
		// such as a special action, are left alone.
		if (_IsDie || _StateMachine._CurrentKey != Constants.ObjectState.ActorAttack)
			return;

		ChangeState(Constants.ObjectState.ActorIdle);
	}

	/// <summary>
	/// The nearest living enemy in the attack range, or null.
	/// </summary>
	public ObjectBase FindAttackTarget()
	{
		// An NPC with no attack info or with an empty attack clip name never gets a target, so it
		// only follows.
		if (_AttackInfo == null || GetActionAniName(eEscortNpcActionType.ATTACK).Length == 0)
			return null;

		List<Actor> enemies = SingletonGameObjectBase<ObjectManager>.Instance.FindActorListPoint(transform.position, _AttackInfo.GetAttackRange(), _HostileForceGroup);
		Actor nearest = null;
		float nearestDist = float.MaxValue;
		for (int i = 0; i < enemies.Count; i++)
		{
			if (enemies[i]._IsDie)
				continue;

			// Squared distances compare in the same order as real ones, which saves a square root
			// for each enemy.
			float dist = (enemies[i].transform.position - transform.position).sqrMagnitude;
			if (dist < nearestDist)
			{
				nearest = enemies[i];
				nearestDist = dist;
			}
		}
		return nearest;
	}

	public class EscortStateBase : State<object>
	{
		protected EscortNpc _owner;
		public EscortStateBase(EscortNpc owner) { _owner = owner; }
	}

	public class EscortGlobalState : EscortStateBase
	{
		public EscortGlobalState(EscortNpc owner) : base(owner) { }

		public override void Update()
		{
			// This runs every frame whatever the current state is, so death interrupts even a
			// special action. The state check keeps ActorDie from being entered twice.
			if (_owner._IsDie && _owner._StateMachine._CurrentKey != Constants.ObjectState.ActorDie)
				_owner.ChangeState(Constants.ObjectState.ActorDie);
		}

		public override bool OnMessage(object sender, BaseEvent evt)
		{
			// Buffs are accepted in any state while the NPC is alive. All other events return
			// false.
			if (evt._commonEventType != CommonEventType.BuffEvent || _owner._IsDie)
				return false;

			_owner.TakeBuff(evt as BuffEvent);
			return true;
		}
	}

	/// <summary>
	/// Stands by the hero, follows when the hero goes away, and turns on enemies in range.
	/// </summary>
	public class EscortIdleState : EscortStateBase
	{
		public EscortIdleState(EscortNpc owner) : base(owner) { }

		public override void Enter()
		{
			_owner._AnimationController.Play(_owner.GetIdleAnimationName(), WrapMode.Loop, false);
		}

		public override void Update()
		{
			ObjectBase target = _owner.FindAttackTarget();
			// A target is taken only when _AttackDelayTime is at or below zero. EscortAttackState
			// sets that delay again after each clip.
			if (target != null && _owner._AttackDelayTime <= 0f)
			{
				_owner.ChangeTarget(target);
				_owner.ChangeState(Constants.ObjectState.ActorAttack);
				return;
			}

			Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
			if (hero == null || hero._ActorRoot == null)
				return;

			float dist = Vector3.Distance(_owner.transform.position, hero._ActorRoot.transform.position);
			// Following starts beyond twice the follow distance (0.04) and stops at 0.02 or less.
			// Between those distances the NPC keeps whatever it was doing, which prevents constant
			// start-stop switching. At a distance of 0.03, for example, a moving NPC keeps moving
			// and a standing one stays put.
			if (dist > _FollowDistance * 2f && !_owner._MoveController.IsMoving)
			{
				_owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.ToString(), WrapMode.Loop, false);
				_owner._MoveController.MoveToTargetObject(hero._ActorRoot, _FollowDistance);
			}
			else if (dist <= _FollowDistance && _owner._MoveController.IsMoving)
			{
				_owner._MoveController.Stop();
				_owner._AnimationController.Play(_owner.GetIdleAnimationName(), WrapMode.Loop, false);
			}
		}

		public override void Leave()
		{
			// Leaving idle, for instance to attack, stops any follow move still running.
			_owner._MoveController.Stop();
		}
	}

	/// <summary>
	/// One attack clip; the skill's buffs go out on its attack event, then the attack delay runs.
	/// </summary>
	public class EscortAttackState : EscortStateBase
	{
		public EscortAttackState(EscortNpc owner) : base(owner) { }

		public override void Enter()
		{
			if (_owner._TargetObject != null)
				_owner.transform.LookAt(new Vector3(_owner._TargetObject.transform.position.x, _owner.transform.position.y, _owner._TargetObject.transform.position.z));

			// The attack clip plays once, and Update waits for it to end.
			_owner._AnimationController.Play(_owner.GetActionAniName(eEscortNpcActionType.ATTACK), WrapMode.Once, false);
		}

		public override void Update()
		{
			if (_owner._AnimationController._IsPlaying)
				return;

			// The delay is set only after the clip ends, so the idle state's target check waits
			// until the delay has run down.
			_owner._AttackDelayTime = _owner._AttackInfo.GetAttackDelay();
			_owner.ChangeState(Constants.ObjectState.ActorIdle);
		}

		public override bool OnMessage(object sender, BaseEvent evt)
		{
			AnimationEvent aniEvent = evt as AnimationEvent;
			if (aniEvent == null || aniEvent._AniEventType != AnimationEventType.Attack)
				return false;

			List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_owner._AttackInfo._BuffEvents);
			_owner.SetSendBuffEvents(buffEvents);
			// Unlike the dragon head's breath, no position or direction is passed, so the buffs
			// are distributed from the NPC's own data.
			SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);
			return true;
		}
	}

	/// <summary>
	/// Goes to the action point (if any), plays the action clip for the action time, then waits
	/// in ActorActionComplete with the after-action for the stage to run it.
	/// </summary>
	public class EscortSpecialActionState : EscortStateBase
	{
		protected float _remainTime;
		protected bool _isActing;

		public EscortSpecialActionState(EscortNpc owner) : base(owner) { }

		public override void Enter()
		{
			_isActing = false;
			// Vector3.zero means there is no action point, and the action plays where the NPC
			// stands.
			if (_owner._SpecialInfo._ActionPoint != Vector3.zero)
			{
				_owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.ToString(), WrapMode.Loop, false);
				_owner._MoveController.MoveToTargetPosition(_owner._SpecialInfo._ActionPoint, _FollowDistance * 0.5f);
			}
		}

		public override void Update()
		{
			if (!_isActing)
			{
				// While the NPC is moving to the point, the clip and timer have not started. They
				// start on the first frame after the move ends.
				if (_owner._MoveController.IsMoving)
					return;

				_isActing = true;
				_remainTime = _owner._SpecialInfo._ActionTime;
				string actionName = _owner.GetActionAniName(eEscortNpcActionType.SPECIAL_ACTION);
				// When the type has no special-action clip, the idle clip loops for the action
				// time instead.
				_owner._AnimationController.Play(string.IsNullOrEmpty(actionName) ? _owner.GetIdleAnimationName() : actionName, WrapMode.Loop, false);
				return;
			}

			// The time counts down only after the NPC reaches the point, so travel time is not
			// part of _ActionTime.
			_remainTime -= Time.deltaTime;
			if (_remainTime > 0f)
				return;

			// AfterAction goes to ChangeState together with the move to ActorActionComplete. The
			// NPC stays in that state until something runs it.
			_owner.ChangeState(Constants.ObjectState.ActorActionComplete, true, new System.Action(AfterAction));
		}

		public override void Leave()
		{
			_owner._MoveController.Stop();
		}

		protected void AfterAction()
		{
			switch (_owner._SpecialInfo._AfterAction)
			{
			case Constants.AfterActionState.Only_animation:
				_owner.ChangeState(Constants.ObjectState.ActorIdle);
				break;

			case Constants.AfterActionState.DisAppear:
				// The object is removed from the manager first, so it is no longer found as an
				// actor while DisappearObject fades it over 0.5 seconds.
				SingletonGameObjectBase<ObjectManager>.Instance.RemoveObject(_owner._UniqueCode);
				_owner.gameObject.AddComponent<DisappearObject>().Init(0.5f, null);
				break;

			// ShippingProb leaves the NPC in ActorActionComplete, looping its shipping idle clip
			// if its type has one.
			case Constants.AfterActionState.ShippingProb:
				string idleName = _owner.GetActionAniName(eEscortNpcActionType.SHIPPING_IDLE);
				if (!string.IsNullOrEmpty(idleName))
					_owner._AnimationController.Play(idleName, WrapMode.Loop, false);
				break;

			// Hold: stays where the action ended.
			}
		}
	}

	public class EscortDieState : EscortStateBase
	{
		public EscortDieState(EscortNpc owner) : base(owner) { }

		public override void Enter()
		{
			// Stopping the move first keeps the NPC from sliding during the die clip. The object
			// manager is then told of the death by its unique code.
			_owner._MoveController.Stop();
			_owner._AnimationController.Play(Constants.ActorCommonAniName.die_001.ToString(), WrapMode.Once, false);
			_owner.DieProcess();
			SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
		}
	}
}
