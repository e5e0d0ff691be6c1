/*
 * Configures an AI-driven wizard actor. It marks the actor with the AI and Player existence flags
 * and fills its state machine with one state object per ObjectState: wizard-specific classes for
 * movement, attack and damage, and shared AIPlayer classes for crowd-control, thinking and
 * resurrection. It then starts the machine in ActorIdle and adds a 0.1 vision buff on top of the
 * base parameters.
 */
using UnityEngine;

public class AIWizard : WizardBase
{
	//---------------------------------------------------------------------
	/// <summary>
	/// Sets the types.
	/// </summary>
	protected override void SetTypes()
	{
		// The flags are OR-ed in, so bits already set on _ExistType stay, and both are in place
		// before base.SetTypes runs.
		_ExistType |= Constants.ActorExistType.AI;
		_ExistType |= Constants.ActorExistType.Player;

		base.SetTypes ();
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// Inits the state machine.
	/// </summary>
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new AIWizardGlobalState(this));
		
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new AIWizardIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorFollowMove, new AIWizardFollowMoveState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToAttack, new AIWizardMoveToAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToTarget, new AIWizardMoveToTargetState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, new AIWizardSkillActionState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorAttack, new AIWizardAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorAttackAfterIdle, new AIWizardAttackAfterIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, new AIWizardAttackDelayState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, new AIWizardDamagedState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, new AIWizardKnockBackState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorDie, new AIWizardDieState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorEndGame, new AIWizardEndGameState(this));
		// From here on the registered states are generic AIPlayer classes rather than AIWizard
		// ones.
		_StateMachine.AddState(Constants.ObjectState.ActorStun, new AIPlayerStunState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, new AIPlayerMagnetState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorStone, new AIPlayerStoneState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, new AIPlayerFrozenState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, new AIPlayerSleepState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorFear, new AIPlayerFearState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, new AIPlayerNextActionThinkState(this));
		// ActorResurrection is mapped to the shared resurrection state.
		_StateMachine.AddState(Constants.ObjectState.ActorResurrection, new AIPlayerResurrectionState(this));
		
		// The machine is switched to idle only after every state is registered, so ActorIdle is
		// present when the change happens.
		ChangeState(Constants.ObjectState.ActorIdle);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();
		
		// Added after base.InitActorParameter, so the base setup runs first and the extra 0.1
		// vision is applied on top of it.
		AddStatusBuffValue(ObjectStatusType.Buff_Vision, 0.1f);
	}
}
