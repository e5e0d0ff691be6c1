using UnityEngine;

/// <summary>
/// 몬스터 Hellhound의 대기 상태
/// </summary>
public class HellhoundIdleState : MonsterIdleState
{
    public HellhoundIdleState(MonsterRootBase owner)
        : base(owner)
    {
      
    }
}

/// <summary>
/// 몬스터 Hellhound의 순찰 상태
/// </summary>
public class HellhoundPatrolState : MonsterPatrolState
{
    public HellhoundPatrolState(MonsterRootBase owner)
        : base(owner)
    {
      
    }
}

/// <summary>
/// 몬스터 Hellhound의 전투 준비 상태
/// </summary>
public class HellhoundPrepareCombatState : MonsterPrepareCombatState
{
    public HellhoundPrepareCombatState(MonsterRootBase owner)
        : base(owner)
    {

    }
}

/// <summary>
/// 몬스터 Hellhound의 특정위치까지 이동 상태
/// </summary>
public class HellhoundMoveToPositionState : MonsterMoveToPositionState
{
    public HellhoundMoveToPositionState(MonsterRootBase owner)
        : base(owner)
    {
      
    }
}

/// <summary>
/// 몬스터 Hellhound의 추적 위치까지 이동 상태
/// </summary>
public class HellhoundChaseState : MonsterChaseState
{
    public HellhoundChaseState(MonsterRootBase owner)
        : base(owner)
    {
        
    }    
}

/// <summary>
/// 몬스터 Hellhound의 다음 행동 결정 상태
/// </summary>
public class HellhoundNextActionThinkState : MonsterNextActionThinkState
{
    public HellhoundNextActionThinkState(MonsterRootBase owner)
        : base(owner)
    {
      
    }
}
