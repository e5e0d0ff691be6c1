/*
 * Active state for the colosseum building, adding nothing to the base state.
 */
using UnityEngine;

public class ColosseumActiveState : BuildingActiveState 
{

	public ColosseumActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
