/*
 * Assassin auto-battle move-to-attack state; inherits all player movement logic unchanged.
 */
using UnityEngine;

public class AutoBattleAssassinMoveToAttackState : AutoBattlePlayerMoveToAttackState
{
    public AutoBattleAssassinMoveToAttackState(Player owner)
        : base(owner)
    { }
}
