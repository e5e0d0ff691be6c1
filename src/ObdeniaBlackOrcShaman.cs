/*
 * A networked black orc shaman. Effect lookups try BlackOrcShamanEffect first and fall back to the
 * base. Initialization sets the nav radius, height, damage sound, shadow and animation controller.
 * InitStateMachine registers the BlackOrcShaman states, the shared monster status states and the
 * Obdenia chase and ready-order states, then always enters ActorReadyOrder. No Start state is
 * registered and IsNoDirection is not checked.
 */
using UnityEngine;

public class ObdeniaBlackOrcShaman : ObdeniaMonsterRootBase
{
    public ObdeniaBlackOrcShaman()
        : base()
    {
    }

    public override int GetEffectPathKey(string effectName)
    {
        // The Boss bit of _ExistType picks the boss or normal table. SetTypes here adds only
        // Normal and Monster.
        var blackKey = BlackOrcShamanEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
        // The effect table returns 0 for names it does not hold, so those go to the base lookup.
        if (0 < blackKey)
        {
            return blackKey;
        }

        return base.GetEffectPathKey(effectName);
    }

    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();

        // A base value of 0.007 makes this agent smaller than BloodGagoyle's 0.01.
        _NavAgentController.radius = GameUtil.GetRadius(0.007f, this);
    }
    public override void InitActorParameter()
    {
        base.InitActorParameter();

        // This is the same sound key, 455402, that BloodGagoyle uses.
        _damageSoundPathKey = GetDamageSoundPathKey();

        // Height scales with _Scale; for example, a scale of 100 gives 1.85.
        _Height = 0.0185f * this._Scale;
    }

    public static int GetDamageSoundPathKey()
    {
        return 455402;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh, no shadow or animation controller is created here.
        if (null == _PartsController._MeshObject)
        {
            return;
        }

        // The shadow is made with a size of 1.8, compared with 2.5 for BloodGagoyle.
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.8f, 0f, Constants.ShadowType.Default);

        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        // An existing controller on the mesh is reused, and one is added only when none is found.
        if (null == _AnimationController)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }

        // Clips use the "orcshaman_" prefix. Unlike BloodGagoyle's folder, this path has no "SP/"
        // prefix.
        _AnimationController.Initialize(this, "orcshaman_", "Characters/" + "Monster/blackorc_shaman/Animation/");
    }

    public override void InitStateMachine()
    {
        // The global state is set before any state is added.
        _StateMachine.SetGlobalState(new BlackOrcShamanGlobalState(this));

        var monsterIdleState = new BlackOrcShamanIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, monsterIdleState);

        var monsterPatrolState = new BlackOrcShamanPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, monsterPatrolState);

        var monsterSearchState = new BlackOrcShamanPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, monsterSearchState);

        var monsterMoveToPositionState = new BlackOrcShamanMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, monsterMoveToPositionState);

        // This actor has a RunAway state, which BloodGagoyle does not.
        var RunAwayState = new BlackOrcShamanRunAwayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorRunAway, RunAwayState);

        if (true == IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            var skillState = new BlackOrcShamanSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillState);
            // SetActionValue runs after AddState. The buffs come from the same skill code read
            // from the DataTable and cast to int.
            skillState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }

        if (true == IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            var skillState = new BlackOrcShamanSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }

        if (true == IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            var skillState = new BlackOrcShamanSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }

        if (true == IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            // Skill 4 is the projectile-fan state. It takes its clip from
            // GetSkillAnimationName(4), which returns _atk04.
            var skillState = new BlackOrcShamanSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
        }

        // Skill states switch here when their animation ends.
        var attackDelayState = new BlackOrcShamanAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        var monsterDamageState = new BlackOrcShamanDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, monsterDamageState);

        var monsterKnockBackState = new BlackOrcShamanKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, monsterKnockBackState);
        
        var monsterStunState = new BlackOrcShamanStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, monsterStunState);

        var monsterReturnToSpawnPosState = new BlackOrcShamanReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, monsterReturnToSpawnPosState);

        var monsterDieState = new BlackOrcShamanDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, monsterDieState);

        var monsterNextActionThinkState = new BlackOrcShamanNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, monsterNextActionThinkState);

        var magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        var stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

        var frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

        var fearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

        var sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

        // Chase uses the networked Obdenia chase state instead of a BlackOrcShaman one.
        var networkChaseState = new ObdeniaMonsterChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, networkChaseState);

        var detourState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourState);

        // ActorReadyOrder must be registered before the ChangeState call below, which enters it.
        var networkReadyOrderStage = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, networkReadyOrderStage);

        var networkArmorBreakState = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, networkArmorBreakState);

        // Every instance starts in ReadyOrder, whatever IsNoDirection would report.
        ChangeState(Constants.ObjectState.ActorReadyOrder);
    }

    /// <summary>
    /// Every instance of this monster places its HP bar at a fixed ratio of 0.7.
    /// </summary>
    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    /// <summary>
    /// Skill numbers 1 to 4 map to _atk01 through _atk04. Any other number, including 0, returns an
    /// empty string.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string resultName = string.Empty;

        switch (skillNum)
        {
            case 1: { resultName = _atk01; break; }
            case 2: { resultName = _atk02; break; }
            case 3: { resultName = _atk03; break; }
            case 4: { resultName = _atk04; break; }
        }

        return resultName;
    }
}
