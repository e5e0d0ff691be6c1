/*
 * Knock-back state; all behaviour is inherited from MonsterKnockBackState.
 */
using UnityEngine;

public class GoblinSoldierKnockBackState : MonsterKnockBackState
{
    public GoblinSoldierKnockBackState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
