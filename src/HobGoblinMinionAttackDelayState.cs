/*
 * Minion attack-delay state that takes all its behavior from MonsterAttackDelayState.
 */
using UnityEngine;

public class HobGoblinMinionAttackDelayState : MonsterAttackDelayState
{
    public HobGoblinMinionAttackDelayState(MonsterRootBase owner) : base(owner)
    {
    }
}
