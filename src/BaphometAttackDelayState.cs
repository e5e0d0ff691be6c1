/*
 * Uses the shared monster attack-delay behavior unchanged for this boss.
 */
using UnityEngine;

public class BaphometAttackDelayState : MonsterAttackDelayState
{
    public BaphometAttackDelayState(MonsterRootBase owner) : base(owner)
    {
    }
}
