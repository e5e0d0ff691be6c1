/*
 * Sets up an assassin for the AsyncPvp mode that runs on the AutoBattle state set. It is flagged
 * as AI, puppet and player, and it treats the Player force group as hostile. It moves without
 * obstacle avoidance using a trigger collider, and it sends HP and MP changes to the AsyncPvp HUD.
 */
using UnityEngine;

public class AsyncPvpAssassin : AssassinBase {
	public AsyncPvpAssassin() { }


	/// <summary>
	/// Replaces the hostile group with Player instead of calling the base, and adds Puppet to the
	/// actor's own group on top of whatever it already holds.
	/// </summary>
	protected override void SetForceGroup() {
		_HostileForceGroup = Constants.ForceGroupType.Player;
		_ForceGroup |= Constants.ForceGroupType.Puppet;
	}

	/// <summary>
	/// The flags are set before base.SetTypes runs, so the base logic sees them already in place.
	/// </summary>
	protected override void SetTypes() {
		_ExistType |= Constants.ActorExistType.AI;
		_ExistType |= Constants.ActorExistType.Puppet;
		_ExistType |= Constants.ActorExistType.Player;

		base.SetTypes();
	}

	public override void InitActorParameter() {
		base.InitActorParameter();

		AddStatusBuffValue(ObjectStatusType.Buff_Vision, 0.1f);
	}

	/// <summary>
	/// With avoidance off and the capsule made a trigger, this actor neither steers around others
	/// nor collides with them physically. A CapsuleCollider must be present on the object, since
	/// the cast result is used directly.
	/// </summary>
	protected override void InitNavMeshAgent() {
		base.InitNavMeshAgent();
		_NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;

		((Collider)GetComponent<CapsuleCollider>()).isTrigger = true;
	}

	/// <summary>
	/// Every state must be added before ChangeState, which starts the actor in AutoPlayerIdle. The
	/// die state is the AsyncPvp-specific one, and the rest are AutoBattle states.
	/// </summary>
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
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerDie, new AsyncPvpHeroDieState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerEndGame, new AutoBattleAssassinEndGameState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerNextActionThink, new AutoBattlePlayerNextActionThinkState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerWait, new AutoBattleRemotePlayerWaitState(this));

		_StateMachine.AddState(Constants.ObjectState.ActorWinpose, new AutoBattlePlayerWinposeState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerResurrection, new AutoBattlePlayerResurrectionState(this));
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerStun, new AutoBattlePlayerStunState(this));

		ChangeState(Constants.ObjectState.AutoPlayerIdle);
	}

	/// <summary>
	/// HP and MP changes both refresh the same AsyncHero HUD container, so either one triggers the
	/// same refresh.
	/// </summary>
	public override void RefreshHpBar() {
		SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud(UIAsyncPvpHud.InfoConatinerIdx.AsyncHero);
	}

	public override void RefreshMpBar() {
		SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud(UIAsyncPvpHud.InfoConatinerIdx.AsyncHero);
	}
}
