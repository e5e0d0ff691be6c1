/*
 * Bugbear wizard end state; it adds nothing to PetEndState.
 */
using UnityEngine;
using Constants;

public class PetBugbearWizardEndState : PetEndState 
{
	public PetBugbearWizardEndState(PetBase owner) : base(owner)
	{
	}
}
