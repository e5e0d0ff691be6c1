/*
 * Assassin move-to-position state that adds nothing to the player version.
 */
using UnityEngine;
using OBTARIX;
using Constants;

public class UserAssassinMoveToPositionState : UserPlayerMoveToPositionState
{
	public UserAssassinMoveToPositionState(Player owner) : base(owner) { }
}
