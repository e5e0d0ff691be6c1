/*
 * Defines the Basilisk monster actor on ObdeniaMonsterRootBase, plus an Elite subclass that
 * extends it. Setup follows the base hooks: type flags, nav radius, height and damage sound first.
 * Next come a shadow and an animation controller on the mesh. Last is a state table with up to
 * four skill states driven by data, plus shared Monster and Obdenia states. Effect names resolve
 * through BasiliskEffect first and fall back to the base. The machine starts in ActorReadyOrder,
 * and the Elite subclass adds its extra states after that transition.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaBasilisk : ObdeniaMonsterRootBase
{
	//////////////////////////////////////////////////////////////////////////
	//
	// override
	//
	//////////////////////////////////////////////////////////////////////////
	public override int GetEffectPathKey(string effectName)
	{
		// The boss switch is a flag test on _ExistType. A positive key from BasiliskEffect is
		// returned, and 0 means no entry and defers to the base table.
		int pathKey = BasiliskEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));

		if(0 < pathKey)
			return pathKey;

		return base.GetEffectPathKey(effectName);
	}
	protected override void SetTypes()
	{
		// Normal and Monster are OR-ed in; the Elite subclass sets Elite in place of Normal.
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		_NavAgentController.radius = GameUtil.GetRadius(0.012499999f, this);
	}
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height is about 0.026 times _Scale, so a scale of 1.5 gives about 0.039.
		_Height = 0.025999999f * _Scale;
	}
	public static int GetDamageSoundPathKey()
	{
		return 455403;
	}
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// With no mesh object the method returns before creating the shadow or the animation
		// controller.
		if(_PartsController._MeshObject == null)
			return;

		// The shadow is created for every Basilisk, Elite or not. Its z scale is raised by 0.01 on
		// top of its current value, so (1, 1, 1) becomes (1, 1, 1.01).
		GameObject shadow = _Shadow = ShadowManager.Instance.CreateShadow(gameObject, 3f, 0f, Constants.ShadowType.Default);
		shadow.transform.localScale = shadow.transform.localScale + new Vector3(0f, 0f, 0.01f);	

		// An existing AnimationControllerBase is reused, and one is added only when missing. Clips
		// load from the basilisk folder with the basilisk_ prefix.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		if(_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		_AnimationController.Initialize(this, "basilisk_", "Characters/" + "Monster/basilisk/Animation/");
	}
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState		(new BasiliskGlobalState				(this));

		BasiliskIdleState idleState = new BasiliskIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		BasiliskPatrolState patrolState = new BasiliskPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

		BasiliskPrepareCombatState prepareCombatState = new BasiliskPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

		BasiliskMoveToPositionState moveToPositionState = new BasiliskMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

		// Skill states 1 to 4 are each added only when IsVaildSkillCode accepts that column. Their
		// buffs come from the same skill code read through DataTable.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code")) {
			BasiliskSkillActionState skillActionState = new BasiliskSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code")) {
			BasiliskSkillAction2State skillActionState2 = new BasiliskSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState2);
			skillActionState2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code")) {
			BasiliskSkillAction3State skillActionState3 = new BasiliskSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillActionState3);
			skillActionState3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill4_code")) {
			BasiliskSkillAction4State skillActionState4 = new BasiliskSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillActionState4);
			skillActionState4.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}

		BasiliskAttackDelayState attackDelayState = new BasiliskAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

		BasiliskDamagedState damagedState = new BasiliskDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

		BasiliskKnockBackState knockbackState = new BasiliskKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockbackState);

		BasiliskStunState stunState = new BasiliskStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		BasiliskReturnToSpawnPosState returnPosState = new BasiliskReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnPosState);

		BasiliskDieState dieState = new BasiliskDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

		BasiliskNextActionThinkState nextActionThinkState = new BasiliskNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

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

		// Chase and ready-order use the shared Obdenia state classes rather than Basilisk-specific
		// ones.
		ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

		MonsterDetourChaseState detourChase = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChase);

		ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

		MonsterArmorBreaked armorBreak = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreak);

		// Starts in ActorReadyOrder rather than idle, and only after every state above is
		// registered.
		ChangeState(Constants.ObjectState.ActorReadyOrder, true);
	}
	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}
	/// <summary>
	/// Skill numbers 1 to 4 map to the shared attack clip names, and any other number returns an
	/// empty string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string animationName = string.Empty;

		switch(skillNum)
		{
		case 1: animationName = MonsterRootBase._atk01;	break;
		case 2:	animationName = MonsterRootBase._atk02;	break;
		case 3:	animationName = MonsterRootBase._atk03;	break;
		case 4:	animationName = MonsterRootBase._atk04;	break;
		}

		return animationName;
	}
}

/// <summary>
/// Elite Basilisk: the same setup with the Elite flag and two extra states.
/// </summary>
public class ObdeniaBasilisk_Elite : ObdeniaBasilisk
{
	protected override void SetTypes()
	{
		// Replaces the base type flags; because this override does not call the base, Normal is
		// never set.
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	public override void InitStateMachine()
	{
		// The base has already registered the shared states and entered ActorReadyOrder, so the
		// states added below are reachable only by later transitions.
		base.InitStateMachine();

		// The skill0 state receives only its skill info, with no buff list.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			ObdeniaMonsterSkillAction5Base skillAction5Base = new ObdeniaMonsterSkillAction5Base(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction5Base);
			skillAction5Base.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}

		ObdeniaMonsterBossDirectionState bossDirState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirState);
	}
}
