/*
 * Configures a wizard that appears as an AI-run party member. It carries the AI, Puppet and Player
 * existence flags, keeps the base force groups and adds Puppet, and moves without obstacle
 * avoidance. It runs the auto-battle state set with FakePartyHeroDieState for death, starts in
 * AutoPlayerIdle, gains the 0.1 vision buff and reports health to its party state bar.
 */
using UnityEngine;

public class FakePartyWizard : WizardBase
{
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

	//---------------------------------------------------------------------
	/// <summary>
	/// Sets the force group.
	/// </summary>
	protected override void SetForceGroup()
	{
		// Unlike AsyncPvpWizard, the base force and hostile groups are kept and Puppet is only
		// added to them.
		base.SetForceGroup ();

		_ForceGroup |= Constants.ForceGroupType.Puppet;
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// Inits the nav mesh agent.
	/// </summary>
	protected override void InitNavMeshAgent()
	{
		// Call method of parent's class.
		base.InitNavMeshAgent();
		
		// Only obstacle avoidance is turned off; unlike AsyncPvpWizard, the collider is not
		// changed here.
		_NavAgentController.obstacleAvoidanceType	= UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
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
		// The die state is the only registration that differs from AsyncPvpWizard's list.
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerDie, new FakePartyHeroDieState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerEndGame, new AutoBattleWizardEndGameState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint, new AutoBattleRemotePlayerMoveToWayPointDistanceState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerNextActionThink, new AutoBattlePlayerNextActionThinkState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerWait, new AutoBattleRemotePlayerWaitState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorWinpose, new AutoBattlePlayerWinposeState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerResurrection, new AutoBattlePlayerResurrectionState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerStun, new AutoBattlePlayerStunState(this));
		
		// Idle is entered only after every state is registered.
		ChangeState(Constants.ObjectState.AutoPlayerIdle);
	}
	
	//---------------------------------------------------------------------
	/// <summary>
	/// Initializes the actor parameter.
	/// </summary>
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		
		// The vision bonus is added after the base parameters are set up.
		AddStatusBuffValue(ObjectStatusType.Buff_Vision, 0.1f);
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// Refreshs the hp bar.
	/// </summary>
	public override void RefreshHpBar()
	{
		// Nothing is drawn when no party state bar is assigned.
		if( _uiCtnPartyStateBar != null )
		{
			_uiCtnPartyStateBar.RefreshHealth(_CurrentHp, _MaxHp);
			
			// Any HP at or below zero marks the member as Die, e.g. 0 or -5; 1 and above shows
			// Normal.
			_uiCtnPartyStateBar.SetUserState(_CurrentHp <= 0 ? UICtnPartyStateBar.PartyUserState.Die : UICtnPartyStateBar.PartyUserState.Normal);
		}
	}
}
