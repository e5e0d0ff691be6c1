/*
 * Configures a spike monster on top of ObdeniaMonsterRootBase by overriding its setup hooks. These
 * set the type flags, nav agent radius, height and damage sound, attach a shadow and animation
 * controller to the mesh, and register every state the state machine can enter. Effect keys are
 * looked up first in SpikeEffect and fall back to the base lookup only on a zero result. Skill
 * states are registered only when the data table holds a valid skill code for this object, and
 * setup ends by entering the ready-order state.
 */
using UnityEngine;

public class ObdeniaSpike : ObdeniaMonsterRootBase
{
	public ObdeniaSpike()
	{
	}

	public override int GetEffectPathKey(string effectName)
	{
		// The second argument picks SpikeEffect's boss table when GameUtil.IsMarked reports the
		// exist-type flags marked with 10; otherwise the normal table is used.
		int pathKey = SpikeEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
		// SpikeEffect returns 0 for a name missing from its table, so any positive key wins and
		// anything else defers to the base class.
		if (0 < pathKey)
			return pathKey;
		return base.GetEffectPathKey(effectName);
	}
	
	protected override void SetTypes()
	{
		// Flags are OR-ed into whatever _ExistType already holds rather than assigned, so earlier
		// bits survive; the elite subclass overrides this to add Elite instead of Normal.
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}

    protected override void InitNavMeshAgent()
	{
		// The base setup runs before the radius assignment, so that assignment is the last radius
		// written here.
		base.InitNavMeshAgent();
		//지형위 장애물 반경보다 큰 원을 이동하기 때문에 약간의 조절값을 준다
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		// The stored key is the value returned by GetDamageSoundPathKey below.
		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height scales linearly with _Scale: a scale of 2 gives 0.015.
		_Height = 0.0075f * _Scale;
	}
	/// <summary>
	/// The returned key is also the last entry of SpikeSound's list, so it is included when those
	/// sound paths are fetched.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455400;
	}
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Without a mesh object the shadow and animation controller are left untouched.
		if(_PartsController._MeshObject == null)
			return;

		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1f, 0f, Constants.ShadowType.Default);
		// Reuses an AnimationControllerBase already on the mesh and adds one only when missing, so
		// repeated setup does not stack controllers.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		// Clips are resolved with the "spike_" prefix under the
		// Characters/Monster/spike/Animation/ folder built by the concatenation.
		_AnimationController.Initialize(this, "spike_", "Characters/" + "Monster/" + "spike" + "/" + "Animation" + "/");
	}
		
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new SpikeGlobalState(this));
		SpikeIdleState idleState = new SpikeIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
		SpikePatrolState patrolState = new SpikePatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
		SpikePrepareCombatState prepareCombatState = new SpikePrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
		SpikeMoveToPositionState moveToPositionState = new SpikeMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

		// 스킬액션 상태
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			// Both the skill info and the buff list come from the same monster_skill1_code entry;
			// the data-table value is cast to int to serve as the buff code.
			SpikeSkillActionState skillActionState = new SpikeSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		// Registered independently of skill 1, so an object may have either skill state, both or
		// neither.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			SpikeSkillAction2State skillAction2State = new SpikeSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
			skillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}
		
		SpikeAttackDelayState attackDelayState = new SpikeAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
		SpikeDamagedState damagedState = new SpikeDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);
		SpikeKnockBackState knockBackState = new SpikeKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
		SpikeStunState stunState = new SpikeStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
		SpikeReturnToSpawnPosState returnState = new SpikeReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnState);
		SpikeDieState dieState = new SpikeDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
		SpikeNextActionThinkState nextThinkState = new SpikeNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextThinkState);
		// From here on the states are shared Monster or ObdeniaMonster types rather than
		// spike-specific ones.
		MonsterMagnetState magnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);
		MonsterStoneState stoneState = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);
		MonsterFearState fearState = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);
		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);
		
		ObdeniaMonsterChaseState obdeniaChaseState = new ObdeniaMonsterChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, obdeniaChaseState);

		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

		//ActorReadyOrder State
		ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

		//Armor Break State
		MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);
		
		// Changing state is the last step, after every state is added, so any state reached from
		// ready-order is already registered.
		ChangeState(Constants.ObjectState.ActorReadyOrder);
	}
	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}
	public override string GetSkillAnimationName(int skillNum)
	{
		string skillName = string.Empty;
		// Only skill numbers 1 and 2 map to clip names; any other number yields an empty string.
		switch(skillNum)
		{
		case 1:
			skillName = _atk01;
			break;
		case 2:
			skillName = _atk02;
			break;
		default:
			break;
		}
		return skillName;
	}
}
