/*
 * Sets up the fire elemental: effect names are resolved first through the fire effect table, the
 * mesh gets a shadow and an animation controller bound to fire_elemental_ clips, and the state
 * machine is filled with fire-specific states. Skill states are registered only for skill columns
 * that hold a valid code, each with its skill info and buffs loaded from that code. The machine is
 * put into the idle state once every state is registered.
 */
using UnityEngine;
using OBTARIX;

/************************************************************************************
///@brief FireElemental
///@detail class for fire elemental monster
*************************************************************************************/
public class FireElemental : ElementalBase
{
	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	public FireElemental()
	{ 
	}

	/***********************************************************************************
	///@brief
	///@param (string) effectName
	///@return (int)
	///@detail 
	************************************************************************************/
	public override int GetEffectPathKey(string effectName)
	{
		// The fire table returns 0 for a name it does not hold, so any non-positive key defers to
		// the base class lookup.
		int retValue = FireElementalEffect.GetEffectPathKey(effectName);
		if (0 < retValue)
		{ 
			return retValue;
		}

		return base.GetEffectPathKey(effectName);
	}

	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	protected override void SetTypes()
	{
		// Only the base type setup runs; the fire elemental adds nothing to it.
		base.SetTypes();

	}

	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	public override void InitActorParameter()
	{
		// Parameters come entirely from the base initialization.
		base.InitActorParameter();
	}


	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Without a mesh object there is nothing to attach to, so the shadow and animation
		// controller are skipped and only a warning is logged.
		if (null == _PartsController._MeshObject)
		{
			Debug.LogWarning("objectparts null");
			return;
		}
	
		//create shadow
		_Shadow = ShadowManager.Instance.CreateShadow(this.gameObject, 4.5f, 0f, Constants.ShadowType.Default);

		//attach animation controller
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// An existing controller on the mesh is reused; one is added only when it is missing.
		if (null == _AnimationController)
		{
			_AnimationController =
				_PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		// Clip names are prefixed with fire_elemental_ and loaded from the given animation folder.
		_AnimationController.Initialize(this, string.Format(
			"{0}_",
			"fire_elemental"),
			"SP/characters/raidmonster/elemental/animation/");
	}

	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	public override void InitStateMachine()
	{
		//global state
		_StateMachine.SetGlobalState(new FireElementalGlobalState(this));

		//appear state
		FireElementalStartState appearState = new FireElementalStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, appearState);

		//go idle
		FireElementalIdleState idleState = new FireElementalIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

		//Start combat
		FireElementalPrepareCombatState prepareCombat = new FireElementalPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombat);


		//There is a skill1 Add to the state machine
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			// Each skill state is added first, then SetActionValue gives it the skill info and the
			// buffs built from the same column's code.
			FireElementalSkill1State attackState = new FireElementalSkill1State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, attackState);
			attackState.SetActionValue(GetSkillInfo("monster_skill1_code"),
									GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode,
									"monster_skill1_code"), this));
		}

		//There is a skill2 Add to the state machine
		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			FireElementalSkill2State attack2State = new FireElementalSkill2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, attack2State);
			attack2State.SetActionValue(GetSkillInfo("monster_skill2_code"),
									GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode,
									"monster_skill2_code"), this));
		}

		//There is a skill3 Add to the state machine
		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			FireElementalSkill3State attack3State = new FireElementalSkill3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, attack3State);
			attack3State.SetActionValue(GetSkillInfo("monster_skill3_code"),
									GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode,
									"monster_skill3_code"), this));
		}

		//attackDelay
		FireElementalAttackDelayState attackDelayState = new FireElementalAttackDelayState(this);
		// The attack delay, think, die and intro states are registered whatever skill codes exist.
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

		//select skill for next action
		FireElementalNextActionThinkState thinkState = new FireElementalNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, thinkState);

		//die
		FireElementalDieState dieState = new FireElementalDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
		
		//introduce for fire elemental
		FireElementalIntroState introState = new FireElementalIntroState(this);
		// Idle is entered only after this last registration, so every state exists before the
		// first change.
		_StateMachine.AddState(Constants.ObjectState.ActorBossIntro, introState);

		//initialize state
		ChangeState(Constants.ObjectState.ActorIdle);
	}

}
