/*
 * Dryad global state whose message handling passes every event straight to PetGlobalState.
 */
using UnityEngine;
using Constants;

public class PetDryadGlobalState : PetGlobalState
{
	public PetDryadGlobalState(PetBase owner) : base(owner)
	{
	}
	
	/// <summary>Message 처리.</summary>
	public override bool OnMessage(object sender, BaseEvent evt)
	{
		return base.OnMessage(sender, evt);
	}
}
