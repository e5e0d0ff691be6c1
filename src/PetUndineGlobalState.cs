/*
 * Undine global state that passes every message unchanged to the base pet global state.
 */
using UnityEngine;

public class PetUndineGlobalState : PetGlobalState {
	public PetUndineGlobalState(PetBase owner):base(owner){}

	#region event
	
	override public bool OnMessage(object sender, BaseEvent evt)
	{
		return base.OnMessage(sender, evt);
	}
	
	#endregion
}
