/*
 * Builds a magma elemental monster: it tags itself as a normal monster and sets up its shadow,
 * animation controller, nav agent, height and damage sound. Effect lookups go first to
 * MagmaElementalEffect, using the boss table when the Boss flag is set, and fall back to the base
 * class. The state machine is filled completely before the first ChangeState, which either picks
 * the start state or goes straight to idle.
 */
using UnityEngine;

using Constants;
using OBTARIX;

public class MagmaElemental : MonsterRootBase
{
    /// <summary>
    /// IsMarked tests the Boss bit of _ExistType. A result of 0 means the name is in neither table,
    /// so the base class resolves it instead.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int effectCode = MagmaElementalEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)ActorExistType.Boss));
        if (0 < effectCode)
            return effectCode;

        return base.GetEffectPathKey(effectName);
    }

    #region override methods    
    /// <summary>
    /// This only ORs flags in, so flags already set elsewhere stay; this class adds Normal and
    /// Monster but not Boss.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= ActorExistType.Normal;
        _ExistType |= ActorExistType.Monster;
    }

    public override string GetIdleAnimationName()
    {
        return ActorCommonAniName.atk_idle_001.ToString();
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh object there is nothing to attach a shadow or animation controller to, so
        // setup stops here.
        if (_PartsController._MeshObject == null)
            return;

        _Shadow = ShadowManager.Instance.CreateShadow(gameObject, 3.5f, 0.0f, Constants.ShadowType.Default);
        // An animation controller already on the mesh is reused, and one is added only when
        // missing, so repeated setup does not stack components.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }
        // The controller is initialized with this owner, a clip-name prefix and an asset folder
        // path built by concatenation.
        _AnimationController.Initialize(this, "stonegolem_", "SP/" + "Characters/" + "Monster/magma_elemental/Animation/");
    }        

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        _NavAgentController.angularSpeed = 300.0f;
        // The agent radius is derived from 0.01 through GameUtil.GetRadius with this actor, so it
        // follows whatever scaling that helper applies.
        _NavAgentController.radius = GameUtil.GetRadius(0.01F, this);
    }    

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales linearly with _Scale; for example, _Scale 10 gives 0.3.
        _Height = 0.03f * _Scale;
    }

    /// <summary>
    /// This is static so the key can be read without an instance. The same value is also the first
    /// entry in MagmaElementalSound's list.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455403;
    }    

    /// <summary>
    /// Registers every state under its ObjectState key and only then changes to the first state, so
    /// the target of that call is already in the machine.
    /// </summary>
    public override void InitStateMachine()
    {
        MagmaElementalGlobalState globalState = new MagmaElementalGlobalState(this);
        _StateMachine.SetGlobalState(globalState);

        MagmaElementalStartState start = new MagmaElementalStartState(this);
        _StateMachine.AddState(ObjectState.ActorStart, start);

        MagmaElementalIdleState idle = new MagmaElementalIdleState(this);
        _StateMachine.AddState(ObjectState.ActorIdle, idle);

        MagmaElementalPatrolState patrol = new MagmaElementalPatrolState(this);
        _StateMachine.AddState(ObjectState.ActorPatrol, patrol);

        MagmaElementalPrepareCombatState combatPrepare = new MagmaElementalPrepareCombatState(this);
        _StateMachine.AddState(ObjectState.ActorPrepareCombat, combatPrepare);

        MagmaElementalMoveToPositionState moveToPos = new MagmaElementalMoveToPositionState(this);
        _StateMachine.AddState(ObjectState.ActorMoveToPosition, moveToPos);

        MagmaElementalChaseState chase = new MagmaElementalChaseState(this);
        _StateMachine.AddState(ObjectState.ActorChase, chase);

        MonsterDetourChaseState detourChase = new MonsterDetourChaseState(this);
        _StateMachine.AddState(ObjectState.ActorDetourChase, detourChase);

        // Each of the four skill states exists only when the data table holds a valid code for
        // that slot. Its skill info and buffs are read from the same column, so a missing slot
        // leaves no state for that ObjectState.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {            
            MagmaElementalSkillActionState skillAction = new MagmaElementalSkillActionState(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction, skillAction);
            skillAction.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            MagmaElementalSkillAction2State skillAction2 = new MagmaElementalSkillAction2State(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction2, skillAction2);
            skillAction2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            MagmaElementalSkillAction3State skillAction3 = new MagmaElementalSkillAction3State(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction3, skillAction3);
            skillAction3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }
        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            MagmaElementalSkillAction4State skillAction4 = new MagmaElementalSkillAction4State(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction4, skillAction4);
            skillAction4.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
        }
        
        // The remaining reaction and status states are registered unconditionally, mixing
        // magma-specific classes with shared monster ones.
        MagmaElementalAttackDelayState delayAttack = new MagmaElementalAttackDelayState(this);
        _StateMachine.AddState(ObjectState.ActorAttackDelay, delayAttack);

        MagmaElementalDamagedState damage = new MagmaElementalDamagedState(this);
        _StateMachine.AddState(ObjectState.ActorDamaged, damage);

        MagmaElementalKnockBackState knockback = new MagmaElementalKnockBackState(this);
        _StateMachine.AddState(ObjectState.ActorKnockBack, knockback);

        MagmaElementalStunState stun = new MagmaElementalStunState(this);
        _StateMachine.AddState(ObjectState.ActorStun, stun);

        MagmaElementalReturnToSpawnPosState returnToSpawnPos = new MagmaElementalReturnToSpawnPosState(this);
        _StateMachine.AddState(ObjectState.ActorReturnPosition, returnToSpawnPos);

        MagmaElementalDieState die = new MagmaElementalDieState(this);
        _StateMachine.AddState(ObjectState.ActorDie, die);

        MagmaElementalNextActionThinkState nextAction = new MagmaElementalNextActionThinkState(this);
        _StateMachine.AddState(ObjectState.ActorNextActionThink, nextAction);

        MonsterMagnetState magnet = new MonsterMagnetState(this);
        _StateMachine.AddState(ObjectState.ActorMagnet, magnet);

        MonsterStoneState stone = new MonsterStoneState(this);
        _StateMachine.AddState(ObjectState.ActorStone, stone);

        MonsterFrozenState frozen = new MonsterFrozenState(this);
        _StateMachine.AddState(ObjectState.ActorFrozen, frozen);

        MonsterFearState fear = new MonsterFearState(this);
        _StateMachine.AddState(ObjectState.ActorFear, fear);

        MonsterSleepState sleep = new MonsterSleepState(this);
        _StateMachine.AddState(ObjectState.ActorSleep, sleep);
        
        MonsterArmorBreaked armorBreak = new MonsterArmorBreaked(this);
        _StateMachine.AddState(ObjectState.ActorArmorBreak, armorBreak);

        // When IsNoDirection is true, the start sequence is skipped and the monster begins in
        // idle.
        if (IsNoDirection())
        {
            ChangeState(ObjectState.ActorIdle);
        }
        else
        {
            ChangeState(ObjectState.ActorStart);
        }
    }

    /// <summary>
    /// Maps skill slots 1 to 4 to the stored attack clip names; any other number, including 0 or 5,
    /// gives an empty string.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string aniName = string.Empty;
        switch (skillNum)
        {
            case 1: aniName = _atk01; break;
            case 2: aniName = _atk02; break;
            case 3: aniName = _atk03; break;
            case 4: aniName = _atk04; break;
        }

        return aniName;
    }
    #endregion
}
