/*
 * Defines a mushroom monster. It sets its type flags to normal monster, sizes its nav agent and
 * height, creates its shadow and animation controller from the fungus animation folder, and builds
 * its state machine. Effect keys are looked up in FungusEffect first, with an elite-or-boss flag,
 * and fall back to the base lookup when no positive key is found. Skill states are registered only
 * for skill codes the data table marks valid, and each one gets its skill info and buffs from that
 * table. After all states are registered, the monster starts in Idle or Start depending on
 * IsNoDirection.
 */
using UnityEngine;

/// <summary>
/// 버섯 몬스터
/// </summary>
public class Fungus : MonsterRootBase
{
    public Fungus() { }
    
    public override int GetEffectPathKey(string effectName)
    {
        
        // IsMarked is checked against the combined Elite|Boss mask. A result of zero or less means
        // there is no fungus-specific key, and the base lookup is used.
        int path = FungusEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)(Constants.ActorExistType.Elite | Constants.ActorExistType.Boss)));
        if(0 < path)
        {
            return path;
        }
        
        return base.GetEffectPathKey(effectName);
    }

    protected override void SetTypes()
    {
        // The flags are OR-ed in, so flags set elsewhere on _ExistType are kept.
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        _NavAgentController.radius = GameUtil.GetRadius(0.004f, this);
    }
    
	public override void InitActorParameter()
	{
		base.InitActorParameter();
        _damageSoundPathKey = GetDamageSoundPathKey();
        // The height grows with scale. For example, a _Scale of 2 gives 0.0085 × 2 = 0.017.
        _Height = 0.0085f*_Scale;
	}

    /// <summary>
    /// The method is static so the key can be read without a Fungus instance. InitActorParameter
    /// stores it as the damage sound.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455400;
    }
    
	public override void InitMeshObjectComponent()
	{
        base.InitMeshObjectComponent();

        // Without a mesh, the method returns before creating the shadow or the animation
        // controller.
        if (_PartsController._MeshObject == null)
            return;
        
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 0.8f);

		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// An existing controller on the mesh is reused; otherwise one is added.
		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}

        // The constants join at compile time into "Characters/Monster/fungus/Animation/", and the
        // controller uses "fungus_" as its sheet prefix.
        const string folder_path = "Characters/" + "Monster/fungus/" + "Animation/";
        const string sheet_name = "fungus_";
		_AnimationController.Initialize(this, sheet_name, folder_path);
	}

	public override void InitStateMachine()
	{
        _StateMachine.SetGlobalState(new FungusGlobalState(this));

        FungusStartState startState = new FungusStartState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
        
		FungusIdleState idleState = new FungusIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		FungusPatrolState patrolState = new FungusPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
        
		FungusPrepareCombatState prepareCombatState = new FungusPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

		FungusChaseState chaseState = new FungusChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

		FungusMoveToPositionState moveToPositionState = new FungusMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        // Each skill state is added only when its data-table code is valid. For an invalid code,
        // that skill's state key has no registered state.
        if(IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code))
        {
            FungusSkillActionState skillActionState = new FungusSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
            // The buffs come from the data-table value under the same skill code key, cast to int.
            skillActionState.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill1_code), 
                                            GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code), this));
        }

        if(IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code))
        {
            FungusSkillAction2State skillActionState2 = new FungusSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState2);
            skillActionState2.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill2_code), 
                                            GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code), this));
        }
        
        if(IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code))
        {
            FungusSkillAction3State skillActionState3 = new FungusSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillActionState3);
            skillActionState3.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill3_code), 
                                            GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code), this));
        }

		FungusAttackDelayState attackDelayState = new FungusAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

		FungusDamagedState damagedState = new FungusDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

		FungusKnockBackState knockBackState = new FungusKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
        
		FungusStunState stunState = new FungusStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		FungusReturnToSpawnPosState returnToSpawnPosState = new FungusReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

		FungusDieState dieState = new FungusDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
        
        FungusNextActionThinkState nextActionThinkState = new FungusNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);
	    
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

        MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked( this );
        _StateMachine.AddState( Constants.ObjectState.ActorArmorBreak, armorBreakState );

        // The initial state is chosen after every state is registered, so ChangeState can find
        // both ActorIdle and ActorStart.
        if(IsNoDirection())
	        ChangeState(Constants.ObjectState.ActorIdle, true);
        else
	        ChangeState(Constants.ObjectState.ActorStart, true);
	}
    
    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

	public override string GetSkillAnimationName(int skillNum)
	{
        string name = string.Empty;
		switch(skillNum)
		{
			case 1:
				name = MonsterRootBase._atk01;
				break;
                
			case 2:
		        // Only the Elite flag is checked here, unlike GetEffectPathKey. A Boss without the
		        // Elite flag gets the normal atk02 animation, and unknown skill numbers return an
		        // empty string.
		        bool boss = GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite);
		        if(!boss)
				    name = MonsterRootBase._atk02;
		        else
				    name = "atk02_boss";       
                break;
                
			case 3:
				name = MonsterRootBase._atk03;
				break;               
		}
		
		return name;
	}
}
