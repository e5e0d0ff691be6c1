/*
 * Configures the land shark monster actor on top of MonsterRootBase. It marks the actor's type
 * flags, sizes its nav agent and height from the actor scale, and attaches a shadow and an
 * animation controller to the loaded mesh. It then fills the state machine with land-shark and
 * shared monster states and starts in Idle. A skill state is registered only when the data table
 * marks that skill code valid, and its buffs are read from the same table. Effect lookups try the
 * land shark's own key tables first, using the boss table when the Boss flag is set, before
 * falling back to the base.
 */
using UnityEngine;
using Network;
using SimpleJson;
using LitJson;
using JsonFx.Json;
using Network.ServerEndEvent;

public class LandShark : MonsterRootBase 
{	
	public LandShark() : base() { }
	/// <summary>
	/// Resolves an effect name to a path key. LandSharkEffect returns 0 for a name missing from its
	/// table, and any result not above 0 goes to the base lookup instead.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int key = LandSharkEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
		if(0 < key)
			return key;
		
		return base.GetEffectPathKey(effectName);
	}
	
	/// <summary>
	/// Adds Normal and Monster to the existing flags with bitwise OR, so flags already set stay
	/// set; LandShark_Elite overrides this to use Elite in place of Normal.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		
		// Runs after base setup so this radius replaces whatever the base assigned; 0.015 is
		// scaled for this actor through GameUtil.GetRadius.
		_NavAgentController.radius = GameUtil.GetRadius(0.015f, this);
	}	
	
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		
		_damageSoundPathKey = GetDamageSoundPathKey();		
		// Height scales linearly with _Scale, so a scale of 2 gives 0.045.
		_Height = 0.0225f * _Scale;
	}
	
	/// <summary>
	/// Static so it can be read without an instance; the same key is also the last entry in
	/// LandSharkSound.GetSoundPaths.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 455403;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh object, neither the shadow nor the animation controller is set up here.
		if(_PartsController._MeshObject == null)
			return;
		
		//Shadow
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 4f, 0f, Constants.ShadowType.Default);
		// Lengthens the shadow's local scale by 0.01 on z; for example, a unit scale becomes (1,
		// 1, 1.01).
		_Shadow.transform.localScale += new Vector3(0f, 0f, 0.01f);
		
		//AnimationController
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// Reuses an AnimationControllerBase already on the mesh and adds one only when none
		// exists, so no duplicate component is created.
		if(_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		
		// Clip names are prefixed with "landshark_" and loaded from the land shark animation
		// folder.
		_AnimationController.Initialize(this, "landshark_", "Characters/" + "Monster/landshark/Animation/");
	}	
	
	public override void InitStateMachine()
	{
		// LandSharkGlobalState adds sound playback for animation events on top of the shared
		// monster global handling.
		_StateMachine.SetGlobalState(new LandSharkGlobalState(this));
		
		//Idle
		LandSharkIdleState idleState = new LandSharkIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
		
		//Patrol
		LandSharkPatrolState patrolState = new LandSharkPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
		
		//PrepareCombat
		LandSharkPrepareCombatState prepareState = new LandSharkPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareState);
		
		//Chase
		LandSharkChaseState chaseState = new LandSharkChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
		
		// Detour chasing uses the shared monster state directly, with no land shark subclass.
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);
		
		//MoveToPosition
		LandSharkMoveToPositionState moveToPositionState = new LandSharkMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
		
		//Skill
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			LandSharkSkillActionState skillActionState = new LandSharkSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			// The skill code read from the data table is cast to int and handed to
			// GameUtil.GetBuffs, pairing the skill info with its buff list.
			skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));	
		}
		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			LandSharkSkillAction2State skillAction2State = new LandSharkSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
			skillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));	
		}
		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			LandSharkSkillAction3State skillAction3State = new LandSharkSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
			skillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));	
		}
		
		//AttackDelay
		LandSharkAttackDelayState attackDelayState = new LandSharkAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
		
		//Damaged
		MonsterDamagedState damagedState = new LandSharkDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);
		
		//KnockBack
		MonsterKnockBackState knockBackState = new LandSharkKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
		
		//Stun
		MonsterStunState stunState = new LandSharkStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
		
		//LandSharkReturnToSpawnPosState
		LandSharkReturnToSpawnPosState returnToSpawnPosState = new LandSharkReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);
		
		//LandSharkDieState
		LandSharkDieState dieState = new LandSharkDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
		
		//LandSharkNextActionThinkState
		LandSharkNextActionThinkState nextActionThinkState = new LandSharkNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);		
		
		// The crowd-control and armor-break states reuse the shared monster implementations
		// unchanged.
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
		MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreaked);		
		
		// Runs after every AddState, so Idle is already registered when the machine switches to
		// it.
		ChangeState(Constants.ObjectState.ActorIdle, true);
	}
	
	/// <summary>
	/// Fixed ratio handed to the base HP bar logic for this monster.
	/// </summary>
	protected override float GetHpbarRatio()
	{		
		return 0.7f;		
	}
	
	public override string GetSkillAnimationName(int skillNum)
	{
		// Skill numbers other than 1, 2 or 3 fall through and return an empty string.
		string animationName = string.Empty;
		switch (skillNum) 
		{
			case 1: animationName = MonsterRootBase._atk01; break;
			case 2: animationName = MonsterRootBase._atk02; break;
			case 3: animationName = MonsterRootBase._atk03; break;
		}
		
		return animationName;
	}
}
