/*
 * Lich end state that adds nothing to the PetEndState base behaviour.
 */
using UnityEngine;

public class PetLichEndState : PetEndState {
	
	public PetLichEndState(PetBase owner) : base(owner) {
	}

}
