/*
 * Defines the WillOWisp monster on MonsterRootBase. Its overrides set the actor flags, the
 * nav-agent radius, the height and damage sound, and attach a shadow and an animation controller
 * once the mesh exists. InitStateMachine registers the global state and each behaviour state,
 * including WillOWispChaseState and a detour chase, then enters Idle. Effect names resolve through
 * WillOWispEffect before falling back to the base lookup, and the two skill states exist only for
 * objects whose data holds valid skill codes.
 */
using UnityEngine;
using static ProudNetClient;

public class WillOWisp : MonsterRootBase
{
	public WillOWisp()
	{
		
	}

	/// <summary>
	/// A positive key from WillOWispEffect wins, and 0 (not listed) defers to the base lookup.
	/// Example: a non-boss "die" gives 1296. For a boss the table is empty, so base always answers.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int ret = WillOWispEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
		if(0 < ret)
		{
			return ret;
		}
		return base.GetEffectPathKey(effectName);
	}

	protected override void SetTypes()
	{
		//type=====
		_ExistType |= Constants.ActorExistType.Normal;
		// The flags are ORed into _ExistType, so earlier flags survive. Boss is not added here.
		_ExistType |= Constants.ActorExistType.Monster;
		//==========
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		
		// Only the radius is changed after the base agent setup, using GameUtil.GetRadius on 0.004
		// and this actor.
		_NavAgentController.radius = GameUtil.GetRadius(0.004f, this);
	}
	
	public override void InitActorParameter()
	{
		base.InitActorParameter();

		// This reuses the static key so callers without an instance get the same number.
		_damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales linearly with _Scale: a scale of 50 gives 0.015 × 50 = 0.75.
        _Height = 0.015f*_Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455400;
	}


	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh object, neither the shadow nor the animation controller is set up by this
		// override.
		if(_PartsController._MeshObject == null){ return; }
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 2.5f, 0f, Constants.ShadowType.Default);

		//add animation controller
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// An existing controller on the mesh is reused, and one is added only when absent, so this
		// method never adds a duplicate.
		if(_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		_AnimationController.Initialize(this, "willo_wisp_", "SP/"+"Characters/"+"Monster/Will-O_Wisp/Animation/");
	}
	
	public override void InitStateMachine()
	{
		//set global state
		WillOWispGlobalState globalState = new WillOWispGlobalState(this);
		// The global state is installed before the regular states.
		_StateMachine.SetGlobalState(globalState);
		
		//create states
		WillOWispIdleState idleState = new WillOWispIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		WillOWispPatrolState patrolState = new WillOWispPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

		WillOWispPrepareCombatState prepareCombatState = new WillOWispPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
		
		WillOWispMoveToPositionState moveToPosState = new WillOWispMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPosState);
		
		WillOWispChaseState chaseState = new WillOWispChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
		
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);
		
		WillOWispNextActionThinkState nextActionThinkState = new WillOWispNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);
		
		WillOWispRunAwayState runAwayState = new WillOWispRunAwayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorRunAway, runAwayState);

		// This state is added only when IsVaildSkillCode accepts monster_skill1_code for this
		// object, and is otherwise missing under ActorSkillAction. The buffs are built by
		// GameUtil.GetBuffs from the same code, read from the data table as an int.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code") == true)
		{
			WillOWispSkillActionState skillActionState = new WillOWispSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}
		// The second skill follows the same rule and goes under ActorSkillAction2.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code") == true)
		{
			WillOWispSkillAction2State skillActionState = new WillOWispSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState);
			skillActionState.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}

		WillOWispAttackDelayState attackDelayState = new WillOWispAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

		WillOWispDamagedState damagedState = new WillOWispDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);
		
		WillOWispReturnToSpawnPosState returnToSpawnPosState = new WillOWispReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);
		
		WillOWispStunState stunState = new WillOWispStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
		
		WillOWispKnockBackState knockBackState = new WillOWispKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
		
		WillOWispDieState dieState = new WillOWispDieState(this);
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

		MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);

		// Idle is entered only after all states are registered, so the machine starts with its
		// full set.
		ChangeState(Constants.ObjectState.ActorIdle);
	}

	protected override float GetHpbarRatio()
	{
		// Returns a fixed 0.7 in place of the base ratio.
		return 0.7f;
	}

	public override string GetSkillAnimationName(int skillNum)
	{
		string name = string.Empty;
		// 1 returns _atk01 and 2 returns _atk02. Any other number returns an empty string.
		switch(skillNum)
		{
		case 1:
		{
			name = MonsterRootBase._atk01;
		}
			break;
		case 2:
		{
			name = MonsterRootBase._atk02;
		}
			break;
		}
		return name;
	}

	public override string GetYokeEffectRootName()
	{
		return "socket";
	}
}
