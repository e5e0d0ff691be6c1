/*
 * Assassin auto-battle global state; runs the player global state unchanged.
 */
using UnityEngine;

public class AutoBattleAssassinGlobalState : AutoBattlePlayerGlobalState
{
    public AutoBattleAssassinGlobalState(Player owner)
        : base(owner)
    { }
}
