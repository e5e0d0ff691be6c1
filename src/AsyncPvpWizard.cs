/*
 * Configures a wizard that acts as the opponent hero in asynchronous PvP. It is hostile to the
 * Player force group, joins the Puppet force group and carries the AI, Puppet and Player existence
 * flags. Its NavMeshAgent skips obstacle avoidance and its capsule collider becomes a trigger. Its
 * state machine is filled with auto-battle states and starts in AutoPlayerIdle. Both HP and MP
 * refreshes redraw the AsyncHero container of the async PvP HUD.
 */
using UnityEngine;

public class AsyncPvpWizard : WizardBase
{
	//---------------------------------------------------------------------
	/// <summary>
	/// Sets the force group.
	/// </summary>
	protected override void SetForceGroup()
	{
		// Enemy Group.
		_HostileForceGroup = Constants.ForceGroupType.Player;
		
		// base.SetForceGroup is not called here, so the hostile group is assigned outright while
		// Puppet is OR-ed onto whatever _ForceGroup already holds.
		_ForceGroup |= Constants.ForceGroupType.Puppet;
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// Sets the types.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.AI;
		_ExistType |= Constants.ActorExistType.Puppet;
		_ExistType |= Constants.ActorExistType.Player;
		
		base.SetTypes ();
	}

	/// <summary>
	/// Initializes the actor parameter.
	/// </summary>
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		
		// Applied after the base parameters, giving the same 0.1 vision bonus as the other wizard
		// classes here.
		AddStatusBuffValue(ObjectStatusType.Buff_Vision, 0.1f);
	}
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Inits the nav mesh agent.
	/// </summary>
	protected override void InitNavMeshAgent()
	{
		// Call method of parent's class.
		base.InitNavMeshAgent();
		
		// Without obstacle avoidance the agent does not steer around other agents.
		_NavAgentController.obstacleAvoidanceType	= UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
		
		// A trigger collider reports contacts but is neither blocked by nor pushes other colliders
		// physically.
		GetComponent<CapsuleCollider>().isTrigger = true;
	}
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Inits the state machine.
	/// </summary>
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new AutoBattleWizardGlobalState(this));
		
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle, new AutoBattleWizardIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToAttack, new AutoBattleWizardMoveToAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToTarget, new AutoBattleWizardMoveToTargetState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerDetour, new AutoBattlePlayerDetourState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerSkillAction, new AutoBattleWizardSkillActionState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerAttack, new AutoBattleWizardAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackAfterIdle, new AutoBattleWizardAttackAfterIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackDelay, new AutoBattleWizardAttackDelayState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerDamaged, new AutoBattleWizardDamagedState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockback, new AutoBattleWizardKnockBackState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockbackAttack, new AutoBattleWizardKnockBackAttackState(this));
		// Death uses AsyncPvpHeroDieState, and waypoint movement and waiting use the RemotePlayer
		// variants.
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerDie, new AsyncPvpHeroDieState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerEndGame, new AutoBattleWizardEndGameState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint, new AutoBattleRemotePlayerMoveToWayPointDistanceState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerNextActionThink, new AutoBattlePlayerNextActionThinkState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerWait, new AutoBattleRemotePlayerWaitState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorWinpose, new AutoBattlePlayerWinposeState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerResurrection, new AutoBattlePlayerResurrectionState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerStun, new AutoBattlePlayerStunState(this));
		
		// The starting state is entered only after all states are registered.
		ChangeState(Constants.ObjectState.AutoPlayerIdle);
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// Refreshs the hp bar.
	/// </summary>
	public override void RefreshHpBar()
	{
		// HP and MP both refresh the whole AsyncHero HUD entry instead of updating a bar directly.
		SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud(UIAsyncPvpHud.InfoConatinerIdx.AsyncHero);
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// Refreshs the mp bar.
	/// </summary>
	public override void RefreshMpBar()
	{
		SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud(UIAsyncPvpHud.InfoConatinerIdx.AsyncHero);
	}
}
