/*
 * Patrol state whose behaviour comes wholly from MonsterPatrolState.
 */
using UnityEngine;

public class GoblinSoldierPatrolState : MonsterPatrolState
{
    public GoblinSoldierPatrolState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
