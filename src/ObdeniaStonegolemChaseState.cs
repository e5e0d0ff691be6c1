/*
 * Adds no behaviour; everything comes from ObdeniaMonsterChaseState.
 */
using UnityEngine;

public class ObdeniaStonegolemChaseState : ObdeniaMonsterChaseState
{
    public ObdeniaStonegolemChaseState(MonsterRootBase owner)
        : base(owner)
    {
	}
}
