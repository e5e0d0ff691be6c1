/*
 * Assassin damaged state that adds nothing to the player damaged state.
 */
using UnityEngine;
using Define;

public class UserAssassinDamagedState : UserPlayerDamagedState
{
    public UserAssassinDamagedState(Player owner) : base(owner) { }
}
