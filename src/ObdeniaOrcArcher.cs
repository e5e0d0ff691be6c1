/// <summary>
/// Sets up an orc archer actor. It flags itself as a normal monster, adds a shadow and animation
/// controller to the loaded mesh, sets its damage sound and height, and registers its states.
/// Effect names are looked up first in OrcArcherEffect's tables and only then in the base class.
/// InitStateMachine sets one global state and a fixed set of handlers. It adds a skill state only
/// for a skill column that IsVaildSkillCode accepts, and then enters ActorReadyOrder.
/// OrcArcherSkillActionState and OrcArcherSkillAction2State call back into GetSkillAnimationName
/// with 1 and 2, and into GetEffectPathKey by effect name.
/// </summary>
public class ObdeniaOrcArcher : ObdeniaMonsterRootBase
{
    public override int GetEffectPathKey(string effectName)
    {
        // The IsMarked result for the exist type and 10 is passed as the boss flag, so it picks
        // the boss table or the normal one. A name missing from the chosen table gives 0.
        int pathKey = OrcArcherEffect.GetEffectPathKey( effectName, GameUtil.IsMarked((int)_ExistType, 10) );

        // Only a positive key counts as found. For example, 'wind_wing' in the normal table gives
        // 559001 and is returned here, while an unknown name gives 0 and falls through to the base
        // lookup.
        if( 0 < pathKey )
            return pathKey;

        return base.GetEffectPathKey(effectName);
    }

    protected override void SetTypes()
    {
        // Flags are OR-ed in, so flags already present in _ExistType are kept.
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh object this method stops here and never sets _Shadow or
        // _AnimationController.
        if( _PartsController._MeshObject == null )
            return;

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.8f, 0, Constants.ShadowType.Default);
        // An animation controller already on the mesh is reused, and one is added only when none
        // exists, so the mesh never gets a second one.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if( _AnimationController == null )
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        _AnimationController.Initialize(this, "orc_archer_", "Characters/" + "Monster/orc_archer/Animation/");
    }

    protected override void InitNavMeshAgent()
    {
        // Only the base agent setup runs, and no radius is set here.
        base.InitNavMeshAgent();
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();

        // Stores the fixed key from GetDamageSoundPathKey, which is also the last entry in
        // OrcArcherSound's table.
        _damageSoundPathKey = GetDamageSoundPathKey();

        // Height grows linearly with _Scale: a scale of 50 gives 0.02 * 50 = 1.0.
        _Height = 0.02f * _Scale;
    }

    public static int GetDamageSoundPathKey()
    {
        return 455402;
    }

    public override void InitStateMachine()
    {
        // OrcArcherGlobalState plays sound for PlaySound animation events and passes all other
        // events to MonsterGlobalState.
        _StateMachine.SetGlobalState( new OrcArcherGlobalState(this) );

        OrcArcherIdleState idleState = new OrcArcherIdleState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorIdle, idleState );

        OrcArcherPatrolState patrolState = new OrcArcherPatrolState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorPatrol, patrolState );

        OrcArcherPrepareCombatState prepareCombatState = new OrcArcherPrepareCombatState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorPrepareCombat, prepareCombatState );

        OrcArcherMoveToPositionState moveToPosState = new OrcArcherMoveToPositionState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorMoveToPosition, moveToPosState );

        // Each skill state is registered only when its table column holds a valid skill code, so a
        // monster without skill 1 has no ActorSkillAction state at all.
        if( IsVaildSkillCode( _ObjectCode, "monster_skill1_code" ) )
        {
            OrcArcherSkillActionState skillAction = new OrcArcherSkillActionState(this);
            _StateMachine.AddState( Constants.ObjectState.ActorSkillAction, skillAction );
            // The action value is a two-item array: the skill info, then the buff list built from
            // the same column's value in the data table, cast to int.
            skillAction.SetActionValue( new object[] { GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this) } );
        }

        if( IsVaildSkillCode( _ObjectCode, "monster_skill2_code" ) )
        {
            OrcArcherSkillAction2State skillAction2 = new OrcArcherSkillAction2State(this);
            _StateMachine.AddState( Constants.ObjectState.ActorSkillAction2, skillAction2 );
            skillAction2.SetActionValue( new object[] { GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this) } );
        }

        if( IsVaildSkillCode( _ObjectCode, "monster_skill3_code" ) )
        {
            OrcArcherSkillAction3State skillAction3 = new OrcArcherSkillAction3State(this);
            _StateMachine.AddState( Constants.ObjectState.ActorSkillAction3, skillAction3 );
            skillAction3.SetActionValue( new object[] { GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this) } );
        }

        OrcArcherAttackDelayState attackDelayState = new OrcArcherAttackDelayState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorAttackDelay, attackDelayState );

        OrcArcherDamagedState damagedState = new OrcArcherDamagedState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorDamaged, damagedState );

        OrcArcherKnockBackState knockbackState = new OrcArcherKnockBackState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorKnockBack, knockbackState );

        OrcArcherStunState stunState = new OrcArcherStunState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorStun, stunState );

        OrcArcherReturnToSpawnPosState returnState = new OrcArcherReturnToSpawnPosState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorReturnPosition, returnState );

        OrcArcherDieState dieState = new OrcArcherDieState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorDie, dieState );

        OrcArcherNextActionThinkState nextactionThink = new OrcArcherNextActionThinkState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorNextActionThink, nextactionThink );

        OrcArcherRunAwayState runawayState = new OrcArcherRunAwayState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorRunAway, runawayState );

        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorMagnet, magnetState );

        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorStone, stoneState );

        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorFrozen, frozenState );

        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorFear, fearState );

        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorSleep, sleepState );

        // Chase uses ObdeniaOrcArcherChaseState, which gets all its behaviour from
        // ObdeniaMonsterChaseState.
        ObdeniaOrcArcherChaseState chaseState = new ObdeniaOrcArcherChaseState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorChase, chaseState );

        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorDetourChase, detourChaseState );

        ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorReadyOrder, readyOrderState );

        MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
        _StateMachine.AddState( Constants.ObjectState.ActorArmorBreak, armorBreakState );

        // This runs last, after every state including the optional skills is registered, so the
        // machine starts in ActorReadyOrder.
        ChangeState( Constants.ObjectState.ActorReadyOrder );
    }

    protected override float GetHpbarRatio()
    {
        // This is a constant and does not depend on _Scale.
        return 0.7f;
    }

    public override string GetSkillAnimationName(int skillNum)
    {
        // Any skill number other than 1, 2 or 3 leaves this empty, and string.Empty is returned.
        string animationName = string.Empty;

        switch( skillNum )
        {
            case 1:
                animationName = MonsterRootBase._atk01;
                break;

            case 2:
                // Skill 2 uses a literal clip name, while skills 1 and 3 use shared names from
                // MonsterRootBase.
                animationName = "atk03_001";
                break;

            case 3:
                animationName = MonsterRootBase._atk02;
                break;
        }

        return animationName;
    }
}
