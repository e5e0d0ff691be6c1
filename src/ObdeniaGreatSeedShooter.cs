/*
 * Configures the great seed shooter as an Obdenia monster: type flags, a fixed avoidance priority
 * and radius, height, damage sound, shadow, animation controller and state machine. Effect names
 * resolve through GreatSeedShooterEffect first, using the boss table when the Boss flag is set,
 * then fall back to the base lookup. The state machine registers shared reaction states plus the
 * Obdenia chase and ready-order states, and adds skill states 1 to 4 only for valid codes. It then
 * starts in either ActorStart or ActorReadyOrder, and the elite subclass adds more states after
 * this runs.
 */
using UnityEngine;
using Constants;

/// <summary>
/// [Monster] 대형 씨앗판 재봉사
/// </summary>
/// <seealso cref="ObdeniaMonsterRootBase" />
public class ObdeniaGreatSeedShooter : ObdeniaMonsterRootBase
{
	public ObdeniaGreatSeedShooter() {}

	public override int GetEffectPathKey(string effectName)
	{
		int effectKey = GreatSeedShooterEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)ActorExistType.Boss));
		// A value of 0 means GreatSeedShooterEffect does not know the name; any positive key is
		// returned as is.
		if (0 < effectKey)
			return effectKey;

		return base.GetEffectPathKey(effectName);		
	}

	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Normal;
		_ExistType |= ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();

		// Priority 1 is stored both on the agent and in _OriAvoidancePriority, so restoring the
		// original priority brings it back to 1.
		_OriAvoidancePriority = _NavAgentController.avoidancePriority = 1;
		_NavAgentController.radius = GameUtil.GetRadius(0.008f, this);
	}

    public override void InitActorParameter()
    {
        base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height scales with size, so a _Scale of 1.5 gives 0.0255.
		_Height = 0.017f * _Scale;
        // Passing true makes this monster ignore moving debuffs from the start.
        IgnoreMovingDebuff(true);
    }

	public static int GetDamageSoundPathKey() { return 455404; }

	public override void InitMeshObjectComponent() {
		base.InitMeshObjectComponent();

		if (_PartsController._MeshObject == null)
			return;

		// The shadow is created on this game object with a size argument of 1.95; the harpy uses
		// 1.
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.95f, 0f, Constants.ShadowType.Default);

		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		// Clips use the "seedshooter_" prefix and are loaded from this folder.
		_AnimationController.Initialize(this, "seedshooter_", "Characters/" + "Monster/GreatSeedShooter/Animation/");
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new GreatSeedShooterGlobalState(this));

		GreatSeedShooterStartState pathIdleState = new GreatSeedShooterStartState(this);
		_StateMachine.AddState(ObjectState.ActorStart, pathIdleState);
		GreatSeedShooterIdleState idleState = new GreatSeedShooterIdleState(this);
		_StateMachine.AddState(ObjectState.ActorIdle, idleState);
		GreatSeedShooterPrepareCombatState prepareCombatState = new GreatSeedShooterPrepareCombatState(this);
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, prepareCombatState);
		// No skill-0 state is added here; ObdeniaGreatSeedShooter_Elite adds one after this method
		// returns.
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code)) {
			GreatSeedShooterSkillActionState skillActionState = new GreatSeedShooterSkillActionState(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction, skillActionState);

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
		MonsterStoneState stoneState = new MonsterStoneState(this);
		_StateMachine.AddState(ObjectState.ActorStone, stoneState);
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(ObjectState.ActorFrozen, frozenState);
		GreatSeedShooterFearState fearState = new GreatSeedShooterFearState(this);
		_StateMachine.AddState(ObjectState.ActorFear, fearState);
		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(ObjectState.ActorSleep, sleepState);
		// Chase, detour chase and ready-order are registered here; no return-to-spawn state is
		// added.
		ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState(this);
		_StateMachine.AddState(ObjectState.ActorChase, chaseState);
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(ObjectState.ActorDetourChase, detourChaseState);
		ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(ObjectState.ActorReadyOrder, readyOrderState);
		MonsterArmorBreaked armorBreakedState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(ObjectState.ActorArmorBreak, armorBreakedState);

		// Without a direction, the monster skips ActorStart and begins in ActorReadyOrder.
		if (IsNoDirection())
			ChangeState(ObjectState.ActorReadyOrder);
		else
			ChangeState(ObjectState.ActorStart);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	public override string GetSkillAnimationName(int skillNum)
	{
		string animName = string.Empty;
		switch (skillNum)
		{
            case 1:
                animName = _atk01;
                break;

            case 2:
                animName = _atk02;
                break;

            case 3:
                animName = _atk03;
                break;

            // Skill 4 reuses the skill-1 attack clip, and any unlisted number returns an empty
            // string.
            case 4:
                animName = _atk01;
                break;
		}
		return animName;
	}

    public override string GetYokeEffectRootName()
    {
        // The fixed node name used as the root for the yoke effect.
        return "Dummy011";
    }
}
