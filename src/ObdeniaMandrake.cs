/*
 * Defines the Obdenia mandrake monster on ObdeniaMonsterRootBase. It reads effect ids from
 * MandrakeEffect with a base fallback, sets its size, shadow, damage sound and animation prefix,
 * and registers its states. Unlike the moon drake, it has patrol, rest, ready-order and Obdenia
 * chase states and only two skill slots, and it always begins in ReadyOrder.
 */
using UnityEngine;

public class ObdeniaMandrake : ObdeniaMonsterRootBase
{
    public ObdeniaMandrake ()
        :   base()
    {

    }
    /// <summary>
    /// Chooses MandrakeEffect's elite table when the Elite flag is set; a result of 0 or less falls
    /// back to the base lookup.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int effect = MandrakeEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite));
        if (0 < effect)
        {
            return effect;
        }

        return base.GetEffectPathKey(effectName);
    }
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }
    /// <summary>
    /// The body is left empty, so the base _Start body does not run for this monster or its elite
    /// subclass.
    /// </summary>
    protected override void _Start()
    {

    }

    #region Init
    /// <summary>
    /// Only calls the base setup; unlike MoonDrake, the agent radius keeps the value the base gave
    /// it.
    /// </summary>
    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
    }
    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh object, neither the shadow nor the animation controller is set up.
        if (_PartsController._MeshObject == null)
            return;

        // The shadow is created at size 1.0 and, unlike MoonDrake's, is not hidden here.
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.0f, 0.0f, Constants.ShadowType.Default);

        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

        // Clips are loaded with the "mandrake_" prefix from the Mandrake animation folder.
        _AnimationController.Initialize(this, "mandrake_", "Characters/" + "Monster/Mandrake/" + "Animation/");

    }

    public override void InitActorParameter()
    {
        // Base initialisation runs first; _Height then becomes 0.01 × _Scale, for example 0.015 at
        // a scale of 1.5.
        base.InitActorParameter();

        _damageSoundPathKey = GetDamageSoundPathKey();
        _Height = 0.01f * _Scale;
    }

    public static int GetDamageSoundPathKey()
    {
        return 455400;
    }
    #endregion

    #region StateMachine
    /// <summary>
    /// Skill states 1 and 2 are registered only for valid skill codes, and each gets the skill info
    /// plus buffs from the same code; every other state is always added.
    /// </summary>
    public override void InitStateMachine()
    {
        _StateMachine.SetGlobalState(new MandrakeGlobalState(this));

        MandrakeIdleState idleState = new MandrakeIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        //Patrol
        MandrakePatrolState patrolState = new MandrakePatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

        //PrepareCombat
        MandrakePrepareCombatState prepareCombatState = new MandrakePrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        //MoveToPosition
        MandrakeMoveToPositionState moveToPositionState = new MandrakeMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        //SkillAction
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            MandrakeSkillActionState skillActionState = new MandrakeSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
            skillActionState.SetActionValue(new object[] { GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this) });
        }
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            MandrakeSkillAction2State skillActionState2 = new MandrakeSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState2);
            skillActionState2.SetActionValue(new object[] { GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this) });
        }

        //AttackDelay
        MandrakeAttackDelayState attackDelayState = new MandrakeAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        //Rest
        MandrakeRestState restState = new MandrakeRestState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorRest, restState);

        //Damaged
        MandrakeDamagedState damagedState = new MandrakeDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

        //KnockBack
        MandrakeKnockBackState knockBackState = new MandrakeKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

        //Stun
        MandrakeStunState stunState = new MandrakeStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        //ReturnToSpawnPos
        MandrakeReturnToSpawnPosState returnToSpawnPosState = new MandrakeReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

        //Die
        MandrakeDieState dieState = new MandrakeDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        //NextActionThink
        MandrakeNextActionThinkState nextActionThinkState = new MandrakeNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

        //AllMonsterTauntState
        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        //AllMonsterStoneState
        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

        //AllMonsterFrozenState
        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

        //AllMonsterFearState
        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

        //AllMonsterSleepState
        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

        //MonsterChaseState
        ObdeniaMandrakeChaseState chaseState = new ObdeniaMandrakeChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        //MonsterDetourChaseState
        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        //MonsterReadyOrderState
        ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

        //MonsterArmorBreak
        MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);

        // Every mandrake, including the elite subclass, starts in ReadyOrder, which is registered
        // just above.
        ChangeState(Constants.ObjectState.ActorReadyOrder, true);
    }
    #endregion
    #region HPBar

    protected override float GetHpbarRatio()
    {
        return 0.3f;
    }
    #endregion

    #region Animation
    /// <summary>
    /// Skill 1 uses attack_001 and skill 2 uses attack_003; any other number returns an empty
    /// string.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string animationName = string.Empty;

        switch (skillNum)
        {
            case 1:
                animationName = "attack_001";
                break;
            case 2:
                animationName = "attack_003";
                break;
        }
        return animationName;
    }
    #endregion
    /// <summary>
    /// Names Bip01 as the root bone for yoke effects.
    /// </summary>
    public override string GetYokeEffectRootName()
    {
        return "Bip01";
    }
}
