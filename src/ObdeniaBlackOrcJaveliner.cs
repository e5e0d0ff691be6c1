/// <summary>
/// Networked javeliner monster built on ObdeniaMonsterRootBase. It sets its effect and damage-sound
/// keys, nav radius, height, shadow and animation controller, and registers its AI states. Skill
/// states 1 to 4 exist only for valid data-table codes: skills 1 and 4 also receive buff lists,
/// while skills 2 and 3 receive only skill info. Unlike the minion, it adds RunAway and ReadyOrder
/// states and starts in ReadyOrder instead of Idle.
/// </summary>
public class ObdeniaBlackOrcJaveliner : ObdeniaMonsterRootBase {
    public ObdeniaBlackOrcJaveliner() {

    }

    /// <summary>
    /// The javeliner effect table is checked first, using its boss table when _ExistType is marked
    /// with 10. A result of 0 means there is no entry, and the base lookup is used instead.
    /// </summary>
    public override int GetEffectPathKey(string effectName) {
        int key = BlackOrcJavelinerEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
        if (0 < key) {
            return key;
        }
        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// Flags are OR-ed in; the elite subclass replaces this method and sets Elite in place of
    /// Normal.
    /// </summary>
    protected override void SetTypes() {
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent() {
        base.InitNavMeshAgent();

        // Assigned after the base setup, this GetRadius(0.0085f, this) value replaces the base
        // radius and uses a smaller factor than the minion's 0.01f.
        this._NavAgentController.radius = GameUtil.GetRadius(0.0085f, this);
    }

    public override void InitActorParameter() {
        base.InitActorParameter();

        this._damageSoundPathKey = GetDamageSoundPathKey();
        // For example, a _Scale of 50 gives a height of 1.0.
        _Height = 0.02f * _Scale;
    }

    /// <summary>
    /// Same key as BlackOrcMinion's damage sound.
    /// </summary>
    public static int GetDamageSoundPathKey() {
        return 455402;
    }

    public override void InitMeshObjectComponent() {
        base.InitMeshObjectComponent();

        // Without a mesh object the shadow and animation controller are not set up.
        if (_PartsController._MeshObject == null) {
            return;
        }

        this._Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 2.25f, 0f);

        // An existing controller on the mesh is reused, and one is added only when missing.
        _AnimationController = _PartsController._MeshObject.gameObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null) {
            _AnimationController = _PartsController._MeshObject.gameObject.AddComponent<AnimationControllerBase>();
        }

        _AnimationController.Initialize(this, "blackorc_javeliner_", "Characters/Monster/blackorc_javeliner/Animation/");
    }

    public override void InitStateMachine() {
        _StateMachine.SetGlobalState(new BlackOrcJavelinerGlobalState(this));

        /* Idle state */
        {
            var state = new BlackOrcJavelinerIdleState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorIdle, state);
        }

        /* Patrol state */
        {
            var state = new BlackOrcJavelinerPatrolState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorPatrol, state);
        }

        /* PrepareCombat state */
        {
            var state = new BlackOrcJavelinerPrepareCombatState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, state);
        }

        /* MoveToPosition state */
        {
            var state = new BlackOrcJavelinerMoveToPositionState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, state);
        }

        // The skill code read back from the table, cast to int, selects the buffs built for skill
        // 1.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code")) {
            var state = new BlackOrcJavelinerSkillActionState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction, state);

            state.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code")) {
            var state = new BlackOrcJavelinerSkillAction2State(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, state);

            // Skills 2 and 3 receive only skill info, without a buff list.
            state.SetActionValue(GetSkillInfo("monster_skill2_code"));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code")) {
            var state = new BlackOrcJavelinerSkillAction3State(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, state);

            state.SetActionValue(GetSkillInfo("monster_skill3_code"));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code")) {
            var state = new BlackOrcJavelinerSkillAction4State(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, state);

            // Skill 4 gets buffs built from its own table code, in the same way as skill 1.
            state.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this, null));
        }

        /* AttackDelay state */
        {
            var state = new BlackOrcJavelinerAttackDelayState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, state);
        }

        /* Damaged state */
        {
            var state = new BlackOrcJavelinerDamagedState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorDamaged, state);
        }

        /* KnockBack state */
        {
            var state = new BlackOrcJavelinerKnockBackState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorKnockBack, state);
        }

        /* Stun state */
        {
            var state = new BlackOrcJavelinerStunState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorStun, state);
        }

        /* ReturnToSpawnPos state */
        {
            var state = new BlackOrcJavelinerReturnToSpawnPosState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, state);
        }

        /* Die state */
        {
            var state = new BlackOrcJavelinerDieState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorDie, state);
        }

        /* NextActionThink state */
        {
            var state = new BlackOrcJavelinerNextActionThinkState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, state);
        }

        /* RunAway state */
        {
            // The minion registers no RunAway state; the javeliner does.
            var state = new BlackOrcJavelinerRunAwayState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorRunAway, state);
        }

        /* Magnet state */
        {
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

        /* Chase state */
        {
            // The networked variant uses the Obdenia chase and ReadyOrder states instead of the
            // plain monster ones.
            var state = new ObdeniaMonsterChaseState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorChase, state);
        }

        /* DetourChase state */
        {
            var state = new MonsterDetourChaseState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorDetourChase, state);
        }

        /* ReadyOrder state */
        {
            var state = new ObdeniaMonsterReadyOrderState(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, state);
        }

        /* ArmorBreaked state */
        {
            var state = new MonsterArmorBreaked(this);
            this._StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, state);
        }

        // Starts in ReadyOrder, and only once every state is registered.
        ChangeState(Constants.ObjectState.ActorReadyOrder);
    }

    protected override float GetHpbarRatio() {
        return 0.7f;
    }

    /// <summary>
    /// Skills 1 to 4 map to the shared MonsterRootBase attack names _atk01 to _atk04. Any other
    /// number returns an empty string.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum) {
        string stringAni = string.Empty;

        switch (skillNum) {
            case 1:
            stringAni = MonsterRootBase._atk01;
            break;
            case 2:
            stringAni = MonsterRootBase._atk02;
            break;
            case 3:
            stringAni = MonsterRootBase._atk03;
            break;
            case 4:
            stringAni = MonsterRootBase._atk04;
            break;
        }

        return stringAni;
    }
}
