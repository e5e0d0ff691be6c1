/*
 * Sets up the kobold archer monster: its effect keys, type flags, shadow, animation controller,
 * height, damage sound and state machine. Effect names are looked up in KoboldArcherEffect first,
 * with the table chosen by a marker test on the actor's exist type, and fall back to the base
 * lookup. InitStateMachine sets the global state, registers the movement, reaction and abnormal
 * states, and adds the three skill states only when the data table has a valid code for them. It
 * finally enters Idle.
 */
using UnityEngine;
using OBTARIX;

/// <summary>
/// Offline kobold archer (the party-play one is ObdeniaKoboldArcher): the same table-driven skill
/// states, the plain chase, and it starts idle instead of waiting for an order.
/// </summary>
public class KoboldArcher : MonsterRootBase
{
    public KoboldArcher()
    {
    }

    public override int GetEffectPathKey(string effectName)
    {
        // The IsMarked test on _ExistType is passed as the boss flag, which picks the table. A
        // result of 0 or less counts as not found.
        int eff = KoboldArcherEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
        if (0 < eff)
            return eff;

        return base.GetEffectPathKey(effectName);
    }

    protected override void SetTypes()
    {
        // Normal and Monster are OR-ed in, so any flags already set are kept.
        _ExistType = _ExistType | Constants.ActorExistType.Normal;
        _ExistType = _ExistType | Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh object, neither a shadow nor an animation controller is made.
        if (_PartsController._MeshObject == null)
            return;

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.8f, 0f, Constants.ShadowType.Default);

        // An existing controller on the mesh is reused and one is added only when missing. It is
        // then initialized with the kobold archer clip prefix and folder.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        _AnimationController.Initialize(this, "kobold_archer_", "Characters/" + "Monster/Kobold_archer/Animation/");
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        _damageSoundPathKey = GetDamageSoundPathKey();

        // Height scales with size; for example, scale 100 gives 1.5.
        _Height = 0.015f * this._Scale;
    }

    public static int GetDamageSoundPathKey()
    {
        return 455401;
    }

    public override void InitStateMachine()
    {
        // The global state is set before any state is added or entered.
        _StateMachine.SetGlobalState(new KoboldArcherGlobalState(this));

        {
            KoboldArcherIdleState state = new KoboldArcherIdleState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorIdle, state);
        }

        {
            KoboldArcherPatrolState state = new KoboldArcherPatrolState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorPatrol, state);
        }

        {
            KoboldArcherPrepareCombatState state = new KoboldArcherPrepareCombatState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, state);
        }

        {
            KoboldArcherMoveToPositionState state = new KoboldArcherMoveToPositionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, state);
        }

        // Each skill state is registered only when its column holds a valid code. Its buffs come
        // from that column's value read as an int, with null as the third argument.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            KoboldArcherSkillActionState state = new KoboldArcherSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, state);
            state.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            KoboldArcherSkillAction2State state = new KoboldArcherSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, state);
            state.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
        }

        // Skill 3 has its own state, but through GetSkillAnimationName it plays the same clip as
        // skill 1.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            KoboldArcherSkillAction3State state = new KoboldArcherSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, state);
            state.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
        }

        {
            KoboldArcherAttackDelayState state = new KoboldArcherAttackDelayState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, state);
        }

        {
            KoboldArcherDamagedState state = new KoboldArcherDamagedState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorDamaged, state);
        }

        {
            KoboldArcherKnockBackState state = new KoboldArcherKnockBackState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, state);
        }

        {
            KoboldArcherStunState state = new KoboldArcherStunState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorStun, state);
        }

        {
            KoboldArcherReturnToSpawnPosState state = new KoboldArcherReturnToSpawnPosState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, state);
        }

        {
            KoboldArcherDieState state = new KoboldArcherDieState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorDie, state);
        }

        {
            KoboldArcherNextActionThinkState state = new KoboldArcherNextActionThinkState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, state);
        }

        {
            KoboldArcherRunAwayState state = new KoboldArcherRunAwayState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorRunAway, state);
        }

        {
            // The abnormal states use the generic monster versions.
            MonsterMagnetState state = new MonsterMagnetState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorMagnet, state);
        }

        {
            MonsterStoneState state = new MonsterStoneState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorStone, state);
        }

        {
            MonsterFrozenState state = new MonsterFrozenState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorFrozen, state);
        }

        {
            MonsterFearState state = new MonsterFearState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorFear, state);
        }

        {
            MonsterSleepState state = new MonsterSleepState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSleep, state);
        }

        {
            // Chase and detour chase are the generic monster states as well.
            MonsterChaseState state = new MonsterChaseState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorChase, state);
        }

        {
            MonsterDetourChaseState state = new MonsterDetourChaseState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, state);
        }

        {
            MonsterArmorBreaked state = new MonsterArmorBreaked(this);
            _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, state);
        }

        // Idle is entered, with true as the second argument, only after every state is registered.
        ChangeState(Constants.ObjectState.ActorIdle, true);
    }

    protected override float GetHpbarRatio()
    {
        // A fixed ratio of 0.7, whatever the actor's scale.
        return 0.7f;
    }

    /// <summary>
    /// Skills 1 and 3 both map to _atk01 and skill 2 maps to _atk02; any other number gives an
    /// empty string.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum)
    {
        string skillname = string.Empty;

        if (skillNum == 1)
        {
            skillname = MonsterRootBase._atk01;
        }
        else if (skillNum == 2)
        {
            skillname = MonsterRootBase._atk02;
        }
        else if (skillNum == 3)
        {
            skillname = MonsterRootBase._atk01;
        }

        return skillname;
    }
}
