/*
 * Sets up a kobold archer monster on ObdeniaMonsterRootBase, together with its chase state, its
 * elite subclass and that subclass's skill 0 state. Setup uses the same hooks as
 * KoboldHallebardier but draws on the KoboldArcher effect lookup and state classes. It also adds a
 * run-away state and an Obdenia ready-order state, and starts the machine in ActorReadyOrder
 * instead of idle. The elite variant additionally registers a skill 0 state when its data has a
 * valid code, plus a boss-direction state.
 */
using UnityEngine;
using OBTARIX;


public class ObdeniaKoboldArcher : ObdeniaMonsterRootBase
{
    public ObdeniaKoboldArcher()
    {
    }


    public override int GetEffectPathKey(string effectName)
    {
        // The boss flag comes from GameUtil.IsMarked on the exist type with 10, as in
        // KoboldHallebardier. Any result of 0 or below falls through to the base lookup.
        int eff = KoboldArcherEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
        if (0 < eff)
            return eff;

        return base.GetEffectPathKey(effectName);
    }


    protected override void SetTypes()
    {
        // The flags are ORed in, so existing flags stay; ObdeniaKoboldArcher_Elite replaces this
        // with Elite in place of Normal.
        _ExistType = _ExistType | Constants.ActorExistType.Normal;
        _ExistType = _ExistType | Constants.ActorExistType.Monster;
    }


    /// <summary>
    /// This only calls base, so the agent keeps the radius set there; KoboldHallebardier instead
    /// recomputes it with GameUtil.GetRadius.
    /// </summary>
    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
    }


    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh object, neither the shadow nor the animation controller is created.
        if (_PartsController._MeshObject == null)
            return;

        // The shadow is sized 1.8, against 1.3 for KoboldHallebardier.
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.8f, 0f, Constants.ShadowType.Default);

        // Reuses an AnimationControllerBase already on the mesh or adds one, then points it at the
        // "kobold_archer_" clip prefix and the archer animation folder.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        _AnimationController.Initialize(this, "kobold_archer_", "Characters/" + "Monster/Kobold_archer/Animation/");
    }


    public override void InitActorParameter()
    {
        base.InitActorParameter();
        // The damage sound key is the same 455401 that KoboldHallebardier returns.
        _damageSoundPathKey = GetDamageSoundPathKey();

        // Height scales with size; for example it is 0.015 at _Scale 1 and 0.03 at _Scale 2.
        _Height = 0.015f * this._Scale;
    }


    public static int GetDamageSoundPathKey()
    {
        return 455401;
    }


    /// <summary>
    /// Chase, detour chase and ready order are registered after the status states. ActorReadyOrder
    /// must be registered before the ChangeState call at the end, which selects it.
    /// </summary>
    public override void InitStateMachine()
    {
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

        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            KoboldArcherSkillActionState state = new KoboldArcherSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, state);
            // Each skill state exists only when IsVaildSkillCode accepts its code. Its skill info
            // and buffs both come from the same data-table column.
            state.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            KoboldArcherSkillAction2State state = new KoboldArcherSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, state);
            state.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
        }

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
            // The run-away state has no counterpart in KoboldHallebardier.
            KoboldArcherRunAwayState state = new KoboldArcherRunAwayState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorRunAway, state);
        }


        {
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
            // Chase uses the Obdenia chase state declared below rather than a KoboldArcher state.
            ObdeniaKoboldArcherChaseState state = new ObdeniaKoboldArcherChaseState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorChase, state);
        }

        {
            MonsterDetourChaseState state = new MonsterDetourChaseState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, state);
        }

        {
            ObdeniaMonsterReadyOrderState state = new ObdeniaMonsterReadyOrderState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, state);
        }


        {
            MonsterArmorBreaked state = new MonsterArmorBreaked(this);
            _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, state);
        }

        // The machine starts in ready order, not idle. States that ObdeniaKoboldArcher_Elite adds
        // are registered only after this switch.
        ChangeState(Constants.ObjectState.ActorReadyOrder, true);
    }


    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }



    /// <summary>
    /// Skill 3 maps to the same _atk01 name as skill 1, so both play the first attack animation.
    /// Any number outside 1 to 3 returns an empty string.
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

/// <summary>
/// Forwards the owner to ObdeniaMonsterChaseState unchanged; registered under ActorChase by
/// ObdeniaKoboldArcher.
/// </summary>
public class ObdeniaKoboldArcherChaseState : ObdeniaMonsterChaseState
{
    public ObdeniaKoboldArcherChaseState(MonsterRootBase owner)
            : base(owner)
    {
    }
}

/// <summary>
/// Registered only by ObdeniaKoboldArcher_Elite for skill 0; its behaviour comes from
/// ObdeniaMonsterSkillAction5Base.
/// </summary>
public class ObdeniaKoboldArcherSkillAction0State : ObdeniaMonsterSkillAction5Base
{
    public ObdeniaKoboldArcherSkillAction0State(MonsterRootBase owner)
            : base(owner)
    {
    }
}

/// <summary>
/// Elite archer: it swaps the Normal flag for Elite and adds the skill 0 and boss-direction states
/// after the base states.
/// </summary>
public class ObdeniaKoboldArcher_Elite : ObdeniaKoboldArcher
{
    public ObdeniaKoboldArcher_Elite()
    {
    }


    protected override void SetTypes()
    {
        // Because of the OR, flags already on _ExistType stay; Normal is simply never added here.
        _ExistType = _ExistType | Constants.ActorExistType.Elite;
        _ExistType = _ExistType | Constants.ActorExistType.Monster;
    }


    public override void InitStateMachine()
    {
        base.InitStateMachine();

        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            ObdeniaKoboldArcherSkillAction0State state = new ObdeniaKoboldArcherSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, state);
            // Skill 0 gets its skill info only, without buffs.
            state.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }

        // The boss-direction state is added for every elite archer, with no skill-code check.
        ObdeniaMonsterBossDirectionState bossStartState = new ObdeniaMonsterBossDirectionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, bossStartState);
    }
}
