/*
 * Drake attack-delay state that adds nothing to MonsterAttackDelayState.
 */
using UnityEngine;



public class DrakeAttackDelayState : MonsterAttackDelayState
{
    public DrakeAttackDelayState(MonsterRootBase owner) : base(owner)
    {

    }
}
