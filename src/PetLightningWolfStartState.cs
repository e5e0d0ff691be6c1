/*
 * Lightning wolf start state that uses the PetStartState behaviour unchanged.
 */
using UnityEngine;

public class PetLightningWolfStartState : PetStartState {

	public PetLightningWolfStartState(PetBase owner) : base(owner) {
	}

}
