/*
 * Treant end state, adding nothing to the base pet end state.
 */
using UnityEngine;

public class PetTreantEndState : PetEndState {
	public PetTreantEndState(PetBase owner):base(owner){}
	
	#region base method

	#endregion
}
