/*
 * Assassin auto-battle damaged state, adding nothing to the player damaged state.
 */
using UnityEngine;

public class AutoBattleAssassinDamagedState : AutoBattlePlayerDamagedState
{
    public AutoBattleAssassinDamagedState(Player owner)
        : base(owner)
    { }
}
