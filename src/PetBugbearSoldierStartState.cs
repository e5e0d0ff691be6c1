/*
 * Bugbear soldier start state that hands control straight to the active state.
 */
using UnityEngine;

public class PetBugbearSoldierStartState : PetStartState
{	
	#region Methods
	public PetBugbearSoldierStartState(PetBase owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		// Entering moves the pet to PetActive at once, so the active state starts the skill.
		_owner.ChangeState(Constants.ObjectState.PetActive, true);
	}
	#endregion
}
