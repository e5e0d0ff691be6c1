/*
 * Undine end state with no behaviour beyond the base pet end state.
 */
using UnityEngine;

public class PetUndineEndState : PetEndState {
	public PetUndineEndState(PetBase owner):base(owner){}
	
	#region base method

	#endregion
}
