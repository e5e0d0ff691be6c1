/*
 * Supplies the bugbear wizard monster: a lookup from effect names to integer path keys, and the
 * actor class that sets up navigation, mesh, animation and its state machine. The lookup keeps two
 * static tables that are built lazily: one is used when the actor carries the Boss flag, the other
 * otherwise. The actor's GetEffectPathKey asks the table first and falls back to MonsterRootBase
 * when the table returns 0. The skill states call that method with animation event key names such
 * as "02_atk", so those names must match the table keys. InitStateMachine registers every state
 * before switching to ActorIdle.
 */
using System.Collections.Generic;
using Proj;
using UnityEngine;

public class BugbearWizardEffect
{
	/// <summary>
	/// Normal table, null until SetEffects(false) first runs; it is filled once and then shared by
	/// every wizard instance.
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeys = null;
	protected static Dictionary<string, int> _effectPathKeysBoss = null;


	/// <summary>
	/// Builds only the table that was asked for, and only while it is still null, so repeat calls
	/// cost a single null check. Both tables get the same eight names with different keys. Each
	/// table is then passed with 3010 to MonsterRootBase.AddEyeEffectPathkey, after the Add calls.
	/// </summary>
	static void SetEffects(bool isBoss)
	{
		if (isBoss == true)
		{
			if (_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();

				_effectPathKeysBoss.Add("01_casting", 551806);
				_effectPathKeysBoss.Add("01_magic-circle", 551807);
				_effectPathKeysBoss.Add("01_pillar", 551800);

				_effectPathKeysBoss.Add("02_casting", 551805);
				_effectPathKeysBoss.Add("02_atk", 551801);

				_effectPathKeysBoss.Add("03_casting", 551900);
				_effectPathKeysBoss.Add("03_atk", 551803);
				_effectPathKeysBoss.Add("03_boom", 551804);

				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3010);
			}
		}
		else
		{
			if (_effectPathKeys == null)
			{
				_effectPathKeys = new Dictionary<string, int>();

				_effectPathKeys.Add("01_casting", 551706);
				_effectPathKeys.Add("01_magic-circle", 551707);
				_effectPathKeys.Add("01_pillar", 551700);

				_effectPathKeys.Add("02_casting", 551705);
				_effectPathKeys.Add("02_atk", 551701);

				_effectPathKeys.Add("03_casting", 552000);
				_effectPathKeys.Add("03_atk", 551703);
				_effectPathKeys.Add("03_boom", 551704);

				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3010);
			}
		}
	}

	/// <summary>
	/// Makes sure the requested table exists, then returns its values as an array through
	/// GenericHelper.DicToArray; callers get the keys only, not the names.
	/// </summary>
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);
		if (isBoss == true)
			return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
		else
			return GenericHelper.DicToArray(_effectPathKeys.Values);
	}

	/// <summary>
	/// Returns 0 for an unknown name instead of throwing, and BugbearWizard.GetEffectPathKey takes
	/// 0 as the signal to pass the name to the base class. For example, "03_boom" gives 551804 with
	/// boss set and 551704 without.
	/// </summary>
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);
		if (boss == true)
			return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
		else
			return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}

public class BugbearWizard : MonsterRootBase
{
	public BugbearWizard()
	{
	}

	public override int GetEffectPathKey(string effectName)
	{
		// The Boss bit of _ExistType picks the table; any key above 0 wins, otherwise the base
		// class resolves the name.
		int effectPath = BugbearWizardEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
		if (0 < effectPath)
			return effectPath;
		return base.GetEffectPathKey(effectName);
	}

	/// <summary>
	/// Sets only Normal and Monster; the Boss bit that selects the boss effect table is not set
	/// here.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// Assigned after base.InitNavMeshAgent, so these values replace whatever the base set.
		_NavAgentController.angularSpeed = 300;
		_NavAgentController.radius = GameUtil.GetRadius(0.0125f, this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();
		// The height follows the scale current at this point, e.g. a _Scale of 2 gives 0.031 * 2 =
		// 0.062.
		_Height = 0.031f * _Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455402;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Without a mesh object the method stops here, so neither the shadow nor the animation
		// controller is set up.
		if (_PartsController._MeshObject == null)
			return;

		//그림자 생성
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 3.5f, 0f, Constants.ShadowType.Default);

		// Reuses an AnimationControllerBase already on the mesh and adds one only if it is absent.
		// It is then initialised with the clip prefix "bugbear_wizard_" and the folder
		// "Characters/Monster/Bugbear_wizard/Animation/".
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		_AnimationController.Initialize(this, "bugbear_wizard_", string.Concat("Characters/", "Monster/Bugbear_wizard/Animation/"));
	}

	public override void InitStateMachine()
	{
		// Each ObjectState value maps to one state object; the global state is set before any of
		// them.
		_StateMachine.SetGlobalState(new BugbearWizardGlobalState(this));

		BugbearWizardIdleState idle = new BugbearWizardIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idle);

		BugbearWizardPatrolState patrol = new BugbearWizardPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrol);

		BugbearWizardPrepareCombatState prepareCombat = new BugbearWizardPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombat);

		BugbearWizardMoveToPositionState moveToPos = new BugbearWizardMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPos);

		BugbearWizardChaseState chase = new BugbearWizardChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chase);

		MonsterDetourChaseState detourChase = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChase);

		// A skill state is registered only when the data table lists a valid code in that column,
		// so an actor may lack any of ActorSkillAction through ActorSkillAction4. Each registered
		// state gets its skill info and the buffs built from that same column's value.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			BugbearWizardSkillActionState skillAction = new BugbearWizardSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillAction);
			skillAction.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			BugbearWizardSkillAction2State skillAction2 = new BugbearWizardSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2);
			skillAction2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}
		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			BugbearWizardSkillAction3State skillAction3 = new BugbearWizardSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3);
			skillAction3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}
		if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			BugbearWizardSkillAction4State skillAction4 = new BugbearWizardSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4);
			skillAction4.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}

		BugbearWizardAttackDelayState attackDelay = new BugbearWizardAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelay);

		BugbearWizardDamagedState damaged = new BugbearWizardDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damaged);

		BugbearWizardKnockBackState knockBack = new BugbearWizardKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBack);

		BugbearWizardStunState stun = new BugbearWizardStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stun);

		BugbearWizardReturnToSpawnPosState returnToSpawn = new BugbearWizardReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawn);

		BugbearWizardDieState die = new BugbearWizardDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, die);

		BugbearWizardNextActionThinkState nextActionThink = new BugbearWizardNextActionThinkState(this);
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

		MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreaked);

		// Stays after every AddState so that ActorIdle is already registered when it is entered.
		ChangeState(Constants.ObjectState.ActorIdle);
	}

	/// <summary>
	/// The Elite bit, not Boss, switches skills 1 and 2 to the fixed clip names "atk01_boss" and
	/// "atk02_boss". Skills 3 and 4 both use _atk03, and any other number returns an empty string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string animationName = string.Empty;
		bool IsElite = GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite);
		switch (skillNum)
		{
			case 1:
				if (!IsElite)
					animationName = _atk01;
				else
					animationName = "atk01_boss";
				break;
			case 2:
				if (!IsElite)
					animationName = _atk02;
				else
					animationName = "atk02_boss";
				break;
			case 3:
				animationName = _atk03;
				break;
			case 4:
				animationName = _atk03;
				break;
		}

		return animationName;
	}
}
