/*
 * Sets up a beholder on the Obdenia monster base. Effect names are looked up in BeholderEffect,
 * with the Networked flag choosing the boss table and the base class as fallback. Mesh setup uses
 * the BossNetworked flag to pick the shadow size and the animation folder. The state machine
 * combines beholder states, shared monster states and Obdenia-specific chase and ready-order
 * states. Skills 1 to 3 are added with their buffs only when the data table holds valid codes.
 */
using UnityEngine;
using ClientCommon;
using OBTARIX;

/// <summary>
/// Beholder used by the Obdenia monster base; it registers its own state set and starts in the
/// ready-order state instead of idle.
/// </summary>
public class ObdeniaBeholder : ObdeniaMonsterRootBase
{
    public ObdeniaBeholder() { }

    public override int GetEffectPathKey(string effectName)
    {
        int key = BeholderEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ExistType.Networked));
        // A key of 0 means BeholderEffect does not know the name, so the base lookup decides.
        if (0 < key)
            return key;

        return base.GetEffectPathKey(effectName);
    }

    protected override void SetTypes()
    {
        this._ExistType |= Constants.ActorExistType.Normal;
        this._ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // This is set after the base call, so this value replaces whatever radius the base
        // initialisation set.
        _NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();

        this._damageSoundPathKey = GetDamageSoundPathKey();

        // For example, a scale of 2 gives a height of 0.015 × 2 = 0.03.
        _Height = 0.015f * _Scale;
    }

    public static int GetDamageSoundPathKey()
    {
        return 455400;
    }    

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // With no mesh object, the method stops here, so neither the animation controller nor the
        // shadow is set up.
        if (_PartsController._MeshObject == null)
            return;

        // An existing controller is reused and one is added only when missing, so a second
        // controller never ends up on the mesh.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

        // Mesh setup checks BossNetworked, while GetEffectPathKey checks Networked, so the two
        // choices are made from different flags.
        bool isBoss = GameUtil.IsMarked((int)_ExistType, (int)Constants.ExistType.BossNetworked);
        if (!isBoss)
        {
            // Normal beholders get a shadow of size 1.0 and the "beholder" animation folder. The
            // boss branch uses size 2 and "beholder_boss", with the same clip prefix.
            _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.0f, 0f, Constants.ShadowType.Default);
            _AnimationController.Initialize(this, "beholder_", string.Concat("Characters/", "Monster/beholder/Animation/"));
        }
        else
        {
            _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2f, 0f, Constants.ShadowType.Default);
            _AnimationController.Initialize(this, "beholder_", string.Concat("Characters/", "Monster/beholder_boss/Animation/"));
        }
    }
        

    public override void InitStateMachine()
    {
        // The base method is not called, so this method registers its states itself, starting with
        // the global state.
        _StateMachine.SetGlobalState(new BeholderGlobalState(this));

        BeholderIdleState idleState = new BeholderIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        BeholderPatrolState patrolState = new BeholderPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

        BeholderPrepareCombatState prepareCombatState = new BeholderPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        BeholderMoveToPositionState moveToPositionState = new BeholderMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        BeholderRunAwayState runAwayState = new BeholderRunAwayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorRunAway, runAwayState);

        // Each of skills 1 to 3 is added only when its code is valid, and each gets the buffs
        // built from that skill's code.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            BeholderSkillActionState skillActionState = new BeholderSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
            skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"),
                GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code")
                , this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            BeholderSkillAction2State skillAction2State = new BeholderSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
            skillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            BeholderSkillAction3State skillAction3State = new BeholderSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
            skillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
        }

        BeholderAttackDelayState attackDelayState = new BeholderAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        BeholderDamagedState damagedState = new BeholderDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

        BeholderKnockBackState knockBackState = new BeholderKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

        BeholderStunState stunState = new BeholderStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        BeholderReturnToSpawnPosState returnToSpawnPosState = new BeholderReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

        BeholderDieState dieState = new BeholderDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        BeholderNextActionThinkState nextActionThinkState = new BeholderNextActionThinkState(this);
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

        // The chase key uses the Obdenia chase state, while detour chase uses the shared one.
        ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        // The ready-order state must be registered here, because the machine switches to it at the
        // end of this method.
        ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

        MonsterArmorBreaked armorBreak = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreak);

        // This runs after every AddState call, so the target state already exists.
        ChangeState(Constants.ObjectState.ActorReadyOrder);
    }
            

    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    public override string GetSkillAnimationName(int skillNum)
    {
        string strAnimationName = string.Empty;
        // Only skill numbers 1 to 3 have animations. Any other number, including 4, returns an
        // empty string.
        switch (skillNum)
        {
            case 1:
                strAnimationName = _atk01;
                break;
            case 2:
                strAnimationName = _atk02;
                break;
            case 3:
                strAnimationName = _atk03;
                break;
        }
        return strAnimationName;
    }
}
