/*
 * Data tables and the actor class for the hob goblin minion. HobGoblinMinionSound and
 * HobGoblinMinionEffect hold static, lazily filled tables of sound and effect path keys, the
 * effect table split into boss and normal sets. HobGoblinMinion reads its Boss bit to choose
 * between them, falling back to MonsterRootBase when a name is unknown. Its setup overrides size
 * the nav agent, set height and damage sound, build the shadow and animation controller, and
 * register every state before entering Idle; skill states exist only for codes that pass
 * IsVaildSkillCode.
 */
using UnityEngine;
using System.Collections.Generic;

public class HobGoblinMinionSound
{
	public HobGoblinMinionSound ()
	{
	}

	/// <summary>
	/// Filled on first request and then shared by every caller; the last entry equals the value
	/// GetDamageSoundPathKey returns.
	/// </summary>
	private static int[] _soundPaths = null;
	private static void SetSounds ()
	{
		if (_soundPaths == null) {
			_soundPaths = new int[8];
			_soundPaths [0] = 450804;
			_soundPaths [1] = 450805;
			_soundPaths [2] = 450800;
			_soundPaths [3] = 450801;
			_soundPaths [4] = 450807;
			_soundPaths [5] = 450806;
			_soundPaths [6] = 450802;
			_soundPaths [7] = 455401;
		}
	}

	/// <summary>
	/// Returns the shared static array itself, not a copy, so the same eight keys come back on each
	/// call.
	/// </summary>
	public static int[] GetSoundPaths ()
	{
		SetSounds ();
		return _soundPaths;
	}
}


public class HobGoblinMinionEffect
{
	/// <summary>
	/// Boss and normal tables are built separately and only on demand, so one may exist while the
	/// other is still null.
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeysBoss;
	public HobGoblinMinionEffect ()
	{
	}

	protected static Dictionary<string, int> _effectPathKeys = null;
	private static void SetEffects (bool isBoss)
	{
		// Each branch builds its table only while it is null, so Dictionary.Add never runs twice
		// for the same names.
		if (isBoss) {
			if (_effectPathKeysBoss == null) {
				_effectPathKeysBoss = new Dictionary<string, int> ();
				_effectPathKeysBoss.Add ("atk01", 556201);
				_effectPathKeysBoss.Add ("atk02", 556202);
				_effectPathKeysBoss.Add ("atk02_loop", 556203);
				// atk02_break maps to the same key in the boss and normal tables.
				_effectPathKeysBoss.Add ("atk02_break", 556101);
                _effectPathKeysBoss.Add ("block", 556200);
                _effectPathKeysBoss.Add ("atk03", 556204);
                // Both tables receive their further entries from
                // MonsterRootBase.AddEyeEffectPathkey with the same argument.
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3024);
			}
		} else {
			if (_effectPathKeys == null) {
				_effectPathKeys = new Dictionary<string, int> ();
				_effectPathKeys.Add ("atk01", 556102);
				_effectPathKeys.Add ("atk02", 556103);
				_effectPathKeys.Add ("atk02_loop", 556104);
				_effectPathKeys.Add ("atk02_break", 556101);
                _effectPathKeys.Add ("block", 556100);
                _effectPathKeys.Add ("atk03", 556105);
                MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3024);
            }
		}
	}

	/// <summary>
	/// SetEffects is called with the same flag first, so the table that is read is never still
	/// null.
	/// </summary>
	public static int[] GetEffectPaths (bool isBoss)
	{
		SetEffects (isBoss);
		if (isBoss) {
			return GenericHelper.DicToArray<int> ( _effectPathKeysBoss.Values);
		} else {
			return GenericHelper.DicToArray<int> ( _effectPathKeys.Values);
		}
	}

	/// <summary>
	/// Returns 0 for a name missing from the chosen table, which callers treat as not found.
	/// Example: "atk01" gives 556201 with boss true and 556102 with boss false.
	/// </summary>
	public static int GetEffectPathKey (string effectName, bool boss = false)
	{
		SetEffects (boss);
		if (boss) {
			return _effectPathKeysBoss.ContainsKey (effectName) ? _effectPathKeysBoss [effectName] : 0;
		} else {
			return _effectPathKeys.ContainsKey (effectName) ? _effectPathKeys [effectName] : 0;
		}
	}
}

public class HobGoblinMinion : MonsterRootBase
{
	public int attackCount;

	public HobGoblinMinion ()
	{

	}

