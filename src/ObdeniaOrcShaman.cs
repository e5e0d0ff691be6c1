/*
 * Sets up a networked orc shaman monster. It ORs in its type flags, sizes its nav agent and
 * height, attaches a shadow and animation controller to the mesh, and fills a state machine before
 * switching into ActorReadyOrder. Effect keys come from the OrcShamanEffect tables, with the base
 * lookup as fallback. Skill states for slots 1 to 4 exist only when the data table holds a valid
 * code for that slot, and each reads its skill info and buffs from that same column. Two thin
 * state classes at the end give the shaman its own chase and slot-0 skill types on Obdenia bases.
 */
using Constants;

using OBTARIX;

/// <summary>
/// Networked shaman; it starts in ActorReadyOrder and uses the Obdenia chase state instead of the
/// local one.
/// </summary>
public class ObdeniaOrcShaman : ObdeniaMonsterRootBase
{
	public ObdeniaOrcShaman() { }
	public override int GetEffectPathKey(string effectName)
	{
		// The Boss flag selects the boss effect table; names missing from it give 0 and
		// fall through to the base lookup.
		int key = OrcShamanEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
		// Only a positive key counts as a hit, so the tables act as an override and every other
		// name resolves through the base class.
		if (0 < key)
		{
			return key;
		}

		return base.GetEffectPathKey(effectName);
	}
	/// <summary>
	/// Flags are ORed in, so bits already set on _ExistType stay. Boss is not set here, which keeps
	/// GetEffectPathKey on the normal table unless Boss is marked elsewhere.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Normal;
		_ExistType |= ActorExistType.Monster;
	}
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// Runs after the base setup, so this radius (GameUtil.GetRadius applied to 0.007 and this
		// actor) replaces the agent's radius.
		_NavAgentController.radius = GameUtil.GetRadius(0.007f, this);
	}
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height follows scale: a _Scale of 2 gives 0.0185 * 2 = 0.037.
		_Height = 0.0185f * _Scale;
	}
	/// <summary>
	/// Static so the key can be read without an instance; the same value is listed in
	/// OrcShamanSound.GetSoundPaths.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455402;
	}
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// With no mesh object, no shadow or animation controller is set up, and
		// _AnimationController keeps its previous value.
		if (_PartsController._MeshObject == null)
		{
			return;
		}

		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.8f, 0, Constants.ShadowType.Default);

		// An existing controller on the mesh is reused and one is added only when missing, so
		// repeat calls do not stack components.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();

		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		// Clip names take the orcshaman_ prefix and load from the orc_shaman animation folder.
		_AnimationController.Initialize(this, "orcshaman_",
									"Characters/" + "Monster/orc_shaman/Animation/");
	}
	/// <summary>
	/// Every state is registered under its ObjectState key before the final ChangeState, so the
	/// starting state already exists when it is entered; the global state is set first.
	/// </summary>
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new OrcShamanGlobalState(this));

		// 대기 상태
		OrcShamanIdleState orcShamanIdleState = new OrcShamanIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, orcShamanIdleState);

		// 패트롤 상태
		OrcShamanPatrolState orcShamanPatrolState = new OrcShamanPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, orcShamanPatrolState);

		// 전투준비 상태
		OrcShamanPrepareCombatState orcShamanPrepareCombatState = new OrcShamanPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, orcShamanPrepareCombatState);

		// 지정위치 이동
		OrcShamanMoveToPositionState orcShamanMoveToPositionState = new OrcShamanMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, orcShamanMoveToPositionState);

		// 타워에서 도망
		OrcShamanRunAwayState orcShamanRunAwayState = new OrcShamanRunAwayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorRunAway, orcShamanRunAwayState);

		// 스킬 액션
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			OrcShamanSkillActionState skillAction = new OrcShamanSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillAction);
			skillAction.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs(
				(int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
		}

		// 스킬 액션2
		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			OrcShamanSkillAction2State orcShamanSkillAction2State = new OrcShamanSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, orcShamanSkillAction2State);
			orcShamanSkillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs(
				(int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
		}

		// 스킬 액션3
		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			OrcShamanSkillAction3State orcShamanSkillAction3State = new OrcShamanSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, orcShamanSkillAction3State);
			orcShamanSkillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs(
				(int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
		}

		// 스킬 액션4
		if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			OrcShamanSkillAction4State orcShamanSkillAction4State = new OrcShamanSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, orcShamanSkillAction4State);
			orcShamanSkillAction4State.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs(
				(int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this, null));
		}

		// 공격 대기상태
		OrcShamanAttackDelayState orcShamanAttackDelayState = new OrcShamanAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, orcShamanAttackDelayState);

		// 데미지상태
		OrcShamanDamagedState orcShamanDamagedState = new OrcShamanDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, orcShamanDamagedState);

		// 뒤로밀림 상태
		OrcShamanKnockBackState orcShamanKnockBackState = new OrcShamanKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, orcShamanKnockBackState);

		// 스턴상태
		OrcShamanStunState orcShamanStunState = new OrcShamanStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, orcShamanStunState);

		// 원래자리로 복귀
		OrcShamanReturnToSpawnPosState orcShamanReturnToSpawnPosState = new OrcShamanReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, orcShamanReturnToSpawnPosState);

		// 죽음상태
		OrcShamanDieState orcShamanDieState = new OrcShamanDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, orcShamanDieState);

		// 몹의 행동 생각하기
		OrcShamanNextActionThinkState orcShamanNextActionThinkState = new OrcShamanNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, orcShamanNextActionThinkState);

		// 띄어오르는 상태
		MonsterMagnetState monsterMagnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, monsterMagnetState);

		// 빙결 상태
		MonsterStoneState monsterStoneState = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, monsterStoneState);

		// 환혹상태
		MonsterFrozenState monsterFrozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, monsterFrozenState);

		// 공포상태
		MonsterFearState monsterFearState = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, monsterFearState);

		// 수면상태
		MonsterSleepState monsterSleepState = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, monsterSleepState);

		// 추격
		ObdeniaOrcShamanChaseState orcShamanChaseState = new ObdeniaOrcShamanChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, orcShamanChaseState);

		// 이동우회 추격
		MonsterDetourChaseState monsterDetourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, monsterDetourChaseState);

		// 몹의 선행조건 체크
		ObdeniaMonsterReadyOrderState monsterReadyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, monsterReadyOrderState);

		// 방어력 깨짐
		MonsterArmorBreaked monsterArmorBreaked = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, monsterArmorBreaked);

		ChangeState(Constants.ObjectState.ActorReadyOrder);
	}
	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}
	/// <summary>
	/// Maps a skill number to its attack clip: 1 to _atk01, 2 to _atk02, and both 3 and 4 to
	/// _atk03. Any other number, such as 0 or 5, returns an empty string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string animationName = string.Empty;
		switch (skillNum)
		{
		case 1:
			{
				animationName = MonsterRootBase._atk01;
			}
			break;
		case 2:
			{
				animationName = MonsterRootBase._atk02;
			}
			break;
		case 3:
			{
				animationName = MonsterRootBase._atk03;
			}
			break;
		case 4:
			{
				animationName = MonsterRootBase._atk03;
			}
			break;
		}
		return animationName;
	}
}
/// <summary>
/// Adds nothing to ObdeniaMonsterChaseState; registering it under ActorChase gives the shaman the
/// Obdenia chase behaviour.
/// </summary>
public class ObdeniaOrcShamanChaseState : ObdeniaMonsterChaseState
{
	public ObdeniaOrcShamanChaseState(MonsterRootBase owner) : base(owner)
	{
	}
}
/// <summary>
/// Slot-0 skill state on ObdeniaMonsterSkillAction5Base, registered by the elite shaman.
/// </summary>
public class ObdeniaOrcShamanSkillAction0State : ObdeniaMonsterSkillAction5Base
{
	public ObdeniaOrcShamanSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}
