/*
 * Defines the Beholder monster actor on top of MonsterRootBase by filling in the setup hooks the
 * base class calls. Type flags, nav-agent radius, height and damage sound are set first. The mesh
 * then gets an animation controller and a shadow, both chosen by the Elite flag. InitStateMachine
 * registers the states and then enters idle. Effect lookups try BeholderEffect first and fall back
 * to the base class when that table has no entry, while skill animation names reuse the shared
 * MonsterRootBase attack clip names.
 */
using UnityEngine;
using OBTARIX;

public class Beholder : MonsterRootBase
{
	/// <summary>
	/// The boss switch is a flag test on _ExistType. BeholderEffect returns 0 for a name it does
	/// not know, so only a positive key is returned here and 0 defers to the base lookup.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int pathKey = BeholderEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));

		if(0 < pathKey)
			return pathKey;

		return base.GetEffectPathKey(effectName);
	}

	protected override void SetTypes()
	{
		// The flags are OR-ed in, so any bits already set in _ExistType stay set.
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// This runs after the base setup, so the radius from GetRadius for this actor replaces any
		// radius the base assigned.
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();
		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height grows linearly with _Scale: a scale of 2 gives 0.015 × 2 = 0.03.
		_Height = 0.015f * _Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455400;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh object the method returns here, so it creates neither an animation
		// controller nor a shadow.
		if(_PartsController._MeshObject == null)
			return;

		// An AnimationControllerBase already on the mesh is reused, and one is added only when
		// none is present.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		if(_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		// The Elite flag selects both the shadow size and the animation folder; the clip prefix
		// stays "beholder_" either way.
		bool isBoss = GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite);

		if(isBoss == false)
		{
			_Shadow = ShadowManager.Instance.CreateShadow(gameObject, 1f, 0f, Constants.ShadowType.Default);
			_AnimationController.Initialize(this, "beholder_", "Characters/" + "Monster/beholder/Animation/");
		}
		else
		{
			_Shadow = ShadowManager.Instance.CreateShadow(gameObject, 2f, 0f, Constants.ShadowType.Default);
			// Elite actors load clips from the beholder_boss folder and pass a shadow size of 2
			// instead of 1.
			_AnimationController.Initialize(this, "beholder_", "Characters/" + "Monster/beholder_boss/Animation/");			
		}
	}

	public override void InitStateMachine()
	{
		// The global state is set once, separately from the ObjectState-keyed states added below.
		_StateMachine.SetGlobalState		(new BeholderGlobalState			(this));

		BeholderIdleState idleState = new BeholderIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		BeholderPatrolState patrolState = new BeholderPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

		BeholderPrepareCombatState prepareCombatState = new BeholderPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

		BeholderChaseState chaseState = new BeholderChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

		MonsterDetourChaseState detourChase = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChase);

		BeholderMoveToPositionState moveToPositionState = new BeholderMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

		BeholderRunAwayState runAwayState = new BeholderRunAwayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorRunAway, runAwayState);

		// Each skill state is registered only when IsVaildSkillCode accepts that column of the
		// monster's data. Its action value pairs the skill info with buffs built from the same
		// skill code, so a rejected skill leaves that ObjectState unregistered.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code")) {
			BeholderSkillActionState skillActionState = new BeholderSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code")) {
			BeholderSkillAction2State skillActionState2 = new BeholderSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState2);
			skillActionState2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code")) {
			BeholderSkillAction3State skillActionState3 = new BeholderSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillActionState3);
			skillActionState3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}

		BeholderAttackDelayState attackDelayState = new BeholderAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

		BeholderDamagedState damagedState = new BeholderDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

		BeholderKnockBackState knockbackState = new BeholderKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockbackState);

		BeholderStunState stunState = new BeholderStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		BeholderReturnToSpawnPosState returnPosState = new BeholderReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnPosState);

		BeholderDieState dieState = new BeholderDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

		BeholderNextActionThinkState nextActionThinkState = new BeholderNextActionThinkState(this);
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

		MonsterArmorBreaked armorBreak = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreak);

		// The initial transition comes last because the idle state must already be in the table;
		// true is passed as the second argument.
		ChangeState(Constants.ObjectState.ActorIdle, true);
	}
	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}
	/// <summary>
	/// Skills 1 to 3 map to the shared _atk01 to _atk03 names for Elite and normal actors alike,
	/// and any other number returns an empty string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string animationName = string.Empty;
		bool isBoss = GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite);

		switch(skillNum)
		{
		case 1:
			if(isBoss == false)
				animationName = MonsterRootBase._atk01;
			else
				animationName = MonsterRootBase._atk01;
			break;
		case 2:	
			if(isBoss == false)
				animationName = MonsterRootBase._atk02;
			else
				animationName = MonsterRootBase._atk02;
			break;
		case 3:	
			if(isBoss == false)
				animationName = MonsterRootBase._atk03;
			else
				animationName = MonsterRootBase._atk03;
			break;
		}

		return animationName;
	}
}
