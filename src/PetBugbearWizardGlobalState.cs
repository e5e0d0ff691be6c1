/*
 * Bugbear wizard global state; it hands every message to PetGlobalState unchanged.
 */
using UnityEngine;

public class PetBugbearWizardGlobalState: PetGlobalState
{
	#region Enums
	#endregion

	#region Fields
	#endregion

	#region Methods
	public PetBugbearWizardGlobalState(PetBase owner) : base(owner)
	{}
	
	public override bool OnMessage(object sender, BaseEvent evt)
	{
		return base.OnMessage(sender, evt);
	}
	#endregion
}
