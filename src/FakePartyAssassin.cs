/// <summary>
/// Configures an assassin party member flagged as AI, puppet and player that runs on the AutoBattle
/// state set, with the FakeParty die state in place of the standard one. After the base setup, its
/// force group also gains Puppet, its nav agent skips obstacle avoidance, and its vision status
/// gets a 0.1 buff. The state machine starts in AutoPlayerIdle once every state is added. HP
/// refreshes reach the party state bar only when one is attached. The bar then shows the Die state
/// at zero or less HP and Normal otherwise.
/// </summary>
public class FakePartyAssassin : AssassinBase {
	public FakePartyAssassin() { }

	protected override void SetTypes() {
		_ExistType |= Constants.ActorExistType.AI;
		_ExistType |= Constants.ActorExistType.Puppet;
		_ExistType |= Constants.ActorExistType.Player;

		base.SetTypes();
	}

	protected override void SetForceGroup() {
		base.SetForceGroup();

		_ForceGroup |= Constants.ForceGroupType.Puppet;
	}


	protected override void InitNavMeshAgent() {
		base.InitNavMeshAgent();
		_NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
	}

	public override void InitStateMachine() {
		_StateMachine.SetGlobalState(new AutoBattleAssassinGlobalState(this));

		_StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle, new AutoBattleAssassinIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint, new AutoBattleRemotePlayerMoveToWayPointDistanceState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToAttack, new AutoBattleAssassinMoveToAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToTarget, new AutoBattleAssassinMoveToTargetState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerDetour, new AutoBattlePlayerDetourState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerSkillAction, new AutoBattleAssassinSkillActionState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerAttack, new AutoBattleAssassinAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackAfterIdle, new AutoBattleAssassinAttackAfterIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackDelay, new AutoBattleAssassinAttackDelayState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerDamaged, new AutoBattleAssassinDamagedState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockback, new AutoBattleAssassinKnockBackState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockbackAttack, new AutoBattleAssassinKnockBackAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerDie, new FakePartyHeroDieState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerEndGame, new AutoBattleAssassinEndGameState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerNextActionThink, new AutoBattlePlayerNextActionThinkState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerWait, new AutoBattleRemotePlayerWaitState(this));

		_StateMachine.AddState(Constants.ObjectState.ActorWinpose, new AutoBattlePlayerWinposeState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerResurrection, new AutoBattlePlayerResurrectionState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerStun, new AutoBattlePlayerStunState(this));

		ChangeState(Constants.ObjectState.AutoPlayerIdle);
	}

	public override void InitActorParameter() {
		base.InitActorParameter();

		AddStatusBuffValue(ObjectStatusType.Buff_Vision, 0.1f);
	}

	public override void RefreshHpBar() {
		if (_uiCtnPartyStateBar != null) {
			_uiCtnPartyStateBar.RefreshHealth(_CurrentHp, _MaxHp);
			_uiCtnPartyStateBar.SetUserState((_CurrentHp <= 0 ? UICtnPartyStateBar.PartyUserState.Die : UICtnPartyStateBar.PartyUserState.Normal));
		}
	}
}
