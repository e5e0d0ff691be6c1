/*
 * Defines the Obdenia bugbear soldier. It takes its effect keys from BugbearSoldierEffect and its
 * animations from BugbearSoldierAnimationController. Its state machine mixes bugbear soldier
 * states with Obdenia chase and ready-order states. Unlike the wizard, it starts in
 * ActorReadyOrder rather than ActorIdle. ObdeniaBugbearSoldier_Elite builds on this class and adds
 * its own states after this setup has run.
 */
using UnityEngine;

public class ObdeniaBugbearSoldier : ObdeniaMonsterRootBase
{
	public ObdeniaBugbearSoldier()
	{

	}
	public override int GetEffectPathKey(string effectName)
	{
		// Keys above 0 from BugbearSoldierEffect, chosen by the Boss bit, take priority; 0 means
		// the name is unknown there and the base class resolves it.
		int effectPath = BugbearSoldierEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
		if (0 < effectPath)
			return effectPath;
		return base.GetEffectPathKey(effectName);
	}

	protected override void SetTypes()
	{
		// Sets only Normal and Monster; the elite subclass replaces this with Elite and Monster.
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	/// <summary>
	/// Keeps the base navigation settings; unlike the wizard, nothing is overridden.
	/// </summary>
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Without a mesh object the method stops here, so no shadow or animation controller is set
		// up.
		if (_PartsController._MeshObject == null)
			return;

		//그림자 생성
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 3.5f, 0f, Constants.ShadowType.Default);

		//	애니메이션 컨트롤러 생성및 초기화
		_AnimationController = _PartsController._MeshObject.GetComponent<BugbearSoldierAnimationController>();
		// Reuses a BugbearSoldierAnimationController already on the mesh or adds one. It is then
		// initialised with the "bugbear_minion_" prefix and the Bugbear_soldier animation folder.
		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<BugbearSoldierAnimationController>();

		_AnimationController.Initialize(this, "bugbear_minion_", string.Concat("Characters/", "Monster/Bugbear_soldier/Animation/"));
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();
		// A fixed height, not multiplied by _Scale as the wizard's is.
		_Height = 0.020f;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455402;
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new BugbearSoldierGlobalState(this));

		BugbearSoldierIdleState idle = new BugbearSoldierIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idle);

		BugbearSoldierPatrolState patrol = new BugbearSoldierPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrol);

		BugbearSoldierPrepareCombatState prepareCombat = new BugbearSoldierPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombat);

		BugbearSoldierMoveToPositionState moveToPos = new BugbearSoldierMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPos);

		// Up to three skill states are added. Each is registered only when its data table code is
		// valid, and each is given that column's skill info and buffs.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			BugbearSoldierSkillActionState skillAction = new BugbearSoldierSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillAction);
			skillAction.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			BugbearSoldierSkillAction2State skillAction2 = new BugbearSoldierSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2);
			skillAction2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}
		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			BugbearSoldierSkillAction3State skillAction3 = new BugbearSoldierSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3);
			skillAction3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}

		BugbearSoldierAttackDelayState attackDelay = new BugbearSoldierAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelay);

		BugbearSoldierDamagedState damaged = new BugbearSoldierDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damaged);

		BugbearSoldierKnockBackState knockBack = new BugbearSoldierKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBack);

		BugbearSoldierStunState stun = new BugbearSoldierStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stun);

		BugbearSoldierReturnToSpawnPosState returnToSpawn = new BugbearSoldierReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawn);

		BugbearSoldierDieState die = new BugbearSoldierDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, die);

		BugbearSoldierNextActionThinkState nextActionThink = new BugbearSoldierNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThink);

		MonsterMagnetState magnet = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnet);

		MonsterStoneState stone = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, stone);

		MonsterFrozenState frozen = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozen);

		MonsterFearState fear = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fear);

		MonsterSleepState sleep = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleep);

		// Chase uses the Obdenia chase state, while detour chase stays the generic monster state.
		ObdeniaBugbearSoldierChaseState chase = new ObdeniaBugbearSoldierChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chase);

		MonsterDetourChaseState detourChase = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChase);

		// ActorReadyOrder must be registered before the ChangeState below, which makes it the
		// starting state.
		ObdeniaMonsterReadyOrderState readyOrder = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrder);

		MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreaked);

		// Runs before any subclass additions, so states that ObdeniaBugbearSoldier_Elite adds
		// after base.InitStateMachine are not yet present when this state is entered.
		ChangeState(Constants.ObjectState.ActorReadyOrder);
	}

	/// <summary>
	/// Skills 1 to 3 map to _atk01 to _atk03 with no elite variant; any other number gives an empty
	/// string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string animationName = string.Empty;
		switch (skillNum)
		{
			case 1:

				animationName = _atk01;
				break;
			case 2:

				animationName = _atk02;
				break;
			case 3:

				animationName = _atk03;
				break;
		}

		return animationName;
	}

}
