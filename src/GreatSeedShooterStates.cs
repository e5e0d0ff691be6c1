/*
 * Defines the great seed shooter's reaction states and an elite variant that builds its own state
 * machine. Most reaction states reuse the shared monster behavior unchanged. The fear state
 * replaces the per-frame logic: it counts elapsed time, reports the remaining time to the owner,
 * and moves to ActorNextActionThink when the timeout or the color fade ends. The elite registers
 * every state up front, adds a skill state only for each skill code the data table accepts, and
 * then chooses its first state.
 */
using PathologicalGames;
using UnityEngine;
using Constants;

/// <summary>
/// [Monster] 대형 씨앗판 재봉사 - 두려움(기절)
/// </summary>
/// <seealso cref="MonsterFearState" />
public class GreatSeedShooterFearState : MonsterFearState
{
    public GreatSeedShooterFearState(MonsterRootBase owner) : base(owner) { }
    /// <summary>
    /// Fear plays the common idle_001 clip rather than a clip of its own.
    /// </summary>
    protected override string GetClipName() { return EnumHelper.FastToString<ActorCommonAniName>(ActorCommonAniName.idle_001); }
    public override void Update()
    {
        bool isExit = false;

        _elapsedTime += Time.deltaTime;
        // The remaining time is clamped at zero. For example, with _abnormalTime 3 and
        // _elapsedTime 3.2 the owner is given 0, not -0.2.
        _owner.SetCurAbnormalTime(Mathf.Max(0f, _abnormalTime - _elapsedTime));

        // While a color fade is active, the exit waits only for the fader to stop, and the
        // elapsed-time limit is not checked at all.
        if (_IsColorFade)
        {
            if (!_owner._ColorFader._IsFading)
                isExit = true;
        }
        else
        {
            // Without a fade, the state ends once the accumulated time reaches the abnormal
            // duration. With a 2-second duration at 0.5 seconds per frame, it exits on the fourth
            // frame.
            if (_elapsedTime >= _abnormalTime)
                isExit = true;
        }

        if (isExit)
            _owner.ChangeState(ObjectState.ActorNextActionThink);
    }
}

/// <summary>
/// [Monster] 대형 씨앗판 재봉사 - 넉백
/// </summary>
/// <seealso cref="MonsterDamagedState" />
public class GreatSeedShooterDamagedState : MonsterDamagedState
{
    public GreatSeedShooterDamagedState(MonsterRootBase owner) : base(owner) { }
}

/// <summary>
/// [Monster] 대형 씨앗판 재봉사 - 뒤로 밀리기
/// </summary>
/// <seealso cref="MonsterKnockBackState" />
public class GreatSeedShooterKnockBackState : MonsterKnockBackState
{
    public GreatSeedShooterKnockBackState(MonsterRootBase owner) : base(owner) { }
}

/// <summary>
/// [Monster] 대형 씨앗판 재봉사 - 스턴
/// </summary>
/// <seealso cref="MonsterStunState" />
public class GreatSeedShooterStunState : MonsterStunState
{
    public GreatSeedShooterStunState(MonsterRootBase owner) : base(owner) { }
}

/// <summary>
/// [Monster] 대형 씨앗판 재봉사 - 당겨지기
/// </summary>
/// <seealso cref="MonsterMagnetState" />
public class GreatSeedShooterMagnetState : MonsterMagnetState
{
    public GreatSeedShooterMagnetState(MonsterRootBase owner) : base(owner)
    {
        // This runs after the base constructor, so it replaces any value MonsterMagnetState
        // assigns to _isMove for this monster.
        _isMove = false;
    }
}

/// <summary>
/// [Monster] 대형 씨앗판 재봉사 - 죽음
/// </summary>
/// <seealso cref="MonsterDieState" />
public class GreatSeedShooterDieState : MonsterDieState
{
    public GreatSeedShooterDieState(MonsterRootBase owner) : base(owner) { }
}


/// <summary>
/// [Monster] 대형 씨앗판 재봉사 - 엘리트
/// </summary>
/// <seealso cref="GreatSeedShooter" />
public class GreatSeedShooter_Elite : GreatSeedShooter
{
	public GreatSeedShooter_Elite() {}

	protected override void SetTypes()
	{
		// The override does not call base and adds only the Elite and Monster flags, not Normal.
		_ExistType |= ActorExistType.Elite;
		_ExistType |= ActorExistType.Monster;
	}

