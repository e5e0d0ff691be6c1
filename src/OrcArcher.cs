/*
 * Holds the orc archer's resource keys and a non-networked orc archer actor. OrcArcherSound and
 * OrcArcherEffect each build their static tables on the first request and return the same data
 * afterwards. OrcArcherEffect keeps two name-to-key tables, one for boss and one for normal, and a
 * flag picks between them. OrcArcher resolves its effect names through those tables first, adds a
 * shadow and animation controller to its mesh, and sets the nav agent radius, damage sound and
 * height. It then registers its state handlers, adding a skill state only for each valid skill
 * column, and finishes by entering ActorIdle.
 */
using System.Collections.Generic;

public class OrcArcherSound
{
    /// <summary>
    /// The array is built once, on the first request, and is then shared by every caller.
    /// </summary>
    static int[] _soundPaths = null;

    static void SetSounds()
    {
        // Only the first call allocates, and later calls keep the existing array.
        if( _soundPaths == null )
            _soundPaths = new int[]{
                451904,
                451905,
                451907,
                451908,
                451800,
                451801,
                451802,
                451803,
                455402,
                                    };
    }

    /// <summary>
    /// Returns the cached array itself rather than a copy, so a caller that writes into it changes
    /// it for every later caller.
    /// </summary>
    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}

public class OrcArcherEffect
{
    /// <summary>
    /// Name-to-key tables for the boss and normal variants. Each is filled on its first use and
    /// then reused.
    /// </summary>
    protected static Dictionary<string, int> _effectPathKeysBoss;
    protected static Dictionary<string, int> _effectPathKeys = null;

    static void SetEffects(bool isBoss)
    {
        // Only the requested table is built, so a boss lookup never allocates the normal table.
        if( isBoss )
        {
            if( _effectPathKeysBoss == null )
            {
                _effectPathKeysBoss = new Dictionary<string, int>();
                _effectPathKeysBoss.Add("orc_archer_arrow", 559103);
                _effectPathKeysBoss.Add("tail_root", 559100);
                _effectPathKeysBoss.Add("wind_wing", 559101);
                _effectPathKeysBoss.Add("atk02", 559102);
                _effectPathKeysBoss.Add("atk02_casting", 559104);
                // MonsterRootBase.AddEyeEffectPathkey receives this table and 3017 before the
                // table is used. Whatever it adds is found by GetEffectPathKey and included in
                // GetEffectPaths.
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3017);
            }
        }
        else
        {
            if( _effectPathKeys == null )
            {
                _effectPathKeys = new Dictionary<string, int>();
                _effectPathKeys.Add("orc_archer_arrow", 559003);
                _effectPathKeys.Add("tail_root", 559000);
                _effectPathKeys.Add("wind_wing", 559001);
                _effectPathKeys.Add("atk02", 559002);
                _effectPathKeys.Add("atk02_casting", 559004);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3017);
            }
        }
    }

    public static int[] GetEffectPaths(bool isBoss)
    {
        // SetEffects runs first, so the selected dictionary is never null when its values are
        // read.
        SetEffects(isBoss);
        if( isBoss )
            return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
        else
            return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
    }

    /// <summary>
    /// boss defaults to false, so a one-argument call reads the normal table. A missing name
    /// returns 0, which the actors treat as not found.
    /// </summary>
    public static int GetEffectPathKey(string effectName, bool boss=false)
    {
        SetEffects(boss);
        if( boss )
            return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
        else
            return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
    }
}

public class OrcArcher : MonsterRootBase
{
    public override int GetEffectPathKey(string effectName)
    {
        // The IsMarked result for the exist type and 10 picks the boss table.
        int pathKey = OrcArcherEffect.GetEffectPathKey( effectName, GameUtil.IsMarked((int)_ExistType, 10) );

        // A key of 0 means the name is not in the orc archer tables, so the base class gets the
        // lookup. For example, 'atk02' gives 559002 in the normal table and is returned here.
        if( 0 < pathKey )
            return pathKey;

        return base.GetEffectPathKey(effectName);
    }

    protected override void SetTypes()
    {
        // OR-ing keeps any flags already set on _ExistType.
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // With no mesh object, no shadow or animation controller is set up.
        if( _PartsController._MeshObject == null )
            return;

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.8f, 0, Constants.ShadowType.Default);
        // An existing controller on the mesh is reused, and a new one is added only if none is
        // found.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if( _AnimationController == null )
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        _AnimationController.Initialize(this, "orc_archer_", "Characters/" + "Monster/orc_archer/Animation/");
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // The radius comes from GameUtil.GetRadius with 0.009 and this actor. It is assigned after
        // the base setup, so it replaces whatever radius that setup left.
        _NavAgentController.radius = GameUtil.GetRadius(0.009f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();

        // This is the same fixed key that appears last in OrcArcherSound's list.
        _damageSoundPathKey = GetDamageSoundPathKey();

        // Height is 0.02 per unit of scale: a scale of 25 gives 0.5.
        _Height = 0.02f * _Scale;
    }

    public static int GetDamageSoundPathKey()
    {
        return 455402;
    }

    public override void InitStateMachine()
    {
        // The global state takes PlaySound animation events and leaves the rest to
        // MonsterGlobalState.
        _StateMachine.SetGlobalState( new OrcArcherGlobalState(this) );

        OrcArcherIdleState idleState = new OrcArcherIdleState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorIdle, idleState );

        OrcArcherPatrolState patrolState = new OrcArcherPatrolState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorPatrol, patrolState );

        OrcArcherPrepareCombatState prepareCombatState = new OrcArcherPrepareCombatState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorPrepareCombat, prepareCombatState );

        // Chase and detour chase are registered here, before the movement and skill states.
        OrcArcherChaseState chaseState = new OrcArcherChaseState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorChase, chaseState );

        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorDetourChase, detourChaseState );

        OrcArcherMoveToPositionState moveToPosState = new OrcArcherMoveToPositionState(this);
        _StateMachine.AddState( Constants.ObjectState.ActorMoveToPosition, moveToPosState );

        // A skill state exists only if its column holds a valid code, so later requests for a
        // missing skill state find nothing registered.
        if( IsVaildSkillCode( _ObjectCode, "monster_skill1_code" ) )
        {
            OrcArcherSkillActionState skillAction = new OrcArcherSkillActionState(this);
            _StateMachine.AddState( Constants.ObjectState.ActorSkillAction, skillAction );
            // The array passed in holds the skill info and then the buffs built from that column's
            // value in the data table.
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

        MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
        _StateMachine.AddState( Constants.ObjectState.ActorArmorBreak, armorBreakState );

        // This runs after every state is registered, so the archer starts in ActorIdle.
        ChangeState( Constants.ObjectState.ActorIdle );
    }

    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    public override string GetSkillAnimationName(int skillNum)
    {
        // A skill number outside 1 to 3 returns string.Empty.
        string animationName = string.Empty;

        switch( skillNum )
        {
            case 1:
                animationName = MonsterRootBase._atk01;
                break;

            case 2:
                // Skill 2 is named directly, while skills 1 and 3 reuse the shared MonsterRootBase
                // names.
                animationName = "atk03_001";
                break;

            case 3:
                animationName = MonsterRootBase._atk02;
                break;
        }

        return animationName;
    }
}
