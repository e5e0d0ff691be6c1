/*
 * Defines the ObdeniaTreant monster and its elite subclass by overriding the setup hooks of
 * ObdeniaMonsterRootBase. Each override calls the base version first and then sets the values it
 * owns: type flags, navigation radius, height, damage sound, shadow and animation controller.
 * InitStateMachine registers one state object per ObjectState key, adds skill states only for
 * skill codes the data table accepts, and then switches to a starting state. Effect lookups go to
 * the TreantEffect tables and fall back to the base lookup. The elite subclass runs the whole base
 * registration and then adds a skill-0 state and a boss direction state.
 */
using UnityEngine;
using Pathfinding;

public class ObdeniaTreant : ObdeniaMonsterRootBase
{
	#region override or virtual
    public ObdeniaTreant() : base()
	{
	}
	
	/// <summary>
	/// The bool passed as the boss flag comes from bit 10 of _ExistType and picks which
	/// TreantEffect table is searched. A name missing from that table yields 0, which fails the 0
	/// &lt; key test and defers to the base lookup.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int effectPathKey = TreantEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
		return (0 < effectPathKey)? effectPathKey: base.GetEffectPathKey(effectName);
	}
    /// <summary>
    /// The flags are OR-ed in, so any flags already set on _ExistType stay set.
    /// </summary>
    protected override void SetTypes()
    {
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
    }
    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // This runs after the base setup, so it replaces whatever radius the base gave the agent;
        // the raw value is passed through GameUtil.GetRadius together with this actor.
        _NavAgentController.radius = GameUtil.GetRadius(0.012499999f, this);
    }
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height scales with the actor, e.g. _Scale 2 gives 0.0265 * 2 = 0.053.
		_Height = 0.0265f * _Scale;
	}
    /// <summary>
    /// Static so the key can be read without an instance; the same key is the last entry of
    /// TreantSound's list.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
		return 455404;
    }
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		// Without a mesh object the method returns before the shadow and the animation controller
		// are assigned.
		if(_PartsController._MeshObject == null)
		{
			return;
		}

        // set shadow
        _Shadow = ShadowManager.Instance.CreateShadow(gameObject, 2.6f, 0f, Constants.ShadowType.Default);

		// An AnimationControllerBase already on the mesh is reused; one is added only when none is
		// found.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		_AnimationController.Initialize(this, "treant_", "Characters/" + "Monster/treant/Animation/");
	}

    public override void InitStateMachine()
    {
        // The global state is set before any keyed state is added.
        _StateMachine.SetGlobalState(new TreantGlobalState(this));
		TreantStartState startState = new TreantStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
        // add state to the list
        TreantIdleState idleState = new TreantIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        TreantPatrolState patrolState = new TreantPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

        TreantPrepareCombatState prepareCombatState = new TreantPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        TreantMoveToPositionState moveToPosState = new TreantMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPosState);

		// Each skill slot gets a state only when its code is valid. The state receives the skill
		// info and the buffs built from the same table value cast to int.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			TreantSkillActionState skillActionState = new TreantSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			TreantSkillAction2State skillAction2State = new TreantSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
			skillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			TreantSkillAction3State skillAction3State = new TreantSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
			skillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
		}

		TreantAttackDelayState attackDelayState = new TreantAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
        
		TreantDamagedState damagedState = new TreantDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

        TreantKnockBackState knockBackState = new TreantKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

		TreantStunState stunState = new TreantStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		TreantReturnToSpawnPosState returnToSpawnState = new TreantReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnState);

		TreantDieState dieState = new TreantDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        TreantNextActionThinkState nextActionThinkState = new TreantNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

		MonsterMagnetState monsterMagnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, monsterMagnetState);

		MonsterStoneState monsterStoneState = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, monsterStoneState);

		MonsterFrozenState monsterFrozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, monsterFrozenState);
		
		MonsterFearState monsterFearState = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, monsterFearState);
		
		MonsterSleepState monsterSleepState = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, monsterSleepState);

        // The chase slot uses ObdeniaMonsterChaseState, and a ReadyOrder state is registered here.
        ObdeniaMonsterChaseState monsterChaseState = new ObdeniaMonsterChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, monsterChaseState);

        MonsterDetourChaseState monsterDetourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, monsterDetourChaseState);

        ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

		MonsterArmorBreaked mosterArmorBreaked = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, mosterArmorBreaked);

        // All states are added before this switch, so both targets are already registered. With no
        // direction the actor skips the start sequence and waits in ReadyOrder.
        if (IsNoDirection())
		{
			ChangeState(Constants.ObjectState.ActorReadyOrder, true);
		}
		else
		{
			ChangeState(Constants.ObjectState.ActorStart, true);
		}
    }
	
	protected override float GetHpbarRatio()		{			return 0.7f;		}
    /// <summary>
    /// Slots 1 to 3 map to _atk01 to _atk03; any other number, e.g. 0 or 4, returns an empty
    /// string.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string animName = string.Empty;
        switch (skillNum)
        {
            case 1:
                animName = _atk01;
                break;
            case 2:
                animName = _atk02; 
                break;
            case 3:
                animName = _atk03;
                break;
        }
        return animName;
    }
	
    #endregion
}

public class ObdeniaTreant_Elite : ObdeniaTreant
{
	#region override or virtual
	/// <summary>
	/// The base method is not called, so this sets Elite and Monster but not Normal.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

    public override void InitStateMachine()
    {       
		// The base call has already chosen and entered the starting state before the two states
		// below are added.
		base.InitStateMachine();
		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			ObdeniaMonsterSkillAction5Base newSkillActionState = new ObdeniaMonsterSkillAction5Base(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, newSkillActionState);
			// Unlike slots 1 to 3, this state gets only the skill info and no buff list.
			newSkillActionState.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
		// The boss direction state is registered whether or not skill 0 is valid.
		ObdeniaMonsterBossDirectionState directionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, directionState);
	}
	#endregion
}
