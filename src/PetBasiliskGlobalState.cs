/*
 * Basilisk global state; it forwards every message to PetGlobalState unchanged.
 */
using UnityEngine;

public class PetBasiliskGlobalState: PetGlobalState
{
	#region Enums
	#endregion

	#region Fields
	#endregion

	#region Methods
	public PetBasiliskGlobalState(PetBase owner) : base(owner)
	{}
	
	public override bool OnMessage(object sender, BaseEvent evt)
	{
		return base.OnMessage(sender, evt);
	}
	#endregion
}
