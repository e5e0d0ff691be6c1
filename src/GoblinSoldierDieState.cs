/*
 * Death state; every behaviour comes from MonsterDieState unchanged.
 */
using UnityEngine;

public class GoblinSoldierDieState : MonsterDieState
{
    public GoblinSoldierDieState(MonsterRootBase owner)
        : base(owner) {}
}
