/*
 * Defines the Flame Elemental monster's states and actor classes. The reaction states here only
 * pass their owner on to the generic monster states, except the stun state, which shows no
 * abnormal effect. ObdeniaFlameElemental is the networked actor: it picks effect keys from
 * FlameElementalEffect, sets its nav radius, height, damage sound, shadow and animation, and
 * builds a state machine whose skill states depend on valid table codes. The two elite classes
 * first run their parent's setup, then use their own type flags and add a skill 0 state when its
 * code is valid. The networked elite also adds a boss direction state.
 */
using UnityEngine;

public class FlameElementalAttackDelayState : MonsterAttackDelayState
{
	public FlameElementalAttackDelayState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class FlameElementalReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public FlameElementalReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class FlameElementalDamagedState : MonsterDamagedState
{
	public FlameElementalDamagedState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class FlameElementalKnockBackState : MonsterKnockBackState
{
	public FlameElementalKnockBackState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class FlameElementalStunState : MonsterStunState
{
	public FlameElementalStunState(MonsterRootBase owner) : base(owner)
	{
	}
    
    /// <summary>
    /// Left empty so no abnormal-status effect is shown while stunned.
    /// </summary>
    protected override void SetAbnormalEffect()
    {
    }
}

public class FlameElementalDieState : MonsterDieState
{
	public FlameElementalDieState(MonsterRootBase owner) : base(owner)
	{
	}
}

/// <summary>
/// Inherits all setup from FlameElemental and changes only the type flags and the extra skill 0
/// state.
/// </summary>
public class FlameElemental_Elite : FlameElemental
{
    public FlameElemental_Elite() {}
    
    protected override void SetTypes()
    {
        // Elite replaces Normal; flags are OR-ed into whatever _ExistType already holds.
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

	public override void InitStateMachine()
	{
        base.InitStateMachine();
        
        // The elite's extra skill 0 state is added only when its code is valid, after the base
        // states exist.
        if(IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill0_code))
        {
            FlameElementalSkillAction0State skillActionState = new FlameElementalSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillActionState);
            // Unlike the other skill states, no buffs are passed here; only the skill info is set.
            skillActionState.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill0_code));
        }
	}
}

public class ObdeniaFlameElemental : ObdeniaMonsterRootBase
{
    public ObdeniaFlameElemental() {}

