/*
 * Assassin auto-battle move-to-target state, using the player version as is.
 */
using UnityEngine;

public class AutoBattleAssassinMoveToTargetState : AutoBattlePlayerMoveToTargetState
{
    public AutoBattleAssassinMoveToTargetState(Player owner)
        : base(owner)
    { }
}
