/*
 * Sets the knight up as the player's actor. SetTypes adds the Player flag, and InitStateMachine
 * fills the state machine with one handler per ObjectState, then starts in ActorIdle. Every state
 * object receives this actor, so the handlers read and drive the knight directly. Manual play uses
 * the Actor keys and auto battle the AutoPlayer keys, and UserPlayerGlobalState is set as the
 * machine's global state.
 */
using UnityEngine;
using Constants;

/// <summary>
/// Player actor for the knight hero (the hero prefab's root, KnightRoot): registers the knight's
/// own user states, the shared player states where the knight has none of its own, and the knight's
/// auto battle states.
/// </summary>
public class UserKnight : KnightBase
{
    public UserKnight()
        : base()
    {
    }

    /// <summary>
    /// Adds the Player flag before the base call so the base sees it when it sets its own types.
    /// </summary>
    protected override void SetTypes()
    {
        // The |= keeps any flags already set and adds Player to them.
        _ExistType |= ActorExistType.Player;
        base.SetTypes();
    }

    public override void InitStateMachine()
    {
        // The global state is set before any state is added or entered.
        _StateMachine.SetGlobalState(new UserPlayerGlobalState(this));

        // Knight classes handle attack, attack delay, damage, both knock backs, death, end of
        // game, level up and magnet. All other manual states use the shared UserPlayer classes.
        _StateMachine.AddState(ObjectState.ActorIdle, new UserPlayerIdleState(this));
        _StateMachine.AddState(ObjectState.ActorRun, new UserPlayerRunState(this));
        _StateMachine.AddState(ObjectState.ActorRunAttack, new UserPlayerRunAttackState(this));
        _StateMachine.AddState(ObjectState.ActorSkillAction, new UserPlayerSkillActionState(this));
        _StateMachine.AddState(ObjectState.ActorAttack, new UserKnightAttackState(this));
        _StateMachine.AddState(ObjectState.ActorAttackDelay, new UserKnightAttackDelayState(this));
        _StateMachine.AddState(ObjectState.ActorDamaged, new UserKnightDamagedState(this));
        _StateMachine.AddState(ObjectState.ActorKnockBack, new UserKnightKnockBackState(this));
        _StateMachine.AddState(ObjectState.ActorKnockBackAttack, new UserKnightKnockBackAttackState(this));
        _StateMachine.AddState(ObjectState.ActorDie, new UserKnightDieState(this));
        _StateMachine.AddState(ObjectState.ActorEndGame, new UserKnightEndGameState(this));
        _StateMachine.AddState(ObjectState.ActorMoveToPosition, new UserPlayerMoveToPositionState(this));
        _StateMachine.AddState(ObjectState.ActorLevelUp, new UserKnightLevelUpState(this));
        _StateMachine.AddState(ObjectState.ActorStun, new UserPlayerStunState(this));
        _StateMachine.AddState(ObjectState.ActorMagnet, new UserKnightMagnetState(this));
        _StateMachine.AddState(ObjectState.ActorStone, new UserPlayerStoneState(this));
        _StateMachine.AddState(ObjectState.ActorFrozen, new UserPlayerFrozenState(this));
        _StateMachine.AddState(ObjectState.ActorSleep, new UserPlayerSleepState(this));
        _StateMachine.AddState(ObjectState.ActorFear, new UserPlayerFearState(this));
        _StateMachine.AddState(ObjectState.ActorResurrection, new UserPlayerResurrectionState(this));
        _StateMachine.AddState(ObjectState.ActorWinpose, new UserPlayerWinposeState(this));
        _StateMachine.AddState(ObjectState.ActorFish, new UserPlayerFishingState(this));
        _StateMachine.AddState(ObjectState.ActorAutoMoveToObject, new UserPlayerAutomaticMove2PosState(this));
        _StateMachine.AddState(ObjectState.ActorFuryStart, new UserPlayerFuryStartState(this));

        // In auto battle, the knight has its own idle, move to attack, move to target, skill,
        // attack, after-attack idle, attack delay, damage, knock back, die and end game handlers.
        // Way point moves, detour, next action thinking and the crowd control and resurrection
        // states use shared AutoBattlePlayer classes.
        _StateMachine.AddState(ObjectState.AutoPlayerIdle, new AutoBattleKnightIdleState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerMoveToWayPoint, new AutoBattlePlayerMoveToWayPointState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerMoveToAttack, new AutoBattleKnightMoveToAttackState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerMoveToTarget, new AutoBattleKnightMoveToTargetState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerDetour, new AutoBattlePlayerDetourState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerSkillAction, new AutoBattleKnightSkillActionState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerAttack, new AutoBattleKnightAttackState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerAttackAfterIdle, new AutoBattleKnightAttackAfterIdleState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerAttackDelay, new AutoBattleKnightAttackDelayState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerDamaged, new AutoBattleKnightDamagedState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerKnockback, new AutoBattleKnightKnockBackState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerKnockbackAttack, new AutoBattleKnightKnockBackAttackState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerDie, new AutoBattleKnightDieState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerEndGame, new AutoBattleKnightEndGameState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerNextActionThink, new AutoBattlePlayerNextActionThinkState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerStun, new AutoBattlePlayerStunState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerMagnet, new AutoBattlePlayerMagnetState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerStone, new AutoBattlePlayerStoneState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerFrozen, new AutoBattlePlayerFrozenState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerSleep, new AutoBattlePlayerSleepState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerFear, new AutoBattlePlayerFearState(this));
        _StateMachine.AddState(ObjectState.AutoPlayerResurrection, new AutoBattlePlayerResurrectionState(this));
        // ActorBossDirection is an Actor key, but it is registered with the auto battle class
        // AutoBattlePlayerDirectionWaitState; no UserPlayer class is added for it here.
        _StateMachine.AddState(ObjectState.ActorBossDirection, new AutoBattlePlayerDirectionWaitState(this));

        // ChangeState runs last, after every state is registered, so ActorIdle already exists when
        // it is entered.
        ChangeState(ObjectState.ActorIdle);
    }
}
