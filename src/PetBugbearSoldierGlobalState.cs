/*
 * Bugbear soldier global state; it passes every message straight to PetGlobalState.
 */
using UnityEngine;

public class PetBugbearSoldierGlobalState: PetGlobalState
{
	#region Enums
	#endregion

	#region Fields
	#endregion

	#region Methods
	public PetBugbearSoldierGlobalState(PetBase owner) : base(owner)
	{}
	
	public override bool OnMessage(object sender, BaseEvent evt)
	{
		return base.OnMessage(sender, evt);
	}
	#endregion
}
