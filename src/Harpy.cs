/*
 * Sets up the harpy monster: its type flags, size and sound parameters, navigation radius, shadow,
 * animation controller and state machine. Effect lookups go to HarpyEffect first, which picks the
 * boss table when the Boss flag is set, and fall back to the base lookup when no key is found. The
 * state machine registers shared and harpy states, adds skill states 1 to 3 only for valid skill
 * codes, and begins idle. GetSkillAnimationName maps skill numbers to attack clips.
 */
using UnityEngine;
using Constants;

/// <summary>
/// [Monster] 하피
/// </summary>
/// <seealso cref="MonsterRootBase" />
public class Harpy : MonsterRootBase
{
	public Harpy() {}

	public override int GetEffectPathKey(string effectName)
	{
		int effectKey = HarpyEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)ActorExistType.Boss));
		// HarpyEffect returns 0 for unknown names, so any positive key is used and 0 defers to
		// MonsterRootBase.
		if (0 < effectKey)
			return effectKey;

		return base.GetEffectPathKey(effectName);		
	}

	public override float _Radius {
		// Recomputed on every read from the fixed 0.009 base through GameUtil.GetRadius, with this
		// actor passed in.
		get { return GameUtil.GetRadius(0.009f, this); }
	}

	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Normal;
		_ExistType |= ActorExistType.Monster;
	}

    public override void InitActorParameter()
    {
		// Base setup runs first, then the damage sound and height are replaced. Height scales
		// linearly, so a _Scale of 2 gives 0.036.
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();
		_Height = 0.018f * _Scale;
	}

	/// <summary>
	/// The same key is also listed in HarpySound's sound key array.
	/// </summary>
	public static int GetDamageSoundPathKey() { return 455401; }

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// Set after base init, so it replaces the base agent radius; it uses a smaller base
		// (0.004) than _Radius (0.009).
		_NavAgentController.radius = GameUtil.GetRadius(0.004f, this);
	}

	public override void InitMeshObjectComponent() {
		base.InitMeshObjectComponent();

		// Without a mesh object, neither a shadow nor an animation controller is created here.
		if (_PartsController._MeshObject == null)
			return;
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1f, 0f, Constants.ShadowType.Default);

		// Reuses a controller already on the mesh and adds one only when none exists, so repeated
		// init does not stack components.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if ( _AnimationController == null )
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		// Clip names are resolved with the "harpy_" prefix under this resource folder.
		_AnimationController.Initialize(this
                                        , "harpy_"
                                        , "Characters/" + "Monster/Harpy/Animation/");
    }

    public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new HarpyGlobalState(this));

		HarpyIdleState idle = new HarpyIdleState(this);
		_StateMachine.AddState(ObjectState.ActorIdle, idle);
		HarpyPrepareCombatState prepareCombat = new HarpyPrepareCombatState(this);
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, prepareCombat);
		HarpyMoveToPositionState moveToPosition = new HarpyMoveToPositionState(this);
		_StateMachine.AddState(ObjectState.ActorMoveToPosition, moveToPosition);
		HarpyChaseState chase = new HarpyChaseState(this);
		_StateMachine.AddState(ObjectState.ActorChase, chase);
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(ObjectState.ActorDetourChase, detourChaseState);

		// A skill state exists only for a valid code; with no valid skill-2 code, for instance,
		// there is no ActorSkillAction2 state.
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code)) {
			HarpySkillActionState skillActionState = new HarpySkillActionState(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill1_code),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code), this));
		}
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code)) {
			HarpySkillAction2State skillAction2State = new HarpySkillAction2State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction2, skillAction2State);
			skillAction2State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill2_code),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code), this));
		}
		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code)) {
			HarpySkillAction3State skillAction3State = new HarpySkillAction3State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction3, skillAction3State);
			skillAction3State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill3_code),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code), this));
		}
		HarpyAttackDelayState attackDelayState = new HarpyAttackDelayState(this);
		_StateMachine.AddState(ObjectState.ActorAttackDelay, attackDelayState);
		HarpyDamagedState damagedState = new HarpyDamagedState(this);
		_StateMachine.AddState(ObjectState.ActorDamaged, damagedState);
		HarpyKnockBackState knockBackState = new HarpyKnockBackState(this);
		_StateMachine.AddState(ObjectState.ActorKnockBack, knockBackState);
		HarpyStunState stunState = new HarpyStunState(this);
		_StateMachine.AddState(ObjectState.ActorStun, stunState);
		HarpyReturnToSpawnPosState returnToSpawnPosState = new HarpyReturnToSpawnPosState(this);
		_StateMachine.AddState(ObjectState.ActorReturnPosition, returnToSpawnPosState);
		HarpyDieState dieState = new HarpyDieState(this);
		_StateMachine.AddState(ObjectState.ActorDie, dieState);
		HarpyNextActionThinkState nextActionThinkState = new HarpyNextActionThinkState(this);
		_StateMachine.AddState(ObjectState.ActorNextActionThink, nextActionThinkState);
		MonsterMagnetState magnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(ObjectState.ActorMagnet, magnetState);
		MonsterStoneState stoneState = new MonsterStoneState(this);
		_StateMachine.AddState(ObjectState.ActorStone, stoneState);
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(ObjectState.ActorFrozen, frozenState);
		MonsterFearState fearState = new MonsterFearState(this);
		_StateMachine.AddState(ObjectState.ActorFear, fearState);
		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(ObjectState.ActorSleep, sleepState);
		MonsterArmorBreaked armorBreakedState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(ObjectState.ActorArmorBreak, armorBreakedState);

		// The harpy always starts in ActorIdle; no start state is registered for it.
		ChangeState(ObjectState.ActorIdle);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	/// <summary>
	/// Skill numbers 1–3 map to the three attack clips, and any other number returns an empty
	/// string.
	/// </summary>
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
		}
		return animName;
	}
}
