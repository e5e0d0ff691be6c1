using UnityEngine;
using Constants;

/// <summary>
/// Player actor for the hammer hero; registers one state per ObjectState for both manual control
/// and auto battle, all bound to this instance.
/// </summary>
public class UserHammerlin : HammerlinBase
{
    public UserHammerlin()
        : base()
    {
    }

    /// <summary>
    /// Adds the Player flag before the base call so the base sees it when it sets its own types.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= ActorExistType.Player;
        base.SetTypes();
    }

    //각종 상태들.
    public override void InitStateMachine()
    {
        // The global state is set before any regular state is added and before the first
        // ChangeState.
        _StateMachine.SetGlobalState(new UserHammerlinGlobalState(this));

        // Each ObjectState key maps to one state object; a state that is never added here has
        // nothing for ChangeState to enter.
        _StateMachine.AddState(ObjectState.ActorIdle, new UserHammerlinIdleState(this));										//유저 캐릭터 대기 상태
        _StateMachine.AddState(ObjectState.ActorRun, new UserHammerlinRunState(this));											//유저 캐릭터 뛰기 상태
        _StateMachine.AddState(ObjectState.ActorRunAttack, new UserHammerlinRunAttackState(this));								//유저 캐릭터 뛰면서 공격 상태


        _StateMachine.AddState(ObjectState.ActorSkillAction, new UserHammerlinSkillActionState(this));							//유저 캐릭터 스킬 생성 상태
        _StateMachine.AddState(ObjectState.ActorAttack, new UserHammerlinAttackState(this));									//유저 캐릭터 공격 상태
        _StateMachine.AddState(ObjectState.ActorAttackDelay, new UserHammerlinAttackDelayState(this));							//유저 캐릭터 후딜 상태
        _StateMachine.AddState(ObjectState.ActorDamaged, new UserHammerlinDamagedState(this));									//유저 캐릭터 데미지를 입었을때 상태

        _StateMachine.AddState(ObjectState.ActorKnockBack, new UserHammerlinKnockBackState(this));								//유저 캐릭터 넉백당할때 상태
        _StateMachine.AddState(ObjectState.ActorKnockBackAttack, new UserHammerlinKnockBackAttackState(this));					//유저 캐릭터 넉백 공격 상태

        _StateMachine.AddState(ObjectState.ActorDie, new UserHammerlinDieState(this));											//유저 캐릭터 죽을때 상태

        _StateMachine.AddState(ObjectState.ActorEndGame, new UserHammerlinEndGameState(this));									//유저 캐릭터 스토리 끝났을때 상태

        // Shares the common player move-to-position state instead of the hammer-specific subclass.
        _StateMachine.AddState(ObjectState.ActorMoveToPosition, new UserPlayerMoveToPositionState(this));						//유저 캐릭터 스테이지 진출입때 상태

        _StateMachine.AddState(ObjectState.ActorLevelUp, new UserHammerlinLevelUpState(this));									//유저 캐릭터 레벨업 상태

        _StateMachine.AddState(ObjectState.ActorStun, new UserPlayerStunState(this));											//유저 캐릭터 스턴 상태
        _StateMachine.AddState(ObjectState.ActorMagnet, new UserHammerlinMagnetState(this));									//유저 캐릭터 끌어당겨지기
        _StateMachine.AddState(ObjectState.ActorStone, new UserPlayerStoneState(this));											//유저 캐릭터 돌덩이 상태
        _StateMachine.AddState(ObjectState.ActorFrozen, new UserPlayerFrozenState(this));										//유저 캐릭터 얼리기 상태
        _StateMachine.AddState(ObjectState.ActorSleep, new UserPlayerSleepState(this));                                         //유저 캐릭터 Sleep Buff
        _StateMachine.AddState(ObjectState.ActorFear, new UserPlayerFearState(this));                                           //유저 캐릭터 공포 상태
        _StateMachine.AddState(ObjectState.ActorResurrection, new UserPlayerResurrectionState(this));                           //유저 캐릭터 부활 상태

        _StateMachine.AddState(ObjectState.ActorWinpose, new UserPlayerWinposeState(this));                                     //유저 캐릭터 월드 맵에서 승리포즈
        _StateMachine.AddState(ObjectState.ActorFish, new UserPlayerFishingState(this));                                        //유저 캐릭터 월드 맵에서 낚시 상태
        // Forces a run to a target object position, bypassing player input.
        _StateMachine.AddState(ObjectState.ActorAutoMoveToObject, new UserPlayerAutomaticMove2PosState(this));                  //맥 위치까지 강제로 달리기
        _StateMachine.AddState(ObjectState.ActorFuryStart, new UserPlayerFuryStartState(this));
        
        //자동 전투 컨트롤 상태.
        _StateMachine.AddState(ObjectState.AutoPlayerIdle, new AutoBattleHammerlinIdleState(this));										//자동 전투 캐릭터 대기 상태
        _StateMachine.AddState(ObjectState.AutoPlayerMoveToWayPoint, new AutoBattlePlayerMoveToWayPointState(this));						//자동 전투 캐릭터 목표 지점으로 이동 상태
        _StateMachine.AddState(ObjectState.AutoPlayerMoveToAttack, new AutoBattleHammerlinMoveToAttackState(this));						//자동 전투 캐릭터 공격
        _StateMachine.AddState(ObjectState.AutoPlayerMoveToTarget, new AutoBattleHammerlinMoveToTargetState(this));						//자동 전투 캐릭터 스킬 타겟잡기
        _StateMachine.AddState(ObjectState.AutoPlayerDetour, new AutoBattlePlayerDetourState(this));									//자동 전투 캐릭터 우회전 상태
        _StateMachine.AddState(ObjectState.AutoPlayerSkillAction, new AutoBattleHammerlinSkillActionState(this));						//자동 전투 캐릭터 스킬 생성 상태
        _StateMachine.AddState(ObjectState.AutoPlayerAttack, new AutoBattleHammerlinAttackState(this));								//자동 전투 캐릭터 공격 상태
        _StateMachine.AddState(ObjectState.AutoPlayerAttackAfterIdle, new AutoBattleHammerlinAttackAfterIdleState(this));				//자동 전투 캐릭터 마지막 공격 후 후딜 상태
        _StateMachine.AddState(ObjectState.AutoPlayerAttackDelay, new AutoBattleHammerlinAttackDelayState(this));						//자동 전투 캐릭터 후딜 상태

        _StateMachine.AddState(ObjectState.AutoPlayerDamaged, new AutoBattleHammerlinDamagedState(this));								//자동 전투 캐릭터 데미지를 입었을때 상태
        _StateMachine.AddState(ObjectState.AutoPlayerKnockback, new AutoBattleHammerlinKnockBackState(this));							//자동 전투 캐릭터 넉백당할때 상태
        _StateMachine.AddState(ObjectState.AutoPlayerKnockbackAttack, new AutoBattleHammerlinKnockBackAttackState(this));				//자동 전투 캐릭터 넉백 공격 상태

        _StateMachine.AddState(ObjectState.AutoPlayerDie, new AutoBattleHammerlinDieState(this));										//자동 전투 캐릭터 죽을때 상태
        _StateMachine.AddState(ObjectState.AutoPlayerEndGame, new AutoBattleHammerlinEndGameState(this));								//자동 전투 캐릭터 스토리 끝났을때 상태
        _StateMachine.AddState(ObjectState.AutoPlayerNextActionThink, new AutoBattlePlayerNextActionThinkState(this));					//자동 전투 캐릭터 Think 상태

        _StateMachine.AddState(ObjectState.AutoPlayerStun, new AutoBattlePlayerStunState(this));										//자동 전투 캐릭터 스턴 상태
        _StateMachine.AddState(ObjectState.AutoPlayerMagnet, new AutoBattlePlayerMagnetState(this));									//자동 전투 캐릭터 끌어당겨지기	
        _StateMachine.AddState(ObjectState.AutoPlayerStone, new AutoBattlePlayerStoneState(this));										//자동 전투 캐릭터 돌덩이 상태
        _StateMachine.AddState(ObjectState.AutoPlayerFrozen, new AutoBattlePlayerFrozenState(this));									//자동 전투 캐릭터 얼리기 상태
        _StateMachine.AddState(ObjectState.AutoPlayerSleep, new AutoBattlePlayerSleepState(this));										//자동 전투 캐릭터 잠재우기 상태
        _StateMachine.AddState(ObjectState.AutoPlayerFear, new AutoBattlePlayerFearState(this));										//자동 전투 캐릭터 공포	상태	
        _StateMachine.AddState(ObjectState.AutoPlayerResurrection, new AutoBattlePlayerResurrectionState(this));						//자동 전투 캐릭터 부활 상태

        // Registered under an Actor key although the state itself is the auto battle wait state.
        _StateMachine.AddState(ObjectState.ActorBossDirection, new AutoBattlePlayerDirectionWaitState(this));							//자동 전투 캐릭터 연출 연기 상태
        
        // Runs last, so every state above, the idle state included, is registered when the machine
        // starts.
        ChangeState(ObjectState.ActorIdle);
    }
}
