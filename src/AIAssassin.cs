using UnityEngine;


// AI 암살자의 기본 클래스.
public class AIAssassin : AssassinBase
{

    #region For Base

    public AIAssassin()
        : base()
    {
    } 

    /// <summary>
    /// Marks the actor as both AI and player before the base sets its own types.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.AI;
        _ExistType |= Constants.ActorExistType.Player;

        base.SetTypes();
    }

    /// <summary>
    /// 상태 머신 초기화.	
    /// </summary>	
    public override void InitStateMachine()
    {
        //스테이트 등록
        //글로벌
        _StateMachine.SetGlobalState(new AIAssassinGlobalState(this));
        //공통
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, new AIAssassinIdleState(this));
        // States marked as AI-only stand in for the player's manual input.
        _StateMachine.AddState(Constants.ObjectState.ActorFollowMove, new AIAssassinFollowMoveState(this));			// Ai전용
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToAttack, new AIAssassinMoveToAttackState(this));		// Ai전용
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToTarget, new AIAssassinMoveToTargetState(this));		// Ai전용
        _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, new AIAssassinSkillActionState(this));			// Ai전용
        _StateMachine.AddState(Constants.ObjectState.ActorAttack, new AIAssassinAttackState(this));					// Ai전용
        _StateMachine.AddState(Constants.ObjectState.ActorAttackAfterIdle, new AIAssassinAttackAfterIdleState(this));			// Ai전용
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, new AIAssassinAttackDelayState(this));						// Ai전용
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, new AIAssassinDamagedState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, new AIAssassinKnockBackState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorDie, new AIAssassinDieState(this));
        _StateMachine.AddState(Constants.ObjectState.ActorEndGame, new AIAssassinEndGameState(this));
        // 특별 상태
        _StateMachine.AddState(Constants.ObjectState.ActorStun, new AIPlayerStunState(this));			// Stun
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, new AIPlayerMagnetState(this));		// Magnet
        _StateMachine.AddState(Constants.ObjectState.ActorStone, new AIPlayerStoneState(this));		// Stone
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, new AIPlayerFrozenState(this));		// Frozen
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, new AIPlayerSleepState(this));			// Sleep
        _StateMachine.AddState(Constants.ObjectState.ActorFear, new AIPlayerFearState(this));				// Fear.
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, new AIPlayerNextActionThinkState(this));	// 행동 처리.
        // 기타
        _StateMachine.AddState(Constants.ObjectState.ActorResurrection, new AIPlayerResurrectionState(this));			// Ai전용		

        //시작 상태는 아이들
        ChangeState(Constants.ObjectState.ActorIdle);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        // AI assassins get a fixed vision bonus of 0.1, added on top of the base parameters.
        AddStatusBuffValue(ObjectStatusType.Buff_Vision, 0.1f);
    }

    #endregion
}

/// <summary>
/// 전역 상태.
/// Ai 유저 전용.
/// </summary>
public class AIAssassinGlobalState : AIPlayerGlobalState
{
    /// <summary>
    /// 생성자.
    /// </summary>
    /// <param name="owner"></param>
    public AIAssassinGlobalState(Player owner)
         : base(owner)
    {
    }
}

/// <summary>
/// 유휴 상태.
/// Ai 유저 전용.
/// </summary>
public class AIAssassinIdleState : AIPlayerIdleState
{
    /// <summary>
    /// 생성자.
    /// </summary>
    /// <param name="owner"></param>
    public AIAssassinIdleState(Player owner)
        : base(owner)
    {
    }
}

/// <summary>
/// 리더를 따라가는 중인 상태.
/// Ai 유저 전용.
/// </summary>
public class AIAssassinFollowMoveState : AIPlayerFollowMoveState
{
    /// <summary>
    /// 생성자.
    /// </summary>
    /// <param name="owner"></param>
    public AIAssassinFollowMoveState(Player owner)
        : base(owner)
    {
    }
}

/// <summary>
/// 공격 가능 거리로 리더를 따라가는 중인 상태.
/// Ai 유저 전용.
/// </summary>
public class AIAssassinMoveToAttackState : AIPlayerMoveToAttackState
{
    /// <summary>
    /// 생성자.
    /// </summary>
    /// <param name="owner"></param>
    public AIAssassinMoveToAttackState(Player owner)
        : base(owner)
    {
    }
}

/// <summary>
/// 특정 타겟을 따라가는 중인 상태.
/// Ai 유저 전용.
/// </summary>
public class AIAssassinMoveToTargetState : AIPlayerMoveToTargetState
{
    /// <summary>
    /// 생성자.
    /// </summary>
    /// <param name="owner"></param>
    public AIAssassinMoveToTargetState(Player owner)
        : base(owner)
    {
    }
}

/// <summary>
/// 스킬을 사용하는 중인 상태.
/// Ai 유저 전용.
/// </summary>
public class AIAssassinSkillActionState : AIPlayerSkillActionState
{
    /// <summary>
    /// 생성자.
    /// </summary>
    /// <param name="owner"></param>
    public AIAssassinSkillActionState(Player owner)
        : base(owner)
    {

    }
}
