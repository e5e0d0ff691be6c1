/*
 * A monster actor built on MonsterRootBase. Its overrides supply effect and sound keys, navigation
 * avoidance and radius, height, shadow and animation setup, and the states its state machine runs.
 * Effect lookups go to GreatSeedShooterEffect first, with a boss flag taken from _ExistType, and
 * fall back to the base lookup when that returns no key. InitMeshObjectComponent creates the
 * shadow and the animation controller that the start states later read. InitStateMachine registers
 * every state, adding skill states only for valid skill codes, before it changes to Idle or Start.
 */
using UnityEngine;

//레어몬스터 : 대형 씨앗병정
public class GreatSeedShooter : MonsterRootBase {
	public override int GetEffectPathKey(string effectName) {
		// The boss flag is true when _ExistType has the bit of Constants.ExistType.RaidBoss set,
		// and it selects the boss table.
		int retVal = GreatSeedShooterEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ExistType.RaidBoss));

		// GreatSeedShooterEffect returns 0 for unknown names, so any result that is not positive
		// falls back to the base class lookup.
		if (0 < retVal) {
			return retVal;
		} else {
			return base.GetEffectPathKey(effectName);
		}
	}

	protected override void Awake() {
		base.Awake();
	}

	//-------------------------------
	//  초기화 관련 함수들.
	//-------------------------------
	protected override void SetTypes() {
		// The flags are OR-ed onto _ExistType, so any bits already set stay set.
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent() {
		base.InitNavMeshAgent();

		// Both the live priority and the saved original are set to 1, so code that restores from
		// _OriAvoidancePriority lands on the same value; in Unity a lower value means higher
		// avoidance priority.
		_OriAvoidancePriority = _NavAgentController.avoidancePriority = 1;

		_NavAgentController.radius = GameUtil.GetRadius(0.008f, this);
	}

	public override void InitActorParameter() {
		base.InitActorParameter();
		//---Sound
		_damageSoundPathKey = GreatSeedShooter.GetDamageSoundPathKey();
		// Height grows with _Scale; for example, a scale of 100 gives 1.7.
		_Height = 0.017f * _Scale;

		IgnoreMovingDebuff(true);
	}

	/// <summary>
	/// The method is static, so callers can get the key without an instance; InitActorParameter
	/// stores it as the damage sound.
	/// </summary>
	public static int GetDamageSoundPathKey() {
		return 455404;
	}

	public override void InitMeshObjectComponent() {
		base.InitMeshObjectComponent();

		// If there is no mesh object, this returns early and neither the shadow nor the animation
		// controller is set up here.
		if (_PartsController._MeshObject == null)
			return;

		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.95f, 0.0f, Constants.ShadowType.Default);

		// An existing AnimationControllerBase on the mesh is reused and one is added only when
		// missing, so repeated calls do not stack components.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		_AnimationController.Initialize(this, "seedshooter_", "Characters/" + "Monster/greatseedshooter/Animation/");
	}
	/// <summary>
	/// The global state is set first, and then each state is keyed by a Constants.ObjectState
	/// value; the four skill states exist only when IsVaildSkillCode accepts that skill column for
	/// _ObjectCode.
	/// </summary>
	public override void InitStateMachine() {
		_StateMachine.SetGlobalState(new GreatSeedShooterGlobalState(this));

		GreatSeedShooterStartState start = new GreatSeedShooterStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, start);

		GreatSeedShooterIdleState idele = new GreatSeedShooterIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idele);

		GreatSeedShooterPrepareCombatState prepareCombat = new GreatSeedShooterPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombat);

		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code") == true) {
			GreatSeedShooterSkillActionState attackIdle = new GreatSeedShooterSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, attackIdle);
			// The same column feeds both the skill info and, cast to int, the buff lookup through
			// GameUtil.GetBuffs.
			attackIdle.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}
		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code") == true) {
			GreatSeedShooterSkillAction2State attackMove = new GreatSeedShooterSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, attackMove);
			attackMove.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}
		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code") == true) {
			GreatSeedShooterSkillAction3State attackMove = new GreatSeedShooterSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, attackMove);
			attackMove.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}
		if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code") == true) {
			GreatSeedShooterSkillAction4State attackMove = new GreatSeedShooterSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, attackMove);
			attackMove.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}

		GreatSeedShooterAttackDelayState attackDelay = new GreatSeedShooterAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelay);

		GreatSeedShooterDamagedState damaged = new GreatSeedShooterDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damaged);

		GreatSeedShooterKnockBackState knockBack = new GreatSeedShooterKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBack);

		GreatSeedShooterStunState stun = new GreatSeedShooterStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stun);

		GreatSeedShooterDieState die = new GreatSeedShooterDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, die);

		GreatSeedShooterNextActionThinkState nextAction = new GreatSeedShooterNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextAction);

		GreatSeedShooterMagnetState magnet = new GreatSeedShooterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnet);

		// Stone, frozen, sleep and armor-break states use the generic monster classes rather than
		// GreatSeedShooter ones.
		MonsterStoneState stone = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, stone);

		MonsterFrozenState frozen = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozen);

		GreatSeedShooterFearState fear = new GreatSeedShooterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fear);

		MonsterSleepState sleep = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleep);

		MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);
		// This runs after every AddState, so both possible targets are registered; when
		// IsNoDirection is true the entrance state is skipped.
		if (IsNoDirection() == true) {
			ChangeState(Constants.ObjectState.ActorIdle, true);
		} else {
			ChangeState(Constants.ObjectState.ActorStart, true);
		}
	}
	
	//-------------------------------
	//   기타
	//-------------------------------
	protected override float GetHpbarRatio() {
		return 0.7f;
	}

	/// <summary>
	/// Skill 4 reuses _atk01, and any number outside 1 to 4 returns an empty string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum) {
		string aniName = string.Empty;
		switch (skillNum) {
			case 1: aniName = _atk01; break;
			case 2: aniName = _atk02; break;
			case 3: aniName = _atk03; break;
			case 4: aniName = _atk01; break;
		}
		return aniName;
	}

	public override string GetYokeEffectRootName() {
		return "Dummy011";
	}
}
