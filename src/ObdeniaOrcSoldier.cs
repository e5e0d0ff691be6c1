/*
 * Defines ObdeniaOrcSoldier, a monster actor, along with an elite variant and static tables of
 * sound and effect keys. Its overrides supply the setup steps: SetTypes marks type flags,
 * InitActorParameter and InitNavMeshAgent size the actor, InitMeshObjectComponent attaches a
 * shadow and animation controller, and InitStateMachine registers every behaviour state and then
 * enters Idle. Effect lookups go through OrcSoldierEffect, whose two dictionaries are built on
 * first use and shared by every instance; the Boss flag in _ExistType chooses which dictionary is
 * used. The elite subclass reuses the whole state setup and then adds two more states.
 */
using Constants;
using UnityEngine;

public class ObdeniaOrcSoldier : ObdeniaMonsterRootBase
{
	public int attackCount = 0;
	public ObdeniaOrcSoldier() : base()
	{

	}

	/// <summary>
	/// Asks OrcSoldierEffect for the key, using the boss table when the Boss flag is set in
	/// _ExistType. A result of 0 means the name is not in that table, so the lookup falls back to
	/// the base class. For example, "melee_1" on a non-boss yields 558800, while an unlisted name
	/// returns whatever base.GetEffectPathKey gives.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int retValue = OrcSoldierEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)ActorExistType.Boss));
		if (0 < retValue)
		{
			return retValue;
		}

