/*
 * Assassin auto-battle idle state, identical in behavior to the player idle.
 */
using UnityEngine;


public class AutoBattleAssassinIdleState : AutoBattlePlayerIdleState
{
    public AutoBattleAssassinIdleState(Player owner)
        : base(owner)
    { }
}
