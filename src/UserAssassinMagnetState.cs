/*
 * Assassin magnet state that adds nothing to the player magnet state.
 */
using UnityEngine;
using OBTARIX;

public class UserAssassinMagnetState : UserPlayerMagnetState 
{ 
	public UserAssassinMagnetState(Player owner) : base(owner) { }
}
