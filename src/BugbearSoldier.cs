/*
 * Defines a monster actor on top of MonsterRootBase that sets its own type flags, shadow,
 * animation controller, navigation agent settings and height. It then fills its state machine with
 * its own states and shared monster states, and starts in idle. Skill states are added only for
 * skill codes the data table accepts, and each gets skill info and buffs read from that table.
 * Effect path lookups try the monster's own effect table first and fall back to the base class.
 * Skill numbers map to three attack animation names.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class BugbearSoldier: MonsterRootBase
{

    public BugbearSoldier() : base()
    {
    }
    public override int GetEffectPathKey(string effectName)
    {
        // Asks BugbearSoldierEffect for a key, passing whether GameUtil.IsMarked reports mark 10
        // on the exist-type flags; a positive key is used as is, while zero or a negative result
        // falls through to the base lookup.
        int key = BugbearSoldierEffect.GetEffectPathKey(effectName , GameUtil.IsMarked((int)_ExistType, 10));
        if (0 < key)
            return key;
        return base.GetEffectPathKey(effectName);
    }
    
    protected override void SetTypes()
    {
        // Flags are OR-ed into _ExistType, so bits already set stay set; the elite subclass
        // overrides this method without calling it, so an elite gets Elite rather than Normal.
        _ExistType |= ActorExistType.Normal;
        _ExistType |= ActorExistType.Monster;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();
        // With no mesh object, the shadow and animation controller are never set up, and
        // _AnimationController keeps whatever value it already had.
        if (_PartsController._MeshObject == null)
            return;

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 3.5f, 0.0f, Constants.ShadowType.Default);
        // An animation controller already on the mesh is reused, and one is added only when
        // missing, so the mesh never ends up with two.
        _AnimationController = _PartsController._MeshObject.GetComponent<BugbearSoldierAnimationController>();
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<BugbearSoldierAnimationController>();

        // The controller receives a clip-name prefix and a resource folder path built by joining
        // two string pieces.
        _AnimationController.Initialize(this, "bugbear_minion_", "Characters/" + "Monster/Bugbear_soldier/Animation/");
    }
    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // Turning speed is fixed at 300, and the agent radius comes from GameUtil.GetRadius with
        // base 0.015 for this actor.
        _NavAgentController.angularSpeed = 300.0f;
        _NavAgentController.radius = GameUtil.GetRadius(0.015f , this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales with the actor: at _Scale 2 it is 0.03 × 2 = 0.06. The stun state places
        // its effect _Height + 0.003 above the actor.
        _Height = 0.03f * _Scale;
    }

    /// <summary>
    /// Returns a fixed sound path key; it is static so it can be read without an instance.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455402;
    }

    public override void InitStateMachine()
    {
        // The global state is set first, and every state below is registered under its ObjectState
        // key before the final ChangeState, which needs ActorIdle to be registered already.
        _StateMachine.SetGlobalState(new BugbearSoldierGlobalState(this));

        BugbearSoldierIdleState idleState = new BugbearSoldierIdleState(this);
        _StateMachine.AddState(ObjectState.ActorIdle, idleState);

        BugbearSoldierPatrolState patrolState = new BugbearSoldierPatrolState(this);
        _StateMachine.AddState(ObjectState.ActorPatrol, patrolState);

        BugbearSoldierPrepareCombatState preCombat = new BugbearSoldierPrepareCombatState(this);
        _StateMachine.AddState(ObjectState.ActorPrepareCombat, preCombat);

        BugbearSoldierMoveToPositionState moveToPosition = new BugbearSoldierMoveToPositionState(this);
        _StateMachine.AddState(ObjectState.ActorMoveToPosition, moveToPosition);

        BugbearSoldierChaseState chaseState = new BugbearSoldierChaseState(this);
        _StateMachine.AddState(ObjectState.ActorChase, chaseState);

        MonsterDetourChaseState detourChase = new MonsterDetourChaseState(this);
        _StateMachine.AddState(ObjectState.ActorDetourChase, detourChase);

        // Each of skills 1 to 3 gets a state only when IsVaildSkillCode accepts that data-table
        // column for this _ObjectCode; the state then receives the skill info and the buffs for
        // the code read from the same column and cast to int.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            BugbearSoldierSkillActionState skillAction = new BugbearSoldierSkillActionState(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction, skillAction);
            skillAction.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
        }
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            BugbearSoldierSkillAction2State skillAction2 = new BugbearSoldierSkillAction2State(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction2, skillAction2);
            skillAction2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
        }
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            BugbearSoldierSkillAction3State skillAction3 = new BugbearSoldierSkillAction3State(this);
            _StateMachine.AddState(ObjectState.ActorSkillAction3, skillAction3);
            skillAction3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
        }

        BugbearSoldierAttackDelayState attackDelay = new BugbearSoldierAttackDelayState(this);
        _StateMachine.AddState(ObjectState.ActorAttackDelay, attackDelay);

        BugbearSoldierDamagedState damaged = new BugbearSoldierDamagedState(this);
        _StateMachine.AddState(ObjectState.ActorDamaged, damaged);

        BugbearSoldierKnockBackState knockBackState = new BugbearSoldierKnockBackState(this);
        _StateMachine.AddState(ObjectState.ActorKnockBack, knockBackState);

        BugbearSoldierStunState stunState = new BugbearSoldierStunState(this);
        _StateMachine.AddState(ObjectState.ActorStun, stunState);

        BugbearSoldierReturnToSpawnPosState retrunToSpawn = new BugbearSoldierReturnToSpawnPosState(this);
        _StateMachine.AddState(ObjectState.ActorReturnPosition, retrunToSpawn);

        BugbearSoldierDieState dieState = new BugbearSoldierDieState(this);
        _StateMachine.AddState( ObjectState.ActorDie , dieState );

        BugbearSoldierNextActionThinkState nextActionThink = new BugbearSoldierNextActionThinkState(this);
        _StateMachine.AddState(ObjectState.ActorNextActionThink, nextActionThink);

        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(ObjectState.ActorMagnet, magnetState);

        MonsterStoneState stone = new MonsterStoneState(this);
        _StateMachine.AddState(ObjectState.ActorStone, stone);

        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(ObjectState.ActorFrozen, frozenState);

        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(ObjectState.ActorFear, fearState);

        MonsterSleepState sleep = new MonsterSleepState(this);
        _StateMachine.AddState(ObjectState.ActorSleep, sleep);

        MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(ObjectState.ActorArmorBreak, armorBreaked);
        // Idle is entered only after every state is in place; the elite subclass adds its skill 0
        // state after this call returns.
        ChangeState(ObjectState.ActorIdle);
    }

    public override string GetSkillAnimationName(int skillNum)
    {
        string aniName = string.Empty;
        // Skill numbers 1, 2 and 3 map to _atk01, _atk02 and _atk03; any other number returns an
        // empty string.
        switch (skillNum)
        {
            case 1:
                aniName = _atk01;
                break;
            case 2:
                aniName = _atk02;
                break;
            case 3:
                aniName = _atk03;
                break;
        }
        return aniName;
    }



}
