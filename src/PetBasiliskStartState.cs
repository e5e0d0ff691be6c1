/*
 * Basilisk start state that moves the pet straight into its active state.
 */
using UnityEngine;

public class PetBasiliskStartState : PetStartState {	
	#region Methods
	public PetBasiliskStartState(PetBase owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		// Skips any start behaviour by switching to PetActive as soon as it is entered.
		_owner.ChangeState(Constants.ObjectState.PetActive, true);
	}
	#endregion
}
