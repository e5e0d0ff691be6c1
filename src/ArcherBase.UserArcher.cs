/*
 * Sets up the player-controlled archer actor. SetTypes adds the Player flag to _ExistType and then
 * runs the base version. InitStateMachine gives the shared _StateMachine one global state plus one
 * state object for each Constants.ObjectState key, covering both manual-input states and
 * AutoPlayer* auto-battle states, and then enters ActorIdle. Every state is built with this actor
 * as its owner, so they all read and change the same actor fields and controllers. States hand
 * control to each other with ChangeState using these keys, so a key used elsewhere needs a
 * matching AddState here.
 */
using UnityEngine;


//********************************************************************************
// 궁수용 Actor Class
//********************************************************************************

// 사용자가 플레이어 입력으로 조작을 할 수 있음.
public class UserArcher : ArcherBase
{
	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcher() : base()
	{
		
	}

	/// <summary>
	/// Uses a bitwise OR so that flags already in _ExistType are kept and only Player is added.
	/// </summary>
	protected	override		void							SetTypes()
	{
		//현재 PC타입설정
		_ExistType |= Constants.ActorExistType.Player;

		// Runs after the flag is set, so the Player bit is already present when the base version
		// runs.
		base.SetTypes();
	}
	#endregion //Constructor & Destructor





	public override void InitStateMachine()
	{
		// The global state is registered separately from the keyed states that follow.
		_StateMachine.SetGlobalState(new UserArcherGlobalState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new UserArcherIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorRun, new UserArcherRunState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, new UserArcherMoveToPositionState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, new UserArcherSkillActionState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorAttack, new UserArcherAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, new UserArcherAttackDelayState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, new UserArcherDamagedState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, new UserArcherKnockBackState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBackAttack, new UserArcherKnockBackAttackState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorDie, new UserArcherDieState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorEndGame, new UserArcherEndGameState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorLevelUp, new UserArcherLevelUpState(this));
		// From here through ActorFuryStart, the states are shared UserPlayer* classes rather than
		// archer-specific ones.
		_StateMachine.AddState(Constants.ObjectState.ActorStun, new UserPlayerStunState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, new UserArcherMagnetState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorStone, new UserPlayerStoneState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, new UserPlayerFrozenState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, new UserPlayerSleepState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorFear, new UserPlayerFearState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorResurrection, new UserPlayerResurrectionState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorWinpose, new UserPlayerWinposeState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorFish, new UserPlayerFishingState(this));
		// The ActorAutoMoveToObject key is served by UserPlayerAutomaticMove2PosState.
		_StateMachine.AddState(Constants.ObjectState.ActorAutoMoveToObject, new UserPlayerAutomaticMove2PosState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorFuryStart, new UserPlayerFuryStartState(this));

		//자동전투 궁수
		{
			//대기
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerIdle, new AutoBattleArcherIdleState(this));

			//목표로 접근(공격상대, 위치)
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToAttack, new AutoBattleArcherMoveToAttackState(this));
			// MoveToAttack and MoveToTarget are separate keys with separate state objects, so
			// callers must pick the one they need.
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToTarget, new AutoBattleArcherMoveToTargetState(this));

			//우회(Believe)
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerDetour, new AutoBattlePlayerDetourState(this));

			//스킬
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerSkillAction, new AutoBattleArcherSkillActionState(this));

			//일반공격
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerAttack, new AutoBattleArcherAttackState(this));
			// The auto-battle basic attack is split across three keys: attack, idle after attack,
			// and attack delay.
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackAfterIdle, new AutoBattleArcherAttackAfterIdleState(this));
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerAttackDelay, new AutoBattleArcherAttackDelayState(this));

			//피격
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerDamaged, new AutoBattleArcherDamagedState(this));
			// Knock-back and knock-back attack each get archer-specific auto-battle states. The
			// knock-back attack state throws bombs from the right hand.
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockback, new AutoBattleArcherKnockBackState(this));
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerKnockbackAttack, new AutoBattleArcherKnockBackAttackState(this));

			//죽음
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerDie, new AutoBattleArcherDieState(this));

			//궁수승리포즈
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerEndGame, new AutoBattleArcherEndGameState(this));			

			//귀환이동
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerMoveToWayPoint, new AutoBattlePlayerMoveToWayPointState(this));
			
			//자동 전투 모드 다음 행동 생각하기
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerNextActionThink, new AutoBattlePlayerNextActionThinkState(this));

			//자동 전투 모드 '특별상태'
			//스탠
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerStun, new AutoBattlePlayerStunState(this));
			//끌림
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerMagnet, new AutoBattlePlayerMagnetState(this));
			//정지
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerStone, new AutoBattlePlayerStoneState(this));
			// These auto-battle status states reuse the generic AutoBattlePlayer* classes, the
			// same way the manual section uses UserPlayer* classes.
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerFrozen, new AutoBattlePlayerFrozenState(this));
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerSleep, new AutoBattlePlayerSleepState(this));
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerFear, new AutoBattlePlayerFearState(this));
			_StateMachine.AddState(Constants.ObjectState.AutoPlayerResurrection, new AutoBattlePlayerResurrectionState(this));
			
			// ActorBossDirection has only this one registration, and it is an auto-battle class
			// even though the key has the Actor prefix.
			_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, new AutoBattlePlayerDirectionWaitState(this));
		}

		// Runs after every AddState so the ActorIdle key already exists. The actor always starts
		// in manual idle; the auto-play type is not checked here.
		ChangeState(Constants.ObjectState.ActorIdle);
	}
}
