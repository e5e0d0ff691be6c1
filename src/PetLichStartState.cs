/*
 * Lich start state that skips any start phase and switches straight to PetActive on Enter.
 */
using UnityEngine;

public class PetLichStartState : PetStartState {
	protected SimpleEffect _spawnEffect;

	public PetLichStartState(PetBase owner) : base(owner) {
	}

	public override void Enter() {
		_owner.ChangeState(Constants.ObjectState.PetActive, true);
	}
}
