/*
 * Defines the Obdenia hobgoblin swordman actor, using the same setup-hook pattern as Imp but on
 * ObdeniaMonsterRootBase. Effect names resolve through HobGoblin_SwordmanEffect first, choosing
 * its table from the Boss|Elite mask, with the base lookup as fallback. The state machine
 * registers up to three skill slots plus Obdenia chase and ready-order states, and starts in
 * ActorReadyOrder rather than idle. Skill clip names come from the _atk01 to _atk03 fields, with a
 * boss-only name for slot 3.
 */
using UnityEngine;
using CollisionBaseDefines;
using ProtocolBuffers.LuaProtocol;
using Proto.LuaProtocol;

public class ObdeniaHobGoblin_Swordman : ObdeniaMonsterRootBase
{
    public ObdeniaHobGoblin_Swordman()
        : base()
    {

    }

    /// <summary>
    /// A result not greater than (int)Constants.ObjectType.Undefined counts as a miss and falls
    /// back to the base lookup.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int result = HobGoblin_SwordmanEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)(Constants.ActorExistType.Boss | Constants.ActorExistType.Elite)));
        if ((int)Constants.ObjectType.Undefined < result)
            return result;

        return (base.GetEffectPathKey(effectName));
    }

    /// <summary>
    /// Adds Normal and Monster by OR, keeping bits already set. The Elite subclass replaces this
    /// method instead of extending it.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();

        // Applied after the base setup, using 0.005 as input where Imp uses 0.004.
        _NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();

        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height is 0.015 per unit of _Scale. For example, a scale of 1.5 gives 0.0225.
        _Height = 0.015f * _Scale;
    }

    public static int GetDamageSoundPathKey()
    {
        return 455401;
    }

    /// <summary>
    /// Without a mesh object, no shadow is created and _AnimationController is not assigned by this
    /// method.
    /// </summary>
    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        if (_PartsController._MeshObject == null)
            return;

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.0f, 0.0f, Constants.ShadowType.Default);

        //애니메이션 컨트롤러 초기화
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        // Reuses a controller already on the mesh, and adds one only when none is found.
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        // Clips use the "hobgoblin_swordman_" prefix under this path, which, unlike Imp's, has no
        // "SP/" segment.
        _AnimationController.Initialize(this, "hobgoblin_swordman_", "Characters/Monster/HobGoblin_Swordman/Animation/");
    }

    /// <summary>
    /// Every state gets this actor as owner. Skill slots 1 to 3 are registered only for valid
    /// codes, and each gets the skill info plus the buffs built from its data-table column.
    /// </summary>
    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new HobGoblin_SwordmanGlobalState(this));

        HobGoblin_SwordmanIdleState idleState = new HobGoblin_SwordmanIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        HobGoblin_SwordmanPatrolState patrolState = new HobGoblin_SwordmanPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

        HobGoblin_SwordmanPrepareCombatState prepareCombatState = new HobGoblin_SwordmanPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        HobGoblin_SwordmanMoveToPositionState moveToPositionState = new HobGoblin_SwordmanMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            HobGoblin_SwordmanSkillActionState skillActionState = new HobGoblin_SwordmanSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
            skillActionState.SetActionValue(new object[] { GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this) });
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            HobGoblin_SwordmanSkillAction2State skillAction2State = new HobGoblin_SwordmanSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
            skillAction2State.SetActionValue(new object[] { GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this) });
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            HobGoblin_SwordmanSkillAction3State skillAction3State = new HobGoblin_SwordmanSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
            skillAction3State.SetActionValue(new object[] { GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this) });
        }

        HobGoblin_SwordmanAttackDelayState attackDelayState = new HobGoblin_SwordmanAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        HobGoblin_SwordmanDamagedState damageState = new HobGoblin_SwordmanDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damageState);

        HobGoblin_SwordmanKnockBackState knockBackState = new HobGoblin_SwordmanKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

        HobGoblin_SwordmanStunState stunState = new HobGoblin_SwordmanStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        HobGoblin_SwordmanReturnToSpawnPosState returnToSpawnPosState = new HobGoblin_SwordmanReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

        HobGoblin_SwordmanDieState dieState = new HobGoblin_SwordmanDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        HobGoblin_SwordmanNextActionThinkState nextActionThinkState = new HobGoblin_SwordmanNextActionThinkState(this);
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

        // Chasing uses the Obdenia chase state, while detour chasing uses the shared monster
        // state.
        ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

        MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreaked);

        // This runs after every AddState call, so ActorReadyOrder is already registered. The Elite
        // subclass adds its extra states only after this switch.
        ChangeState(Constants.ObjectState.ActorReadyOrder, true);
    }

    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    /// <summary>
    /// Slots 1 and 2 return _atk01 and _atk02. Slot 3 returns _atk03, or the literal "atk03_boss"
    /// when the Boss flag is set. Any other number returns string.Empty.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string animationName = string.Empty;
        bool isBoss = GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss);
        switch (skillNum)
        {
            case 1:
                animationName = _atk01;
                break;
            case 2:
                animationName = _atk02;
                break;
            case 3:
                if(isBoss == false)
                    animationName = _atk03;
                else
                    animationName = "atk03_boss";
                break;
        }

        return animationName;
    }
}
