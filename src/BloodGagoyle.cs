/*
 * Defines a monster whose effect lookups try BloodGagoyleEffect first, choosing the boss or normal
 * table from the Boss flag, and fall back to the base lookup. Initialization sets the nav radius,
 * height and damage sound, then builds a shadow and animation controller from the mesh when one
 * exists. InitStateMachine registers the global state and every regular state, but adds skill
 * states 1 to 4 only when the data table defines them. It finally enters Idle when IsNoDirection
 * holds, and Start otherwise.
 */
using UnityEngine;

public class BloodGagoyle : MonsterRootBase
{
    public int attackCount = 0;

    public override int GetEffectPathKey(string effectName)
    {
        // IsMarked tests the Boss bit of _ExistType. SetTypes here adds only Normal and Monster,
        // so the boss table is used only if the Boss flag is set some other way.
        var blackKey = BloodGagoyleEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
        // An unknown name yields 0 from the effect table, so any non-positive key falls back to
        // the base lookup.
        if (0 < blackKey)
        {
            return blackKey;
        }

        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// A typed wrapper over ObjectBase.Create that fixes the component type to BloodGagoyle.
    /// </summary>
    public static BloodGagoyle create(string objectName, Transform parent, Vector3 localPosition, Vector3 localScale)
    {
        BloodGagoyle go = ObjectBase.Create<BloodGagoyle>(objectName, parent, localPosition, localScale);
        return go;
    }

    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }
    
    public override string GetIdleAnimationName()
    {
        // The combat idle clip doubles as the idle animation, matching BloodGagoyleIdleState.
        return Constants.ActorCommonAniName.atk_idle_001.ToString();
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();

        // The agent radius comes from GameUtil.GetRadius with a base value of 0.01 for this actor.
        _NavAgentController.radius = GameUtil.GetRadius(0.01f, this);
    }
    public override void InitActorParameter()
    {
        base.InitActorParameter();

        // The key 455402 is also the first entry in BloodGagoyleSound's path list.
        _damageSoundPathKey = GetDamageSoundPathKey();

        // Height scales linearly with _Scale; for example, a scale of 100 gives 1.8.
        _Height = 0.018f * this._Scale;
    }

    public static int GetDamageSoundPathKey()
    {
        return 455402;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh, no shadow or animation controller is set up here, so
        // _AnimationController stays as the base left it.
        if (null == this._PartsController._MeshObject)
        {
            return;
        }

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.5f, 0f, Constants.ShadowType.Default);

        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        // An existing controller on the mesh is reused, and one is added only when none is found.
        if (null == _AnimationController)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }
        // Clip names are resolved with the "gagoyle_" prefix under the given animation folder.
        _AnimationController.Initialize(this, "gagoyle_", "SP/" + "Characters/" + "Monster/blood_gagoyle/Animation/");
    }

    public override void InitStateMachine()
    {
        // The global state is set first and sees every event, playing PlaySound animation events
        // before other states handle them.
        _StateMachine.SetGlobalState(new BloodGagoyleGlobalState(this));

        var startState = new BloodGagoyleStartState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStart, startState);

        var idleState = new BloodGagoyleIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        var patrolState = new BloodGagoylePatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

        var prepareCombatState = new BloodGagoylePrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        var moveToPositionState = new BloodGagoyleMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        var chaseToState = new BloodGagoyleChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseToState);

        var detourState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourState);

        var nextActionThinkState = new BloodGagoyleNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

        // Each skill state exists only when its code is valid. Its buffs come from reading the
        // same skill code from the DataTable and casting it to int.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            var skillState = new BloodGagoyleSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }

        if (true == IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            var skillState = new BloodGagoyleSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }

        if (true == IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            var skillState = new BloodGagoyleSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }

        if (true == IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            var skillState = new BloodGagoyleSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillState);
            skillState.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
        }

        // The AttackDelay state is the target that skill states switch to when their animation
        // ends.
        var attackDelayState = new BloodGagoyleAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
        
        var damageState = new BloodGagoyleDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damageState);

        var returnState = new BloodGagoyleReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnState);

        var stunState = new BloodGagoyleStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        var knockBackState = new BloodGagoyleKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

        var dieState = new BloodGagoyleDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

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

        var ArmorBreakState = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, ArmorBreakState);

        // When IsNoDirection is true, the actor goes straight to Idle and skips the Start state.
        if (IsNoDirection())
        {
            ChangeState(Constants.ObjectState.ActorIdle);
        }
        else
        {
            ChangeState(Constants.ObjectState.ActorStart);
        }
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

    public override string GetYokeEffectRootName()
    {
        // Yoke effects are attached under the "Bip01" bone.
        return "Bip01";
    }

}
