/*
 * Assassin auto-battle death state; all behavior comes from the player die state.
 */
using UnityEngine;

public class AutoBattleAssassinDieState : AutoBattlePlayerDieState
{
    public AutoBattleAssassinDieState(Player owner)
        : base(owner)
    { }
}
