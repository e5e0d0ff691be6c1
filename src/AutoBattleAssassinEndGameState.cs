/*
 * Assassin auto-battle end-of-game state, inheriting the player version without changes.
 */
using UnityEngine;

public class AutoBattleAssassinEndGameState : AutoBattlePlayerEndGameState
{
    public AutoBattleAssassinEndGameState(Player owner)
        : base(owner)
    { }
}
