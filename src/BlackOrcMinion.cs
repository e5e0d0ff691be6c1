/*
 * Sets up the black orc minion monster: its effect and damage-sound keys, nav-agent radius,
 * height, shadow, animation controller and its AI state machine. InitStateMachine installs the
 * global state, registers every per-situation state, and only after all of them exist switches to
 * Idle. Skill states 1 to 3 are added only when the data table holds a valid code for them, and
 * each takes its skill info and a buff list built from that code. GetSkillAnimationName supplies
 * the clip names those skill states ask for by number.
 */
using UnityEngine;

public class BlackOrcMinion : MonsterRootBase {
    public int attackCount;

    public BlackOrcMinion() { }

    /// <summary>
    /// The BlackOrcMinionEffect table is checked first, using its boss table when IsMarked reports
    /// _ExistType marked with 10. A result of 0 means the name is not in that table, and the base
    /// lookup is used instead. For example, "power" gives 558802 from the normal table, while an
    /// unknown name gives 0 and falls through.
    /// </summary>
    public override int GetEffectPathKey(string effectName) {
        int key = BlackOrcMinionEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
        if (0 < key) {
            return key;
        }
        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// Forwards to the generic Create with this type and returns the new actor as is.
    /// </summary>
    public static BlackOrcMinion create(string objectName, Transform parent, Vector3 localPosition, Vector3 localScale) {
        var actor = BlackOrcMinion.Create<BlackOrcMinion>(objectName, parent, localPosition, localScale);
        return actor;
    }

    /// <summary>
    /// The flags are OR-ed onto _ExistType, so any flags already set are kept.
    /// </summary>
    protected override void SetTypes() {
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent() {
        base.InitNavMeshAgent();

        // This is assigned after the base setup, so this radius replaces whatever radius the base
        // assigned.
        _NavAgentController.radius = GameUtil.GetRadius(0.01f, this);
    }

    public override void InitActorParameter() {
        base.InitActorParameter();

        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height grows linearly with _Scale; for example, a _Scale of 40 gives about 1.0.
        _Height = 0.024999999f * _Scale;
    }

    /// <summary>
    /// This is the same key as the last entry in BlackOrcMinionSound's list.
    /// </summary>
    public static int GetDamageSoundPathKey() {
        return 455402;
    }

    public override void InitMeshObjectComponent() {
        base.InitMeshObjectComponent();

        // Without a mesh object the shadow and animation controller are not set up at all.
        if (_PartsController._MeshObject == null) {
            return;
        }

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 2.5f, 0f);

        // An existing AnimationControllerBase on the mesh is reused, and one is added only when
        // missing, so repeated setup does not stack components.
        _AnimationController = _PartsController._MeshObject.gameObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null) {
            _AnimationController = _PartsController._MeshObject.gameObject.AddComponent<AnimationControllerBase>();
        }

        // Binds the controller to this actor with the clip prefix and folder passed here.
        _AnimationController.Initialize(this, "orc_", "Characters/Monster/blackorc_minion/Animation/");
    }

    public override void InitStateMachine() {
        // BlackOrcMinionGlobalState plays PlaySound animation events itself and hands every other
        // event to the base global state.
        _StateMachine.SetGlobalState(new BlackOrcMinionGlobalState(this));

        /* Idle state */
        {
            var state = new BlackOrcMinionIdleState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorIdle, state);
        }

        /* Patrol state */
        {
            var state = new BlackOrcMinionPatrolState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorPatrol, state);
        }

        /* PrepareCombat state */
        {
            var state = new BlackOrcMinionPrepareCombatState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, state);
        }

        /* MoveToPosition state */
        {
            var state = new BlackOrcMinionMoveToPositionState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, state);
        }

        /* Chase state */
        {
            var state = new BlackOrcMinionChaseState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorChase, state);
        }

        /* DetourChase state */
        {
            // Detour chasing uses the shared monster class; the minion has no variant of its own.
            var state = new MonsterDetourChaseState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorDetourChase, state);
        }

        /* NextActionThink state */
        {
            var state = new BlackOrcMinionNextActionThinkState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, state);
        }

        // The skill code read from the table, cast to int, also selects the buffs
        // GameUtil.GetBuffs builds for this actor.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code")) {
            var state = new BlackOrcMinionSkillActionState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction, state);

            state.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code")) {
            var state = new BlackOrcMinionSkillAction2State(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, state);

            state.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code")) {
            var state = new BlackOrcMinionSkillAction3State(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, state);

            state.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
        }

        /* AttackDelay state */
        {
            var state = new BlackOrcMinionAttackDelayState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, state);
        }

        /* Damaged state */
        {
            var state = new BlackOrcMinionDamagedState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorDamaged, state);
        }

        /* DamageRecovery state */
        {
            var state = new BlackOrcMinionDamageRecoveryState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorDamageRecovery, state);
        }

        /* ReturnToSpawnPos state */
        {
            var state = new BlackOrcMinionReturnToSpawnPosState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, state);
        }

        /* Stun state */
        {
            var state = new BlackOrcMinionStunState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorStun, state);
        }

        /* KnockBack state */
        {
            var state = new BlackOrcMinionKnockBackState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorKnockBack, state);
        }

        /* Die state */
        {
            var state = new BlackOrcMinionDieState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorDie, state);
        }

        /* Magnet state */
        {
            // From here on, the crowd-control states use the shared monster classes directly.
            var state = new MonsterMagnetState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorMagnet, state);
        }

        /* Stone state */
        {
            var state = new MonsterStoneState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorStone, state);
        }

        /* Frozen state */
        {
            var state = new MonsterFrozenState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorFrozen, state);
        }

        /* Fear state */
        {
            var state = new MonsterFearState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorFear, state);
        }

        /* Sleep state */
        {
            var state = new MonsterSleepState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorSleep, state);
        }

        /* ArmorBreaked state */
        {
            var state = new MonsterArmorBreaked(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, state);
        }

        // The initial state is set only after every state above is registered.
        ChangeState(Constants.ObjectState.ActorIdle);
    }

    protected override float GetHpbarRatio() {
        return 0.7f;
    }

    /// <summary>
    /// Skills 1, 2 and 3 map to attack_001, attack_002 and attack_003. Any other number, such as 0
    /// or 4, returns an empty string.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum) {
        string stringAni = string.Empty;

        switch (skillNum) {
            case 1:
            stringAni = "attack_001";
            break;
            case 2:
            stringAni = "attack_002";
            break;
            case 3:
            stringAni = "attack_003";
            break;
        }

        return stringAni;
    }

    public override string GetYokeEffectRootName() {
        return "Bip01";
    }
}
