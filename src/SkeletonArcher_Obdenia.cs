/*
 * Defines the Obdenia skeleton archer and its elite variant, built on ObdeniaMonsterRootBase. The
 * base archer repeats the normal archer's effect lookup, mesh, navigation and parameter setup. Its
 * state machine uses the Obdenia chase state, adds an order-waiting state, and begins in that
 * state rather than idle when direction is skipped. The elite registers its own start state before
 * calling the base setup, so the base keeps it instead of adding the minion start state. After the
 * base setup it adds a skill 0 state and a boss direction state. Effect keys come from
 * SkeletonArcherEffect, and the base class is used when a name is unknown.
 */
using UnityEngine;

public class ObdeniaSkeletonArcher : ObdeniaMonsterRootBase
{
    public override int GetEffectPathKey(string effectName)
    {
        // The boss table is chosen only when the Boss bit is set in _ExistType; neither class here
        // sets that bit itself.
        int path = SkeletonArcherEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
        // 0 means the name is absent from the archer table, so lookup falls through to
        // ObdeniaMonsterRootBase.
        if (0 < path)
        {
            return path;
        }
        return base.GetEffectPathKey(effectName);
    }

    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();
        // Without a mesh the method returns before any shadow or animation controller is set up.
        if(_PartsController._MeshObject == null)
        {
            return;
        }
        // Unlike SkeletonArcher, this class does not deactivate the shadow after creating it.
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.8f, 0.0f, Constants.ShadowType.Default);

        // An existing AnimationControllerBase on the mesh is reused; a new one is added only if
        // missing.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }
        _AnimationController.Initialize(this, "skeletonarcher_", "Characters/" + "Monster/skeletonarcher/Animation/");
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // Applied after base setup so this radius overrides the base value.
        _NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Example: a scale of 50 gives a height of 0.016 * 50 = 0.8.
        _Height = 0.016f * _Scale;
    }

    public static int GetDamageSoundPathKey()
    {
        // Same key as SkeletonArcher.GetDamageSoundPathKey.
        return 455405;
    }

    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new SkeletonArcherGlobalState(this));

        // ObdeniaSkeletonArcher_Elite adds SkeletonArcherEliteStartState before calling this, so
        // the minion start state is only added for the plain archer.
        if(!_StateMachine.IsExistKey(Constants.ObjectState.ActorStart))
        {
            SkeletonMinionStartState startState = new SkeletonMinionStartState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
        }

        SkeletonArcherIdleState idleState = new SkeletonArcherIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        SkeletonArcherPatrolState patrolState = new SkeletonArcherPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

        SkeletonArcherPrepareCombatState prepareCombatState = new SkeletonArcherPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        SkeletonArcherMoveToPositionState moveToPositionState = new SkeletonArcherMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
        
        // Each skill state is registered only for codes IsVaildSkillCode accepts, and it gets its
        // skill info plus buffs built from the data-table skill code cast to int.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            SkeletonArcherSkillActionState actionState = new SkeletonArcherSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, actionState);
            actionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            SkeletonArcherSkillAction2State actionState = new SkeletonArcherSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, actionState);
            actionState.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            SkeletonArcherSkillAction3State actionState = new SkeletonArcherSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, actionState);
            actionState.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            SkeletonArcherSkillAction4State actionState = new SkeletonArcherSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, actionState);
            actionState.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
        }

        SkeletonArcherAttackDelayState attackDelayState = new SkeletonArcherAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        SkeletonArcherDamagedState damagedState = new SkeletonArcherDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

        SkeletonArcherKnockBackState knockBackState = new SkeletonArcherKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

        SkeletonArcherStunState stunState = new SkeletonArcherStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        SkeletonArcherReturnToSpawnPosState returnToSpawnPosState = new SkeletonArcherReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

        SkeletonArcherDieState dieState = new SkeletonArcherDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        SkeletonArcherNextActionThinkState nextActionThinkState = new SkeletonArcherNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

        SkeletonArcherRunAwayState runAwayState = new SkeletonArcherRunAwayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorRunAway, runAwayState);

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

        // Chase uses the Obdenia variant, while detour chase stays the shared Monster state.
        ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        // Registered here so the IsNoDirection branch below has a ReadyOrder state to enter.
        ObdeniaMonsterReadyOrderState netReadyOrderState = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, netReadyOrderState);

        MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreaked);

        // All states are added before this call; without a start direction the archer enters
        // ReadyOrder instead of idle.
        if (IsNoDirection())
        {
            ChangeState(Constants.ObjectState.ActorReadyOrder);
        }
        else
        {
            ChangeState(Constants.ObjectState.ActorStart);
        }
    }

    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    /// <summary>
    /// Same mapping as SkeletonArcher: 1 and 4 give _atk01, 2 gives _atk02, 3 gives _atk03, and any
    /// other number returns an empty string.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string skillAni = string.Empty;
        switch (skillNum)
        {
            case 1:
                skillAni = _atk01;
                break;
            case 2:
                skillAni = _atk02;
                break;
            case 3:
                skillAni = _atk03;
                break;
            case 4:
                skillAni = _atk01;
                break;
        }

        return skillAni;
    }
}

public class ObdeniaSkeletonArcher_Elite : ObdeniaSkeletonArcher
{
    protected override void SetTypes()
    {
        // This override does not call the base, so Normal is not added; the elite is marked Elite
        // and Monster, and Boss is still not set.
        _ExistType |= Constants.ActorExistType.Elite;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitStateMachine()
    {
        // Must come before base.InitStateMachine so the base's IsExistKey check sees ActorStart
        // and keeps this elite start state.
        SkeletonArcherEliteStartState startState = new SkeletonArcherEliteStartState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStart, startState);

        // The base ends by calling ChangeState, so the initial state is entered before the skill 0
        // and boss direction states below are registered.
        base.InitStateMachine();

        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            SkeletonArcherSkillAction0State actionState = new SkeletonArcherSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, actionState);
            // Skill 0 gets only its skill info, without a buff list.
            actionState.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }

        ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossDirectionState);
    }

    /// <summary>
    /// Empty, so the elite performs no direction action here; PreDirection only sets
    /// _DirectionTrigger.
    /// </summary>
    public override void Direction()
    {
    }

    public override void PreDirection()
    {
        _DirectionTrigger = true;
    }
}
