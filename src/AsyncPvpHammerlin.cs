/*
 * Drives an async PvP Hammerlin with the client-side auto-battle state machine, while flagging it
 * as AI, puppet and player at once. It sets its hostile group to players and adds the puppet group
 * bit. It raises vision by 0.1, lets the nav agent push through without obstacle avoidance and
 * turns its capsule collider into a trigger. Its states are mostly the shared auto-battle
 * Hammerlin and player states with one mode-specific death state, and it starts in auto idle. HP
 * and MP changes are both routed to the async PvP HUD's hero slot.
 */
using UnityEngine;


/// <summary>
/// Async PvP 전용 해머린 액터 입니다.
/// 
/// AI - Local : 프라시 지능구현
/// Puppet - Remote : 상대 캐릭터 동기화 (클라이언트 지능)
/// Player - Local : 프라시를 클라이언트가 조종
/// </summary>
public class AsyncPvpHammerlin : HammerlinBase
{




    public AsyncPvpHammerlin()
	{ 

	}





	/// <summary>
	/// Base is not called, so the hostile group is fixed to players here, and the puppet bit is
	/// OR-ed onto whatever _ForceGroup already holds.
	/// </summary>
	protected override void SetForceGroup( )
	{	
		// 적대적 FG
		_HostileForceGroup = Constants.ForceGroupType.Player;

		_ForceGroup |= Constants.ForceGroupType.Puppet;
	}


	protected override void SetTypes()
	{
		// The three flags are combined with OR before base.SetTypes runs, so the actor reports AI,
		// puppet and player at the same time.
		_ExistType		|= Constants.ActorExistType.AI;					// 클라이언트에서 움직임을 컨트롤 할 Process AI
		_ExistType		|= Constants.ActorExistType.Puppet;				// 움직임을 네트워크 통신을 통해 Sync 할 Process Player

		_ExistType |= Constants.ActorExistType.Player;

		base.SetTypes();
	}



	//공통행동
	public override void InitActorParameter()
	{
		base.InitActorParameter();

		AddStatusBuffValue( ObjectStatusType.Buff_Vision,			0.1f );
	}



	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();

		//장애물 없이 밀려나감
		_NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;

		//Collider.isTrigger - NavMeshAgent와 캐릭터 Any컬라이더 충돌 무시 처리(OnCollisionEnter처리가 되지 않도록)
		base.GetComponent<CapsuleCollider>().isTrigger = true;
	}


    /// <summary>
    /// AutoBattleHammerlinGlobalState의 AI지능의 설정에 따른 구현을 상속받아 그대로 사용함을 주의.
    /// </summary>
	public override void InitStateMachine()
	{
        #region AI_Control_Processes


		_StateMachine.SetGlobalState(		new AutoBattleHammerlinGlobalState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerIdle,				new AutoBattleHammerlinIdleState(this) );

        _StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint, new AutoBattleRemotePlayerMoveToWayPointDistanceState(this));

        _StateMachine.AddState(		Constants.ObjectState.AutoPlayerMoveToAttack,		new AutoBattleHammerlinMoveToAttackState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerMoveToTarget,		new AutoBattleHammerlinMoveToTargetState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerDetour,				new AutoBattlePlayerDetourState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerSkillAction,		new AutoBattleHammerlinSkillActionState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerAttack,				new AutoBattleHammerlinAttackState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerAttackAfterIdle,	new AutoBattleHammerlinAttackAfterIdleState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerAttackDelay,		new AutoBattleHammerlinAttackDelayState(this) );
        
        _StateMachine.AddState( Constants.ObjectState.AutoPlayerDamaged,				new AutoBattleHammerlinDamagedState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerKnockback,			new AutoBattleHammerlinKnockBackState(this) );
        // Death is the only entry that uses an async PvP class; the rest are shared auto-battle
        // states.
        _StateMachine.AddState(     Constants.ObjectState.AutoPlayerDie,                new AsyncPvpHeroDieState(this));
        _StateMachine.AddState(		Constants.ObjectState.AutoPlayerEndGame,			new AutoBattleHammerlinEndGameState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerNextActionThink,	new AutoBattlePlayerNextActionThinkState(this) );


        _StateMachine.AddState( Constants.ObjectState.AutoPlayerWait,					new AutoBattleRemotePlayerWaitState(this) );
		_StateMachine.AddState(		Constants.ObjectState.ActorWinpose, new AutoBattlePlayerWinposeState(this) );
		_StateMachine.AddState(		Constants.ObjectState.AutoPlayerResurrection,		new AutoBattlePlayerResurrectionState(this) );


		#endregion


		// Idle is entered only after every state is registered, so its key is present in the
		// machine.
		ChangeState( Constants.ObjectState.AutoPlayerIdle );
	}



	public override void RefreshHpBar()
	{
		// HP and MP refreshes both redraw the same AsyncHero container; neither bar is touched
		// directly here.
		SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud( UIAsyncPvpHud.InfoConatinerIdx.AsyncHero );
    }


	public override void RefreshMpBar()
	{
		SingletonGameObjectBase<AsyncPvpManager>.Instance.RefreshHud( UIAsyncPvpHud.InfoConatinerIdx.AsyncHero );
	}

}
