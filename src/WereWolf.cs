/*
 * Sets up a werewolf actor built on MonsterRootBase, using the same hook order as the Obdenia
 * variant: type flags, nav radius, height and damage sound, shadow and animation, then the state
 * machine. Effect names resolve through WereWolfEffect, falling back to the base class. The
 * differences from the Obdenia variant are a 3.0 shadow, WereWolfChaseState in place of the
 * Obdenia chase state, no ready-order state, a start in ActorIdle, and slot 4 mapped to _atk04.
 */
using UnityEngine;

public class WereWolf : MonsterRootBase
{
	//////////////////////////////////////////////////////////////////////////
	// Common Functions
	//////////////////////////////////////////////////////////////////////////
	public WereWolf()
	{}

	/// <summary>
	/// A positive key from WereWolfEffect's boss or non-boss table wins, and 0 means the name is
	/// not listed, so the base lookup is used. For example, with the Boss flag set, "atk04a" gives
	/// 562305, while without it the non-boss table has no such entry and the lookup falls through.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int key = WereWolfEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)this._ExistType, (int)Constants.ActorExistType.Boss));	//이펙트 몬스터별 이름
		if(0 < key)
			return key;

		return base.GetEffectPathKey(effectName);
	}

	/// <summary>
	/// Flags are ORed in and no Boss flag is added, so effect lookups use the non-boss table unless
	/// Boss comes from elsewhere.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();

		// This overwrites whatever radius base.InitNavMeshAgent set.
		_NavAgentController.radius = GameUtil.GetRadius(0.009f,this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		// The same key that GetDamageSoundPathKey returns in the Obdenia class.
		_damageSoundPathKey = GetDamageSoundPathKey();
		
		const float ConstXHeight			= 0.0185f;

		// For example, _Scale 50 gives 0.0185 * 50 = 0.925.
		_Height	= ConstXHeight * _Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455401;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Without a mesh object, the shadow and animation setup below are skipped.
		if(_PartsController._MeshObject == null)
			return;

		// The shadow size is 3.0, larger than the 1.75 used by the Obdenia class.
		_Shadow				= SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 3.0f, 0.0f, Constants.ShadowType.Default);

		// Attach Animation
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// Reuses an existing controller on the mesh, adding one only if none exists.
		if(_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		_AnimationController.Initialize(this, "werewolf_", "Characters/Monster/wereWolf/Animation/");
	}

	public override void InitStateMachine()
	{
		// The global state is set before the per-state entries. WereWolfGlobalState handles
		// PlaySound events itself and passes every other message to MonsterGlobalState.
		_StateMachine.SetGlobalState(new WereWolfGlobalState(this));
		
		WereWolfIdleState            idleState            = new WereWolfIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle,            idleState);
		WereWolfPatrolState          patrolState          = new WereWolfPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol,          patrolState);
		WereWolfPrepareCombatState   prepareCombatState   = new WereWolfPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat,   prepareCombatState);
		WereWolfChaseState           chaseState           = new WereWolfChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase,           chaseState);
		MonsterDetourChaseState      detourChaseState     = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase,     detourChaseState);
		WereWolfMoveToPositionState  moveToPositionState  = new WereWolfMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition,  moveToPositionState);
		// A skill state is added only when its skill column is valid, so a monster with fewer
		// skill codes gets fewer skill states.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			WereWolfSkillActionState     skillActionState     = new WereWolfSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction,     skillActionState);
			// The buffs come from the integer value read from the same DataTable column used for
			// the skill info.
			skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}
		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			WereWolfSkillAction2State    skillAction2State    = new WereWolfSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2,    skillAction2State);
			skillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}
		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			WereWolfSkillAction3State    skillAction3State    = new WereWolfSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3,    skillAction3State);
			skillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}
		if(IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			WereWolfSkillAction4State    skillAction4State    = new WereWolfSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4,    skillAction4State);
			skillAction4State.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}
		WereWolfAttackDelayState     attackDelayState     = new WereWolfAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay,     attackDelayState);
		WereWolfDamagedState         damagedState         = new WereWolfDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged,         damagedState);
		WereWolfKnockBackState       knockBackState       = new WereWolfKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack,       knockBackState);
		WereWolfStunState            stunState            = new WereWolfStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun,            stunState);
		WereWolfReturnToSpawnPosState returnToSpawnPosState = new WereWolfReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition,  returnToSpawnPosState);
		WereWolfDieState             dieState             = new WereWolfDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie,             dieState);
		WereWolfNextActionThinkState nextActionThinkState = new WereWolfNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);
		MonsterMagnetState           magnetState          = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet,          magnetState);
		MonsterStoneState            stoneState           = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone,           stoneState);
		MonsterFrozenState           frozenState          = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen,          frozenState);
		MonsterFearState             fearState            = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear,            fearState);
		MonsterSleepState            sleepState           = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep,           sleepState);

		MonsterArmorBreaked			 armorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);

		// The change of state comes after every state is registered. This class starts in
		// ActorIdle, while the Obdenia class starts in ActorReadyOrder.
		ChangeState(Constants.ObjectState.ActorIdle);
	}
	
	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	//몬스터의 스킬 상태로 슬롯번호를 얻음 0번은 무조건 공격 1~4 는 SkillNumber 그대로 적용됨
	public override string GetSkillAnimationName(int skillNum)
	{
		string skillAniName = string.Empty;

		// Each slot from 1 to 4 has its own animation here. Any other number returns an empty
		// string.
		switch (skillNum)
		{
			case 1: { skillAniName = _atk01;  break; }
			case 2: { skillAniName = _atk02;  break; }
			case 3: { skillAniName = _atk03;  break; }
			case 4: { skillAniName = _atk04;  break; }
		}

		return skillAniName;
	}
	//////////////////////////////////////////////////////////////////////////
}
