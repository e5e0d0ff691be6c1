/*
 * Undine start state, using the base pet start behaviour unchanged.
 */
using UnityEngine;

public class PetUndineStartState : PetStartState {
	public PetUndineStartState(PetBase owner):base(owner){}
}
