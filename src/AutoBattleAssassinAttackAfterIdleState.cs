/*
 * Assassin auto-battle after-attack idle; reuses the player version with no changes.
 */
using UnityEngine;

public class AutoBattleAssassinAttackAfterIdleState : AutoBattlePlayerAttackAfterIdleState
{
    public AutoBattleAssassinAttackAfterIdleState(Player owner)
        : base(owner)
    { }
}
