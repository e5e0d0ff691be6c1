/*
 * Assassin auto-battle attack delay; behaves exactly like the player attack delay.
 */
using UnityEngine;

public class AutoBattleAssassinAttackDelayState : AutoBattlePlayerAttackDelayState
{
    public AutoBattleAssassinAttackDelayState(Player owner)
        : base(owner)
    { }
}
