/*
 * Basilisk end state; it uses PetEndState behaviour unchanged.
 */
using UnityEngine;

public class PetBasiliskEndState : PetEndState
{
	#region Fields
	#endregion
	
	#region Methods
	public PetBasiliskEndState(PetBase owner) : base(owner) {
	}
	#endregion
}
