/*
 * Builds the Obdenia skeleton minion actor. It sets its type flags, sizes its nav agent and
 * height, attaches a shadow and an animation controller to the mesh, and registers the minion's
 * behaviour states in its state machine. Effect keys are looked up in SkeletonMinionEffect first,
 * and the base class answers when that table returns 0. InitStateMachine adds the start state only
 * when none is registered yet, so a subclass that registers its own start state before calling it
 * keeps that one. The actor then enters ReadyOrder or Start depending on IsNoDirection.
 */
using UnityEngine;

/// <summary>
/// Obdenia variant of the skeleton minion: chase uses ObdeniaMonsterChaseState, and with no
/// direction it starts in ActorReadyOrder rather than ActorIdle.
/// </summary>
public class ObdeniaSkeletonMinion : ObdeniaMonsterRootBase
{
	public int attackCount = 0;
	
	/// <summary>
	/// The boss table is used when the Boss flag is set in _ExistType. The table returns 0 for
	/// names it lacks. For example, "atk01" on a non-boss gives 560700 from the table, while an
	/// unlisted name gets 0 and falls through to the base lookup.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int nRetVal = SkeletonMinionEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
		
		if (0 < nRetVal)
			return nRetVal;
		
		return base.GetEffectPathKey (effectName);	
	}
	
	/// <summary>
	/// Passes the arguments to the generic Create and returns the result typed as this minion.
	/// </summary>
	public static ObdeniaSkeletonMinion create(string objectName, Transform parent, Vector3 localPosition, Vector3 localScale)
	{
		ObdeniaSkeletonMinion skeletonMinion = Create<ObdeniaSkeletonMinion>(objectName, parent, localPosition, localScale);
	
	return skeletonMinion;
}

	/// <summary>
	/// Adds Normal and Monster with a bitwise OR, so flags already in _ExistType stay set.
	/// base.SetTypes is not called.
	/// </summary>
	protected override void SetTypes ()
	{
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	/// <summary>
	/// The base setup runs first, so this radius replaces whatever radius it set.
	/// </summary>
	protected override void InitNavMeshAgent ()
	{
		base.InitNavMeshAgent ();
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}
	
	/// <summary>
	/// Height is set after the base parameters, so it overrides them and scales linearly with
	/// _Scale; a scale of 2 gives 0.032.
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
	/// With no mesh object the method returns before a shadow or an animation controller exists,
	/// and the states use both without null checks. An AnimationControllerBase already on the mesh
	/// is reused, and one is added only when missing. The shadow stays visible here, unlike in
	/// SkeletonMinion.
	/// </summary>
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent ();
		
		if (_PartsController._MeshObject == null)
			return;
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 1.5f, 0f, Constants.ShadowType.Default);
		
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
		SkeletonMinionNextActionThinkState nextActionThinkState = new SkeletonMinionNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);
		
		// Each skill slot gets a state only when its code validates. The same data-table code is
		// read again, cast to int and turned into a buff list, which is passed to SetActionValue
		// along with the skill info.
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
		
		// Chase uses the Obdenia chase state, while detour chase keeps the shared monster state.
		ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
		
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState (this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);
		
		ObdeniaMonsterReadyOrderState monsterReadyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, monsterReadyOrderState);

		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, new MonsterArmorBreaked(this));

		// The initial transition runs last, once the states above are registered. With no
		// direction the minion skips the start state and goes to ReadyOrder.
		if (IsNoDirection())
		{
			ChangeState(Constants.ObjectState.ActorReadyOrder, true);
		}
		else
		{
			ChangeState(Constants.ObjectState.ActorStart, true);	
		}
	}

	protected override float GetHpbarRatio() { return 0.7f; }

	/// <summary>
	/// Skill numbers 1 to 3 map to the three attack animation names, and any other number returns
	/// an empty string.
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
