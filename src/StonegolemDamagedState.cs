/*
 * Stone golem damaged state; all behavior comes from the monster base.
 */
using UnityEngine;

public class StonegolemDamagedState : MonsterDamagedState
{
    // Constructor
    public StonegolemDamagedState(MonsterRootBase owner)
        : base(owner)
    {

    }
}