	// "이펙트 리스트 반환
	public override int GetEffectPathKey (string effectName)
	{
		// The Boss bit in _ExistType picks the table; a result of 0, for a name the table lacks,
		// defers to the base class lookup.
		int ret = HobGoblinMinionEffect.GetEffectPathKey (effectName, GameUtil.IsMarked((int)_ExistType,
				(int)Constants.ActorExistType.Boss));
		if (0 < ret)
			return ret;
		
		return base.GetEffectPathKey (effectName);
	}

	/// <summary>
	/// Static factory that builds the object through ObjectBase.Create and returns it as a
	/// HobGoblinMinion.
	/// </summary>
	public static HobGoblinMinion create(string objectName, Transform parent, Vector3 localPosition,  Vector3 localScale)
	{
		HobGoblinMinion monster = ObjectBase.Create<HobGoblinMinion> (objectName, parent, localPosition, localScale);

		return monster;
	}

	protected override void SetTypes()
	{
		// The flags are OR-ed into _ExistType, so bits already set there, such as Boss, are kept.
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;

	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// Runs after the base setup, so this radius from GameUtil.GetRadius replaces whatever the
		// base assigned.
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter ();

		// Assigned after the base call so these values are the ones kept; height scales with
		// _Scale, e.g. a scale of 100 gives 1.6.
		_damageSoundPathKey = GetDamageSoundPathKey();
		_Height = 0.016f * _Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455401;
	}

	/**
	  * @brief 
	  */
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		// Without a mesh object neither a shadow nor an animation controller is created.
		if(_PartsController._MeshObject == null)
			return;
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1f, 0.0f);
		
		// An AnimationControllerBase already on the mesh is reused; one is added only when absent,
		// then initialised with the minion's clip prefix and folder.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		_AnimationController.Initialize(this, "goblin_minion_",
		                                "Characters/" + "Monster/hobgoblin_minion/Animation/");
	}

	/**
	  * @brief 
	  */
	public override void InitStateMachine()
	{
		// The global state is set first, then each state is registered under its ObjectState key.
		_StateMachine.SetGlobalState(new HobGoblinMinionGlobalState(this));

		HobGoblinMinionIdleState idleState = new HobGoblinMinionIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		HobGoblinMinionPatrolState patrolState = new HobGoblinMinionPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

		HobGoblinMinionPrepareCombatState combatState = new HobGoblinMinionPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, combatState);

		HobGoblinMinionMoveToPositionState move2PosState = new HobGoblinMinionMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, move2PosState);

		HobGoblinMinionChaseState chaseState = new HobGoblinMinionChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

		// [AI 보강]
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

		HobGoblinMinionNextActionThinkState nextActionThinkState = new HobGoblinMinionNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

		// Each skill state exists only when the object's data holds a valid code for it; it is
		// configured with the skill info plus the buffs GameUtil.GetBuffs builds from the same
		// code in the data table.
		if(true == IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			HobGoblinMinionSkillActionState state = new HobGoblinMinionSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, state);
			state.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
		} 

		if(true == IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			HobGoblinMinionSkillAction2State state = new HobGoblinMinionSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, state);
			state.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
		} 
		
		if(true == IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			HobGoblinMinionSkillAction3State state = new HobGoblinMinionSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, state);
			state.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
		}

		HobGoblinMinionAttackDelayState delayState = new HobGoblinMinionAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, delayState);

		HobGoblinMinionDamagedState damagedState = new HobGoblinMinionDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

		HobGoblinMinionReturnToSpawnPosState returnState = new HobGoblinMinionReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnState);

		HobGoblinMinionStunState stunState = new HobGoblinMinionStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

		HobGoblinMinionKnockBackState knockbackState = new HobGoblinMinionKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockbackState);

		HobGoblinMinionDieState dieState = new HobGoblinMinionDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

		MonsterMagnetState magnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

		MonsterStoneState stoneState = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

		MonsterFearState fearState = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

		// 방어구 파괴 상태 [몬스터 방어구]
		MonsterArmorBreaked armorBreakedState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakedState);

		// Runs last so every state is registered before the first transition into Idle.
		ChangeState(Constants.ObjectState.ActorIdle, true);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	public override string GetSkillAnimationName(int skillNum)
	{
		string aniName = string.Empty;
		// Skills 1 and 3 switch to boss clip names when the Boss bit is set; skill 2 uses the same
		// clip either way, and any other number yields an empty string.
		bool isBoss = GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss);	
		switch(skillNum)
		{
		case 1:
			if (!isBoss)
				aniName = MonsterRootBase._atk01;
			else
				aniName = "atk01_boss";
			break;
		case 2:
			aniName = MonsterRootBase._atk02;
			break;
		case 3:
			if (!isBoss)
				aniName = MonsterRootBase._atk03;
			else
				aniName = "atk03_boss";	
			break;
		}

		return aniName;
	}
}
