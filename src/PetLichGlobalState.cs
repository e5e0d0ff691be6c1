/*
 * Lich global state whose OnMessage only forwards every event to PetGlobalState.
 */
using UnityEngine;

public class PetLichGlobalState : PetGlobalState {
	
	public PetLichGlobalState(PetBase owner) : base(owner) {
	}

	public override bool OnMessage(object sender, BaseEvent evt) {
		return base.OnMessage (sender, evt);
	}

}
