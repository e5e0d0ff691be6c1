/*
 * Defines the user-controlled assassin actor: SetTypes marks it as a player, and InitStateMachine
 * builds the state table it runs on. Each Constants.ObjectState key is mapped to a state object
 * created with this actor as owner. Assassin classes cover attack, knockback, idle, run and other
 * actions, while shared player classes cover status effects and movement helpers. Manual Actor
 * keys and auto-battle AutoPlayer keys live in the same machine, which starts in ActorIdle once
 * every state is registered.
 */
using UnityEngine;

public class UserAssassin : AssassinBase
{
    /// <summary>
    /// Empty; setup happens in SetTypes and InitStateMachine.
    /// </summary>
    public UserAssassin()
    {
    }

    protected override void SetTypes()
    {
        // ORs in the Player flag so existing type flags are kept, then lets the base class add its
        // own.
        _ExistType |= Constants.ActorExistType.Player;
        base.SetTypes();
    }

    public override void InitStateMachine()
    {
        // The global state is set before the per-key table is filled.
        _StateMachine.SetGlobalState(new UserAssassinGlobalState(this));

        // Attack has separate manual and auto-battle state objects. The auto-battle attack state
        // moves on to AutoPlayerAttackAfterIdle or AutoPlayerAttackDelay, which are both
        // registered below.
        _StateMachine.AddState(Constants.ObjectState.ActorAttack, new UserAssassinAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttack, new AutoBattleAssassinAttackState(this));
        // Manual knockback and knockback attack use user assassin classes; the auto-battle
        // knockback attack is the dash with the rectangular hit.
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, new UserAssassinKnockBackState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBackAttack, new UserAssassinKnockBackAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockbackAttack, new AutoBattleAssassinKnockBackAttackState(this));

        _StateMachine.AddState(Constants.ObjectState.ActorIdle, new UserAssassinIdleState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorRun, new UserAssassinRunState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorRunAttack, new UserAssassinRunAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, new UserAssassinSkillActionState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, new UserAssassinAttackDelayState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, new UserAssassinDamagedState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorDie, new UserAssassinDieState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorEndGame, new UserAssassinEndGameState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorLevelUp, new UserAssassinLevelUpState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, new UserAssassinMagnetState(this));
        // Stun, stone, frozen, sleep, fear, resurrection, win pose, fishing, the movement helpers
        // and fury start reuse shared player states rather than assassin classes.
        _StateMachine.AddState(Constants.ObjectState.ActorStun, new UserPlayerStunState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorStone, new UserPlayerStoneState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, new UserPlayerFrozenState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, new UserPlayerSleepState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorFear, new UserPlayerFearState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorResurrection, new UserPlayerResurrectionState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorWinpose, new UserPlayerWinposeState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorFish, new UserPlayerFishingState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorAutoMoveToObject, new UserPlayerAutomaticMove2PosState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, new UserPlayerMoveToPositionState(this));

		_StateMachine.AddState(Constants.ObjectState.ActorFuryStart, new UserPlayerFuryStartState(this));


        // Most auto-battle entries are assassin subclasses that add nothing to the player
        // versions, apart from the knockback state's timing values. Think, detour, waypoint and
        // status entries use shared player classes directly.
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle, new AutoBattleAssassinIdleState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToAttack, new AutoBattleAssassinMoveToAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToTarget, new AutoBattleAssassinMoveToTargetState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerSkillAction, new AutoBattleAssassinSkillActionState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackAfterIdle, new AutoBattleAssassinAttackAfterIdleState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackDelay, new AutoBattleAssassinAttackDelayState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDamaged, new AutoBattleAssassinDamagedState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockback, new AutoBattleAssassinKnockBackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDie, new AutoBattleAssassinDieState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerEndGame, new AutoBattleAssassinEndGameState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerNextActionThink, new AutoBattlePlayerNextActionThinkState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDetour, new AutoBattlePlayerDetourState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint, new AutoBattlePlayerMoveToWayPointState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerStun, new AutoBattlePlayerStunState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMagnet, new AutoBattlePlayerMagnetState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerStone, new AutoBattlePlayerStoneState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerFrozen, new AutoBattlePlayerFrozenState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerSleep, new AutoBattlePlayerSleepState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerFear, new AutoBattlePlayerFearState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerResurrection, new AutoBattlePlayerResurrectionState(this));
        // The boss direction key, though an Actor key, maps to the auto-battle direction-wait
        // state.
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, new AutoBattlePlayerDirectionWaitState(this));
        // Runs after every AddState, so the ActorIdle key is already registered when ChangeState
        // looks it up.
        ChangeState(Constants.ObjectState.ActorIdle);
    }
}
