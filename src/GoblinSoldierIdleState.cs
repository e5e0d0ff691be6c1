/*
 * Idle state; MonsterIdleState provides everything it does.
 */
using UnityEngine;

public class GoblinSoldierIdleState : MonsterIdleState
{
    public GoblinSoldierIdleState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
