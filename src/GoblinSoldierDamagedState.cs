/*
 * Damaged state; MonsterDamagedState supplies all of its behaviour.
 */
using UnityEngine;

public class GoblinSoldierDamagedState : MonsterDamagedState
{
    public GoblinSoldierDamagedState(MonsterRootBase owner)
        : base(owner) { }
}
