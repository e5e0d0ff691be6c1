/*
 * A Firegolem monster whose setup builds its shadow, animation controller, nav agent, parameters
 * and full state machine. InitStateMachine registers the global state and one state per object
 * state, adding skill states only for valid skill codes. It then starts in ActorReadyOrder or
 * ActorStart. Skill states ask GetSkillAnimationName for a base name and add their phase suffixes.
 * Effects resolve through GetEffectPathKey, which tries the Firegolem table first.
 */
using UnityEngine;

public class ObdeniaFiregolem : ObdeniaMonsterRootBase
{
	// ctor.
	public ObdeniaFiregolem() : base()
	{}

	public override int GetEffectPathKey(string effectName)
	{
		// A positive key from FiregolemEffect wins; zero or a negative value falls back to the
		// base lookup.
		int effectPathKey = FiregolemEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
		if (0 < effectPathKey)
			return effectPathKey;

		return base.GetEffectPathKey(effectName);
	}

	protected override void SetTypes()
	{
		// Adds the Normal and Monster flags on top of whatever _ExistType already holds.
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	// MeshObject 관련된 값들 초기화.
	public override void InitMeshObjectComponent()
	{
		// The base setup runs first and provides the _PartsController._MeshObject checked below.
		base.InitMeshObjectComponent();

		// Without a mesh object, the shadow and the animation controller are left unset.
		if (_PartsController._MeshObject == null)
			return;

		// Shadow.
		this._Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 3.5f, 0.0f, Constants.ShadowType.Default);

		// An AnimationControllerBase already on the mesh is reused; one is added only if it is
		// missing.
		this._AnimationController = this._PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (this._AnimationController == null)
			this._AnimationController = this._PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		// Animations are loaded with the "stonegolem_" prefix from the firegolem animation folder.
		this._AnimationController.Initialize(this, "stonegolem_", "Characters/" + "Monster/firegolem/Animation/");
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();

		_NavAgentController.angularSpeed = 300.0f;
		// The radius is GameUtil.GetRadius of 0.01 for this object, set after the base setup so it
		// replaces the base value.
		_NavAgentController.radius	= GameUtil.GetRadius(0.01f, this);
	}

	// 기타 ActorValue 관련된 중요 Data 값들 초기화.
	public override void InitActorParameter()
	{
		// Base parameters are set first; the damage sound key and the height are assigned after
		// them.
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height scales with the object: 0.03 times _Scale, so a scale of 2 gives 0.06. The stun
		// state raises its effect by this height plus 0.003.
		_Height = 0.03f * _Scale;
	}

