/*
 * Configures the Obdenia Magma Jelly monster actor. Effect keys come from MagmaJellyEffect, using
 * the boss table when the type flags say so, and fall back to the base lookup. Initialization sets
 * the nav radius, body height, damage sound, shadow and animation controller. InitStateMachine
 * registers the global state, the common and magma-jelly states, and the skill 1 to 3 states
 * allowed by the data table, then enters Idle.
 */
using UnityEngine;
using Cs;
using Proud;
using BrameTix;
using OBTARIX;
using IFacebook;

public class ObdeniaMagmaJelly : ObdeniaMonsterRootBase
{
    public ObdeniaMagmaJelly()
    {
    }

    public override int GetEffectPathKey(string effectName)
    {
        // GameUtil.IsMarked with 10 on the type flags decides which effect table is used.
        var isBoss = GameUtil.IsMarked((int)_ExistType, 10);
        var res = MagmaJellyEffect.GetEffectPathKey(effectName, isBoss);
        // A result of 0 means the name is not in the table, so the base class resolves it instead.
        if (res > 0) return res;
        return base.GetEffectPathKey(effectName);
    }    

    protected override void SetTypes()
	{
		// Marks the actor as Normal and Monster. ObdeniaMagmaJelly_Elite replaces this with Elite
		// and Monster.
		_ExistType |= Constants.ActorExistType.Normal ;
		_ExistType |= Constants.ActorExistType.Monster ;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // Runs after base.InitNavMeshAgent so this radius overrides whatever the base set.
        _NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
    }
    
    public override void InitActorParameter()
    {
        base.InitActorParameter();
        _damageSoundPathKey = GetDamageSoundPathKey();
        // The height scales with the actor. At scale 100 it is 0.65, and MagmaJellyStunState
        // places its stun effect above this value.
        _Height = 0.0065f * _Scale;
    }

	//==================================================
	//	SET sound
	//==================================================

    public static int GetDamageSoundPathKey()
    {
        return 455400;
    }

    public override void InitMeshObjectComponent()
    {
		base.InitMeshObjectComponent();

		// Without a mesh object, no shadow or animation controller is set up.
		if (_PartsController._MeshObject == null)
			return;


        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2f, 0f, Constants.ShadowType.Default);

        // Reuses an existing AnimationControllerBase on the mesh or adds one, so the mesh never
        // ends up with two controllers from this call.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        // Animation clips are initialized with the "magma_jelly_" prefix under the given
        // Magma_Jelly animation folder.
        _AnimationController.Initialize(this, "magma_jelly_", "SP/" + "Characters/" + "Monster/Magma_Jelly/Animation/");
    }
	//==================================================
	//	Create state machine and set parameter
	//==================================================	
    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new MagmaJellyGlobalState(this));

		MagmaJellyIdleState idleState = new MagmaJellyIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		MagmaJellyPatrolState patrolState = new MagmaJellyPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

		MagmaJellyPrepareCombatState prepareCombatState = new MagmaJellyPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

		MagmaJellyMoveToPositionState moveToPosState = new MagmaJellyMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPosState);

		MagmaJellyNextActionThinkState nextActionThinkState = new MagmaJellyNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

		// Each skill state is registered only when the data table has a valid code for it. It
		// receives the skill information plus the buffs built from that skill code.
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code))
		{	// skill1 state
			MagmaJellySkillActionState skillActionState;
			skillActionState = new MagmaJellySkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill1_code),
					GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code), this));
		}

		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code))
		{	// skill2 state
			MagmaJellySkillAction2State skillAction2State;
			skillAction2State = new MagmaJellySkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
			skillAction2State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill2_code),
					GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code), this));
		}

		// Skill 3 is the throw and ground-zone skill, and its state asks GetSkillAnimationName(3)
		// for its animation.
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code))
		{	// skill3 state
			MagmaJellySkillAction3State skillAction3State;
			skillAction3State = new MagmaJellySkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
			skillAction3State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill3_code),
					GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code), this));
		}

		MagmaJellyAttackDelayState attackDelayState = new MagmaJellyAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

		MagmaJellyDamagedState damagedState = new MagmaJellyDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

		MagmaJellyReturnToSpawnPosState returnToSpawnPosState = new MagmaJellyReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

		MagmaJellyStunState stunState = new MagmaJellyStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		MagmaJellyKnockBackState knockbackState = new MagmaJellyKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockbackState);

		MagmaJellyDieState dieState = new MagmaJellyDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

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

		ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

		ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);
		
		MonsterArmorBreaked armorBreakedState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakedState);

		// Entering Idle comes last, so every state is registered first. Subclasses that call this
		// base and then add states, such as the elite variant, register those states after Idle
		// has been entered.
		ChangeState(Constants.ObjectState.ActorIdle);
	}

    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    /// <summary>
    /// Only 1, 2 and 3 map to attack animations. Any other number returns an empty string.
    /// </summary>
    public override string GetSkillAnimationName(int num)
    {
        var animationName = string.Empty;
        switch (num)
        {
            case 1: animationName = _atk01; break;
            case 2: animationName = _atk02; break;
            case 3: animationName = _atk03; break;
        }
        return animationName;
    }

    public override string GetYokeEffectRootName()
    {
        return "dummy_head";
    }
}
