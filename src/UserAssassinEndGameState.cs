/*
 * Assassin end-game state that adds nothing to the player end-game state.
 */
using UnityEngine;

public class UserAssassinEndGameState : UserPlayerEndGameState
{
    public UserAssassinEndGameState(Player owner) : base(owner) { }
}