		return base.GetEffectPathKey(effectName);
	}

	/// <summary>
	/// Factory that forwards to ObjectBase.Create with the given name, parent and local transform,
	/// and returns the created ObdeniaOrcSoldier.
	/// </summary>
	public static ObdeniaOrcSoldier create(string objectName, Transform parent, Vector3 localPosition, Vector3 localScale)
	{
		ObdeniaOrcSoldier tempObject = ObjectBase.Create<ObdeniaOrcSoldier>(objectName, parent, localPosition, localScale);

		return tempObject;
	}

	/// <summary>
	/// Adds the Normal and Monster flags with |=, so any flags already in _ExistType, such as Boss,
	/// are kept.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Normal;
		_ExistType |= ActorExistType.Monster;
	}

	/// <summary>
	/// Runs base setup first, then sets the damage sound key and a height that scales linearly with
	/// _Scale; for example, a _Scale of 2 gives 0.036.
	/// </summary>
	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();
		_Height = 0.018f * _Scale;
	}

	/// <summary>
	/// Static, so the key can be read without an instance; the same value also appears in
	/// OrcSoldierSound's list.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455402;
	}

	/// <summary>
	/// Empty override, so nothing extra runs here at start for this actor.
	/// </summary>
	protected override void _Start()
	{

	}

	/// <summary>
	/// Sets these values after base setup, so they replace any the base assigned; the radius comes
	/// from GameUtil.GetRadius with 0.0075 and this actor.
	/// </summary>
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();

		_NavAgentController.radius = GameUtil.GetRadius(0.0075f, this);
		_NavAgentController.baseOffset = 0.0001f; // physic BaseOffset
	}

	#region SetMesh&Animator
	/// <summary>
	/// When no mesh object exists, returns early and leaves both the shadow and the animation
	/// controller unset. Otherwise it creates a default shadow on this GameObject and reuses the
	/// mesh's AnimationControllerBase, adding one only when none is present.
	/// </summary>
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		if (_PartsController._MeshObject == null)
		{
			return;
		}

		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.5f, 0f, Constants.ShadowType.Default);

		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		// Clips are initialized with the "orc_" prefix from the Monster/Orc/Animation folder under
		// Characters.
		_AnimationController.Initialize(this, "orc_", "Characters/" + "Monster/Orc/Animation/");
	}
	#endregion

	// 아래 함수에서 상태 머신 세팅
	public override void InitStateMachine()
	{
		// Each state is registered under its own ObjectState key. The three skill states are added
		// only when the data table holds a valid skill code for _ObjectCode, so a monster lacking
		// a skill has no state under that key.
		_StateMachine.SetGlobalState(new OrcSoldierGlobalState(this));

		OrcSoldierIdleState idleState = new OrcSoldierIdleState(this);
		_StateMachine.AddState(ObjectState.ActorIdle, idleState);

		OrcSoldierPatrolState patrolState = new OrcSoldierPatrolState(this);
		_StateMachine.AddState(ObjectState.ActorPatrol, patrolState);

		OrcSoldierPrepareCombatState prepareCombatState = new OrcSoldierPrepareCombatState(this);
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, prepareCombatState);

		OrcSoldierMoveToPositionState orcSoldierMoveToPositionState = new OrcSoldierMoveToPositionState(this);
		_StateMachine.AddState(ObjectState.ActorMoveToPosition, orcSoldierMoveToPositionState);

		OrcSoldierNextActionThinkState nextActionThinkState = new OrcSoldierNextActionThinkState(this);
		_StateMachine.AddState(ObjectState.ActorNextActionThink, nextActionThinkState);

		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code))
		{
			OrcSoldierSkillActionState skillActionState = new OrcSoldierSkillActionState(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction, skillActionState);
			// Skill info and buffs both come from monster_skill1_code; the raw table value is cast
			// to int before GameUtil.GetBuffs builds the buff events for this actor.
			skillActionState.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill1_code), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code), this, null));
		}

		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code))
		{
			OrcSoldierSkillAction2State skillAction2State = new OrcSoldierSkillAction2State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction2, skillAction2State);
			skillAction2State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill2_code), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code), this, null));
		}

		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code))
		{
			OrcSoldierSkillAction3State skillAction3State = new OrcSoldierSkillAction3State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction3, skillAction3State);
			skillAction3State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill3_code), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code), this, null));
		}

		// From here on, the attack delay, damage, recovery, return, crowd-control, death, order
		// and armor-break states are registered for every instance, regardless of skill data.
		OrcSoldierAttackDelayState orcSoldierAttackDelayState = new OrcSoldierAttackDelayState(this);
		_StateMachine.AddState(ObjectState.ActorAttackDelay, orcSoldierAttackDelayState);

		OrcSoldierDamagedState orcSoldierDamagedState = new OrcSoldierDamagedState(this);
		_StateMachine.AddState(ObjectState.ActorDamaged, orcSoldierDamagedState);

		OrcSoldierDamageRecoveryState orcSoldierDamageRecoveryState = new OrcSoldierDamageRecoveryState(this);
		_StateMachine.AddState(ObjectState.ActorDamageRecovery, orcSoldierDamageRecoveryState);

		OrcSoldierReturnToSpawnPosState orcSoldierMoveToSpawnPosState = new OrcSoldierReturnToSpawnPosState(this);
		_StateMachine.AddState(ObjectState.ActorReturnPosition, orcSoldierMoveToSpawnPosState);

		OrcSoldierStunState orcSoldierStunState = new OrcSoldierStunState(this);
		_StateMachine.AddState(ObjectState.ActorStun, orcSoldierStunState);

		OrcSoldierKnockBackState orcSoldierKnockBackState = new OrcSoldierKnockBackState(this);
		_StateMachine.AddState(ObjectState.ActorKnockBack, orcSoldierKnockBackState);

		OrcSoldierDieState orcSoldierDieState = new OrcSoldierDieState(this);
		_StateMachine.AddState(ObjectState.ActorDie, orcSoldierDieState);

		MonsterMagnetState orcSoldierMagnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(ObjectState.ActorMagnet, orcSoldierMagnetState);

		MonsterStoneState orcSoldierStoneState = new MonsterStoneState(this);
		_StateMachine.AddState(ObjectState.ActorStone, orcSoldierStoneState);

		MonsterFrozenState orcSoldierFrozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(ObjectState.ActorFrozen, orcSoldierFrozenState);

		MonsterFearState orcSoldierFearState = new MonsterFearState(this);
		_StateMachine.AddState(ObjectState.ActorFear, orcSoldierFearState);

		MonsterSleepState orcSoldierSleepState = new MonsterSleepState(this);
		_StateMachine.AddState(ObjectState.ActorSleep, orcSoldierSleepState);

		// Chase uses the Obdenia chase subclass declared below, while detour chase uses the shared
		// MonsterDetourChaseState.
		ObdeniaOrcSoldierChaseState orcSoldierChaseState = new ObdeniaOrcSoldierChaseState(this);
		_StateMachine.AddState(ObjectState.ActorChase, orcSoldierChaseState);

		MonsterDetourChaseState orcSoldierDetourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(ObjectState.ActorDetourChase, orcSoldierDetourChaseState);

		ObdeniaMonsterReadyOrderState obdeniaMonsterReadyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(ObjectState.ActorReadyOrder, obdeniaMonsterReadyOrderState);

        MonsterArmorBreaked orcSoldierArmorBreak = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, orcSoldierArmorBreak);

		// Idle is entered last, so every state, including the optional skill states, is registered
		// before the first transition.
		ChangeState(ObjectState.ActorIdle);
	}

	/// <summary>
	/// Returns a fixed 0.7 as the ratio for the base class's HP bar.
	/// </summary>
	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	#region Animation
	/// <summary>
	/// Maps skill numbers 1 to 3 to their attack clips; any other number, such as 0 or 4, returns
	/// an empty string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string retVal = string.Empty;

		switch (skillNum)
		{
		case 1:
			retVal = "attack_001";
			break;
		case 2:
			retVal = "attack_002";
			break;
		case 3:
			retVal = "attack_003";
			break;
		}
		return retVal;
	}
	#endregion

	/// <summary>
	/// Returns "Bip01" as the transform name used as the root for yoke effects.
	/// </summary>
	public override string GetYokeEffectRootName()
	{
		return "Bip01";
	}
}