    public override int GetEffectPathKey(string effectName)
    {
        // Elite and boss variants use the boss effect table; a key of 0 means not found and falls
        // back to the base lookup.
        int path = FlameElementalEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)(Constants.ActorExistType.Elite | Constants.ActorExistType.Boss)));
        if(0 < path)
        {
            return path;
        }
        
        return base.GetEffectPathKey(effectName);
    }

    protected override void SetTypes()
    {
        // The flags are OR-ed in. The elite subclass overrides this method without calling it, so
        // an elite never gets Normal from here.
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        // The radius is set after the base setup, so it replaces whatever radius the base gave.
        base.InitNavMeshAgent();
        // Nav radius is derived from 0.01 through GameUtil.GetRadius together with this actor.
        _NavAgentController.radius = GameUtil.GetRadius(0.01f, this);
    }

	public override void InitActorParameter()
	{
		base.InitActorParameter();
        // Uses this class's own fixed damage sound key.
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height grows linearly with scale, e.g. scale 50 gives 1.0.
        _Height = 0.02f*_Scale;
	}
    
    public static int GetDamageSoundPathKey()
    {
        return 455403;
    }

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// With no mesh object, the shadow and animation setup are skipped.
		if (_PartsController._MeshObject == null)
			return;
        
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 2.8f);

		// An existing animation controller is reused; one is only added when missing.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}

		// The path and the clip prefix are compile-time constants, joined into a single folder
		// string when the code is compiled.
		const string folder_path = "SP/" + "Characters/" + "Monster/Flame_Elemental/" + "Animation/";
		const string sheet_name = "flame_elemental_";
		_AnimationController.Initialize(this, sheet_name, folder_path);
	}

    /// <summary>
    /// The global state is set before the others; each skill state is added only when the table has
    /// a valid code for it, and its buffs come from that skill's table entry.
    /// </summary>
    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new FlameElementalGlobalState(this));
        
		FlameElementalIdleState idleState = new FlameElementalIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
	    
		FlameElementalPatrolState patrolState = new FlameElementalPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
        
		FlameElementalPrepareCombatState prepareCombatState = new FlameElementalPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

		FlameElementalMoveToPositionState moveToPositionState = new FlameElementalMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
        
		FlameElementalNextActionThinkState nextActionThinkState = new FlameElementalNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

        // Skills 1 to 4 each map to their own state and to _atk01 to _atk04 in
        // GetSkillAnimationName. A missing code leaves that state out, so the machine has no state
        // under that key.
        if(IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code))
        {
            FlameElementalSkillActionState skillActionState = new FlameElementalSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
            skillActionState.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill1_code), 
                                            GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code), this));
        }

        if(IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code))
        {
            FlameElementalSkillAction2State skillActionState2 = new FlameElementalSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState2);
            skillActionState2.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill2_code), 
                                            GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code), this));
        }
        
        if(IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code))
        {
            FlameElementalSkillAction3State skillActionState3 = new FlameElementalSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillActionState3);
            skillActionState3.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill3_code), 
                                            GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code), this));
        }
        
        if(IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code))
        {
            FlameElementalSkillAction4State skillActionState4 = new FlameElementalSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillActionState4);
            skillActionState4.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill4_code), 
                                            GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code), this));
        }

		// The reaction states are the Flame Elemental subclasses defined above.
		FlameElementalAttackDelayState attackDelayState = new FlameElementalAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

		FlameElementalDamagedState damagedState = new FlameElementalDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

		FlameElementalReturnToSpawnPosState returnToSpawnPosState = new FlameElementalReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

		FlameElementalStunState stunState = new FlameElementalStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		FlameElementalKnockBackState knockBackState = new FlameElementalKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

		FlameElementalDieState dieState = new FlameElementalDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        // The abnormal states are the generic monster versions.
        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

        MonsterFrozenState freezeState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, freezeState);

        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

		// The chase and ready-order states are the networked versions.
		ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        // Detour chase stays the generic version, while chase is the networked one.
        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);
        
        // The ready-order state is registered, but the setup ends by entering Idle, not this
        // state.
        ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

        MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked( this );
        _StateMachine.AddState( Constants.ObjectState.ActorArmorBreak, armorBreakState );
        
        // Entering Idle comes last, after every state it may move to is registered.
        ChangeState(Constants.ObjectState.ActorIdle, true);
    }

	/// <summary>
	/// Numbers outside 1 to 4 give an empty string.
	/// </summary>
	public override string GetSkillAnimationName(int num)
	{
        // Each number maps to its own clip, for example 3 to _atk03, matching skill states 1 to 4
        // registered above.
        string name = string.Empty;
		switch(num)
		{
			case 1:
				name = MonsterRootBase._atk01;
				break;
                
			case 2:
				name = MonsterRootBase._atk02;
				break;
                
			case 3:
				name = MonsterRootBase._atk03;
				break;
                
			case 4:
				name = MonsterRootBase._atk04;
				break;
		}
		
		return name;
	}
}

public class ObdeniaFlameElemental_Elite : ObdeniaFlameElemental
{
    public ObdeniaFlameElemental_Elite() {}
    
    /// <summary>
    /// Does not call the base, so Normal is never added; only Elite and Monster are OR-ed in.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

	public override void InitStateMachine()
	{
        // The parent's full state machine is built and Idle is entered first; the states below are
        // added after that.
        base.InitStateMachine();
        
        if(IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill0_code))
        {
		    // The networked elite uses the generic skill 5 base rather than a FlameElemental
		    // subclass.
		    ObdeniaMonsterSkillAction5Base skillActionState = new ObdeniaMonsterSkillAction5Base(this);
		    _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillActionState);
            // Only the skill info is set, with no buffs.
            skillActionState.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill0_code));
        }

		// Added whether or not the skill 0 code is valid.
		ObdeniaMonsterBossDirectionState directionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, directionState);
	}
}
