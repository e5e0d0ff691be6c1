/*
 * Defines the normal skeleton archer monster: how it resolves effect keys, sets up its mesh,
 * shadow, animation and navigation agent, and which states its state machine holds. Effect names
 * are looked up in SkeletonArcherEffect, which picks the boss or normal table from the Boss bit in
 * _ExistType, and the base class serves as fallback. Setup overrides call their base version first
 * and then adjust only archer-specific values. InitStateMachine registers a start state only when
 * none exists yet, and it ends by entering idle or start.
 */
using UnityEngine;

public class SkeletonArcher : MonsterRootBase
{
    public override int GetEffectPathKey(string effectName)
    {
        // Example: "start" without the Boss bit resolves to 560506; with it, 560606.
        int path = SkeletonArcherEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
        // A key of 0 means the name is not in the archer table, so the base class gets a chance to
        // resolve it.
        if (0 < path)
        {
            return path;
        }
        return base.GetEffectPathKey(effectName);
    }

    protected override void SetTypes()
    {
        // Marks the actor as Normal and Monster on top of any flags already present; Boss is not
        // among them.
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();
        // With no mesh object the method stops before creating a shadow or animation controller,
        // so both keep whatever values they had.
        if (_PartsController._MeshObject == null)
        {
            return;
        }
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.8f, 0.0f, Constants.ShadowType.Default);
        // The shadow is created hidden; SkeletonArcherStartState turns the owner's shadow on when
        // its start animation sends EndAni.
        _Shadow.SetActive(false);
        // An AnimationControllerBase already on the mesh is reused; one is added only when the
        // mesh has none.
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
        // Runs after the base setup so this radius replaces whatever the base assigned.
        _NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales linearly with _Scale; for example a scale of 100 gives 0.016 * 100 = 1.6.
        _Height = 0.016f * _Scale;
    }

    /// <summary>
    /// Static so the key can be read without an instance; 455405 is also one of the keys in
    /// SkeletonArcherSound's list.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455405;
    }

    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new SkeletonArcherGlobalState(this));

        // Skipped when a derived class has already registered its own ActorStart state, so that
        // state is kept.
        if (!_StateMachine.IsExistKey(Constants.ObjectState.ActorStart))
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

        SkeletonArcherChaseState chaseState = new SkeletonArcherChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        SkeletonArcherMoveToPositionState moveToPositionState = new SkeletonArcherMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        // Skill states 1 to 4 exist only for skill codes that IsVaildSkillCode accepts; no skill 0
        // state is registered here.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            SkeletonArcherSkillActionState actionState = new SkeletonArcherSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, actionState);
            // The data-table skill code is cast to int and turned into buffs for this actor, which
            // are passed with the skill info.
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

        // From here on the shared Monster states handle magnet, stone, frozen, fear, sleep and
        // armor break.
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

        MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreaked);

        // Entering a state is the last step so every key above is registered first; IsNoDirection
        // skips the start state and begins in idle.
        if (IsNoDirection())
        {
            ChangeState(Constants.ObjectState.ActorIdle);
        }
        else
        {
            ChangeState(Constants.ObjectState.ActorStart);
        }
    }

    protected override float GetHpbarRatio()
    {
        // A fixed ratio, the same for every skeleton archer instance.
        return 0.7f;
    }

    /// <summary>
    /// Maps skill numbers to attack animation names: 1 gives _atk01, 2 gives _atk02, 3 gives
    /// _atk03, and 4 reuses _atk01.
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

        // Any other number, including 0, falls through the switch and returns an empty string.
        return skillAni;
    }
}
