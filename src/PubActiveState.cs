/*
 * Active state for the pub building, adding nothing to the base state.
 */
using UnityEngine;

public class PubActiveState : BuildingActiveState 
{

	public PubActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
