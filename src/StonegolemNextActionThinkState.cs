/*
 * Stone golem next-action-think state; all behavior comes from the monster base.
 */
using UnityEngine;

public class StonegolemNextActionThinkState : MonsterNextActionThinkState
{
    // Constructor
    public StonegolemNextActionThinkState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
