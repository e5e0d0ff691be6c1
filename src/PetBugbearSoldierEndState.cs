/*
 * Bugbear soldier end state; it keeps the PetEndState behaviour unchanged.
 */
using UnityEngine;

public class PetBugbearSoldierEndState : PetEndState
{
	#region Fields
	#endregion

	#region Methods
	public PetBugbearSoldierEndState(PetBase owner) : base(owner) {
	}
	#endregion
}