	/// <summary>
	/// A fixed damage sound key, made public static so it can be read without an instance.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455403;
	}

	public override void InitStateMachine()
	{
		//==============================================//
		//                 글로벌 State
		//==============================================//
		this._StateMachine.SetGlobalState(new FiregolemGlobalState(this));

		//==============================================//
		//                    생성
		//======================================
		if (!_StateMachine.IsExistKey(Constants.ObjectState.ActorStart))
		{
			// The start state is added only if none is registered yet, so a subclass that adds its
			// own start state before calling this keeps it.
			FireGolemStartState startState = new FireGolemStartState(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
		}

		//==============================================//
		//                    IdleState
		//==============================================//
		FiregolemIdleState idleState = new FiregolemIdleState(this);
		// Idle, patrol, prepare-combat and move-to-position use Firegolem-specific states.
		this._StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		//==============================================//
		//                 PatrolState
		//==============================================//
		FiregolemPatrolState patrolState = new FiregolemPatrolState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

		//==============================================//
		//                 PrepareCombatState
		//==============================================//
		FiregolemPrepareCombatState prepareCombatState = new FiregolemPrepareCombatState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

		//==============================================//
		//                 MoveToPositionState
		//==============================================//
		FiregolemMoveToPositionState moveToPositionState = new FiregolemMoveToPositionState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

		//==============================================//
		//              SkillAction 관련 State
		//==============================================//
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			// Each skill state exists only when its code is valid. It receives the skill info and
			// the buffs built from that same skill code.
			FiregolemSkillActionState skillActionState = new FiregolemSkillActionState(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			FiregolemSkillAction2State skillAction2State = new FiregolemSkillAction2State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
			// Skill 2 is the charge, whose distance limit is also read from this code's
			// proj_lifevalue.
			skillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			FiregolemSkillAction3State skillAction3State = new FiregolemSkillAction3State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
			skillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			// Skill 4 ends by switching to ActorDie, which the die state registered below handles.
			FiregolemSkillAction4State skillAction4State = new FiregolemSkillAction4State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4State);
			skillAction4State.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}
	

		//==============================================//
		//                  공격 후 딜레이 State
		//==============================================//
		FiregolemAttackDelayState attackDelayState = new FiregolemAttackDelayState(this);
		// ActorAttackDelay is where the charge skill goes after its end animation.
		this._StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

		//==============================================//
		//             데미지 입었을 때의 State
		//==============================================//
		FiregolemDamagedState damagedState = new FiregolemDamagedState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

		//==============================================//
		//             넉백 상태일 때의 State
		//==============================================//
		FiregolemKnockBackState knockBackState = new FiregolemKnockBackState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

		//==============================================//
		//                   스턴 State
		//==============================================//
		FiregolemStunState stunState = new FiregolemStunState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		//==============================================//
		//            스폰 위치로 되돌아가는 State
		//==============================================//
		FiregolemReturnToSpawnPosState returnToSpawnPosState = new FiregolemReturnToSpawnPosState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

		//==============================================//
		//           Die 상태일 때의 State
		//==============================================//
		FiregolemDieState dieState = new FiregolemDieState(this);
		// Handles the normal death and, when given a bool true first argument as after skill 4,
		// DieProcess.
		this._StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

		//==============================================//
		//           다음 Action 결정하기 State
		//==============================================//
		FiregolemNextActionThinkState nextActionThinkState = new FiregolemNextActionThinkState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

		//==============================================//
		//           Magnet 상태일 때의 State
		//==============================================//
		MonsterMagnetState magnetState = new MonsterMagnetState(this);
		// The magnet, stone, frozen, fear and sleep states use the shared monster classes.
		this._StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

		//==============================================//
		//          Stone 상태일 때의 State
		//==============================================//
		MonsterStoneState stoneState = new MonsterStoneState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

		//==============================================//
		//           Frozen 상태일 때의 State
		//==============================================//
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

		//==============================================//
		//            Fear 상태일 때의 State
		//==============================================//
		MonsterFearState fearState = new MonsterFearState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

		//==============================================//
		//             무력화 상태일 때의 State
		//==============================================//
		MonsterSleepState sleepState = new MonsterSleepState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

		//==============================================//
		//             추격 상태일 때의 State
		//==============================================//
		ObdeniaFiregolemChaseState chaseState = new ObdeniaFiregolemChaseState(this);
		// Chase uses the Obdenia chase state rather than a Firegolem-specific one.
		this._StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

		//==============================================//
		//             우회하여 추격하는 상태일 때의 State
		//==============================================//
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

		//==============================================//
		//          네트워크용 개체 대기 상태의 State
		//==============================================//
		ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		// ActorReadyOrder is also the first state entered when IsNoDirection is true.
		this._StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

		//==============================================//
		//          공격력 약화 상태일 때의 State
		//==============================================//
		MonsterArmorBreaked armorBreakedState = new MonsterArmorBreaked(this);
		// This is the last registration; the initial ChangeState that follows needs
		// ActorReadyOrder or ActorStart to exist already.
		this._StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakedState);

		//======================================
		if (IsNoDirection())
			this.ChangeState(Constants.ObjectState.ActorReadyOrder);
		else
			this.ChangeState(Constants.ObjectState.ActorStart);
	}

	// 몬스터의 스킬 프리팹의 이름은 룰이 정해져 있다. (예: attack_01)
	// StateMachine에서 스킬을 시작할 때 호출한다.
	public override string GetSkillAnimationName(int skillNum)
	{
		// Skills 1 to 4 map to the shared attack names, and any other number, including 0, returns
		// an empty string. The phased skill states append "_start", "_loop" or "_end".
		string animName = string.Empty;
		switch (skillNum)
		{
			case 1: animName = MonsterRootBase._atk01; break;
			case 2: animName = MonsterRootBase._atk02; break;
			case 3: animName = MonsterRootBase._atk03; break;
			case 4: animName = MonsterRootBase._atk04; break;
		}

		return animName;
	}
}
