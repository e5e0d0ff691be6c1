/*
 * Builds an archer for party play that runs on the auto-battle AI. It is flagged AI, Puppet and
 * Player, keeps the base force group and adds Puppet to it, and turns off nav obstacle avoidance.
 * InitStateMachine registers the same AutoPlayer set as the async PVP archer, except that death
 * uses FakePartyHeroDieState, and starts in AutoPlayerIdle. HP changes go to an optional party
 * status bar, which is switched to its Die state at zero HP.
 */
using UnityEngine;

/// <summary> PartyPlay에 등장하는 몬스터 </summary>
public class FakePartyArcher : ArcherBase
{
    #region abstract & virtual & override

    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.AI;
        _ExistType |= Constants.ActorExistType.Puppet;
        _ExistType |= Constants.ActorExistType.Player;

        base.SetTypes();
    }

    protected override void SetForceGroup()
    {
        // The base group setup runs first and Puppet is OR-ed in after it, so the base values are
        // kept.
        base.SetForceGroup();

        _ForceGroup |= Constants.ForceGroupType.Puppet;   // 피아식별 처리. (Puppet은 몬스터랑 같은 피아식별)
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // Only avoidance is changed; unlike AsyncPvpArcher, the capsule collider is left as it is.
        _NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
    }

    public override void InitStateMachine()
    {
        // The auto-battle archer states are wired here, with remote-player variants for waypoint
        // and wait.
        _StateMachine.SetGlobalState(new AutoBattleArcherGlobalState(this));

        _StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle, new AutoBattleArcherIdleState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToAttack, new AutoBattleArcherMoveToAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToTarget, new AutoBattleArcherMoveToTargetState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDetour, new AutoBattlePlayerDetourState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerSkillAction, new AutoBattleArcherSkillActionState(this));

        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttack, new AutoBattleArcherAttackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackAfterIdle, new AutoBattleArcherAttackAfterIdleState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackDelay, new AutoBattleArcherAttackDelayState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDamaged, new AutoBattleArcherDamagedState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockback, new AutoBattleArcherKnockBackState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockbackAttack, new AutoBattleArcherKnockBackAttackState(this));
        // Death is the one registration that differs from AsyncPvpArcher.
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDie, new FakePartyHeroDieState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerEndGame, new AutoBattleArcherEndGameState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint, new AutoBattleRemotePlayerMoveToWayPointDistanceState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerNextActionThink, new AutoBattlePlayerNextActionThinkState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerWait, new AutoBattleRemotePlayerWaitState(this));

        _StateMachine.AddState(Constants.ObjectState.ActorWinpose, new AutoBattlePlayerWinposeState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerResurrection, new AutoBattlePlayerResurrectionState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerStun, new AutoBattlePlayerStunState(this));

        // AI에 의해 움직이는 녀석이므로 AI 시작
        ChangeState(Constants.ObjectState.AutoPlayerIdle);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        // Same 0.1 vision bonus as the other archers, added after base parameters.
        AddStatusBuffValue(ObjectStatusType.Buff_Vision, 0.1f);
    }

    public override void RefreshHpBar()
    {
        // The bar is optional; without it nothing is shown. HP at or below 0 sets Die and anything
        // above sets Normal, so -5 reads as dead and 1 as alive.
        if (_uiCtnPartyStateBar != null)
        {
            _uiCtnPartyStateBar.RefreshHealth(_CurrentHp, _MaxHp);
            _uiCtnPartyStateBar.SetUserState((_CurrentHp <= 0.0f) ?
                UICtnPartyStateBar.PartyUserState.Die : UICtnPartyStateBar.PartyUserState.Normal);
        }
    }

    #endregion
}
