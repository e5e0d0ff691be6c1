/*
 * Next-action state; MonsterNextActionThinkState supplies all of its decisions.
 */
using UnityEngine;

public class GoblinSoldierNextActionThinkState : MonsterNextActionThinkState
{
    public GoblinSoldierNextActionThinkState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
