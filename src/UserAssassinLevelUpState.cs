/*
 * Assassin level-up state that adds nothing to the player level-up state.
 */
using UnityEngine;

public class UserAssassinLevelUpState : UserPlayerLevelUpState
{
    public UserAssassinLevelUpState(Player owner) : base(owner) { }
}
