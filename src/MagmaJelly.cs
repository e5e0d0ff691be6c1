/*
 * Sets up the magma jelly monster: its effect and damage-sound keys, nav-agent radius, height,
 * shadow, animation controller and the states its state machine can enter. Effect names are first
 * looked up in MagmaJellyEffect's normal or boss table, and fall back to MonsterRootBase when the
 * table has no entry. InitStateMachine registers each state, adding skill states 1 to 3 only for
 * skill codes the data marks valid, and then enters ActorIdle.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using Constants;

public class MagmaJelly : MonsterRootBase
{
	public MagmaJelly() : base() 
	{
	}

	/// <summary>
	/// A key of 0 means the name is not in the table, so the base lookup answers instead. For
	/// example, "die" on a non-boss jelly returns 1236, while a name missing from the table returns
	/// whatever the base gives.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int effKey = MagmaJellyEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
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
		base.InitNavMeshAgent();

		// Overwrites the radius the base call set, passing 0.005 and this actor to
		// GameUtil.GetRadius.
		_NavAgentController.radius = GameUtil.GetRadius(0.005f,this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();

		// Height scales with _Scale: a scale of 2 gives 0.0065 × 2 = 0.013.
		_Height = 0.0065f * _Scale;
	}

	/// <summary>
	/// Static so the key can be read without an instance. 455400 is also the first entry in
	/// MagmaJellySound's path list.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455400;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
			
		// Without a mesh object, neither the shadow nor the animation controller is created.
		if(_PartsController._MeshObject == null)
			return;
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.0f);
		
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		// Reuses an AnimationControllerBase already on the mesh and adds one only when none is
		// found.
		if(_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		
		string PrefixString = "magma_jelly_";
		string bundlePath = "SP/Characters/Monster/Magma_Jelly/Animation/";

		_AnimationController.Initialize(this, PrefixString, bundlePath);
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new MagmaJellyGlobalState(this));
		
		MagmaJellyIdleState _currentState = new MagmaJellyIdleState(this);
		_StateMachine.AddState(ObjectState.ActorIdle, _currentState);

		MagmaJellyPatrolState _PatrolState = new MagmaJellyPatrolState(this);
		_StateMachine.AddState(ObjectState.ActorPatrol, _PatrolState);
		
		MagmaJellyPrepareCombatState _AttackFirstState = new MagmaJellyPrepareCombatState(this);
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, _AttackFirstState);

		MagmaJellyMoveToPositionState _MoveToPositionState = new MagmaJellyMoveToPositionState(this);
		_StateMachine.AddState(ObjectState.ActorMoveToPosition , _MoveToPositionState);

		MagmaJellyChaseState _MagmaJellyChaseState = new MagmaJellyChaseState(this);
		_StateMachine.AddState(ObjectState.ActorChase , _MagmaJellyChaseState);

		MonsterDetourChaseState _DetourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(ObjectState.ActorDetourChase , _DetourChaseState);

		MagmaJellyNextActionThinkState _NextActionThinkState = new MagmaJellyNextActionThinkState(this);
		_StateMachine.AddState(ObjectState.ActorNextActionThink, _NextActionThinkState);

		// Each skill state exists only when the object's skill code is valid. It receives the
		// skill info plus the buff list that GameUtil builds from the same data-table code cast to
		// int.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			MagmaJellySkillActionState _MagmaJellySkillActionState = new MagmaJellySkillActionState(this);
			_StateMachine.AddState( ObjectState.ActorSkillAction , _MagmaJellySkillActionState);
			
			_MagmaJellySkillActionState.SetActionValue(
				GetSkillInfo("monster_skill1_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			MagmaJellySkillAction2State _MagmaJellySkillAction2State = new MagmaJellySkillAction2State(this);
			_StateMachine.AddState( ObjectState.ActorSkillAction2 , _MagmaJellySkillAction2State);
			
			_MagmaJellySkillAction2State.SetActionValue(
				GetSkillInfo("monster_skill2_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			MagmaJellySkillAction3State _MagmaJellySkillAction3State = new MagmaJellySkillAction3State(this);
			_StateMachine.AddState( ObjectState.ActorSkillAction3 , _MagmaJellySkillAction3State);
			
			_MagmaJellySkillAction3State.SetActionValue(
				GetSkillInfo("monster_skill3_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this ));
		}

		MagmaJellyAttackDelayState _DelayAttackState = new MagmaJellyAttackDelayState(this);
		_StateMachine.AddState(ObjectState.ActorAttackDelay, _DelayAttackState);

		MagmaJellyDamagedState _DamagedState = new MagmaJellyDamagedState(this);
		_StateMachine.AddState(ObjectState.ActorDamaged, _DamagedState);

		MagmaJellyReturnToSpawnPosState returnState = new MagmaJellyReturnToSpawnPosState(this);
		_StateMachine.AddState(ObjectState.ActorReturnPosition, returnState);

		MagmaJellyStunState magmaJellyStunState = new MagmaJellyStunState(this);
		_StateMachine.AddState(ObjectState.ActorStun, magmaJellyStunState);

		MagmaJellyKnockBackState knockBackState = new MagmaJellyKnockBackState(this);
		_StateMachine.AddState(ObjectState.ActorKnockBack, knockBackState);

		MagmaJellyDieState _DieState = new MagmaJellyDieState(this);
		_StateMachine.AddState(ObjectState.ActorDie , _DieState);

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

		// Called last, so every state, including the optional skill states, is registered before
		// the first change. The jelly starts in Idle because no ActorStart state is added here.
		ChangeState(ObjectState.ActorIdle);
	}

	protected override float GetHpbarRatio()
	{
		// Fixed at 0.7 for every magma jelly, whatever its _Scale.
		return 0.7f;
	}

	/// <summary>
	/// Maps skill numbers 1 to 3 to the shared attack animation names; any other number gives
	/// string.Empty.
	/// </summary>
	public override string GetSkillAnimationName(int num)
	{
		string animationName = string.Empty;
		switch( (int)num )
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
		}
		
		return animationName;
	}

	public override string GetYokeEffectRootName()
	{
		// Names the transform used as the root for yoke effects on this model.
		return "dummy_head";
	}
}
