/*
 * Patrol state with no behaviour beyond MonsterPatrolState's.
 */
using UnityEngine;

public class GagoylePatrolState : MonsterPatrolState
{
    public GagoylePatrolState(MonsterRootBase owner) : base(owner)
    {
    }
}
