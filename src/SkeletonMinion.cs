/*
 * Builds the non-Obdenia skeleton minion: type flags, nav agent radius, height, shadow, animation
 * controller and a state machine filled with the minion's states. Effect keys come from
 * SkeletonMinionEffect first, and the base class answers when that table has none. The shadow is
 * created hidden and is shown by the idle state's Enter or by the start state's end-of-animation
 * event. InitStateMachine adds the start state only if one is not already registered, then enters
 * Idle or Start depending on IsNoDirection.
 */
using UnityEngine;

/// <summary>
/// Non-Obdenia skeleton minion; shadow starts hidden and with no direction it starts in Idle.
/// </summary>
public class SkeletonMinion : MonsterRootBase
{
	public int attackCount = 0;
	
	/// <summary>
	/// Looks up the boss or the regular table depending on the Boss flag. A result of 0 means the
	/// name is absent, and the base lookup answers instead.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int nRetVal = SkeletonMinionEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
		
		if (0 < nRetVal)
			return nRetVal;
		
		return base.GetEffectPathKey (effectName);
	}
	
	/// <summary>
	/// Returns the typed minion made by the generic Create with the same arguments.
	/// </summary>
	public static SkeletonMinion create(string objectName, Transform parent, Vector3 localPosition, Vector3 localScale)
	{
		SkeletonMinion skeletonMinion = Create<SkeletonMinion>(objectName, parent, localPosition, localScale);
	
	return skeletonMinion;
}

	/// <summary>
	/// ORs in Normal and Monster without calling base.SetTypes, leaving any flags already set in
	/// place.
	/// </summary>
	protected override void SetTypes ()
	{
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	/// <summary>
	/// The base setup runs first, so this radius replaces it.
	/// </summary>
	protected override void InitNavMeshAgent ()
	{
		base.InitNavMeshAgent ();
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}
	
	/// <summary>
	/// Height scales linearly with _Scale after the base parameters are set; a scale of 1.5 gives
	/// 0.024.
	/// </summary>
	public override void InitActorParameter ()
	{
		base.InitActorParameter ();
		
		_damageSoundPathKey = GetDamageSoundPathKey();
		
		_Height = 0.016f * _Scale;
	}
	
	public static int GetDamageSoundPathKey()
	{
		return 455405;	
	}
	
	/// <summary>
	/// Returns early without a mesh object, leaving no shadow or animation controller. An existing
	/// AnimationControllerBase on the mesh is reused; otherwise one is added before Initialize gets
	/// the clip prefix and folder.
	/// </summary>
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent ();
		
		if (_PartsController._MeshObject == null)
			return;
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 1.5f, 0f, Constants.ShadowType.Default);
		// The shadow stays hidden until the idle state's Enter or the start state's EndAni event
		// turns it on.
		_Shadow.SetActive(false);
		
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		
		_AnimationController.Initialize(this, "skeletonminion_", "Characters/" + "Monster/skeletonminion/Animation/");
	}
	
	public override void InitStateMachine ()
	{
		_StateMachine.SetGlobalState(new SkeletonMinionGlobalState(this));
		
		// This is skipped when a start state was registered earlier, so a subclass can supply its
		// own before calling this method.
		if (!_StateMachine.IsExistKey(Constants.ObjectState.ActorStart))
		{
			SkeletonMinionStartState startState = new SkeletonMinionStartState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
		}
		
		SkeletonMinionIdleState idleState = new SkeletonMinionIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
		SkeletonMinionPatrolState patrolState = new SkeletonMinionPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
		SkeletonMinionPrepareCombatState prepareCombatState = new SkeletonMinionPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
		SkeletonMinionMoveToPositionState moveToPositionState = new SkeletonMinionMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
		// Uses SkeletonMinionChaseState, which adds nothing to MonsterChaseState.
		SkeletonMinionChaseState chaseState = new SkeletonMinionChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState (this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);
		SkeletonMinionNextActionThinkState nextActionThinkState = new SkeletonMinionNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);
		
		// A skill state is registered only when its data-table code validates. That code is read
		// again, cast to int and turned into the buff list passed with the skill info.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			SkeletonMinionSkillActionState skillAction = new SkeletonMinionSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillAction);
			skillAction.SetActionValue(GetSkillInfo("monster_skill1_code"), 
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"),this));
		}
		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			SkeletonMinionSkillAction2State skillAction = new SkeletonMinionSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction);
			skillAction.SetActionValue(GetSkillInfo("monster_skill2_code"), 
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"),this));
		}
		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			SkeletonMinionSkillAction3State skillAction = new SkeletonMinionSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction);
			skillAction.SetActionValue(GetSkillInfo("monster_skill3_code"), 
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"),this));
		}
		
		SkeletonMinionAttackDelayState attackDelayState = new SkeletonMinionAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
		SkeletonMinionDamagedState damagedState = new SkeletonMinionDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);
		SkeletonMinionReturnToSpawnPosState returnToSpawnPosState = new SkeletonMinionReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);
		SkeletonMinionStunState stunState = new SkeletonMinionStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
		SkeletonMinionKnockBackState knockBackState = new SkeletonMinionKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
		SkeletonMinionDieState dieState = new SkeletonMinionDieState(this);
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

		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, new MonsterArmorBreaked(this));

		// With no direction the minion goes straight to Idle and skips the start animation;
		// otherwise it plays the Start sequence.
		if (IsNoDirection())
		{
			ChangeState(Constants.ObjectState.ActorIdle, true);
		}
		else
		{
			ChangeState(Constants.ObjectState.ActorStart, true);	
		}
	}

	protected override float GetHpbarRatio() { return 0.7f; }

	/// <summary>
	/// Numbers 1 to 3 select the three attack animation names, and other numbers give an empty
	/// string.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string rVal = string.Empty;

		switch(skillNum)
		{
		case 1:	rVal = _atk01; break;
		case 2:	rVal = _atk02; break;
		case 3:	rVal = _atk03; break;
		}
		
		return rVal;
	}
}
