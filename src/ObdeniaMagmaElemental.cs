/*
 * Sets up the Obdenia magma elemental: effect keys from MagmaElementalEffect with a
 * MonsterRootBase fallback, a fixed height and damage-sound key, a shadow, an animation controller
 * and its state machine. InitStateMachine registers a start state, the magma elemental states,
 * skill states 1 to 4 for valid skill codes, and the Obdenia chase and ready-order states, then
 * enters ActorStart. Skill 4's info is also passed to the die state, which reacts only to a bool
 * first argument.
 */
using UnityEngine;
using Constants;

public class ObdeniaMagmaElemental : ObdeniaMonsterRootBase
{
	public ObdeniaMagmaElemental() : base() 
	{
	}

	public override int GetEffectPathKey(string effectName)
	{
		// The boss flag comes from GameUtil.IsMarked on _ExistType with 10. A key above 0 is a
		// table hit, and 0 passes the name on to the base lookup.
		int effKey = MagmaElementalEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
		if( effKey > 0 )
			return effKey;

		return base.GetEffectPathKey(effectName);
	}

	protected override void SetTypes()
	{
		_ExistType |= ActorExistType.Normal;
		_ExistType |= ActorExistType.Monster;
	}


	protected override void InitNavMeshAgent()
	{
		// Only calls the base, so this actor keeps the base agent settings; unlike MagmaJelly, no
		// radius is set here.
		base.InitNavMeshAgent();
	}


	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Without a mesh object, no shadow or animation controller is made.
		if(_PartsController._MeshObject == null)
			return;
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 3.5f);
		
		// Reuses an existing AnimationControllerBase on the mesh or adds one. It is then
		// initialised with the "stonegolem_" prefix and the firegolem animation folder.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		if(_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		
		string PrefixString = "stonegolem_";

		_AnimationController.Initialize(this, PrefixString, "Characters/Monster/firegolem/Animation/");
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();

		// Height is a fixed 0.02 and is not multiplied by _Scale.
		_Height = 0.02f;
	}

	/// <summary>
	/// Static so callers can read the key without an instance.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455403;
	}

	public override void InitStateMachine()
	{
		// The start state registered next is the one ChangeState enters at the end of this method.
		// A subclass that replaces it does so only after this base call has returned.
		_StateMachine.SetGlobalState(new MagmaElementalGlobalState(this));

		FireGolemStartState _FireGolemStartState = new FireGolemStartState(this);
		_StateMachine.AddState(ObjectState.ActorStart, _FireGolemStartState);
		
		MagmaElementalIdleState _currentState = new MagmaElementalIdleState(this);
		_StateMachine.AddState(ObjectState.ActorIdle, _currentState);

		MagmaElementalPatrolState _PatrolState = new MagmaElementalPatrolState(this);
		_StateMachine.AddState(ObjectState.ActorPatrol, _PatrolState);
		
		MagmaElementalPrepareCombatState _AttackFirstState = new MagmaElementalPrepareCombatState(this);
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, _AttackFirstState);

		MagmaElementalMoveToPositionState _MoveToPositionState = new MagmaElementalMoveToPositionState(this);
		_StateMachine.AddState(ObjectState.ActorMoveToPosition , _MoveToPositionState);

		// Each skill state is added only for a valid skill code. It receives the skill info plus
		// the buffs that GameUtil builds from the data-table code cast to int.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			MagmaElementalSkillActionState _MagmaElementalSkillActionState = new MagmaElementalSkillActionState(this);
			_StateMachine.AddState( ObjectState.ActorSkillAction , _MagmaElementalSkillActionState);
			
			_MagmaElementalSkillActionState.SetActionValue(
				GetSkillInfo("monster_skill1_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			MagmaElementalSkillAction2State _MagmaElementalSkillAction2State = new MagmaElementalSkillAction2State(this);
			_StateMachine.AddState( ObjectState.ActorSkillAction2 , _MagmaElementalSkillAction2State);
			
			_MagmaElementalSkillAction2State.SetActionValue(
				GetSkillInfo("monster_skill2_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			MagmaElementalSkillAction3State _MagmaElementalSkillAction3State = new MagmaElementalSkillAction3State(this);
			_StateMachine.AddState( ObjectState.ActorSkillAction3 , _MagmaElementalSkillAction3State);
			
			_MagmaElementalSkillAction3State.SetActionValue(
				GetSkillInfo("monster_skill3_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			MagmaElementalSkillAction4State _MagmaElementalSkillAction4State = new MagmaElementalSkillAction4State(this);
			_StateMachine.AddState( ObjectState.ActorSkillAction4 , _MagmaElementalSkillAction4State);
			
			_MagmaElementalSkillAction4State.SetActionValue(
				GetSkillInfo("monster_skill4_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}

		MagmaElementalAttackDelayState _DelayAttackState = new MagmaElementalAttackDelayState(this);
		_StateMachine.AddState(ObjectState.ActorAttackDelay, _DelayAttackState);

		MagmaElementalDamagedState _DamagedState = new MagmaElementalDamagedState(this);
		_StateMachine.AddState(ObjectState.ActorDamaged, _DamagedState);

		MagmaElementalKnockBackState knockBackState = new MagmaElementalKnockBackState(this);
		_StateMachine.AddState(ObjectState.ActorKnockBack, knockBackState);

		MagmaElementalStunState magmaElementalStunState = new MagmaElementalStunState(this);
		_StateMachine.AddState(ObjectState.ActorStun, magmaElementalStunState);

		MagmaElementalReturnToSpawnPosState returnState = new MagmaElementalReturnToSpawnPosState(this);
		_StateMachine.AddState(ObjectState.ActorReturnPosition, returnState);

		MagmaElementalDieState magmaElementalDieState = new MagmaElementalDieState(this);
		// Skill 4's info and buffs are passed to the die state as well.
		// MagmaElementalDieState.SetActionValue reads only args[0] and sets its skill flag only
		// when that value is a bool; otherwise death takes the normal path with link effects.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			magmaElementalDieState.SetActionValue(
				GetSkillInfo("monster_skill4_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}
		_StateMachine.AddState(ObjectState.ActorDie, magmaElementalDieState);

		MagmaElementalNextActionThinkState _NextActionThinkState = new MagmaElementalNextActionThinkState(this);
		_StateMachine.AddState(ObjectState.ActorNextActionThink, _NextActionThinkState);

		MonsterMagnetState _MonsterMagnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(ObjectState.ActorMagnet, _MonsterMagnetState);
		
		MonsterStoneState _MonsterStoneState = new MonsterStoneState(this);
		_StateMachine.AddState(ObjectState.ActorStone, _MonsterStoneState);
		
		MonsterFrozenState _MonsterFrozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(ObjectState.ActorFrozen, _MonsterFrozenState);
		
		MonsterFearState _MonsterFearState = new MonsterFearState(this);
		_StateMachine.AddState(ObjectState.ActorFear , _MonsterFearState);

		MonsterSleepState _MonsterSleepState = new MonsterSleepState(this);
		_StateMachine.AddState(ObjectState.ActorSleep , _MonsterSleepState);
		
		MonsterArmorBreaked _MonsterArmorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(ObjectState.ActorArmorBreak , _MonsterArmorBreakState);

		// Chase uses the Obdenia chase state. ActorReadyOrder is registered here but not by
		// MagmaJelly.
		ObdeniaMagmaElementalChaseState _MagmaElementalChaseState = new ObdeniaMagmaElementalChaseState(this);
		_StateMachine.AddState(ObjectState.ActorChase , _MagmaElementalChaseState);

		MonsterDetourChaseState _DetourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(ObjectState.ActorDetourChase , _DetourChaseState);

		ObdeniaMonsterReadyOrderState _ReadyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(ObjectState.ActorReadyOrder , _ReadyOrderState);

		// Entered only after all states are registered. The elite subclass swaps ActorStart after
		// this call returns.
		ChangeState(ObjectState.ActorStart);
	}

	/// <summary>
	/// Skill numbers 1 to 4 map to the shared attack animation names; any other number returns
	/// string.Empty.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string animationName = string.Empty;
		switch( skillNum )
		{
		case 1:
			animationName = MonsterRootBase._atk01;
			break;
		case 2:
			animationName = MonsterRootBase._atk02;
			break;
		case 3:
			animationName = MonsterRootBase._atk03;
			break;
		case 4:
			animationName = MonsterRootBase._atk04;
			break;
		}
		
		return animationName;
	}
}
