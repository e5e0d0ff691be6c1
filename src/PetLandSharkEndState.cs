/*
 * Land shark end state that keeps the PetEndState base behaviour unchanged.
 */
using UnityEngine;

public class PetLandSharkEndState : PetEndState {

	public PetLandSharkEndState(PetBase owner) : base(owner) {
	}

}
