/*
 * Adds no behaviour; everything comes from MonsterIdleState.
 */
using UnityEngine;

public class StonegolemIdleState : MonsterIdleState
{
    public StonegolemIdleState(MonsterRootBase owner)
        : base(owner)
    {
	}
}
