using UnityEngine;

/// <summary>
/// : [대기] 상태<br/>
/// </summary>
public class BlackOrcJavelinerIdleState : MonsterIdleState
{
    public BlackOrcJavelinerIdleState(MonsterRootBase owner) : base(owner) { }
}

/// <summary>
/// : [순찰] 상태<br/>
/// </summary>
public class BlackOrcJavelinerPatrolState : MonsterPatrolState
{
    public BlackOrcJavelinerPatrolState(MonsterRootBase owner) : base(owner) { }
}

/// <summary>
/// : [대치] 상태<br/>
/// </summary>
public class BlackOrcJavelinerPrepareCombatState : MonsterPrepareCombatState
{
    public BlackOrcJavelinerPrepareCombatState(MonsterRootBase owner) : base(owner) { }
}

/// <summary>
/// : [위치 이동] 상태(이동형 스킬 전용)<br/>
/// </summary>
public class BlackOrcJavelinerMoveToPositionState : MonsterMoveToPositionState
{
    public BlackOrcJavelinerMoveToPositionState(MonsterRootBase owner) : base(owner) { }
}

/// <summary>
/// : [추적] 상태<br/>
/// </summary>
public class BlackOrcJavelinerChaseState : MonsterChaseState
{
    public BlackOrcJavelinerChaseState(MonsterRootBase owner) : base(owner) { }
}

/// <summary>
/// : [다음 행동 결정] 상태<br/>
/// </summary>
public class BlackOrcJavelinerNextActionThinkState : MonsterNextActionThinkState
{
    public BlackOrcJavelinerNextActionThinkState(MonsterRootBase owner) : base(owner) { }
}
