/*
 * A Hammerlin that acts as a party member run by the client's auto-battle states, flagged as AI,
 * puppet and player. It keeps the base force groups and adds the puppet bit, and it turns off nav
 * obstacle avoidance. It registers the shared auto-battle states with its own death state and
 * starts in auto idle. HP changes are pushed to its party state bar, which also shows whether the
 * member is dead.
 */
using UnityEngine;

public class FakePartyHammerlin : HammerlinBase
{
	public FakePartyHammerlin()
	{
	}
	

	protected override void SetTypes()
	{
		_ExistType		|= Constants.ActorExistType.AI;					// 클라이언트에서 움직임을 컨트롤 할 Process AI
		_ExistType		|= Constants.ActorExistType.Puppet;				// 움직임을 네트워크 통신을 통해 Sync 할 Process Player
		_ExistType |= Constants.ActorExistType.Player;
		
		base.SetTypes();
	}
	
	
	protected override void SetForceGroup()
	{
		// Base runs first so its group values stay, and only the puppet bit is added on top.
		base.SetForceGroup();
		
		_ForceGroup |= Constants.ForceGroupType.Puppet;
	}




	protected override void InitNavMeshAgent()
	{
		// Only obstacle avoidance changes here; the capsule collider is not touched, unlike the
		// async PvP and P2P puppet Hammerlins.
		base.InitNavMeshAgent();

		//장애물 없이 밀려나감
		_NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
	}



	public override void InitStateMachine()
	{
        _StateMachine.SetGlobalState(new AutoBattleHammerlinGlobalState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle, new AutoBattleHammerlinIdleState(this));

        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint, new AutoBattleRemotePlayerMoveToWayPointDistanceState(this));

        _StateMachine.AddState(     Constants.ObjectState.AutoPlayerMoveToAttack,		new AutoBattleHammerlinMoveToAttackState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerMoveToTarget,		new AutoBattleHammerlinMoveToTargetState(this) );
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerDetour, new AutoBattlePlayerDetourState(this));
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerSkillAction,		new AutoBattleHammerlinSkillActionState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerAttack,				new AutoBattleHammerlinAttackState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerAttackAfterIdle,	new AutoBattleHammerlinAttackAfterIdleState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerAttackDelay,		new AutoBattleHammerlinAttackDelayState(this) );

        _StateMachine.AddState(     Constants.ObjectState.AutoPlayerDamaged,            new AutoBattleHammerlinDamagedState(this));
        _StateMachine.AddState(     Constants.ObjectState.AutoPlayerKnockback,          new AutoBattleHammerlinKnockBackState(this));
        // Death uses the fake-party die state; the other entries match the shared auto-battle set.
        _StateMachine.AddState(     Constants.ObjectState.AutoPlayerDie,                new FakePartyHeroDieState(this));
        _StateMachine.AddState(     Constants.ObjectState.AutoPlayerEndGame,            new AutoBattleHammerlinEndGameState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerNextActionThink, new AutoBattlePlayerNextActionThinkState(this));

        _StateMachine.AddState(Constants.ObjectState.AutoPlayerWait, new AutoBattleRemotePlayerWaitState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorWinpose, new AutoBattlePlayerWinposeState(this));
        _StateMachine.AddState(Constants.ObjectState.AutoPlayerResurrection, new AutoBattlePlayerResurrectionState(this));


        ChangeState( Constants.ObjectState.AutoPlayerIdle );
	}



	//공통행동
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		
		AddStatusBuffValue( ObjectStatusType.Buff_Vision,			0.1f );
	}


	
	
	
	public override void RefreshHpBar()
	{
		// Without a party bar, neither health nor user state is refreshed.
		if( _uiCtnPartyStateBar != null )
		{
			_uiCtnPartyStateBar.RefreshHealth( _CurrentHp, _MaxHp );
			// Any HP at or below zero marks the member dead: 0 of 500 shows Die, 120 of 500 shows
			// Normal, and negative HP also counts as dead.
			_uiCtnPartyStateBar.SetUserState( _CurrentHp <= 0 ? UICtnPartyStateBar.PartyUserState.Die : UICtnPartyStateBar.PartyUserState.Normal );
		}
	}
}