/// <summary>
/// Adds no behaviour to ObdeniaMonsterChaseState; it is the type registered for ActorChase above.
/// </summary>
public class ObdeniaOrcSoldierChaseState : ObdeniaMonsterChaseState
{
	public ObdeniaOrcSoldierChaseState(MonsterRootBase owner) : base(owner) { }
}

/// <summary>
/// Adds nothing to ObdeniaMonsterSkillAction5Base; the elite variant registers it for skill 0.
/// </summary>
public class ObdeniaOrcSoldierSkillAction0State : ObdeniaMonsterSkillAction5Base
{
	public ObdeniaOrcSoldierSkillAction0State(MonsterRootBase owner) : base(owner) { }
}

public class ObdeniaOrcSoldier_Elite : ObdeniaOrcSoldier
{
	public ObdeniaOrcSoldier_Elite() : base() { }

	/// <summary>
	/// Does not call the base SetTypes, so Elite is added in place of Normal. Boss is not set here,
	/// so GetEffectPathKey still uses the normal table unless Boss was already in _ExistType.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Elite;
		_ExistType |= ActorExistType.Monster;
	}

	/// <summary>
	/// Calls the base first, which registers all soldier states and enters Idle, then adds the
	/// extra states. The skill 0 state gets only its skill info, without the buff list that the
	/// other skill states receive.
	/// </summary>
	public override void InitStateMachine()
	{
		base.InitStateMachine();

		if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill0_code))
		{
			ObdeniaOrcSoldierSkillAction0State skillAction0State = new ObdeniaOrcSoldierSkillAction0State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction0, skillAction0State);
			skillAction0State.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill0_code));
		}

		ObdeniaMonsterBossDirectionState obdeniaMonsterBossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(ObjectState.ActorBossDirection, obdeniaMonsterBossDirectionState);
	}
}

/// <summary>
/// Holds a lazily built static array of sound keys, shared by all callers.
/// </summary>
public class OrcSoldierSound
{
	private static int[] _soundPaths = null;

	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[]
			{
				451900,
				451901,
				451902,
				451903,
				451904,
				451905,
				451907,
				451908,
				455402,
			};
		}
	}

	/// <summary>
	/// Builds the array on the first call and returns the same cached instance every time, not a
	/// copy.
	/// </summary>
	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}

/// <summary>
/// Holds two lazily built static name-to-key tables, one for bosses and one for others, with the
/// same effect names but different keys.
/// </summary>
public class OrcSoldierEffect
{
	protected static System.Collections.Generic.Dictionary<string, int> _effectPathKeysBoss;

	protected static System.Collections.Generic.Dictionary<string, int> _effectPathKeys = null;

	/// <summary>
	/// Builds only the requested table, and only once; the null check keeps Dictionary.Add from
	/// throwing on duplicate names in later calls. Both tables are also passed to
	/// MonsterRootBase.AddEyeEffectPathkey with 3007.
	/// </summary>
	private static void SetEffects(bool isBoss)
	{
		if (isBoss == true)
		{
			if (_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new System.Collections.Generic.Dictionary<string, int>();

				_effectPathKeysBoss.Add("melee_1", 558900);
				_effectPathKeysBoss.Add("melee_2", 558901);
				_effectPathKeysBoss.Add("power", 558902);
				_effectPathKeysBoss.Add("clack", 558903);
				_effectPathKeysBoss.Add("atk03", 558904);

				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3007);
			}
		}
		else
		{
			if (_effectPathKeys == null)
			{
				_effectPathKeys = new System.Collections.Generic.Dictionary<string, int>();

				_effectPathKeys.Add("melee_1", 558800);
				_effectPathKeys.Add("melee_2", 558801);
				_effectPathKeys.Add("power", 558802);
				_effectPathKeys.Add("clack", 558803);
				_effectPathKeys.Add("atk03", 558804);

				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3007);
			}
		}
	}

	/// <summary>
	/// Builds the chosen table if needed, then returns all of its key values as an array via
	/// GenericHelper.DicToArray.
	/// </summary>
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);

		if (isBoss == true)
		{
			return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
		}

		return GenericHelper.DicToArray(_effectPathKeys.Values);
	}

	/// <summary>
	/// Returns the key for effectName, or 0 when the name is absent. Because boss defaults to
	/// false, callers that omit the flag get the normal table.
	/// </summary>
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);

		if (boss == true)
		{
			return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
		}

		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
