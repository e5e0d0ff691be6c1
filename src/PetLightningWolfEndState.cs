/*
 * Lightning wolf end state whose Enter only runs the PetEndState base.
 */
using UnityEngine;
using Proj;

public class PetLightningWolfEndState : PetEndState {

	public PetLightningWolfEndState(PetBase owner) : base(owner) {
	}

	public override void Enter() {
		base.Enter();
	}
}
