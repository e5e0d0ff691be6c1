/*
 * Sets up a computer-controlled knight. It tags the actor as both AI and Player, registers one
 * state object per ObjectState slot and starts in Idle, then raises its vision stat slightly. The
 * classes below the knight forward only the owner to their AIPlayer base states, so those base
 * classes supply all of their behaviour. The Global and Idle through SkillAction slots use these
 * knight classes. The Stun through Resurrection slots take the shared AIPlayer states directly.
 */
using UnityEngine;

// 나이트 컴퓨터용 클래스

public class AIKnight : KnightBase
{
    public AIKnight() {}

    /// <summary>
    /// The |= operators add the AI and Player bits without clearing flags already in _ExistType,
    /// and base.SetTypes runs after both are set.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.AI;
        _ExistType |= Constants.ActorExistType.Player;

        base.SetTypes();
    }

    // AI 상태 추가    
    public override void InitStateMachine()
    {
        // 상태 머신 초기화
        _StateMachine.SetGlobalState(new AIKnightGlobalState(this));

        // Each state slot gets a knight-specific or shared AI player state.
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, new AIKnightIdleState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorFollowMove, new AIKnightFollowMoveState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToAttack, new AIKnightMoveToAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToTarget, new AIKnightMoveToTargetState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, new AIKnightSkillActionState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorAttack, new AIKnightAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorAttackAfterIdle, new AIKnightAttackAfterIdleState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, new AIKnightAttackDelayState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, new AIKnightDamagedState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, new AIKnightKnockBackState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorDie, new AIKnightDieState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorEndGame, new AIKnightEndGameState(this));
        // From here on the knight has no subclass of its own and reuses the generic AI player
        // state for each slot.
        _StateMachine.AddState(Constants.ObjectState.ActorStun, new AIPlayerStunState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, new AIPlayerMagnetState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorStone, new AIPlayerStoneState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, new AIPlayerFrozenState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, new AIPlayerSleepState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorFear, new AIPlayerFearState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, new AIPlayerNextActionThinkState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorResurrection, new AIPlayerResurrectionState(this));

        // The switch to Idle comes only after every slot, Idle included, has been registered on
        // the state machine.
        ChangeState(Constants.ObjectState.ActorIdle);
    }

    public override void InitActorParameter()
    {
        // The base call sets the stock parameters first, so the 0.1 vision buff is added on top of
        // them rather than being overwritten.
        base.InitActorParameter();

        // 시야 범위 보정
        AddStatusBuffValue(ObjectStatusType.Buff_Vision, 0.1f);
    }
}

//-------------------------------------------------------------------------------------
// 아래는 Hero들의 AI 에서 공통으로 쓰이는 상태 클래스들
//-------------------------------------------------------------------------------------
public class AIKnightGlobalState : AIPlayerGlobalState
{
    /// <summary>
    /// Each wrapper class here only passes its owner to the AIPlayer base constructor; add an
    /// override in one of them to give the knight behaviour that differs from other AI players.
    /// </summary>
    public AIKnightGlobalState(Player owner) : base(owner) { }
}

public class AIKnightIdleState : AIPlayerIdleState
{
    public AIKnightIdleState(Player owner) : base(owner) { }
}

public class AIKnightFollowMoveState : AIPlayerFollowMoveState
{
    public AIKnightFollowMoveState(Player owner) : base(owner) { }
}

public class AIKnightMoveToAttackState : AIPlayerMoveToAttackState
{
    public AIKnightMoveToAttackState(Player owner) : base(owner) { }
}

public class AIKnightMoveToTargetState : AIPlayerMoveToTargetState
{
    public AIKnightMoveToTargetState(Player owner) : base(owner) { }
}

public class AIKnightSkillActionState : AIPlayerSkillActionState
{
    public AIKnightSkillActionState(Player owner) : base(owner) { }
}
