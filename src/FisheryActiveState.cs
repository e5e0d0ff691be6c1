/*
 * Active state for the fishery building, adding nothing to the base state.
 */
using UnityEngine;

public class FisheryActiveState : BuildingActiveState 
{

	public FisheryActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