	/// <summary>
	/// Builds the whole state table here without calling the base InitStateMachine. Each skill
	/// state is registered only when IsVaildSkillCode accepts its code, and the first ChangeState
	/// comes last.
	/// </summary>
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new GreatSeedShooterGlobalState(this));
		// The skill-0 state gets only its skill info and no buff list, unlike the skill 1–4 states
		// below.
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill0_code))
		{
			GreatSeedShooterSkillAction0State skillAction0State = new GreatSeedShooterSkillAction0State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction0, skillAction0State);
			skillAction0State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill0_code));
		}
		GreatSeedShooterEliteStartState startState = new GreatSeedShooterEliteStartState(this);
		_StateMachine.AddState(ObjectState.ActorStart, startState);
		GreatSeedShooterIdleState idleState = new GreatSeedShooterIdleState(this);
		_StateMachine.AddState(ObjectState.ActorIdle, idleState);
		GreatSeedShooterPrepareCombatState prepareCombatState = new GreatSeedShooterPrepareCombatState(this);
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, prepareCombatState);

		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code)) {
			GreatSeedShooterSkillActionState skillActionState = new GreatSeedShooterSkillActionState(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction, skillActionState);

			// The buff list comes from the data-table value stored under the same skill column,
			// cast to int and resolved for this actor.
			skillActionState.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill1_code),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code), this));
		}
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code)) {
			GreatSeedShooterSkillAction2State skillAction2State = new GreatSeedShooterSkillAction2State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction2, skillAction2State);

			skillAction2State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill2_code),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code), this));
		}
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code)) {
			GreatSeedShooterSkillAction3State skillAction3State = new GreatSeedShooterSkillAction3State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction3, skillAction3State);

			skillAction3State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill3_code),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code), this));
		}
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code)) {
			GreatSeedShooterSkillAction4State skillAction4State = new GreatSeedShooterSkillAction4State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction4, skillAction4State);

			skillAction4State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill4_code),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code), this));
		}
		GreatSeedShooterAttackDelayState attackDelayState = new GreatSeedShooterAttackDelayState(this);
		_StateMachine.AddState(ObjectState.ActorAttackDelay, attackDelayState);
		GreatSeedShooterDamagedState damagedState = new GreatSeedShooterDamagedState(this);
		_StateMachine.AddState(ObjectState.ActorDamaged, damagedState);
		GreatSeedShooterKnockBackState knockBackState = new GreatSeedShooterKnockBackState(this);
		_StateMachine.AddState(ObjectState.ActorKnockBack, knockBackState);
		GreatSeedShooterStunState stunState = new GreatSeedShooterStunState(this);
		_StateMachine.AddState(ObjectState.ActorStun, stunState);
		GreatSeedShooterDieState dieState = new GreatSeedShooterDieState(this);
		_StateMachine.AddState(ObjectState.ActorDie, dieState);
		GreatSeedShooterNextActionThinkState nextActionThinkState = new GreatSeedShooterNextActionThinkState(this);
		_StateMachine.AddState(ObjectState.ActorNextActionThink, nextActionThinkState);
		GreatSeedShooterMagnetState magnetState = new GreatSeedShooterMagnetState(this);
		_StateMachine.AddState(ObjectState.ActorMagnet, magnetState);
		// Stone, frozen, sleep and armor-break use the shared monster states directly, with no
		// seed-shooter subclass.
		MonsterStoneState stoneState = new MonsterStoneState(this);
		_StateMachine.AddState(ObjectState.ActorStone, stoneState);
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(ObjectState.ActorFrozen, frozenState);
		GreatSeedShooterFearState fearState = new GreatSeedShooterFearState(this);
		_StateMachine.AddState(ObjectState.ActorFear, fearState);
		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(ObjectState.ActorSleep, sleepState);
		MonsterArmorBreaked armorBreakedState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(ObjectState.ActorArmorBreak, armorBreakedState);

		// This comes after every AddState so that all states exist before the first transition.
		// With no direction, the monster skips ActorStart and begins idle.
		if (IsNoDirection())
			ChangeState(ObjectState.ActorIdle);
		else
			ChangeState(ObjectState.ActorStart);
	}

	/// <summary>
	/// Empty override, so the elite performs no Direction behavior of its own.
	/// </summary>
	public override void Direction()
	{
	}

	public override void PreDirection()
	{
		// Only sets _DirectionTrigger; it changes no state and plays no animation itself.
		_DirectionTrigger = true;
	}
}
