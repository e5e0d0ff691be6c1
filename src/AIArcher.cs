/*
 * Sets up an AI-controlled archer. SetTypes adds AI and Player to its existence flags, and
 * InitActorParameter raises its vision buff. InitStateMachine registers one state object per
 * ObjectState key. Movement, attack, damage, death and end-game keys use archer-specific state
 * classes. Crowd-control, next-action thinking and resurrection use the shared AI player states.
 * The machine enters ActorIdle only after every key is registered.
 */
using UnityEngine;

public class AIArcher : ArcherBase
{
    #region abstract & virtual & override

    protected override void SetTypes()
    {
        // Flags are combined with |=, so any bits already on _ExistType are kept before the base
        // call runs.
        _ExistType |= Constants.ActorExistType.AI;
        _ExistType |= Constants.ActorExistType.Player;

        base.SetTypes();
    }

    public override void InitStateMachine()
    {
        // Each state object here is built with this actor as its owner; the global state is set
        // apart from the keyed states.
        _StateMachine.SetGlobalState(new AIArcherGlobalState(this));

        _StateMachine.AddState(Constants.ObjectState.ActorIdle, new AIArcherIdleState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorFollowMove, new AIArcherFollowMoveState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToAttack, new AIArcherMoveToAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToTarget, new AIArcherMoveToTargetState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, new AIArcherSkillActionState(this));

        _StateMachine.AddState(Constants.ObjectState.ActorAttack, new AIArcherAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorAttackAfterIdle, new AIArcherAttackAfterIdleState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, new AIArcherAttackDelayState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, new AIArcherDamagedState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, new AIArcherKnockBackState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorDie, new AIArcherDieState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorEndGame, new AIArcherEndGameState(this));

        // From here on the states are shared AI player classes rather than archer subclasses, so
        // these conditions behave as for any AI player.
        _StateMachine.AddState(Constants.ObjectState.ActorStun, new AIPlayerStunState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, new AIPlayerMagnetState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorStone, new AIPlayerStoneState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, new AIPlayerFrozenState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, new AIPlayerSleepState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorFear, new AIPlayerFearState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, new AIPlayerNextActionThinkState(this));
        // The revive passive enters ActorResurrection, so the shared resurrection state is kept
        // under that key.
        _StateMachine.AddState(Constants.ObjectState.ActorResurrection, new AIPlayerResurrectionState(this));

        // Entering ActorIdle last means every key above is already in the machine when the first
        // state starts.
        ChangeState(Constants.ObjectState.ActorIdle);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();

        // Adds 0.1 to Buff_Vision after the base parameters are set, so it is applied on top of
        // them.
        AddStatusBuffValue(ObjectStatusType.Buff_Vision, 0.1f);
    }

    #endregion
}
