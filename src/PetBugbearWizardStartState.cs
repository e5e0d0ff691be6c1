/*
 * Bugbear wizard start state that forwards straight to the active state.
 */
using UnityEngine;

public class PetBugbearWizardStartState : PetStartState
{	
	#region Methods
	public PetBugbearWizardStartState(PetBase owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		// No start phase runs; entering switches the pet to PetActive immediately.
		_owner.ChangeState(Constants.ObjectState.PetActive, true);
	}
	#endregion
}
