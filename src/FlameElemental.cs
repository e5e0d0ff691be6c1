/*
 * Defines a monster actor that supplies flame-specific data to MonsterRootBase. Effect keys are
 * resolved through FlameElementalEffect, with a fallback to the base lookup. It also sets a fixed
 * damage sound key, adds a shadow and an animation controller to its mesh, and fills a state
 * machine with mostly generic monster states plus up to four skill states chosen by the data
 * table. InitActorParameter, InitMeshObjectComponent and InitNavMeshAgent call their base first
 * and then adjust the result. FlameElementalSound keeps a lazily built, shared array of sound
 * keys.
 */
using OBTARIX;
using System.Runtime.CompilerServices;
using UnityEngine;

public class FlameElemental : MonsterRootBase
{
    public FlameElemental()
    {
    }

    /// <summary>
    /// Looks the name up in the boss or the normal table, chosen by GameUtil.IsMarked on _ExistType
    /// with 10. A result of 0 or less, which FlameElementalEffect returns for unknown names, falls
    /// back to the base lookup. Example: "2l" in the normal table gives 1323, while "x" gives 0 and
    /// goes to base.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        bool isBoss = GameUtil.IsMarked((int) this._ExistType, 10);
        int effectPathKey = FlameElementalEffect.GetEffectPathKey(effectName, isBoss);
        if (0 >= effectPathKey)
        {
            return base.GetEffectPathKey(effectName);
        }
        return effectPathKey;
    }

    /// <summary>
    /// Static, so the key can be read without an instance; InitActorParameter stores it in
    /// _damageSoundPathKey, and the same value heads FlameElementalSound's array.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455403;
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        this._damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales linearly with _Scale: a scale of 100 gives a height of 2.
        this._Height = 0.02f * this._Scale;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();
        // Without a mesh object, neither the shadow nor the animation controller is set up, so
        // both fields keep whatever they held before.
        if (!(this._PartsController._MeshObject == null))
        {
            this._Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(base.gameObject, 2.8f, 0f, Constants.ShadowType.Default);
            // An AnimationControllerBase already on the mesh is reused, and one is added only when
            // none is found, so repeated calls don't stack components.
            this._AnimationController = this._PartsController._MeshObject.GetComponent<AnimationControllerBase>();
            if (this._AnimationController == null)
            {
                this._AnimationController = this._PartsController._MeshObject.AddComponent<AnimationControllerBase>();
            }
            this._AnimationController.Initialize(this, "flame_elemental_", "SP/Characters/Monster/Flame_Elemental/Animation/");
        }
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // Replaces whatever radius the base call left with the value GameUtil.GetRadius derives
        // from 0.01 and this actor.
        this._NavAgentController.radius = GameUtil.GetRadius(0.01f, this);
    }

    public override void InitStateMachine()
    {
        // The global state is set apart from the keyed states. Most keyed states are
        // flame-specific subclasses, while detour chase, magnet, stone, frozen, fear, sleep and
        // armor break reuse shared monster states.
        this._StateMachine.SetGlobalState(new FlameElementalGlobalState(this));
        FlameElementalIdleState idleState = new FlameElementalIdleState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
        FlameElementalPatrolState patrolState = new FlameElementalPatrolState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
        FlameElementalPrepareCombatState prepareCombatState = new FlameElementalPrepareCombatState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
        FlameElementalMoveToPositionState moveToPositionState = new FlameElementalMoveToPositionState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
        FlameElementalChaseState chaseState = new FlameElementalChaseState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);
        FlameElementalNextActionThinkState nextActionThinkState = new FlameElementalNextActionThinkState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);
        // Each skill state is added only when the data table row for _ObjectCode has a valid code
        // in the matching column, so a missing skill leaves its ActorSkillAction key unregistered.
        // The state receives the skill info and the buffs that GameUtil.GetBuffs builds from that
        // code.
        if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill1_code"))
        {
            FlameElementalSkillActionState skillActionState = new FlameElementalSkillActionState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
            skillActionState.SetActionValue(new object[] { base.GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int) OBTARIX.DataTable.Instance.GetData(this._ObjectCode, "monster_skill1_code"), this, null) });
        }
        if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill2_code"))
        {
            FlameElementalSkillAction2State skillActionState2 = new FlameElementalSkillAction2State(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState2);
            skillActionState2.SetActionValue(new object[] { base.GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int) OBTARIX.DataTable.Instance.GetData(this._ObjectCode, "monster_skill2_code"), this, null) });
        }
        if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill3_code"))
        {
            FlameElementalSkillAction3State skillActionState3 = new FlameElementalSkillAction3State(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillActionState3);
            skillActionState3.SetActionValue(new object[] { base.GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int) OBTARIX.DataTable.Instance.GetData(this._ObjectCode, "monster_skill3_code"), this, null) });
        }
        if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill4_code"))
        {
            FlameElementalSkillAction4State skillActionState4 = new FlameElementalSkillAction4State(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillActionState4);
            skillActionState4.SetActionValue(new object[] { base.GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int) OBTARIX.DataTable.Instance.GetData(this._ObjectCode, "monster_skill4_code"), this, null) });
        }
        FlameElementalAttackDelayState attackDelayState = new FlameElementalAttackDelayState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
        FlameElementalDamagedState damagedState = new FlameElementalDamagedState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);
        FlameElementalReturnToSpawnPosState returnToSpawnPosState = new FlameElementalReturnToSpawnPosState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);
        FlameElementalStunState stunState = new FlameElementalStunState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
        FlameElementalKnockBackState knockBackState = new FlameElementalKnockBackState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
        FlameElementalDieState dieState = new FlameElementalDieState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);
        MonsterStoneState stoneState = new MonsterStoneState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);
        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);
        MonsterFearState fearState = new MonsterFearState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);
        MonsterSleepState sleepState = new MonsterSleepState(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);
        MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
        this._StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);
        // Runs last, so that every state, ActorIdle included, is registered before the first state
        // change.
        this.ChangeState(Constants.ObjectState.ActorIdle, true, new object[0]);
    }

    protected override void SetTypes()
    {
        // The |= adds the Normal and Monster flags without clearing any flag already set.
        this._ExistType |= Constants.ActorExistType.Normal;
        this._ExistType |= Constants.ActorExistType.Monster;
    }

    /// <summary>
    /// Maps skill numbers 1 to 4 to the shared attack animation names, and any other number gets an
    /// empty string. The skill states pass their own number: FlameElementalSkillAction3State passes
    /// 3 and gets _atk03.
    /// </summary>
    public override string GetSkillAnimationName(int num)
    {
        string animationName = string.Empty;
        switch (num)
        {
            case 1:
                return MonsterRootBase._atk01;

            case 2:
                return MonsterRootBase._atk02;

            case 3:
                return MonsterRootBase._atk03;

            case 4:
                return MonsterRootBase._atk04;
        }
        return animationName;
    }
}

/// <summary>
/// Holds this monster's sound keys; the first entry equals the value of GetDamageSoundPathKey.
/// </summary>
public class FlameElementalSound
{
    private static int[] _soundPaths = null;

    public FlameElementalSound()
    {
    }

    private static void SetSounds()
    {
        // The array is built once, on first use, and the same instance is returned on every call,
        // so a caller that writes into it changes it for all later callers.
        if (_soundPaths == null)
        {
            _soundPaths = new int[] { 455403, 456800, 456801, 456802, 456803, 456804, 456805, 456806, 456807, 456808 };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
